/*
 * show activates the panel, clears Grid and adds one icon per mini game, each growing from scale
 * zero to full size over 0.2 seconds. Unlike PanelListGame, the Enable check runs at click time,
 * so a disabled game's icon shows the toast.
 */
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using UnityEngine;

// The mini games' round icons over the lobby or a board; they pop in when the list opens.
public class PanelListMiniInGame : MonoBehaviour
{
	private const float POP_TIME = 0.2f;

	public UIGrid Grid;
	public GameObject GameItemObj;

	public void show ()
	{
		gameObject.SetActive (true);
		clear ();
		onRunAtion ();
	}

	public void clear ()
	{
		Utils.cleanAllChilds (Grid.gameObject);
	}

	public void onRunAtion ()
	{
		foreach (IGame game in MiniGameManager.Instance.Games.Values) {
			GameCode code = (GameCode)game.Code;
			GameObject go = NGUITools.AddChild (Grid.gameObject, GameItemObj);
			go.GetComponent<GameItem> ().init (game, delegate {
				if (game.Enable)
					MiniGameManager.JoinGameRequest (code);
				else
					GameController.showToast (Config.GetText ("TXT_GAME_IN_DEVERLOPING"));
			}, true);
			go.transform.localScale = Vector3.zero;
			TweenScale.Begin (go, POP_TIME, Vector3.one);
		}
		Grid.Reposition ();
	}
}
