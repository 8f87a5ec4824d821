/*
 * Fills a grid with card rows from a JSON array of cardNumber/cardType objects. Rows are pooled by
 * index: existing ones are re-shown and updated, and new ones are created from the prefab only
 * when the pool is short.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class HistoryManager : MonoBehaviour
{
	private List<UpDownHistoryItem> Items = new List<UpDownHistoryItem> (11);
	
	public GameObject HistoryItemPrefab;
	
	public UIGrid TheGrid;

	public int Size;
	
	public void SetHistory (JSONArray data)
	{
		// Rows beyond data.Count keep their earlier state, so a shorter list needs ClearHistory
		// first to hide stale rows.
		Size = data.Count;
		
		for (int i = 0; i < data.Count; ++i) {
			JSONClass jdata = data [i].AsObject;
			
			int number = jdata ["cardNumber"].AsInt;
			int type = jdata ["cardType"].AsInt;
			
			UpDownHistoryItem item = null;
			if (Items.Count > i) {
				item = Items [i];
				item.gameObject.SetActive (true);
			} else {
				GameObject newItem = NGUITools.AddChild (this.gameObject, HistoryItemPrefab);
				item = newItem.GetComponent<UpDownHistoryItem> ();
				Items.Add (item);
				
				TheGrid.Reposition ();
			}
			
			item.SetCard (number, type);
		}
	}

	/// <summary>
	/// Hides the rows but keeps them in Items for reuse by the next SetHistory.
	/// </summary>
	public void ClearHistory ()
	{
		foreach (var item in Items) {
			item.gameObject.SetActive (false);
		}
	}
}
