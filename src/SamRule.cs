/*
 * The rules of Sâm over CCard.Value, where Value / 4 is the strength of the rank (0 is a three, 11
 * an ace, 12 a two); the suit never counts. A set is one card, a pair, three or four of a kind, or a
 * straight of 3 to 10 running ranks: from 3 up to A (STRAIGHT), or holding a 2 with A and 2 low
 * (STRAIGHT_2: A-2-3, 2-3-4...). A play beats the board with the same type and length and a higher
 * top rank (a STRAIGHT beats a STRAIGHT_2 of its length); four of a kind also beats a single 2.
 */
using System.Collections.Generic;
using System.Linq;

public class SamRule
{
	const int RANK_TWO = 12;

	static int rank(CCard card)
	{
		return card.Value / 4;
	}

	// The rank with A and 2 below the three (A -2, 2 -1), as they stand in a STRAIGHT_2.
	static int lowRank(CCard card)
	{
		return rank(card) >= 11 ? rank(card) - 13 : rank(card);
	}

	static bool isStraight(SamCardType type)
	{
		return type == SamCardType.STRAIGHT || type == SamCardType.STRAIGHT_2;
	}

	static int top(List<CCard> cards)
	{
		return getCardsType(cards) == SamCardType.STRAIGHT_2 ? cards.Max(c => lowRank(c)) : cards.Max(c => rank(c));
	}

	public static void sortCards(ref List<CCard> cards)
	{
		Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);
	}

	public static SamCardType getCardsType(List<CCard> cards)
	{
		if (cards == null || cards.Count == 0)
			return SamCardType.NONE;
		int n = cards.Count;
		if (cards.All(c => rank(c) == rank(cards[0])))
			return n <= 4 ? (SamCardType)n : SamCardType.NONE;
		if (n < 3 || n > 10 || cards.Select(c => rank(c)).Distinct().Count() != n)
			return SamCardType.NONE;
		bool two = cards.Any(c => rank(c) == RANK_TWO);
		List<int> ranks = cards.Select(c => two ? lowRank(c) : rank(c)).ToList();
		if (ranks.Max() - ranks.Min() != n - 1)
			return SamCardType.NONE;
		return two ? SamCardType.STRAIGHT_2 : SamCardType.STRAIGHT;
	}

	public static bool canGambleCards(List<CCard> board_cards, List<CCard> cards)
	{
		SamCardType type = getCardsType(cards);
		if (type == SamCardType.NONE)
			return false;
		if (board_cards == null || board_cards.Count == 0)
			return true;
		SamCardType board_type = getCardsType(board_cards);
		bool same = type == board_type || (isStraight(type) && isStraight(board_type));
		if (same && cards.Count == board_cards.Count)
			return top(cards) > top(board_cards);
		return type == SamCardType.FOUR_OF_KIND && board_type == SamCardType.ONE_CARD && rank(board_cards[0]) == RANK_TWO;
	}

	/// <summary>
	/// The weakest set from hand that beats board_cards (the lowest card, or must_contain, when the
	/// board is empty) and holds must_contain when it is given; null when there is none.
	/// </summary>
	public static List<CCard> getCardsCanGamble(List<CCard> board_cards, List<CCard> hand, CCard must_contain)
	{
		if (board_cards == null || board_cards.Count == 0)
			return must_contain != null ? new List<CCard> { must_contain } : hand.OrderBy(c => c.Value).Take(1).ToList();
		bool straight = isStraight(getCardsType(board_cards));
		return sets(hand, board_cards.Count, straight, must_contain).Concat(sets(hand, 4, false, must_contain))
			.FirstOrDefault(set => canGambleCards(board_cards, set));
	}

	// The sets of count cards in hand (of one rank, or running), each holding must_contain when it
	// is given and else the weakest cards of its ranks, weakest first.
	static IEnumerable<List<CCard>> sets(List<CCard> hand, int count, bool straight, CCard must_contain)
	{
		List<List<CCard>> found = new List<List<CCard>>();
		if (straight)
		{
			for (int low = -2; low + count <= RANK_TWO; low++)
				found.Add(Enumerable.Range(low, count).Select(r => pick(hand, r < 0 ? r + 13 : r, 1, must_contain)).Where(p => p != null).SelectMany(p => p).ToList());
		}
		else
		{
			for (int r = 0; r <= RANK_TWO; r++)
				found.Add(pick(hand, r, count, must_contain) ?? new List<CCard>());
		}
		return found.Where(set => set.Count == count && getCardsType(set) != SamCardType.NONE
			&& (must_contain == null || set.Contains(must_contain))).OrderBy(set => top(set));
	}

	// count cards of rank r: must_contain first when it is of that rank, then the weakest; null
	// when the hand has fewer.
	static List<CCard> pick(List<CCard> hand, int r, int count, CCard must_contain)
	{
		List<CCard> group = hand.Where(c => rank(c) == r).OrderBy(c => c == must_contain ? -1 : c.Value).Take(count).ToList();
		return group.Count == count ? group : null;
	}

	/// <summary>
	/// When leading: the selection itself if it is a set, else the straight that the selected
	/// cards (tapped among them) lie in, completed from the hand with the weakest cards (A and 2
	/// taken low when that makes it one); null when they lie in none.
	/// </summary>
	public static List<CCard> getCardsCanGamble2(List<CCard> hand, List<CCard> selected, CCard tapped)
	{
		if (getCardsType(selected) != SamCardType.NONE)
			return selected;
		foreach (bool low in new[] { false, true })
		{
			List<int> ranks = selected.Select(c => low ? lowRank(c) : rank(c)).ToList();
			List<CCard> set = new List<CCard>(selected);
			for (int r = ranks.Min(); r <= ranks.Max(); r++)
			{
				if (!ranks.Contains(r))
					set.AddRange(pick(hand, r < 0 ? r + 13 : r, 1, null) ?? new List<CCard>());
			}
			if (getCardsType(set) != SamCardType.NONE && set.Contains(tapped))
				return set;
		}
		return null;
	}
}
