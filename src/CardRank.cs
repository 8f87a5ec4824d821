/// <summary>
/// Ranks ACE to KING take values 0 to 12, so ace is the lowest.
/// </summary>
public enum CardRank
{
	ACE = 0,
	TWO,
	THREE,
	FOUR,
	FIVE,
	SIX,
	SEVEN,
	EIGHT,
	NINE,
	TEN,
	JACK,
	QUEEN,
	KING
}
