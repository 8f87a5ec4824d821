/*
 * Shows one dice-game round: its id, date, three dice and their sum, the per-side totals, and two
 * scrolling lists of individual bets. onHistoryButtonClick sends a HISTORY_PHIEN request through
 * MiniGameManager and sets isLoad. loadData takes the reply and either resets everything, when the
 * echoed bet type is NONE, or appends a page for one side. It then builds or reuses row objects
 * for the new entries only. loadAddTai and loadAddXiu request the next page when a scroll bar hits
 * its end, next and back step through PhiensManager's round list, and the two currency tabs
 * re-request the same round in Zen or Gold.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games.TaiXiu;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;

public class ChiTietPhien : MonoBehaviour
{

    public long valuePhienId { get; set; }
    public UILabel phienid;
    public UILabel ngay;
    public UILabel tongxucxac;
    public UILabel tongHoanTai;
    public UILabel tongDatTai;
    public UILabel tongDatxui;
    public UILabel tongHoanXiu;
    public int valuexucxac1 { get; set; }
    public int valuexucxac2 { get; set; }
    public int valuexucxac3 { get; set; }
    public UISprite xucxac1;
    public UISprite xucxac2;
    public UISprite xucxac3;
		
    public UISprite type_money;
    public GameObject subViewTai;
    public GameObject subViewXiu;
    public UIButton btClose;
    public UIButton btNext;
    public UIButton btBack;

    public BetType bet_type = BetType.NONE;
    public TypeMoney type_money_phien;
    /// <summary>
    /// A die value from 1 to 6 maps to index 0 to 5, so a value of 4 selects "m4-1".
    /// </summary>
    private string[] listSprMatXucXac = new string[6] { "m1-1", "m2-1", "m3-1", "m4-1", "m5-1", "m6-1" };

    public GameObject itemTai;
    public GameObject itemXiu;
    public UIScrollBar scrollBarTai;
    public UIScrollBar scrollBarXiu;
    public int numBetTai = 0;
    public int numBetXiu = 0;

    private List<GameObject> listItemTai = new List<GameObject>();
    private List<GameObject> listItemXiu = new List<GameObject>();
    /// <summary>
    /// True from the moment a request is sent until loadData finishes, so the scroll-end handlers
    /// cannot send a second page request in the meantime.
    /// </summary>
    public bool isLoad = false;
    private int numItemLoaded = 20;
    /// <summary>
    /// Row i sits at y = 86 - (55 + itemSpacingBottom) * i; itemSpacingBottom stays 0 here, so rows
    /// fall at 86, 31, -24 and so on.
    /// </summary>
    private int hightItem = 55;
    private int itemSpacingBottom;
    private int itemSpacingTopStart = 86;
    public long valueTongHoanTai;
    public long valueTongDatTai;
    public long valueTongDatxui;
    public long valueTongHoanXiu;
    /// <summary>
    /// Each pair marks the rows added by the latest reply: start is the list count before appending
    /// and end is the count after, and only rows in between are built.
    /// </summary>
    private int indexStartLoadTai;
    private int indexEndLoadTai;
    private int indexStartLoadXiu;
    private int indexEndLoadXiu;


    /// <summary>
    /// Raw bet rows collected so far for each side; their counts are the offsets for the next page
    /// request.
    /// </summary>
    public List<object> listTai = new List<object>();
    public List<object> listXiu = new List<object>();
    /// <summary>
    /// Position in PhiensManager's round list, which next and back move; it is also sent as the
    /// PAGE_SIZE parameter.
    /// </summary>
    public int curentIndex = 0;
    		
    public UIButton TabZen;
    public UIButton TabGold;

    /// <summary>
    /// A fresh load (NONE) starts at offset 0, while a TAI or XIU page starts at that side's loaded
    /// count. For example, with 40 Tai rows loaded, the next Tai page asks from 40.
    /// </summary>
    public void onHistoryButtonClick(TypeMoney type, BetType bet_type = BetType.NONE)
    {
        phienid.text = valuePhienId.ToString();
        var _params = new Dictionary<byte, object>();
        _params[(byte)PARAM.GAME_ID] = TaiXiuBoardController.Instance.Code;
        _params[(byte)PARAM.SUB_OP] = (int)SUB_OP.HISTORY_PHIEN;
        _params[(byte)PARAM.TYPE_MONEY] = type;
        _params[(byte)PARAM.PAGE_SIZE] = curentIndex;
        _params[(byte)PARAM.BET_TYPE] = bet_type;
        if (bet_type == BetType.NONE)
        {
            _params[(byte)PARAM.INDEX_START] = 0L;
        }
        else if (bet_type == BetType.TAI)
        {
            _params[(byte)PARAM.INDEX_START] = (long)listTai.Count;
        }
        else
        {
            _params[(byte)PARAM.INDEX_START] = (long)listXiu.Count;
        }
        MiniGameManager.SendMessage(_params);
        isLoad = true;
    }

    /// <summary>
    /// The selected tab is disabled so it cannot be clicked again, and the other is enabled before
    /// the request goes out.
    /// </summary>
    private void onTabHeaderClick(int index)
    {
        if (index == 0)
        {
            TabZen.isEnabled = false;
            TabGold.isEnabled = true;
            onHistoryButtonClick(TypeMoney.Zen);
        }
        else
        {
            TabZen.isEnabled = true;
            TabGold.isEnabled = false;
            onHistoryButtonClick(TypeMoney.Gold);
        }
    }

    /// <summary>
    /// A request is sent only when the board's current money type is Zen or Gold; otherwise the
    /// panel opens without loading anything.
    /// </summary>
    public void show()
    {
        gameObject.SetActive(true);
        if (TaiXiuBoardController.Instance.curentTypeMoney == TypeMoney.Zen)
            onTabHeaderClick(0);
        else if (TaiXiuBoardController.Instance.curentTypeMoney == TypeMoney.Gold)
            onTabHeaderClick(1);
    }

    public void TabZenClick()
    {
        onTabHeaderClick(0);
    }

    public void TabGoldClick()
    {
        onTabHeaderClick(1);
    }

    /// <summary>
    /// Clears the lists, the index windows and the filter, and scrolls both bars to the top. Row
    /// objects are only hidden, not destroyed, so later loads can reuse them by index.
    /// </summary>
    public void ResetChiTietPhien()
    {
        indexStartLoadTai = 0;
        indexEndLoadTai = 0;
        indexStartLoadXiu = 0;
        indexEndLoadXiu = 0;
        bet_type = BetType.NONE;
        listTai = new List<object>();
        listXiu = new List<object>();
        scrollBarTai.Set(0, true);
        scrollBarXiu.Set(0, true);

        foreach (var item in listItemTai)
        {
            item.SetActive(false);
        }

        foreach (var item in listItemXiu)
        {
            item.SetActive(false);
        }
    }

    void OnEnable()
    {
        // EventDelegate.Set replaces the existing handlers, so enabling the panel again does not
        // stack duplicate listeners.
        EventDelegate.Set(btClose.onClick, delegate()
        {
            onClickClose();
        });

        EventDelegate.Set(btNext.onClick, delegate()
        {
            onClickBtNext();
        });

        EventDelegate.Set(btBack.onClick, delegate()
        {
            onClickBtBack();
        });
    }

    public void loadData(object[] data, int curentIndex)
    {
        // An echoed bet type of NONE marks a fresh round, so the view is reset before filling; TAI
        // and XIU replies are pages that append.
        var curen_bet_type = data != null ? (BetType)(int)data[14] : BetType.NONE;
        var loadwhenselectfilterbettype = curen_bet_type == BetType.NONE;
        if (loadwhenselectfilterbettype)
        {
            ResetChiTietPhien();
        }
        if (data != null)
        {
            // Reply layout: [0] round id, [1] to [3] dice, [4] date text, [5] money type, [6] and
            // [7] valueTongDatTai and valueTongDatxui, [8] and [9] valueTongHoanTai and
            // valueTongHoanXiu, [10] and [11] bet row arrays, [12] and [13] total bet counts per
            // side, [14] bet type.
            valuePhienId = (long)data[0];
            phienid.text = valuePhienId.ToString();
            ngay.text = (string)data[4];
            valuexucxac1 = (int)data[1];
            valuexucxac2 = (int)data[2];
            valuexucxac3 = (int)data[3];

            xucxac1.spriteName = listSprMatXucXac[valuexucxac1 - 1];
            xucxac2.spriteName = listSprMatXucXac[valuexucxac2 - 1];
            xucxac3.spriteName = listSprMatXucXac[valuexucxac3 - 1];

            // The dice sum is shown as text; for example, 2, 5 and 6 show "13".
            tongxucxac.text = (valuexucxac1 + valuexucxac2 + valuexucxac3).ToString();

            valueTongHoanTai = (long)data[8];
            valueTongHoanXiu = (long)data[9];
            valueTongDatTai = (long)data[6];
            valueTongDatxui = (long)data[7];
            numBetTai = (int)data[12];
            numBetXiu = (int)data[13];

            // Each side's Dat label shows its Dat and Hoan values added together: for example,
            // 1000 and 200 show FormatMoney(1200). The Hoan labels show the Hoan value alone.
            tongDatTai.text = AppUtils.FormatMoney(valueTongDatTai + valueTongHoanTai);
            tongDatxui.text = AppUtils.FormatMoney(valueTongDatxui + valueTongHoanXiu);
            tongHoanTai.text = AppUtils.FormatMoney(valueTongHoanTai);
            tongHoanXiu.text = AppUtils.FormatMoney(valueTongHoanXiu);

            var listBetTai = (object[])data[10];
            var listBetXiu = (object[])data[11];
            // For example, with 20 Tai rows already loaded and a page of 20, start is 20 and end
            // is 40, so only rows 20 to 39 are built.
            indexStartLoadTai = listTai.Count;
            indexStartLoadXiu = listXiu.Count;
            if (listBetTai.Length > 0)
            {
                foreach (var item in listBetTai)
                {
                    listTai.Add(item);
                }
            }
            if (listBetXiu.Length > 0)
            {
                foreach (var item in listBetXiu)
                {
                    listXiu.Add(item);
                }
            }
            indexEndLoadTai = listTai.Count;
            indexEndLoadXiu = listXiu.Count;

            // The currency icon follows the round's money type; any other type clears the sprite.
            var valueTypeMoney = (TypeMoney)(int)data[5];
            type_money_phien = valueTypeMoney;
            if (valueTypeMoney == TypeMoney.Zen)
            {
                type_money.spriteName = "zen1";
            }
            else if (valueTypeMoney == TypeMoney.Gold)
            {
                type_money.spriteName = "gold";
            }
            else type_money.spriteName = "";
            //load item 
            if (indexStartLoadTai < indexEndLoadTai)
                CreateListItemToLoad(indexStartLoadTai, indexEndLoadTai, subViewTai, itemTai, listTai, listItemTai);
            if (indexStartLoadXiu < indexEndLoadXiu)
                CreateListItemToLoad(indexStartLoadXiu, indexEndLoadXiu, subViewXiu, itemXiu, listXiu, listItemXiu);
            // Clearing the flag lets the scroll-end handlers request the next page.
            isLoad = false;
        }
    }

    public void loadAddTai()
    {
        // A new page is requested only when the bar is at its very end, no request is pending, and
        // the server total is above the loaded count. For example, with numBetTai 45 and 40
        // loaded, it asks from offset 40; once 45 are loaded it stops.
        if (scrollBarTai.value == 1 && isLoad == false)
        {
            if (numBetTai > listTai.Count)
                onHistoryButtonClick(type_money_phien, BetType.TAI);
        }
    }

    public void loadAddXiu()
    {
        if (scrollBarXiu.value == 1 && isLoad == false)
        {
            if (numBetXiu > listXiu.Count)
                onHistoryButtonClick(type_money_phien, BetType.XIU);
        }
    }

    public void onClickClose()
    {
        // Recentres the dice board, then resets the view so the next open starts empty.
        TaiXiuManager.Instance.objCenter.transform.localPosition = Vector3.zero;
        ResetChiTietPhien();
        this.gameObject.SetActive(false);
    }

    public void onClickBtNext()
    {
        // Adding the count before the modulo keeps the index non-negative and wraps it: with 10
        // rounds, 9 goes to 0 here, and back takes 0 to (0 - 1 + 10) % 10 = 9.
        curentIndex = (curentIndex + 1 + PhiensManager.Instance.listResultPhien.Count) % PhiensManager.Instance.listResultPhien.Count;
        if (curentIndex < PhiensManager.Instance.listResultPhien.Count)
        {
            // The view is reset and a fresh load (NONE) is requested for the new round in the same
            // currency.
            ResetChiTietPhien();
            bet_type = BetType.NONE;
            valuePhienId = PhiensManager.Instance.listResultPhien[curentIndex].idPhien;
            phienid.text = valuePhienId.ToString();
            onHistoryButtonClick(type_money_phien, bet_type);
        }
    }

    public void onClickBtBack()
    {
        curentIndex = (curentIndex - 1 + PhiensManager.Instance.listResultPhien.Count) % PhiensManager.Instance.listResultPhien.Count;
        if (curentIndex < PhiensManager.Instance.listResultPhien.Count)
        {
            ResetChiTietPhien();
            bet_type = BetType.NONE;
            valuePhienId = PhiensManager.Instance.listResultPhien[curentIndex].idPhien;
            phienid.text = valuePhienId.ToString();
            onHistoryButtonClick(type_money_phien, bet_type);
        }
    }

    //  tao các item để hiển thị
    public void CreateListItemToLoad(int indexStart, int indexEnd, GameObject SubView, GameObject item, List<object> dataItems, List<GameObject> listItem)
    {
        // A row object that already exists at index i is reactivated and refilled. Otherwise a new
        // one is created under SubView at unit scale, named "item" plus the index, and placed by
        // the layout formula. Odd rows enable their UISprite and even rows disable it, so rows
        // alternate.
        for (int i = indexStart; i < indexEnd; i++)
        {
            if (i < listItem.Count)
            {
                GameObject itemT = listItem[i];
                itemT.SetActive(true);
                LoadDataToItem((object[])dataItems[i], itemT.GetComponent<ItemChiTietPhien>());
            }
            else
            {
                GameObject newItem = (GameObject)Instantiate(item);
                newItem.name = "item" + i;
                newItem.GetComponent<Transform>().parent = SubView.GetComponent<Transform>();
                newItem.GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
                int oriantedItem = itemSpacingTopStart - (hightItem + itemSpacingBottom) * i;
                newItem.transform.localPosition = new Vector3(0, oriantedItem, 0);
                newItem.SetActive(true);
                if (i % 2 != 0)
                {
                    newItem.GetComponent<UISprite>().enabled = true;
                }
                else
                {
                    newItem.GetComponent<UISprite>().enabled = false;
                }
                listItem.Add(newItem);
                LoadDataToItem((object[])dataItems[i], newItem.GetComponent<ItemChiTietPhien>());
            }

        }
    }

    // load dữ liệu
    private void LoadDataToItem(object[] data, ItemChiTietPhien itemChiTietPhien)
    {
        // Bet row layout: [0] time text, [1] user name, [2] the hoanTien amount and [3] the
        // datTien amount.
        itemChiTietPhien.time.text = (string)data[0];
        itemChiTietPhien.userName.text = (string)data[1];
        itemChiTietPhien.hoanTien.text = AppUtils.FormatMoney((long)data[2]);
        itemChiTietPhien.datTien.text = AppUtils.FormatMoney((long)data[3]);
    }
}
