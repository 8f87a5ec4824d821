// The Poker table. For now it holds what the rest of the client reads of it: the raise that the
// slider of listButtonController sets, and the end of a hand (ResultBoardController; Poker shows no
// ready button). Betting rounds and the board cards belong to the Poker board's own issue.
public class PokerBoardController : ResultBoardController
{
    public static PokerBoardController Instance;

    public long valueBetPlus { get; set; }

    void Awake()
    {
        Instance = this;
        GameId = GameCode.POKER;
    }
}
