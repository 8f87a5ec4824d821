/*
 * Shows a jackpot history list with one tab per money type. Enabling the popup selects the Zen
 * tab. Each tab click calls the loading display and sends a history request, and showData later
 * fills the grid from two parallel arrays and calls onLoadComplete. Rows are kept in the JPItems
 * pool and are hidden and reused, never destroyed, between requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupJPHistory : MonoBehaviour
{
    private const int MAX_JACKPOT_ITEMS = 20;
    private List<JPItem> JPItems = new List<JPItem>(PopupJPHistory.MAX_JACKPOT_ITEMS);

    public UIToggle TabZen;
    public UIToggle TabGold;

    public GameObject JPItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;

    public GameCode Game;
    
    void OnEnable()
    {
        this.TabZenClick();
    }

    public void TabZenClick()
    {
        this.onTabHeaderClick(TypeMoney.Zen);
    }

    public void TabGoldClick()
    {
        this.onTabHeaderClick(TypeMoney.Gold);
    }

    private void onTabHeaderClick(TypeMoney type_money)
    {
        GameController.onLoading(false);
        // ALL sends the request without a game, and any other code narrows the history to that
        // game.
        if (this.Game == GameCode.ALL)
            MessageSender.MJPHistory(type_money);
        else
            MessageSender.MJPHistory(type_money, this.Game);
    }

    public void onCloseClick()
    {
        gameObject.SetActive(false);
    }

    public void showData(string[] arr_user_name, long[] arr_balance)
    {
        this.ClearList();
        // arr_balance needs at least as many entries as there are names. With three names and two
        // pooled rows, both rows are reused, a third is added, and the rows are ranked 1 to 3.
        for (int i = 0; i < arr_user_name.Length; i++)
        {
            if (this.JPItems.Count > i)
            {
                JPItem item = this.JPItems[i];
                item.gameObject.SetActive(true);
                item.SetContent(i + 1, arr_user_name[i], arr_balance[i]);
            }
            else
            {
                GameObject gameobject = NGUITools.AddChild(Grid.gameObject, this.JPItemPrefab);
                JPItem item = gameobject.GetComponent<JPItem>();
                item.SetContent(i + 1, arr_user_name[i], arr_balance[i]);
                this.JPItems.Add(item);
            }
        }
        this.Grid.Reposition();
        this.ScrollView.ResetPosition();

        GameController.onLoadComplete();
    }

    public void ClearList() 
    {
        foreach (var item in this.JPItems)
        {
            item.gameObject.SetActive(false);   
        }
    }
}
