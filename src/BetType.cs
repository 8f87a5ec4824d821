// The side of a Tai Xiu bet.
public enum BetType : int
{
	NONE,
	TAI,
	XIU
}
