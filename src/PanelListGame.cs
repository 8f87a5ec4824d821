/*
 * Calls Utils.cleanAllChilds on Grid, then adds one GameItem per game, named by its Sort, and
 * repositions the grid. show lists GameController.ListGames and wires an active game to request
 * its board list for the current room and money type. showMiniGame lists MiniGameManager's games
 * and wires an enabled one to a join request. A game that is not available shows a toast instead.
 */
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using UnityEngine;

// A tab of game tiles: the main games (show) or the mini games (showMiniGame).
public class PanelListGame : MonoBehaviour
{
	public UIGrid Grid;
	public GameObject GameItemObj;

	public void show ()
	{
		Utils.cleanAllChilds (Grid.gameObject);
		foreach (CGame game in GameController.ListGames) {
			GameObject go = NGUITools.AddChild (Grid.gameObject, GameItemObj);
			go.name = "game" + game.Sort;
			GameItem item = go.GetComponent<GameItem> ();
			// Each delegate captures this per-iteration copy of the game code.
			GameCode code = game.Id;
			EndCallback callback = delegate {
				item.onMainGameChoose ();
				GameController.onLoading (true);
				MessageSender.MBoardListRequest (code, GameController.CurrentRoomId, GameController.TypeMoneyBet);
			};
			item.init (game, code, game.Active ? callback : notAvailable);
		}
		Grid.Reposition ();
	}

	public void showMiniGame ()
	{
		Utils.cleanAllChilds (Grid.gameObject);
		foreach (IGame game in MiniGameManager.Instance.Games.Values) {
			GameCode code = (GameCode)game.Code;
			EndCallback callback = delegate {
				MiniGameManager.JoinGameRequest (code);
			};
			GameObject go = NGUITools.AddChild (Grid.gameObject, GameItemObj);
			go.name = "game" + game.Sort;
			go.GetComponent<GameItem> ().init (game, game.Enable ? callback : notAvailable);
		}
		Grid.Reposition ();
	}

	private void notAvailable ()
	{
		GameController.showToast (Config.GetText ("TXT_GAME_IN_DEVERLOPING"));
	}
}
