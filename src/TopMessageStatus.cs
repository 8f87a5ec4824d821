/// <summary>
/// Two-state visibility flag: SHOW is 0 and HIDE is 1.
/// </summary>
public enum TopMessageStatus
{
	SHOW,
	HIDE
}
