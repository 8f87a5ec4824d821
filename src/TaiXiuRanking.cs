using System.Collections.Generic;

// The Tai Xiu ranking popup: RankMiniPoker's tabs and rows, asking for Tai Xiu's ranking (450).
public class TaiXiuRanking : RankMiniPoker
{
	public override void onRankingButtonClick (TypeMoney type)
	{
		MiniGameManager.SendMessage (new Dictionary<byte, object> () {
			{ (byte)102, TaiXiuBoardController.Instance.Code },
			{ (byte)103, 450 },
			{ (byte)1, type }
		});
	}
}
