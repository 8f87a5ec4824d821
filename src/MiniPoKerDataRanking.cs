// One row of the Mini Poker ranking: place, player and amount won.
public class MiniPoKerDataRanking
{
    public int Rank { get; set; }
    public string DisplayName { get; set; }
    public long WinValue { get; set; }
}
