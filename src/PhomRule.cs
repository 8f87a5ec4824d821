/*
 * Finds melds in a hand of CCard objects: straights of three or more cards of one suit with
 * consecutive ranks, and groups of three or four cards of one rank, matched by Value throughout.
 * getAllMeldsHasCard builds every candidate meld holding a given card. getBestMelds2 searches
 * combinations of disjoint candidates through findBestMelds for the set that leaves the least
 * total Value while putting each killed card in a different meld. checkHasMeld runs a yes/no
 * search under the same killed-card rule through getMeldsFromListMelds. sortCards, getKnockType
 * and checkCardsIsMeld build on the best-meld search, and sortCards, canGambleCard and canKillCard
 * clone the hand before changing it.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;


/// <summary>
/// getAllMeldsHasCard steps through these by incrementing from STRAIGHT up to SAME_RANK, so their
/// order sets the order in which candidates are listed.
/// </summary>
public enum MeldType
{
    STRAIGHT,
    SAME_RANK,
}
/// <summary>
/// Result of getKnockType: NORMAL means all cards but one are in melds, FULL means every card is.
/// </summary>
public enum PhomKnockType
{
    NONE,
    NORMAL,
    FULL
}
public class PhomRule
{
    /// <summary>
    /// Reorders the hand into three groups: the cards of the best meld set, meld by meld, then
    /// leftover cards that pair with another leftover into a possible meld, then the rest. The ref
    /// parameter is replaced by a new list built from clones, so the caller's CCard objects are not
    /// in it.
    /// </summary>
    public static void sortCards(ref List<CCard> cards, List<CCard> killed_cards)
    {
        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);

        List<CCard> clone_cards = cloneCards(cards);

        List<CCard> sorted_cards = new List<CCard>();

        List<List<CCard>> kc_melds = PhomRule.getBestMelds2(clone_cards, killed_cards);

        // getBestMelds2 returns null only for an empty hand, and an empty list when no meld set
        // meets the killed-card rule.
        if (kc_melds != null)
        {
            foreach (List<CCard> tmp in kc_melds)
            {
                foreach (CCard card in tmp)
                {
                    sorted_cards.Add(card);
                    // Removing by Value keeps the leftovers in step even though straight melds
                    // hold fresh clones rather than the objects in clone_cards.
                    removeCardByValue(clone_cards, card.Value);
                }
            }
        }

        if (clone_cards.Count > 0)
        {
            List<CCard> meld_cards = PhomRule.getAllCardsCanMakeMeld(clone_cards);

            if (meld_cards != null)
            {
                foreach (CCard card in meld_cards)
                {
                    sorted_cards.Add(card);
                    removeCardByValue(clone_cards, card.Value);
                }
            }

            // Whatever is left keeps the ascending Value order from the sort above.
            foreach (CCard card in clone_cards)
            {
                sorted_cards.Add(card);
            }
        }

        cards = sorted_cards;
    }

    /// <summary>
    /// The returned list and its CCard objects are new; each copy keeps Value and Index and is
    /// created for PHOM.
    /// </summary>
    public static List<CCard> cloneCards(List<CCard> cards)
    {
        List<CCard> clone_cards = new List<CCard>();
        foreach (CCard card in cards)
        {
            CCard clone_card = new CCard(GameCode.PHOM, card.Value, card.Index);
            clone_cards.Add(clone_card);
        }
        return clone_cards;
    }

    /// <summary>
    /// Returns null for a null or empty hand; otherwise returns the chosen melds, an empty list
    /// when no set meets the killed-card rule or none leaves less Value than the bare hand.
    /// </summary>
    public static List<List<CCard>> getBestMelds2(List<CCard> cards, List<CCard> killed_cards)
    {
        if (cards == null || cards.Count == 0) return null;

        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);

        // Of the sets of disjoint melds that hold every killed card, one per meld at most, the one
        // that leaves the least Value.
        List<List<CCard>> list_melds = new List<List<CCard>>();
        // A same-rank group is listed once per member card; the search never takes two copies
        // together because they overlap.
        foreach (CCard card in cards)
            list_melds.AddRange(getAllMeldsHasCard(cards, card));
        List<List<CCard>> result_melds = new List<List<CCard>>();
        // Starting at int.MaxValue lets the root call, with no melds chosen, record the whole
        // hand's sum whenever killed_cards is empty.
        int min_sum = int.MaxValue;
        findBestMelds(list_melds, 0, cards, killed_cards, new List<List<CCard>>(), ref result_melds, ref min_sum);
        return result_melds;
    }

    /// <summary>
    /// Depth-first search over subsets of list_melds taken in list order: from keeps each
    /// combination from being visited twice, and melds is one shared stack that each branch pushes
    /// and pops. remain_cards is a fresh filtered list per branch, so sibling branches see the same
    /// leftovers. Cost grows exponentially with the number of candidates.
    /// </summary>
    private static void findBestMelds(List<List<CCard>> list_melds, int from, List<CCard> remain_cards, List<CCard> killed_cards,
        List<List<CCard>> melds, ref List<List<CCard>> result_melds, ref int min_sum)
    {
        int remain_sum = remain_cards.Sum(c => c.Value);
        // Strict less-than keeps the first set found on ties. Example: with no killed cards and
        // Values summing to 40, the root records 40; a meld with Values 10, 11 and 12 then records
        // 7.
        if (remain_sum < min_sum && killed_cards.All(kc => melds.Any(meld => getCardByValue(meld, kc.Value) != null)))
        {
            min_sum = remain_sum;
            // ToList copies the list of meld references, since melds keeps changing after this
            // call returns.
            result_melds = melds.ToList();
        }
        for (int i = from; i < list_melds.Count; i++)
        {
            List<CCard> meld = list_melds[i];
            // A meld is skipped if one of its cards is already used by a chosen meld, or if it
            // would hold two or more killed cards.
            if (meld.Any(c => getCardByValue(remain_cards, c.Value) == null) ||
                meld.Count(c => getCardByValue(killed_cards, c.Value) != null) > 1)
                continue;
            melds.Add(meld);
            findBestMelds(list_melds, i + 1, remain_cards.Where(c => getCardByValue(meld, c.Value) == null).ToList(),
                killed_cards, melds, ref result_melds, ref min_sum);
            // Pops the meld so the next i starts from the same state.
            melds.RemoveAt(melds.Count - 1);
        }
    }

    /// <summary>
    /// Collects every candidate meld of the hand and returns all of them when there are no killed
    /// cards. Without remove, only melds holding a killed card are returned, each inserted at the
    /// front once per killed card it holds. With remove, only the melds for the first killed card
    /// that has any are returned, and that card is taken out of the caller's killed_cards.
    /// </summary>
    public static List<List<CCard>> getMelds(List<CCard> cards, ref List<CCard> killed_cards, bool remove = false)
    {
        List<List<CCard>> list_melds = new List<List<CCard>>();

        List<List<CCard>> remain_melds = new List<List<CCard>>();

        foreach (CCard card in cards)
        {
            List<List<CCard>> meld = getAllMeldsHasCard(cards, card);

            if (meld == null || meld.Count == 0)
            {

            }
            else
            {
                remain_melds.AddRange(meld);
            }
        }

        if (killed_cards == null || killed_cards.Count == 0)
        {
            return remain_melds;
        }

        if (!remove)
        {
            foreach (List<CCard> meld in remain_melds)
            {
                foreach (CCard kc in killed_cards)
                {
                    if (meld.Any(c => c.Value == kc.Value))
                    {
                        list_melds.Insert(0, meld);
                    }
                }
            }
        }
        else
        {
            // The loop walks a copy, so removing from killed_cards inside it does not disturb the
            // enumeration.
            foreach (CCard kc in killed_cards.ToList<CCard>())
            {
                IEnumerable<List<CCard>> meld = remain_melds.Where(tmp => tmp.Any(t => t.Value == kc.Value));
                if (meld != null && meld.Count() > 0)
                {
                    list_melds.AddRange(meld);

                    if (remove)
                    {
                        killed_cards.Remove(kc);
                        break;
                    }
                }
            }
        }
        return list_melds;
    }

    public static List<List<CCard>> getBestMelds(List<CCard> cards, List<CCard> killed_cards)
    {
        return getBestMelds2(cards, killed_cards);
    }

    /// <summary>
    /// Answers whether some set of disjoint candidate melds holds every killed card, at most one
    /// per meld, ignoring leftover Value. Candidates are grouped per card, and at most one meld is
    /// taken from each group.
    /// </summary>
    private static bool checkHasMeld(List<CCard> cards, List<CCard> killed_cards)
    {

        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);

        List<List<List<CCard>>> melds = new List<List<List<CCard>>>();
        foreach (CCard card in cards)
        {
            List<List<CCard>> meld = getAllMeldsHasCard(cards, card);

            if (meld == null || meld.Count == 0)
            {

            }
            else
            {
                melds.Add(meld);
            }
        }

        // index works as an odometer: -1 means the group gives no meld, otherwise it picks
        // melds[i][index[i]]. It starts at all -1, the empty choice, which getMeldsFromListMelds
        // rejects.
        List<int> index = new List<int>();
        for (int i = 0; i < melds.Count; i++)
        {
            index.Add(-1);
        }
        bool is_done = false;
        int index_indext = 0;
        while (!is_done)
        {
            List<List<CCard>> list_melds = new List<List<CCard>>();
            for (int i = 0; i < melds.Count; i++)
            {
                if (index[i] >= 0)
                {
                    list_melds.Add(melds[i][index[i]]);
                }
            }

            List<List<CCard>> remain_melds = getMeldsFromListMelds(list_melds, killed_cards);
            if (remain_melds != null)
            {
                return true;
            }

            // Advances the last position; when it reaches its group's count it wraps to -1 and
            // carries to the one before. Example with groups of sizes 1 and 2: (-1,-1), (-1,0),
            // (-1,1), (0,-1), (0,0), (0,1), then back to all -1.
            int j = index.Count - 1;
            while (j >= 0)
            {
                index[j]++;
                if (index[j] == melds[j].Count)
                {
                    index[j] = -1;
                    j--;
                }
                else
                {
                    break;
                }
            }

            // Ends once every position is back at -1, after all choices were tried; with no groups
            // it ends after the first pass and returns false.
            is_done = true;
            foreach (int x in index)
            {

                if (x >= 0)
                {
                    is_done = false;
                }
            }

            index_indext++;
        }
        return false;
    }

    /// <summary>
    /// Straight melds come first in the result, then same-rank melds.
    /// </summary>
    private static List<List<CCard>> getAllMeldsHasCard(List<CCard> cards, CCard selected_card)
    {

        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);

        List<List<CCard>> all_melds = new List<List<CCard>>();

        for (MeldType type = MeldType.STRAIGHT; type <= MeldType.SAME_RANK; type++)
        {
            List<List<CCard>> melds = getMeldsHasCardByType(cards, selected_card, type);
            if (melds == null)
            {
                continue;
            }
            foreach (List<CCard> meld in melds)
            {
                all_melds.Add(meld);
            }

        }
        return all_melds;

    }

    private static List<List<CCard>> getMeldsHasCardByType(List<CCard> cards, CCard selected_card, MeldType type)
    {

        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);

        List<List<CCard>> melds = new List<List<CCard>>();
        List<CCard> meld = new List<CCard>();

        if (type == MeldType.STRAIGHT)
        {
            meld.Add(selected_card);
            CardRank rank = selected_card.Rank;
            // The run grows only when selected_card's Value is in cards; otherwise meld holds just
            // that card and null is returned below.
            if (getCardByValue(cards, selected_card.Value) != null)
            {
                // One pass over the Value-sorted list: a same-suit card whose Rank is one above
                // the last added joins and rank moves up, so only runs starting at selected_card
                // are built here.
                foreach (CCard card in cards)
                {
                    if (card.Suit == selected_card.Suit && card.Rank == (rank + 1))
                    {
                        meld.Add(card);
                        rank++;
                    }
                }
            }

            if (meld.Count < 3)
            {
                return null;
            }

            // Emits the whole run and each shorter prefix down to three cards, each as a clone.
            // Example: a run 4-5-6-7-8 gives 4..8, 4..7 and 4..6.
            while (meld.Count >= 3)
            {
                List<CCard> all_meld = cloneCards(meld);
                melds.Add(all_meld);
                meld.RemoveAt(meld.Count - 1);
            }

        }
        else if (type == MeldType.SAME_RANK)
        {

            if (getCardByValue(cards, selected_card.Value) != null)
            {
                foreach (CCard card in cards)
                {
                    // selected_card itself is in cards, so it is collected too.
                    if (card.Rank == selected_card.Rank)
                    {
                        meld.Add(card);
                    }
                }
            }

            // Fewer than three or more than four cards of a rank give no meld.
            if (meld.Count < 3 || meld.Count > 4)
            {
                return null;
            }

            melds.Add(meld);
            // A four-card group also yields the four three-card groups that each leave out one
            // card, so one rank gives five candidates; the subsets are clones, while the full
            // group holds the list's own cards.
            if (meld.Count == 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    List<CCard> all_meld = cloneCards(meld);
                    all_meld.RemoveAt(i);
                    melds.Add(all_meld);
                }
            }
        }
        return melds;

    }

    /// <summary>
    /// Matches by Value, so a clone stands for its source; returns null when nothing matches.
    /// </summary>
    private static CCard getCardByValue(List<CCard> cards, int value)
    {
        return cards.Where(card => card.Value == value).FirstOrDefault();
    }

    private static CCard getCardByRank(List<CCard> cards, CardRank rank)
    {
        return cards.Where(card => card.Rank == rank).FirstOrDefault();
    }

    private static void removeCardByValue(List<CCard> cards, int value)
    {
        CCard card = getCardByValue(cards, value);
        cards.Remove(card);
    }

    /// <summary>
    /// Accepts a chosen set only if its melds share no card Value, each meld holds at most one
    /// killed card, and together they hold every killed card; returns the set unchanged when
    /// accepted, null otherwise, including for an empty set.
    /// </summary>
    private static List<List<CCard>> getMeldsFromListMelds(List<List<CCard>> list_melds, List<CCard> killed_cards)
    {
        if (list_melds == null || list_melds.Count == 0)
        {
            return null;
        }

        // A lone meld must hold every killed card, and there may be at most one of them.
        if (list_melds.Count == 1)
        {
            int count = 0;
            bool all_contain = true;
            foreach (CCard card in killed_cards)
            {
                if (getCardByValue(list_melds[0], card.Value) == null)
                {
                    all_contain = false;
                }
                else
                {
                    count++;
                }
            }
            if (all_contain && count <= 1)
            {
                return list_melds;
            }
            else
            {
                return null;
            }
        }

        bool has_same_card = false;
        for (int i = 0; i < list_melds.Count - 1; i++)
        {
            for (int j = i + 1; j < list_melds.Count; j++)
            {
                if (checkTwoMeldHasSameCard(list_melds[i], list_melds[j]))
                {
                    has_same_card = true;
                    break;
                }
            }
        }

        if (!has_same_card)
        {
            bool is_meld = true;
            List<CCard> remain_cards = new List<CCard>();
            foreach (List<CCard> meld in list_melds)
            {
                foreach (CCard card in meld)
                {
                    remain_cards.Add(card);
                }

                int remain_killed_cards_number = 0;
                foreach (CCard card in killed_cards)
                {
                    if (getCardByValue(meld, card.Value) != null)
                    {
                        remain_killed_cards_number++;
                    }
                }

                if (remain_killed_cards_number > 1)
                {
                    is_meld = false;
                }
            }

            foreach (CCard card in killed_cards)
            {
                if (getCardByValue(remain_cards, card.Value) == null)
                {
                    is_meld = false;
                    break;
                }
            }

            return is_meld ? list_melds : null;
        }

        return null;
    }

    /// <summary>
    /// Appends to cards1 itself each card of cards2 whose Value it lacks, and returns that same
    /// list.
    /// </summary>
    private static List<CCard> mergeCards(List<CCard> cards1, List<CCard> cards2)
    {
        List<CCard> merge_cards = cards1;

        foreach (CCard kc in cards2)
        {
            if (getCardByValue(merge_cards, kc.Value) != null)
            {
                continue;
            }
            merge_cards.Add(kc);
        }
        return merge_cards;
    }

    /// <summary>
    /// Compares by Value, so clones of one card count as the same card.
    /// </summary>
    private static bool checkTwoMeldHasSameCard(List<CCard> cards1, List<CCard> cards2)
    {

        foreach (CCard card1 in cards1)
        {
            foreach (CCard card2 in cards2)
            {
                if (card1.Value == card2.Value)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Scores one per Rank step plus one for each card, where findBestMelds sums Value instead;
    /// returns -1 for a null list.
    /// </summary>
    private static int getCardsSum(List<CCard> cards)
    {
        if (cards == null)
        {
            return -1;
        }
        int result = 0;
        foreach (CCard card in cards)
        {
            result += (int)card.Rank + 1;
        }
        return result;
    }

    /// <summary>
    /// Picks cards that could grow into a meld: a pair qualifies when both share a Rank, or share a
    /// Suit with Ranks at most two apart. Overlapping pairs are merged into the result first, so
    /// linked cards sit together, then the cards of pairs left unmerged follow; each Value appears
    /// once.
    /// </summary>
    private static List<CCard> getAllCardsCanMakeMeld(List<CCard> cards)
    {

        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);

        List<List<CCard>> result = new List<List<CCard>>();
        for (int i = 0; i < cards.Count - 1; i++)
        {
            for (int j = i + 1; j < cards.Count; j++)
            {
                if (cards[i].Rank == cards[j].Rank ||
                    (cards[i].Suit == cards[j].Suit && Math.Abs(cards[i].Rank - cards[j].Rank) <= 2))
                {
                    List<CCard> meld_cards = new List<CCard>();
                    meld_cards.Add(cards[i]);
                    meld_cards.Add(cards[j]);
                    result.Add(meld_cards);
                }
            }
        }

        List<CCard> result_arr = new List<CCard>();

        int index = 0;
        while (index < result.Count)
        {
            List<CCard> tmp1 = result[index];
            bool needContinue = false;
            for (int j = index + 1; j < result.Count; j++)
            {
                List<CCard> tmp2 = result[j];
                if (checkTwoMeldHasSameCard(tmp1, tmp2))
                {
                    foreach (CCard card in tmp1)
                    {
                        if (getCardByValue(result_arr, card.Value) != null)
                        {
                            continue;
                        }
                        result_arr.Add(card);
                    }

                    foreach (CCard card in tmp2)
                    {
                        if (getCardByValue(result_arr, card.Value) != null)
                        {
                            continue;
                        }
                        result_arr.Add(card);
                    }

                    // Both pairs are removed and index stays put, so the pair that shifted into
                    // this slot is checked next. Example: pairs (a,b), (b,c), (d,e): (a,b) meets
                    // (b,c), giving a, b, c, and d, e are added at the end.
                    result.Remove(tmp1);
                    result.Remove(tmp2);

                    needContinue = true;
                    break;
                }
            }
            if (!needContinue)
            {
                index++;
            }
        }

        foreach (List<CCard> tmp in result)
        {
            foreach (CCard card in tmp)
            {
                if (getCardByValue(result_arr, card.Value) != null)
                {
                    continue;
                }
                result_arr.Add(card);
            }
        }

        return result_arr;
    }

    /// <summary>
    /// Returns true with no killed cards and false when selected_card is itself killed; otherwise
    /// it drops the card from a clone of the hand and asks checkHasMeld whether each killed card
    /// can still sit in a separate meld.
    /// </summary>
    public static bool canGambleCard(CCard selected_card, List<CCard> cards, List<CCard> killed_cards)
    {
        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);
        List<CCard> cloned_cards = cloneCards(cards);

        if (killed_cards.Count > 0)
        {
            if (getCardByValue(killed_cards, selected_card.Value) != null)
            {
                return false;
            }
            else
            {
                removeCardByValue(cloned_cards, selected_card.Value);
                return checkHasMeld(cloned_cards, killed_cards);
            }
        }
        return true;
    }

    /// <summary>
    /// selected_card joins clones of both the hand and the killed list, so it must fit in a meld
    /// alongside the earlier killed cards, each in a different meld.
    /// </summary>
    public static bool canKillCard(CCard selected_card, List<CCard> cards, List<CCard> killed_cards)
    {

        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);

        List<CCard> cloned_cards = cloneCards(cards);
        List<CCard> cloned_killed_cards = cloneCards(killed_cards);

        cloned_cards.Add(selected_card);
        cloned_killed_cards.Add(selected_card);

        return checkHasMeld(cloned_cards, cloned_killed_cards);
    }

    /// <summary>
    /// True only when no two cards pass the pair test used by getAllCardsCanMakeMeld; false for a
    /// null or empty hand. Example: two same-suit cards with Ranks two apart already make the
    /// result false.
    /// </summary>
    public static bool checkKnockEmpty(List<CCard> cards)
    {
        if (cards == null || cards.Count == 0) return false;
        for (int i = 0; i < cards.Count - 1; i++)
        {
            for (int j = i + 1; j < cards.Count; j++)
            {
                if (cards[i].Rank == cards[j].Rank ||
                    (cards[i].Suit == cards[j].Suit && Math.Abs(cards[i].Rank - cards[j].Rank) <= 2))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Counts the cards the best meld set covers: all of them gives FULL, all but one gives NORMAL,
    /// anything else or no meld gives NONE. Example: nine of ten cards in melds is NORMAL.
    /// </summary>
    public static PhomKnockType getKnockType(List<CCard> cards, List<CCard> killed_cards)
    {
        List<List<CCard>> melds = getBestMelds2(cards, killed_cards);

        if (melds == null || melds.Count == 0)
        {
            return PhomKnockType.NONE;
        }

        int cards_in_meld = 0;

        foreach (List<CCard> meld in melds)
        {
            foreach (CCard c in meld)
            {
                cards_in_meld++;
            }
        }
        
        if (cards_in_meld == cards.Count)
        {
            return PhomKnockType.FULL;
        }

        if (cards_in_meld == cards.Count - 1)
        {
            return PhomKnockType.NORMAL;
        }

        return PhomKnockType.NONE;
    }

    /// <summary>
    /// Same Rank-plus-one score as getCardsSum, without its null check.
    /// </summary>
    public static int getRemainCardsSum(List<CCard> remain_cards)
    {

        int sum = 0;

        foreach (CCard c in remain_cards)
        {
            sum += (int)c.Rank + 1;
        }

        return sum;
    }

    /// <summary>
    /// True when the best set, with no killed cards, is exactly one meld using every card. A run is
    /// listed before its shorter prefixes and ties keep the first set found, so a whole six-card
    /// run counts as one meld rather than two runs of three.
    /// </summary>
    public static bool checkCardsIsMeld(List<CCard> cards)
    {

        List<List<CCard>> list_melds = getBestMelds2(cards, new List<CCard>());

        if (list_melds != null && list_melds.Count == 1)
        {
            int total = 0;
            foreach (List<CCard> tmp in list_melds)
            {
                total += tmp.Count;
            }

            if (total == cards.Count)
            {
                return true;
            }
        }

        return false;
    }
}
