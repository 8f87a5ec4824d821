/*
 * Ranks a poker hand by pooling the player's and board cards and testing hand categories from
 * strongest to weakest. getBestCardsValue asks getCardsByType for each category on a fresh copy of
 * the pool. It upgrades a triple to a full house, pairs to two pair and a flush to a straight
 * flush, then tops BestCards up to five with the highest leftover cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class PokerRule
{
	/// <summary>
	/// Builds new CCard objects from each card's Value and Index under GameCode.POKER, so removals
	/// made for one category never reach the pooled list.
	/// </summary>
	private static List<CCard> cloneCards(List<CCard> cards)
	{
		List<CCard> clones = new List<CCard>();
		foreach (CCard card in cards)
		{
			CCard clone = new CCard(GameCode.POKER, card.Value, card.Index);
			clones.Add(clone);
		}
		return clones;
	}

	/// <summary>
	/// Either list may be null and is then skipped. Kickers are added only while BestCards has
	/// fewer than five cards.
	/// </summary>
	public static PokerValue getBestCardsValue(List<CCard> player_cards, List<CCard> board_cards)
	{
		PokerValue pokerValue = new PokerValue();
		List<CCard> pool = new List<CCard>();
		if (player_cards != null)
		{
			foreach (CCard card in player_cards)
			{
				pool.Add(card);
			}
		}
		if (board_cards != null)
		{
			foreach (CCard card in board_cards)
			{
				pool.Add(card);
			}
		}
		List<PokerCardType> types = new List<PokerCardType>();
		types.Add(PokerCardType.FOUR_OF_KIND);
		types.Add(PokerCardType.FLUSH);
		types.Add(PokerCardType.STRAIGHT);
		types.Add(PokerCardType.STRAIGHT_2);
		types.Add(PokerCardType.THREE_OF_KIND);
		types.Add(PokerCardType.ONE_PAIR);
		types.Add(PokerCardType.HIGH_CARD);
		// The loop stops once a category ranks below the Type already found, which relies on
		// PokerCardType being ordered by strength.
		foreach (PokerCardType pokerCardType in types)
		{
			if (pokerCardType < pokerValue.Type)
			{
				break;
			}
			// A fresh copy per category is needed because the triple and pair branches remove
			// cards from it.
			List<CCard> cards = cloneCards(pool);
			if (pokerCardType == PokerCardType.THREE_OF_KIND)
			{
				List<CCard> cardsByType = getCardsByType(pokerCardType, cards);
				if (cardsByType == null || cardsByType.Count == 0)
				{
					continue;
				}
				pokerValue.Type = pokerCardType;
				foreach (CCard card in cardsByType)
				{
					pokerValue.BestCards.Add(card);
				}
				// Removing the triple keeps the pair search from reusing its cards, so for example
				// 8-8-8 plus 4-4 becomes a full house.
				foreach (CCard card in cardsByType)
				{
					CCard match = cards.FirstOrDefault((CCard c) => c.Value == card.Value);
					cards.Remove(match);
				}
				if (cards == null || cards.Count == 0)
				{
					continue;
				}
				cardsByType = getCardsByType(PokerCardType.ONE_PAIR, cards);
				if (cardsByType == null || cardsByType.Count == 0)
				{
					continue;
				}
				pokerValue.Type = PokerCardType.FULL_HOUSE;
				foreach (CCard card in cardsByType)
				{
					pokerValue.BestCards.Add(card);
				}
			}
			else if (pokerCardType == PokerCardType.ONE_PAIR)
			{
				List<CCard> pairCards = new List<CCard>();
				bool done = false;
				// Each pass removes the pair it found, so the next pass finds the next highest
				// pair. Four collected cards end the loop as two pair.
				while (!done)
				{
					List<CCard> cardsByType = getCardsByType(pokerCardType, cards);
					if (cardsByType == null || cardsByType.Count == 0)
					{
						done = true;
						break;
					}
					pokerValue.Type = PokerCardType.ONE_PAIR;
					pairCards.Add(cardsByType[0]);
					pairCards.Add(cardsByType[1]);
					foreach (CCard card in cardsByType)
					{
						pokerValue.BestCards.Add(card);
					}
					if (pairCards.Count == 4)
					{
						pokerValue.Type = PokerCardType.TWO_PAIR;
						done = true;
					}
					foreach (CCard card in cardsByType)
					{
						CCard match = cards.FirstOrDefault((CCard c) => c.Value == card.Value);
						cards.Remove(match);
					}
					if (cards == null || cards.Count == 0)
					{
						done = true;
						break;
					}
				}
			}
			else
			{
				List<CCard> cardsByType = getCardsByType(pokerCardType, cards);
				if (cardsByType == null || cardsByType.Count == 0)
				{
					continue;
				}
				pokerValue.Type = pokerCardType;
				foreach (CCard card in cardsByType)
				{
					pokerValue.BestCards.Add(card);
				}
				if (pokerCardType == PokerCardType.FLUSH)
				{
					// The straight is sought among every card of the flush's suit, not only its five
					// highest; found, it is the hand.
					List<CCard> suited = cards.Where((CCard c) => c.Suit == cardsByType[0].Suit).ToList();
					List<CCard> straightFlush = getCardsByType(PokerCardType.STRAIGHT, suited) ?? getCardsByType(PokerCardType.STRAIGHT_2, suited);
					if (straightFlush != null && straightFlush.Count > 0)
					{
						pokerValue.Type = PokerCardType.STRAIGHT_FLUSH;
						pokerValue.BestCards = straightFlush;
					}
				}
				else if (pokerCardType == PokerCardType.STRAIGHT_2)
				{
					// The general consecutive-rank search still reports an ordinary straight.
					pokerValue.Type = PokerCardType.STRAIGHT;
				}
			}
		}
		// BestCards holds copies rather than the pooled objects, so the matching pooled card is
		// found by Value. Removing it stops it being added again as a kicker.
		foreach (CCard card in pokerValue.BestCards)
		{
			CCard match = pool.FirstOrDefault((CCard c) => c.Value == card.Value);
			pool.Remove(match);
		}
		// A high-to-low sort makes the top-up take the strongest kickers; a pair from seven cards
		// gets the three highest of the other five.
		Utils.Sort<int, CCard>(ref pool, (CCard card) => card.Value, Utils.Dir.DECENDING);
		while (pokerValue.BestCards.Count < 5 && pool.Count > 0)
		{
			CCard kicker = pool[0];
			pokerValue.BestCards.Add(kicker);
			pool.RemoveAt(0);
		}
		return pokerValue;
	}

	public static void sortCardsValue(ref List<CCard> cards, Utils.Dir direction = Utils.Dir.ASCENDING)
	{
		Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, direction);
	}

	public static void sortCardsRank(ref List<CCard> cards, Utils.Dir direction = Utils.Dir.ASCENDING)
	{
		Utils.Sort<CardRank, CCard>(ref cards, (CCard card) => card.Rank, direction);
	}

	/// <summary>
	/// Returns the cards forming the category, or null when there are too few cards or no match.
	/// The pair, triple and quad checks compare cards that sit next to each other after the sort.
	/// </summary>
	public static List<CCard> getCardsByType(PokerCardType type, List<CCard> cards)
	{
		List<CCard> list = new List<CCard>();
		switch (type)
		{
		case PokerCardType.HIGH_CARD:
		{
			// Returns only the highest card by Value.
			if (cards.Count < 1)
			{
				return null;
			}
			Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.DECENDING);
			list.Add(cards[0]);
			return list;
		}
		case PokerCardType.ONE_PAIR:
		{
			if (cards.Count < 2)
			{
				return null;
			}
			Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.DECENDING);
			int i = 0;
			// With the list sorted high to low, the first adjacent equal-rank pair found is the
			// highest one.
			while (i < cards.Count - 1)
			{
				if (cards[i].Rank != cards[i + 1].Rank)
				{
					i++;
					continue;
				}
				list.Add(cards[i]);
				list.Add(cards[i + 1]);
				return list;
			}
			return null;
		}
		case PokerCardType.THREE_OF_KIND:
		{
			if (cards.Count < 3)
			{
				return null;
			}
			Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.DECENDING);
			int i = 0;
			while (i < cards.Count - 2)
			{
				if (cards[i].Rank != cards[i + 2].Rank)
				{
					i++;
					continue;
				}
				list.Add(cards[i]);
				list.Add(cards[i + 1]);
				list.Add(cards[i + 2]);
				return list;
			}
			return null;
		}
		case PokerCardType.STRAIGHT:
		{
			if (cards.Count < 5)
			{
				return null;
			}
			sortCardsValue(ref cards, Utils.Dir.ASCENDING);
			// Only the Ace-high run matches. The walk goes down from the Ace, takes a King, then
			// each next lower rank, and stops at Ten. A K Q J 10 9 yields A K Q J 10, while A Q J
			// 10 9 fails.
			if (cards[cards.Count - 1].Rank != CardRank.ACE)
			{
				return null;
			}
			list = new List<CCard>();
			if (cards[cards.Count - 1].Rank == CardRank.ACE)
			{
				list.Add(cards[cards.Count - 1]);
			}
			else
			{
				return null;
			}
			for (int i = cards.Count - 2; i >= 0; i--)
			{
				if (list.Count == 1 && cards[i].Rank == CardRank.KING)
				{
					list.Add(cards[i]);
				}
				else
				{
					if (cards[i].Rank == CardRank.TEN)
					{
						list.Add(cards[i]);
						break;
					}
					if (cards[i].Rank == list[list.Count - 1].Rank - 1)
					{
						list.Add(cards[i]);
					}
				}
			}
			if (list.Count < 5)
			{
				return null;
			}
			while (list.Count > 5)
			{
				list.RemoveAt(list.Count - 1);
			}
			if (list.Count == 5)
			{
				return list;
			}
			return null;
		}
		case PokerCardType.STRAIGHT_2:
		{
			if (cards.Count < 5)
			{
				return null;
			}
			Utils.Sort<CardRank, CCard>(ref cards, (CCard card) => card.Rank, Utils.Dir.ASCENDING);
			// Each start card seeds a chain of ranks rising by one, and duplicate ranks never
			// extend it. Dropping from the front keeps the top five, so 3-4-5-6-7-8 gives 4 to 8.
			for (int start = 0; start < cards.Count - 4; start++)
			{
				list = new List<CCard>();
				list.Add(cards[start]);
				CardRank rank = cards[start].Rank;
				for (int i = start + 1; i < cards.Count; i++)
				{
					CCard card = cards[i];
					if (card.Rank == rank + 1)
					{
						list.Add(card);
						rank = card.Rank;
					}
				}
				while (list.Count > 5)
				{
					list.RemoveAt(0);
				}
				if (list.Count == 5)
				{
					return list;
				}
			}
			return null;
		}
		case PokerCardType.FLUSH:
		{
			if (cards.Count < 5)
			{
				return null;
			}
			sortCardsValue(ref cards, Utils.Dir.ASCENDING);
			int i = 0;
			// Gathers every later card of the start card's suit. Trimming the front keeps the five
			// highest by Value, so six hearts lose the lowest.
			while (i < cards.Count - 4)
			{
				list = new List<CCard>();
				list.Add(cards[i]);
				CardSuit suit = cards[i].Suit;
				for (int j = i + 1; j < cards.Count; j++)
				{
					if (cards[j].Suit == suit)
					{
						list.Add(cards[j]);
					}
				}
				while (list.Count > 5)
				{
					list.RemoveAt(0);
				}
				if (list.Count != 5)
				{
					i++;
					continue;
				}
				return list;
			}
			return null;
		}
		case PokerCardType.FOUR_OF_KIND:
		{
			if (cards.Count < 4)
			{
				return null;
			}
			sortCardsValue(ref cards, Utils.Dir.ASCENDING);
			int i = 0;
			while (i < cards.Count - 3)
			{
				// Equal Rank three positions apart in the sorted list means four of a kind.
				if (cards[i].Rank != cards[i + 3].Rank)
				{
					i++;
					continue;
				}
				list.Add(cards[i]);
				list.Add(cards[i + 1]);
				list.Add(cards[i + 2]);
				list.Add(cards[i + 3]);
				return list;
			}
			return null;
		}
		default:
			return null;
		}
	}
}
