// Poker hand categories, ordered by strength (PokerRule relies on the order).
public enum PokerCardType
{
	NONE,
	HIGH_CARD,
	ONE_PAIR,
	TWO_PAIR,
	THREE_OF_KIND,
	STRAIGHT_2,
	STRAIGHT,
	FLUSH,
	FULL_HOUSE,
	FOUR_OF_KIND,
	STRAIGHT_FLUSH
}
