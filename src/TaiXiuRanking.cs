using System.Collections.Generic;

// The Tai Xiu ranking popup: RankMiniPoker's tabs and rows, asking for Tai Xiu's ranking (450).
public class TaiXiuRanking : RankMiniPoker
{
	public override void onRankingButtonClick (TypeMoney type)
	{
		MiniGameManager.SendMessage (new Dictionary<byte, object> () {
			{ (byte)PARAM.GAME_ID, TaiXiuBoardController.Instance.Code },
			{ (byte)PARAM.SUB_OP, 450 },
			{ (byte)PARAM.TYPE_MONEY, type }
		});
	}
}
