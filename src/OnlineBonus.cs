// One online or daily bonus (tags 420 and 422).
public class OnlineBonus
{
	public long Gold;
	public TypeMoney TypeMoney;
	public bool Used;
	public bool Allow;
	public string Content;
	public int LogCode;
}
