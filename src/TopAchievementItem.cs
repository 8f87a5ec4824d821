/*
 * Fills one row of a top-achievement list from a player's data and rank; ranks up to 3 show a
 * champion sprite, higher ranks show a number label.
 */
using UnityEngine;

public class TopAchievementItem : MonoBehaviour
{

	public UISprite iconRank;
	public UISprite AvatarDefault;
	public UILabel lblName;
	public UILabel lblWinTime;
	public UILabel lblLoseTime;
	public UILabel lblRank;
	public UILabel lblGameName;
	public UITexture Avatar;
	public GameObject TopLine;
	public GameObject GameName;

	public void show (CPlayerData player_data, int rank, string game_name = "")
	{
		lblRank.gameObject.SetActive (rank > 3);
		iconRank.gameObject.SetActive (rank <= 3);
		if (rank <= 3) {
			// Rank 2 gives the sprite name champion_2; any rank at or below 3, including 0, takes
			// this path.
			iconRank.spriteName = "champion_" + rank;
		} else {
			lblRank.text = rank.ToString ();
		}
		this.lblName.text = player_data.Name;
		this.lblWinTime.text = Config.GetText ("TXT_THANG") + player_data.WinTime;
		this.lblLoseTime.text = player_data.LoseTime.ToString ();
		TopLine.SetActive (rank == 1);
		// The game name header shows only on the first row, and only when a non-empty name was
		// passed.
		GameName.SetActive (rank == 1 && game_name != string.Empty);
		this.lblGameName.text = game_name.ToUpper ();
	}
}
