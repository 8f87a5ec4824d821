             
/// <summary>
/// Data holder pairing a user name with a jackpot balance.
/// </summary>
public class JackPotItem
{
    public string UserName;
    public long Balance;
}
