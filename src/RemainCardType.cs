// Kinds of cards left in a hand at the end of a TLMN/Sam round ("thối"), sent by the server per player.
public enum RemainCardType : int
{
	NONE,
	TWO,
	FOUR_OF_KIND,
	STRAIGHT_PAIR
}
