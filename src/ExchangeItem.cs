/// <summary>
/// Pairs an amount with its Zen value for one exchange option.
/// </summary>
public class ExchangeItem
{
    public int amount;
    public int zen;
}
