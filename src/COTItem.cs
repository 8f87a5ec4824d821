/// <summary>
/// Plain data holder for a card's value, code, count and OTP code.
/// </summary>
public class COTItem
{
    public int CardValue;
    public int CardCode;
    public int NumberOfCard;
    public string OTPCode;
}
