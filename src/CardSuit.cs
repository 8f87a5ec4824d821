/// <summary>
/// Suits take implicit values 0 to 3, from SPADE first to HEART last.
/// </summary>
public enum CardSuit
{
	SPADE,
	CLUB,
	DIAMOND,
	HEART
}
