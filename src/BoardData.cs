/// <summary>
/// Plain data record for one board: id, player limit and count, bet, status.
/// </summary>
public class BoardData
{
    public int Id { get; set; }
    public int MaxPlayer { get; set; }
    public int NumPlayer { get; set; }
    public int Bet { get; set; }
    public BoardStatus Status { get; set; }

    public BoardData()
    {
    }
}
