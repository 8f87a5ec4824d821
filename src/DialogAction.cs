/// <summary>
/// Dialog actions take values 0 to 3 in declared order.
/// </summary>
public enum DialogAction
{
	InfoOnly,
	OpenUrl,
	QuitBoard,
	QuitGame
}
