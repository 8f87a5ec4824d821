/*
 * Requests the player's game history from the mini-game server and shows the reply as a scrolling
 * list. The tabs send a HISTORY request for Zen or Gold. show then fills rows from a pool of
 * TccItemHistory objects: it reuses hidden ones first and creates more from the prefab when the
 * reply is longer, so the pool only grows.
 */
using System.Collections.Generic;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games.Tcc;
using UnityEngine;

public class TccHistory : MonoBehaviour
{
    private const int MAX_RANKING_ITEMS = 20;

    public GameObject HistoryItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;

    /// <summary>
    /// MAX_RANKING_ITEMS only sets the initial capacity; the list grows past it when a reply has
    /// more rows.
    /// </summary>
    private List<TccItemHistory> HistoryItems = new List<TccItemHistory>(MAX_RANKING_ITEMS);

    public void onTabZenClick()
    {
        onGetHistory(TypeMoney.Zen);
    }

    public void onTabGoldClick()
    {
        onGetHistory(TypeMoney.Gold);
    }

    public void onGetHistory(TypeMoney type)
    {
        // Key 2 carries the player's id from Mine, and the money type goes under PARAM.TYPE_MONEY,
        // unlike the ranking request.
        MiniGameManager.SendMessage(new Dictionary<byte, object>
            {
                { (byte)PARAM.GAME_ID, GameCode.TOM_CUA_CA},
                { (byte)PARAM.SUB_OP, TccTag.HISTORY},
                { (byte)PARAM.TYPE_MONEY, type},
                { 2, Mine.Id},
            });
        GameController.onLoading(false);
    }

    public void show(object[][] data)
    {
        // Hiding every pooled row first means rows beyond the new data length stay hidden.
        ClearList();
        for (int i = 0, length = data.Length; i < length; i++)
        {
            if (HistoryItems.Count > i)
            {
                TccItemHistory rankingItem = HistoryItems[i];
                rankingItem.gameObject.SetActive(true);
                // Each row must have seven entries: turn id, time, bet as long, per-cell bets as
                // long[], shake result as int[], a string, and reward as long. Other runtime types
                // make the casts throw.
                rankingItem.show(data[i][0].ToString(), data[i][1].ToString(), (long) data[i][2], (long[])data[i][3], (int[])data[i][4] , (string)data[i][5] , (long) data[i][6]);
            }
            else
            {
                // Create item
                GameObject go = NGUITools.AddChild(Grid.gameObject, HistoryItemPrefab);
                TccItemHistory rankingItem = go.GetComponent<TccItemHistory>();
                rankingItem.show(data[i][0].ToString(), data[i][1].ToString(), (long)data[i][2], (long[])data[i][3], (int[])data[i][4], (string)data[i][5], (long)data[i][6]);
                
                HistoryItems.Add(rankingItem);
            }

            // Even rows get half-alpha backgrounds and odd rows full alpha, giving alternating
            // stripes.
            if (i % 2 == 0)
            {
                HistoryItems[i].gameObject.GetComponentInChildren<UISprite>().alpha = 0.5f;
            }
            else
            {
                HistoryItems[i].gameObject.GetComponentInChildren<UISprite>().alpha = 1f;
            }
        }
        // Lays out the grid only after every row is set, then resets the scroll position.
        Grid.Reposition();
        ScrollView.ResetPosition();
    }

    public void ClearList()
    {
        foreach (var i in HistoryItems)
        {
            i.gameObject.SetActive(false);
        }
    }
    public void onCloseClick()
    {
        gameObject.SetActive(false);
    }
}
