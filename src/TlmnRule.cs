/*
 * The rules of Tiến lên miền Nam over CCard.Value, where Value / 4 is the strength of the rank
 * (0 is a three, 11 an ace, 12 a two) and Value % 4 the suit, so a higher Value is a stronger card.
 * A play beats the board when it has the same type and size and a higher top card, or when it
 * "chops": three straight pairs beat a single two, four of a kind beats a two or a pair of twos,
 * four straight pairs beat up to two twos, three straight pairs and four of a kind. A two never
 * sits in a straight or in straight pairs.
 */
using System.Collections.Generic;
using System.Linq;

public class TlmnRule
{
	const int RANK_TWO = 12;

	static int rank(CCard card)
	{
		return card.Value / 4;
	}

	static int top(List<CCard> cards)
	{
		return cards.Max(c => c.Value);
	}

	public static TlmnCardType getCardsType(List<CCard> cards)
	{
		if (cards == null || cards.Count == 0)
			return TlmnCardType.NONE;
		List<CCard> sorted = cards.OrderBy(c => c.Value).ToList();
		int n = sorted.Count;
		if (sorted.All(c => rank(c) == rank(sorted[0])))
		{
			switch (n)
			{
				case 1: return TlmnCardType.ONE_CARD;
				case 2: return TlmnCardType.PAIR;
				case 3: return TlmnCardType.THREE_OF_KIND;
				case 4: return TlmnCardType.FOUR_OF_KIND;
			}
			return TlmnCardType.NONE;
		}
		if (rank(sorted[n - 1]) == RANK_TWO)
			return TlmnCardType.NONE;
		if (n >= 3 && isRun(sorted, 1))
			return TlmnCardType.STRAIGHT;
		if (n == 6 && isRun(sorted, 2))
			return TlmnCardType.THREE_STRAIGHT_PAIR;
		if (n == 8 && isRun(sorted, 2))
			return TlmnCardType.FOUR_STRAIGHT_PAIR;
		return TlmnCardType.NONE;
	}

	// True when sorted holds groups of size cards of one rank each, on consecutive ranks.
	static bool isRun(List<CCard> sorted, int size)
	{
		if (sorted.Count % size != 0)
			return false;
		for (int i = 0; i < sorted.Count; i++)
		{
			if (rank(sorted[i]) != rank(sorted[0]) + i / size)
				return false;
		}
		return true;
	}

	public static bool canGambleCards(List<CCard> board_cards, List<CCard> cards)
	{
		TlmnCardType type = getCardsType(cards);
		if (type == TlmnCardType.NONE)
			return false;
		if (board_cards == null || board_cards.Count == 0)
			return true;
		return beats(cards, type, board_cards, getCardsType(board_cards));
	}

	static bool beats(List<CCard> cards, TlmnCardType type, List<CCard> board_cards, TlmnCardType board_type)
	{
		if (type == board_type && cards.Count == board_cards.Count)
			return top(cards) > top(board_cards);
		bool twos = board_cards.All(c => rank(c) == RANK_TWO);
		switch (type)
		{
			case TlmnCardType.THREE_STRAIGHT_PAIR:
				return twos && board_type == TlmnCardType.ONE_CARD;
			case TlmnCardType.FOUR_OF_KIND:
				return (twos && board_cards.Count <= 2) || board_type == TlmnCardType.THREE_STRAIGHT_PAIR;
			case TlmnCardType.FOUR_STRAIGHT_PAIR:
				return (twos && board_cards.Count <= 2) || board_type == TlmnCardType.THREE_STRAIGHT_PAIR
					|| board_type == TlmnCardType.FOUR_OF_KIND;
		}
		return false;
	}

	/// <summary>
	/// The weakest set from hand that beats board_cards (any set when the board is empty) and holds
	/// must_contain when it is given; null when there is none. A set of the board's own type is
	/// preferred to a chop.
	/// </summary>
	public static List<CCard> getCardsCanGamble(List<CCard> board_cards, List<CCard> hand, CCard must_contain)
	{
		List<List<CCard>> candidates = new List<List<CCard>>();
		if (board_cards == null || board_cards.Count == 0)
		{
			if (must_contain != null)
				candidates.Add(new List<CCard> { must_contain });
			else if (hand.Count > 0)
				candidates.Add(new List<CCard> { hand.OrderBy(c => c.Value).First() });
		}
		else
		{
			TlmnCardType board_type = getCardsType(board_cards);
			int top_value = top(board_cards);
			addSets(candidates, hand, board_type, board_cards.Count, must_contain, top_value);
			addSets(candidates, hand, TlmnCardType.THREE_STRAIGHT_PAIR, 6, must_contain, -1);
			addSets(candidates, hand, TlmnCardType.FOUR_OF_KIND, 4, must_contain, -1);
			addSets(candidates, hand, TlmnCardType.FOUR_STRAIGHT_PAIR, 8, must_contain, -1);
			candidates = candidates.Where(set => canGambleCards(board_cards, set)).ToList();
		}
		return candidates.FirstOrDefault();
	}

	// Adds, weakest first, the sets of that type and size in hand that hold must_contain (when
	// given) and whose top card is above top_value.
	static void addSets(List<List<CCard>> sets, List<CCard> hand, TlmnCardType type, int count, CCard must_contain, int top_value)
	{
		List<List<CCard>> found = new List<List<CCard>>();
		var by_rank = hand.GroupBy(c => rank(c)).ToDictionary(g => g.Key, g => g.OrderBy(c => c.Value).ToList());
		switch (type)
		{
			case TlmnCardType.ONE_CARD:
			case TlmnCardType.PAIR:
			case TlmnCardType.THREE_OF_KIND:
			case TlmnCardType.FOUR_OF_KIND:
				foreach (var group in by_rank.Values)
				{
					if (group.Count >= count)
						found.Add(pick(group, count, must_contain, top_value));
				}
				break;
			case TlmnCardType.STRAIGHT:
			case TlmnCardType.THREE_STRAIGHT_PAIR:
			case TlmnCardType.FOUR_STRAIGHT_PAIR:
				int size = type == TlmnCardType.STRAIGHT ? 1 : 2;
				int length = count / size;
				for (int low = 0; low + length <= RANK_TWO; low++)
				{
					List<CCard> set = new List<CCard>();
					for (int r = low; r < low + length && set != null; r++)
					{
						List<CCard> group;
						if (!by_rank.TryGetValue(r, out group) || group.Count < size)
							set = null;
						else
						{
							List<CCard> part = pick(group, size, must_contain, r == low + length - 1 ? top_value : -1);
							if (part == null)
								set = null;
							else
								set.AddRange(part);
						}
					}
					if (set != null)
						found.Add(set);
				}
				break;
		}
		sets.AddRange(found.Where(set => set != null && set.Count == count
			&& (must_contain == null || set.Any(c => c.Value == must_contain.Value))
			&& top(set) > top_value).OrderBy(set => top(set)));
	}

	// count cards of one rank group: must_contain when it is of this rank, then the weakest, with
	// the top card above top_value; null when the group cannot give that.
	static List<CCard> pick(List<CCard> group, int count, CCard must_contain, int top_value)
	{
		List<CCard> set = group.Where(c => must_contain != null && c.Value == must_contain.Value).ToList();
		List<CCard> others = group.Where(c => !set.Contains(c)).ToList();
		int free = count - set.Count;
		List<CCard> weakest = set.Concat(others.Take(free)).ToList();
		if (top(weakest) > top_value)
			return weakest;
		CCard higher = others.FirstOrDefault(c => c.Value > top_value);
		if (free == 0 || higher == null)
			return null;
		set.AddRange(others.Where(c => c != higher).Take(free - 1));
		set.Add(higher);
		return set;
	}

	/// <summary>
	/// When leading: the selection itself if it is a valid set, else the straight or the straight
	/// pairs that the selected cards (tapped among them) lie in, completed from the hand with the
	/// weakest cards; null when they lie in none.
	/// </summary>
	public static List<CCard> getCardsCanGamble2(List<CCard> hand, List<CCard> selected, CCard tapped)
	{
		if (getCardsType(selected) != TlmnCardType.NONE)
			return selected;
		int low = selected.Min(c => rank(c));
		int high = selected.Max(c => rank(c));
		if (high >= RANK_TWO)
			return null;
		for (int size = 1; size <= 2; size++)
		{
			if (selected.GroupBy(c => rank(c)).Any(g => g.Count() > size))
				continue;
			List<CCard> set = new List<CCard>(selected);
			for (int r = low; r <= high; r++)
			{
				foreach (CCard card in hand.Where(c => rank(c) == r && !set.Contains(c)).OrderBy(c => c.Value))
				{
					if (set.Count(c => rank(c) == r) < size)
						set.Add(card);
				}
			}
			if (getCardsType(set) != TlmnCardType.NONE && set.Contains(tapped))
				return set;
		}
		return null;
	}
}
