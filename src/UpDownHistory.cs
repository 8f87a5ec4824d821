/*
 * Popup listing past rounds, with one tab per money type. A tab's disabled state marks it as the
 * selected one. Each tab's rows are fetched from the server once per opening and cached.
 * GotResponse stores a reply in the cache for its money type and draws it only if that tab is
 * still selected. show and onCloseClick drop both caches, so each opening fetches fresh data.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class UpDownHistory : MonoBehaviour
{
	public UIButton TabZen;
	
	public UIButton TabGold;
	
	private JSONArray topZenCache;

	private JSONArray topGoldCache;

	private const int MAX_HISTORY_ITEMS = 100;

	public GameObject HistoryItemPrefab;
	
	public UIGrid Grid;

	public UIScrollView ScrollView;

	private List<UpDownPopUpHistoryItem> HistoryItems = new List<UpDownPopUpHistoryItem> (MAX_HISTORY_ITEMS);
	
	void Start ()
	{
	
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
			onCloseClick ();
	}
	
	public void GotResponse (ResponseBase response)
	{
		GameController.onLoadComplete ();
		TypeMoney t = (TypeMoney)response.Data ["moneyType"].AsInt;
		if (t == TypeMoney.Zen) {
			topZenCache = response.Data ["data"].AsArray;
			if (!TabZen.isEnabled)
				fetchData (topZenCache);
		} else {
			topGoldCache = response.Data ["data"].AsArray;
			if (!TabGold.isEnabled)
				fetchData (topGoldCache);
		}
	}
	
	public void TabZenClick ()
	{
		onTabHeaderClick (0);
	}

	public void TabGoldClick ()
	{
		onTabHeaderClick (1);
	}

	public void show (int tab_index)
	{
		topZenCache = topGoldCache = null;
		gameObject.SetActive (true);
		onTabHeaderClick (tab_index);
	}

	private void onTabHeaderClick (int index)
	{
		if (index == 0) {
			TabZen.isEnabled = false;
			TabGold.isEnabled = true;
			// The empty placeholder stops repeat clicks from sending another request; until the
			// reply arrives, returning to this tab draws an empty list.
			if (topZenCache == null) {
				RequestBase rq = new RequestBase ();
				rq.Data ["codeRun"] = "getHistory";
				rq.Data ["moneyType"] = new JSONData ((int)TypeMoney.Zen);
				UpDownNetwork.SendResquest (rq);
				GameController.onLoading (false);
				topZenCache = new JSONArray ();
			} else {
				fetchData (topZenCache);
			}
		} else {
			TabZen.isEnabled = true;
			TabGold.isEnabled = false;
			if (topGoldCache == null) {
				RequestBase rq = new RequestBase ();
				rq.Data ["codeRun"] = "getHistory";
				rq.Data ["moneyType"] = new JSONData ((int)TypeMoney.Gold);
				UpDownNetwork.SendResquest (rq);
				GameController.onLoading (false);
				topGoldCache = new JSONArray ();
			} else {
				fetchData (topGoldCache);
			}
		}
	}
	
	public void onCloseClick ()
	{
		gameObject.SetActive (false);
		topZenCache = topGoldCache = null;
	}
	
	/// <summary>
	/// Hides all pooled rows, then re-shows or creates one per entry. Each entry's "results" field
	/// is a JSON string parsed again for the card. New rows get their 1-based index appended to the
	/// name, and the grid and scroll view are reset once after the loop.
	/// </summary>
	private void fetchData (JSONArray data)
	{
		ClearList ();
		for (int i = 0; i < data.Count; ++i) {
			JSONClass jdata = data [i].AsObject;
			
			JSONNode cardData = JSON.Parse (jdata ["results"]);
			
			UpDownPopUpHistoryItem item = null;
			if (HistoryItems.Count > i) {
				item = HistoryItems [i];
				item.gameObject.SetActive (true);
			} else {
				GameObject newItem = NGUITools.AddChild (Grid.gameObject, HistoryItemPrefab);
				newItem.name += (i + 1);
				item = newItem.GetComponent<UpDownPopUpHistoryItem> ();
				HistoryItems.Add (item);
			}

			item.SetData (i,
				jdata ["session"].AsInt,
				jdata ["time"],
				long.Parse (jdata ["betValue"]),
				cardData ["cardNumber"].AsInt,
				cardData ["cardType"].AsInt,
				jdata ["note"],
				long.Parse (jdata ["winValue"]));
		}
		Grid.Reposition ();
		ScrollView.ResetPosition ();
	}
	
	public void ClearList ()
	{
		foreach (var item in HistoryItems) {
			item.gameObject.SetActive (false);
		}
	}
}
