/// <summary>
/// The login kinds, sent as an int by MLogin; only NORMAL exists.
/// </summary>
public enum LoginType
{
	NORMAL
}
