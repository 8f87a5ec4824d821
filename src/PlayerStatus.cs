/// <summary>
/// Seat states in a hand; NE is another name for NONE.
/// </summary>
public enum PlayerStatus
{
	NONE,
	PLAYING,
	FINISHED,
	VIEWING,
	NE = NONE
}
