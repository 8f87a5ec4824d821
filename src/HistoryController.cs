using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

// The Xoc Dia table's strip of recent results: each entry of the server's history is the number of
// red faces of a round, shown as "chan" (even) or "le" (odd).
public class HistoryController : MonoBehaviour
{
    public UIGrid Grid;
    public GameObject ItemPrefab;

    private List<UISprite> items = new List<UISprite>();

    public void ClearHistory()
    {
        foreach (UISprite item in items)
            item.gameObject.SetActive(false);
    }

    public void SetHistory(JSONArray history)
    {
        ClearHistory();
        for (int i = 0; i < history.Count; i++)
        {
            if (items.Count <= i)
                items.Add(NGUITools.AddChild(Grid.gameObject, ItemPrefab).GetComponent<UISprite>());
            items[i].gameObject.SetActive(true);
            items[i].spriteName = history[i].AsInt % 2 == 0 ? "chan" : "le";
        }
        Grid.Reposition();
    }
}
