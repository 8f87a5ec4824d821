/*
 * Shows a player's history in a panel with two money tabs. The show method opens the panel and
 * selects the tab that matches TaiXiuBoardController's curentTypeMoney. Selecting a tab toggles
 * the two buttons and sends a sub-op 451 message through MiniGameManager.SendMessage with the game
 * code, money type and Mine.Id; it then hides the current rows. ShowHistory fills rows from a data
 * array, reusing itemHistoryPlayer rows and instantiating more under the scroll view when needed.
 * InfoBetTaiXiu is a separate holder for per-money bet sums and side flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class HistoryPlayerTX : MonoBehaviour {

	public UIButton TabZen;
	public UIButton TabGold;
    public GameObject itemHistory;

    public GameObject scrollviewHistory;

    public List<itemHistoryPlayer> listItemHistory;

	public void onHistoryButtonClick(TypeMoney type)
	{
        MiniGameManager.SendMessage(new Dictionary<byte, object>()
        {
            { (byte)PARAM.GAME_ID, TaiXiuBoardController.Instance.Code },
            { (byte)PARAM.SUB_OP, 451 },
            { (byte)PARAM.TYPE_MONEY, type },
            { (byte) 2, Mine.Id },
        });

        // Hides the previous listing's rows before new data arrives.
        for (int i = 0; i < listItemHistory.Count; i++)
        {
            listItemHistory[i].gameObject.SetActive(false);
        }
	}

	void onTabHeaderClick(int index)
	{
		// The disabled button marks the active tab: index 0 selects Zen, and any other index
		// selects Gold.
		if (index == 0) {
			TabZen.isEnabled = false;
			TabGold.isEnabled = true;
			onHistoryButtonClick(TypeMoney.Zen);
        } else
        {
			TabZen.isEnabled = true;
			TabGold.isEnabled = false;
			onHistoryButtonClick (TypeMoney.Gold);
		}
	}

	public void show()
	{
		this.gameObject.SetActive (true);
		// If curentTypeMoney is neither Zen nor Gold, the panel opens without selecting a tab or
		// sending a request.
		if (TaiXiuBoardController.Instance.curentTypeMoney == TypeMoney.Zen) {
			onTabHeaderClick(0);
		} else if (TaiXiuBoardController.Instance.curentTypeMoney == TypeMoney.Gold) {
			onTabHeaderClick(1);
		} 
	}

	public void TabZenClick()
	{
		onTabHeaderClick (0);
	}

	public void TabGoldClick()
	{
		onTabHeaderClick (1);
	}

	public void onCloseHistory()
	{
		this.gameObject.SetActive (false);	
	}

    public void ShowHistory(object[][] dataHistory)
    {
        this.gameObject.SetActive(true);

        // Each row is 60 units tall with no gap, starting at y=195, so a new row i sits at 195 -
        // 60*i; row 3, for example, lands at 15.
        float spacingTop = 0;
        float startTop = 195;
        float height = 60;

        for (int i = 0; i < listItemHistory.Count; i++)
        {
            listItemHistory[i].gameObject.SetActive(false);
        }

        if (dataHistory.Length > 0)
        {
            for (int i = 0; i < dataHistory.Length; i++)
            {
                // Pooled rows are reused in order and keep their existing position; only rows
                // beyond the pool are created and positioned.
                if (i < listItemHistory.Count)
                {
                    listItemHistory[i].ShowItemHistory(dataHistory[i]);

                    // Even indexes show bg and odd ones hide it, so the rows alternate.
                    if (i % 2 != 0)
                    {
                        listItemHistory[i].bg.enabled = false;

                    }
                    else
                    {
                        listItemHistory[i].bg.enabled = true;
                    }
                }
                else
                {
                    GameObject itemCopyHistory = GameObject.Instantiate(itemHistory);
                    itemCopyHistory.transform.parent = scrollviewHistory.transform;
                    itemCopyHistory.transform.localScale = Vector3.one;
                    itemCopyHistory.transform.localPosition = new Vector3(0, startTop - i * (height + spacingTop), 0);

                    itemHistoryPlayer item = itemCopyHistory.GetComponent<itemHistoryPlayer>();
                    listItemHistory.Add(item);
                    // New rows follow the same even/odd bg pattern as reused rows.
                    if (i % 2 != 0)
                    {
                        item.bg.enabled = false;

                    }
                    else
                    {
                        item.bg.enabled = true;
                    }
                    item.ShowItemHistory(dataHistory[i]);
                }
            }
        }
    }
}

public class InfoBetTaiXiu
{
    /// <summary>
    /// Starts with both sums at zero and all four side flags false.
    /// </summary>
    public InfoBetTaiXiu()
    {
        sumBetZen = 0;
        sumBetGold = 0;
        isBetGoldTai = false;
        isBetGoldXiu = false;
        isBetZenTai = false;
        isBetZenXiu = false;

    }

    public long sumBetZen { get; set; }
    public long sumBetGold { get; set; }

    public bool isBetZenTai { get; set; }
    public bool isBetZenXiu { get; set; }

    public bool isBetGoldXiu { get; set; }
    public bool isBetGoldTai { get; set; }
}
