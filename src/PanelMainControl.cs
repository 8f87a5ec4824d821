/*
 * Drives the main lobby panel. Awake wires each assigned button to a handler. show() activates the
 * panel, fills the main-game and mini-game lists, then selects the main-game tab. The two tab
 * handlers switch pnMainGame and pnMiniGame so that one is active and the other hidden. Of the
 * remaining buttons, VIP and tournament show a localized coming-soon toast, news starts the
 * loading indicator and requests the advertisement list, ranking opens the rankings popup with 0,
 * and gift and event do nothing.
 */
using UnityEngine;

public class PanelMainControl : MonoBehaviour
{

	public PanelListGame pnMainGame;
	public PanelListGame pnMiniGame;
	
	public UIButton btnMainGame;
	public UIButton btnMiniGame;
	
	public UIButton btnVip;
	public UIButton btnEvent;
	public UIButton btnNew;
	public UIButton btnTounament;
	public UIButton btnRanking;
	public UIButton btnGift;

	public PanelListBoard pnListBoard;
	
	/// <summary>
	/// Each button is wired only when it is assigned in the scene. EventDelegate.Set replaces any
	/// existing onClick delegates instead of appending, so running this again does not stack
	/// handlers.
	/// </summary>
	void Awake () {
		
		if (btnMainGame != null)
		{
			EventDelegate.Set(btnMainGame.onClick,delegate() { onGameCardClick(); });
		}
		if (btnMiniGame != null)
		{
			EventDelegate.Set(btnMiniGame.onClick,delegate() { onMiniGameClick(); });
		}
		if (btnVip != null)
		{
			EventDelegate.Set(btnVip.onClick,delegate() { onVipClick(); });
		}
		if (btnEvent != null)
		{
			EventDelegate.Set(btnEvent.onClick,delegate() { onEventClick(); });
		}
		if (btnNew != null)
		{
			EventDelegate.Set(btnNew.onClick,delegate() { onNewsClick(); });
		}
		if (btnTounament != null)
		{
			EventDelegate.Set(btnTounament.onClick,delegate() { onTournamentClick(); });
		}
		if (btnRanking != null)
		{
			EventDelegate.Set(btnRanking.onClick,delegate() { onRankingClick(); });
		}
		if (btnGift != null)
		{
			EventDelegate.Set(btnGift.onClick,delegate() { onGiftClick(); });
		}
	}
	
	public void show() {
		gameObject.SetActive(true);
		
		// Both lists are filled before the tab switch, and the mini-game list uses its own
		// showMiniGame entry point.
		pnMainGame.show();
		pnMiniGame.showMiniGame();
		
		// Resets to the main-game tab on every show, so a mini-game tab chosen earlier is not
		// kept.
		onGameCardClick();
	}
	
	public void onGameCardClick() {
		pnMainGame.gameObject.SetActive(true);
		pnMiniGame.gameObject.SetActive(false);
	}
	
	public void onMiniGameClick() {
		
		pnMainGame.gameObject.SetActive(false);
		pnMiniGame.gameObject.SetActive(true);
	}
	
	public void onVipClick() {
		GameController.showToast(Localization.Get("comming_soon"));
	}
	
	public void onNewsClick() {
		// The loading indicator is turned on before the request. PopupAds.show is one place that
		// turns it off again with onLoadComplete, when the returned list is empty.
		GameController.onLoading(true);
		MessageSender.MGetListAdvertisement();
	}
	
	public void onTournamentClick() {
		GameController.showToast(Localization.Get("comming_soon"));
	}
	
	public void onGiftClick() {
		
	}
	
	public void onEventClick() {
		
	}
	
	public void onRankingClick() {
		GameController.Instance.PopupRankings.show(0);
	}
}
