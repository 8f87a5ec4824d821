/*
 * Shows a leaderboard pop-up with two tabs, each listing players ranked by one balance. The first
 * visit to a tab asks the Ranking singleton for that list and stores an empty array to mark the
 * request as pending. GotResponse later stores the real array and draws it if its tab is still the
 * chosen one. fetchData fills a pool of reused rows, and both caches are cleared on show and on
 * close, so every opening fetches fresh lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.LoadBalancing.ObneLio.Games;
using SimpleJSON;

public class PopupRankings : MonoBehaviour {
    /// <summary>
    /// Only sets the starting capacity of RankingItems; fetchData adds rows beyond it when more
    /// entries arrive.
    /// </summary>
    private const int MAX_RANKING_ITEMS = 20;

    public UIButton TabZen;
    public UIButton TabGold;

    public GameObject RankingItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;
    private JSONArray topZenCache;
    private JSONArray topGoldCache;
    List<RankingItem> RankingItems = new List<RankingItem>(MAX_RANKING_ITEMS);


    // Use this for initialization
    void Start() {
        // A show before the first Start has already chosen a tab and asked for its list.
        if (this.topZenCache == null && this.topGoldCache == null) {
            TabZenClick();
        }

        // The handler is cleared in OnDestroy so the singleton stops calling into a destroyed
        // popup.
        Ranking.GetInstance().OnGotResponse = this.GotResponse;
    }

    void OnDestroy() {
        Ranking.GetInstance().OnGotResponse = null;
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            this.onCloseClick();
        }
    }

    void GotResponse(ResponseBase response) {
        string codeRun = response.Data["codeRun"];
        GameController.onLoadComplete();
        // Any other codeRun still ends the loading indicator but leaves the caches and list
        // unchanged.
        switch (codeRun) {
            case "topZen":
                this.topZenCache = response.Data["data"].AsArray;
                if (!TabZen.isEnabled) {
                    fetchData(this.topZenCache);
                }
                break;
            case "topGold":
                this.topGoldCache = response.Data["data"].AsArray;
                if (!TabGold.isEnabled) {
                    fetchData(this.topGoldCache);
                }
                break;
        }
    }

    public void TabZenClick() {
        this.onTabHeaderClick(0);
    }

    public void TabGoldClick() {
        this.onTabHeaderClick(1);
    }

    public void show(int tab_index) {
        // Nulling both caches forces new requests for this opening.
        this.topZenCache = this.topGoldCache = null;
        this.gameObject.SetActive(true);

        this.onTabHeaderClick(tab_index);
    }

    void onTabHeaderClick(int index) {
        // Index 0 selects the first tab and every other value selects the second; the active tab's
        // button is disabled and its sprite shown.
        if (index == 0) {
            TabZen.isEnabled = false;
            TabGold.isEnabled = true;
            TabZen.GetComponentInChildren<UISprite>().enabled = true;
            TabGold.GetComponentInChildren<UISprite>().enabled = false;
            if (this.topZenCache == null) {
                Ranking.GetInstance().GetTopZen();
                GameController.onLoading(false);
                // Clicking the tab again before the reply draws an empty list instead of
                // resending; GotResponse replaces this array.
                this.topZenCache = new JSONArray();
                
            }
            else {
                fetchData(this.topZenCache);
            }

        }
        else {
            TabZen.isEnabled = true;
            TabGold.isEnabled = false;
            TabZen.GetComponentInChildren<UISprite>().enabled = false;
            TabGold.GetComponentInChildren<UISprite>().enabled = true;
            if (this.topGoldCache == null) {
                Ranking.GetInstance().GetTopGold();
                GameController.onLoading(false);
                this.topGoldCache = new JSONArray();

            }
            else {
                fetchData(this.topGoldCache);
            }
        }
    }

    public void onCloseClick() {
        this.gameObject.SetActive(false);
        this.topZenCache = this.topGoldCache = null;
    }

    void fetchData(JSONArray data) {
        ClearList();

        for (int i = 0, size = data.Count; i < size; i++) {
            JSONClass userObj = data[i].AsObject;
            if (RankingItems.Count > i) {
                RankingItem item = RankingItems[i];
                item.gameObject.SetActive(true);
                // long.Parse throws if balance is not an integer string, ending the loop partway.
                item.SetContent(i + 1, userObj["displayName"], long.Parse(userObj["balance"]));
            } else {
                // New rows are made only when the pool is short, e.g. 25 entries with 20 pooled
                // rows adds 5.
                GameObject child = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
                RankingItem item = child.GetComponent<RankingItem>();
                item.SetContent(i + 1, userObj["displayName"], long.Parse(userObj["balance"]));
                RankingItems.Add(item);
            }

        }
        // Runs after rows change so the grid re-arranges and the scroll view resets.
        Grid.Reposition();
        ScrollView.ResetPosition();

    }

    /// <summary>
    /// Hides rows instead of destroying them so that fetchData can reuse them.
    /// </summary>
    public void ClearList() {
        foreach (RankingItem item in RankingItems) {
            item.gameObject.SetActive(false);
        }
    }
}
