// A seat of the Co Tuong table; its game clock is BasePlayerController.mTotalTimerScript.
public class CotuongPlayer : BasePlayerController
{
    // 0 won, -1 draw, otherwise lost.
    public void setRankInBoard(int rank_in_board)
    {
        RankInBoard = rank_in_board;
        EndGameEffect.SetActive(true);
        EndGameEffect.GetComponentInChildren<UILabel>().text =
            Config.GetText(rank_in_board == 0 ? "CO_TUONG_THANG" : rank_in_board == -1 ? "CO_TUONG_HOA" : "CO_TUONG_THUA");
    }
}
