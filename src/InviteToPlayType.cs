/// <summary>
/// Two invitation scopes: ALL is 0 and FRIEND is 1.
/// </summary>
public enum InviteToPlayType
{
	ALL,
	FRIEND
}
