/// <summary>
/// Carrier codes start at 1, so a zero value matches no member.
/// </summary>
public enum TelcoCode
{
	VIETTEL = 1,
	MOBIFONE,
	VINAPHONE
}
