/*
 * Requests the leaderboard for Zen or Gold and shows it in a scrolling grid, reusing a growing
 * pool of RankingItem rows in the same way as the history list.
 */
using System.Collections.Generic;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games.Tcc;
using UnityEngine;

public class TccRanking : MonoBehaviour
{
    private const int MAX_RANKING_ITEMS = 20;

    public GameObject RankingItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;

    /// <summary>
    /// MAX_RANKING_ITEMS is only the initial capacity; longer replies add more pooled rows.
    /// </summary>
    private List<RankingItem> RankingItems = new List<RankingItem>(MAX_RANKING_ITEMS);
    [HideInInspector]
    public int GameId = 0;
    public void onTabZenClick()
    {
        onGetRanking(TypeMoney.Zen);
    }

    public void onTabGoldClick()
    {
        onGetRanking(TypeMoney.Gold);
    }

    public void onGetRanking(TypeMoney type)
    {
        // The money type is keyed by TccConst.DATA_TYPE_MONEY here, and no player id is sent.
        MiniGameManager.SendMessage(new Dictionary<byte, object>
            {
                { (byte)PARAM.GAME_ID, GameCode.TOM_CUA_CA},
                { (byte)PARAM.SUB_OP, TccTag.RANKING},
                { TccConst.DATA_TYPE_MONEY, type},
            });
        GameController.onLoading(false);
    }

    public void show(object[][] data)
    {
        // Hiding every pooled row first leaves rows past the new length hidden.
        ClearList();
        for (int i = 0, length = data.Length; i < length; i++)
        {
            if (RankingItems.Count > i)
            {
                RankingItem rankingItem = RankingItems[i];
                rankingItem.gameObject.SetActive(true);
                // Rank comes from the row position plus one, so the server's order is kept. Entry
                // 1 is shown as the name, and entry 2 must be a boxed long for the cast to
                // succeed.
                rankingItem.SetContent(i + 1, data[i][1].ToString(), (long)(data[i][2]));
            }
            else
            {
                // Create item
                GameObject go = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
                RankingItem rankingItem = go.GetComponent<RankingItem>();
                rankingItem.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
                RankingItems.Add(rankingItem); 
            }
        }
        Grid.Reposition();
        ScrollView.ResetPosition();
    }

    public void ClearList()
    {
        foreach(var i in RankingItems)
        {
            i.gameObject.SetActive(false);
        }
    }
    public void onCloseClick()
    {
        gameObject.SetActive(false);
    }
}
