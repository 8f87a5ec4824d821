/// <summary>
/// Holds a phone card's code and serial number as two strings.
/// </summary>
public class PhoneCard
{
    public string CardCode;
    public string CardSerial;
}
