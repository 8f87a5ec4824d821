/*
 * A ranking popup. show activates it and selects the Zen tab. Each tab click disables its own tab
 * button, enables the other one and sends a ranking request for that money type. loadItemsRank
 * fills a pooled list of rows from the reply, and Escape or closeRanking hides the popup again.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RankMiniPoker : MonoBehaviour {

    /// <summary>
    /// Used only as the list's starting capacity; loadItemsRank still adds a row for every entry
    /// beyond it.
    /// </summary>
    private const int MAX_RANKING_ITEMS = 20;

    public UIButton TabZen;
    public UIButton TabGold;
    public GameObject RankingItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;

    private List<RankingItem> RankingItems = new List<RankingItem>(MAX_RANKING_ITEMS);

    private void Start() {

    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            closeRanking();
        }
    }

    public virtual void onRankingButtonClick(TypeMoney type) {
        // The reply is not handled here; this method only sends the game id, the ranking sub-op
        // and the money type for the chosen tab.
        MiniGameManager.SendMessage(new Dictionary<byte, object>()
        {
            { (byte)PARAM.GAME_ID, MiniPokerController.Instance.Code },
            { (byte)PARAM.SUB_OP, MiniPokerTag.M_RANKING },
            { (byte)PARAM.TYPE_MONEY, type }
        });
    }
    private void onTabHeaderClick(int index) {
        // Index 0 selects Zen and any other value selects Gold. The active tab's button is
        // disabled so it cannot be clicked again.
        if (index == 0) {
            TabZen.isEnabled = false;
            TabGold.isEnabled = true;
            this.onRankingButtonClick(TypeMoney.Zen);
        }
        else
        {
            TabZen.isEnabled = true;
            TabGold.isEnabled = false;
            this.onRankingButtonClick(TypeMoney.Gold);
        }
    }

    /// <summary>
    /// Hides every pooled row, then reuses or creates one row per entry. The rank shown is the
    /// position i+1 rather than the row's first field, the name goes through ToString, and the
    /// value must be a boxed long.
    /// </summary>
    public void loadItemsRank(object[][] data) {
        this.ClearList();
        for (int i = 0, l = data.Length; i < l; i++) {
            if (RankingItems.Count > i) {
                RankingItem row = RankingItems[i];
                row.gameObject.SetActive(true);
                row.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
            }
            else {
                GameObject rankingItemObject = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
                RankingItem row = rankingItemObject.GetComponent<RankingItem>();
                row.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
                RankingItems.Add(row);
            }
        }

        // Lays out the grid again and scrolls back to the top, so rows that were re-shown or
        // hidden leave no gaps or stale offsets.
        Grid.Reposition();
        ScrollView.ResetPosition();
    }

    public void show() {
        this.gameObject.SetActive(true);
        this.onTabHeaderClick(0);
    }

    public void TabZenClick() {
        this.onTabHeaderClick(0);
    }

    public void TabGoldClick() {
        this.onTabHeaderClick(1);
    }

    public void closeRanking() {
        this.gameObject.SetActive(false);
    }

    public void ClearList() 
    {
        foreach (RankingItem item in RankingItems) 
        {
            item.gameObject.SetActive(false);
        }
    }
}
