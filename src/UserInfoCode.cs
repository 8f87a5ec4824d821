/// <summary>
/// User profile field codes, numbered 0 to 3.
/// </summary>
public enum UserInfoCode
{
	DISPLAY_NAME = 0,
	STATUS_TEXT,
	ADDRESS,
	PHONE_NUMBER
}
