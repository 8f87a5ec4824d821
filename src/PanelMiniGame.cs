/*
 * Keeps a singleton list of mini-game board panels and raises a requested board above the others,
 * with a mask behind it. Boards join the list through addChild, which resets their depth to
 * MinDepth (zero unless set), or getListBoardMiniGames, which adds each direct child's UIPanel.
 * showBoard activates the mask, puts the matching board at depth 50 and the mask at 49.
 */
using UnityEngine;
using System.Linq;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using System.Collections.Generic;

public class PanelMiniGame : MonoBehaviour
{
		public static PanelMiniGame Instance;
		int MinDepth;
		int MarkDepth = 49;
		int ShowDepth = 50;
		int FLoatDepth = 50;
		public List<UIPanel> MiniGameBoards;
		public UIPanel Mask;
		
		void Awake ()
		{
				Instance = this;
		}
		
		public void addChild (UIPanel panel)
		{
				panel.depth = MinDepth;
				MiniGameBoards.Add (panel);
		}
		
		public void getListBoardMiniGames ()
		{
				// Nothing is checked for existing entries, so each call appends every child again.
				foreach (Transform child in this.transform) {
						MiniGameBoards.Add (child.gameObject.GetComponent<UIPanel> ());
				}
		}
		
		public void showBoard (GameCode code)
		{
				showMark ();
				// LINQ First throws InvalidOperationException when no board's IGame reports this
				// code.
				var p = MiniGameBoards.First (x => x.GetComponent<IGame> ().Code == (int)code);
				p.depth = FLoatDepth;
				Mask.depth = MarkDepth;
		}
		
		public void showMark ()
		{
				if (Mask != null) {
						Mask.gameObject.SetActive (true);
				}
		}

		public void hideMark ()
		{
				if (Mask != null) {
						Mask.gameObject.SetActive (false);
				}
		}

}
