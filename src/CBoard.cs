/// <summary>
/// Board record with id, name, required money and player counts; type defaults to DEFAULT and bet
/// money type to Zen.
/// </summary>
public class CBoard
{
    public long Id { get; set; }
    public string Name { get; set; }
    public long MoneyRequire { get; set; }
    public int MaxPlayer { get; set; }
    public int NumPlayer { get; set; }
    public TypeBoard BoardType = TypeBoard.DEFAULT;
    public TypeMoney BetMoneyType = TypeMoney.Zen;

    public CBoard()
    {
    }
}
