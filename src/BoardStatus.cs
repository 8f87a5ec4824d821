/// <summary>
/// Board states with implicit values 0, 1 and 2, in declared order.
/// </summary>
public enum BoardStatus
{
	WAITING,
	PLAYING,
	FINISHED
}
