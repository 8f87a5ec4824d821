/*
 * Keeps one ranking list per money type while the popup is open, and clears it when the popup
 * closes or reopens. A tab click draws the cached list, or sends getRanking and stores an empty
 * placeholder. GotResponse stores the reply and draws it only if its tab is the selected one. Rows
 * come from a pool of RankingItem objects that only grows.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

// The Up/Down ranking popup: a Zen and a Gold tab, each asked once per opening with
// {codeRun: "getRanking", moneyType}; the reply's data rows are {displayName, balance}.
public class UpDownRanking : MonoBehaviour
{
    public UIButton TabZen;
    public UIButton TabGold;
    public GameObject RankingItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;

    private Dictionary<TypeMoney, JSONArray> cache = new Dictionary<TypeMoney, JSONArray>();
    private List<RankingItem> RankingItems = new List<RankingItem>();

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            onCloseClick();
    }

    public void show(int tab_index)
    {
        cache.Clear();
        gameObject.SetActive(true);
        onTabHeaderClick(tab_index);
    }

    public void TabZenClick()
    {
        onTabHeaderClick(0);
    }

    public void TabGoldClick()
    {
        onTabHeaderClick(1);
    }

    public void onCloseClick()
    {
        gameObject.SetActive(false);
        cache.Clear();
    }

    public void GotResponse(ResponseBase response)
    {
        GameController.onLoadComplete();
        TypeMoney type = (TypeMoney)response.Data["moneyType"].AsInt;
        cache[type] = response.Data["data"].AsArray;
        // The selected tab is the one whose button is disabled, so a reply for the other tab is
        // only cached.
        if (!(type == TypeMoney.Zen ? TabZen : TabGold).isEnabled)
            fetchData(response.Data["data"].AsArray);
    }

    void onTabHeaderClick(int index)
    {
        TypeMoney type = index == 0 ? TypeMoney.Zen : TypeMoney.Gold;
        TabZen.isEnabled = type != TypeMoney.Zen;
        TabGold.isEnabled = type != TypeMoney.Gold;
        JSONArray data;
        if (cache.TryGetValue(type, out data))
        {
            fetchData(data);
            return;
        }
        RequestBase request = new RequestBase();
        request.Data["codeRun"] = "getRanking";
        request.Data["moneyType"] = new JSONData((int)type);
        UpDownNetwork.SendResquest(request);
        GameController.onLoading(false);
        // The placeholder keeps a second click during the wait from sending another request; that
        // click shows an empty list until the reply redraws it.
        cache[type] = new JSONArray();
    }

    /// <summary>
    /// Pooled rows are hidden first, and new rows are added only beyond the pool's size. For
    /// example, 12 rows followed by 5 leaves 5 shown and 7 hidden. long.Parse throws when a balance
    /// is not a whole number.
    /// </summary>
    void fetchData(JSONArray data)
    {
        foreach (RankingItem item in RankingItems)
            item.gameObject.SetActive(false);
        for (int i = 0; i < data.Count; i++)
        {
            if (RankingItems.Count <= i)
                RankingItems.Add(NGUITools.AddChild(Grid.gameObject, RankingItemPrefab).GetComponent<RankingItem>());
            RankingItems[i].gameObject.SetActive(true);
            RankingItems[i].SetContent(i + 1, data[i]["displayName"], long.Parse(data[i]["balance"]));
        }
        Grid.Reposition();
        ScrollView.ResetPosition();
    }
}
