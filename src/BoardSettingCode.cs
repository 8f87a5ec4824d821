/// <summary>
/// Two board setting kinds: BET is 0 and MAX_PLAYER is 1.
/// </summary>
public enum BoardSettingCode
{
	BET,
	MAX_PLAYER
}
