/// <summary>
/// Chat scopes: LOBBY is 0 and ALL is 1.
/// </summary>
public enum CurrentStateChat
{
	LOBBY,
	ALL
}
