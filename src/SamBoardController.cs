using System.Collections.Generic;

// The Sâm table. For now it holds what the rest of the client reads of it: the cards on the board,
// which SamPlayerController guides a selection against, and the end of a hand (ResultBoardController).
// The hand itself (deal, "báo sâm", plays) belongs to the Sâm board's own issue.
public class SamBoardController : ResultBoardController
{
    public List<CCard> BoardCards = new List<CCard>();

    void Awake()
    {
        GameId = GameCode.SAM;
    }
}
