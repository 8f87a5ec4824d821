/*
 * Player info popup built from parallel lists of tab headers and tab contents. show wires the
 * header callbacks once and opens the first tab, and onTabHeaderClick activates one tab and fills
 * it. Tab 0 shows the profile from Mine, tab 2 friends, tab 3 mail and tab 4 the Zen history. Each
 * history list sends a paged request of ten rows through MessageSender and is rebuilt when the
 * matching onLoad method receives the rows; next and previous move between pages. Mail and friend
 * data are stored by the onSaveData methods and turned into list items incrementally, tracked by
 * LastIndexMail and LastIndexFriend.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopupUserInfos : MonoBehaviour
{
	public List<TabHeader> ListTabHeaders;
	public List<GameObject> ListTabContents;
	public List<UserInfosItem> ListInfosItem;
	public UILabel lblId;
	public UILabel lblName;
	public UILabel lblZen;
	public UILabel lblGold;
	public CAvatar Avatar;
	public PopupReply PopupReply;
    public GameObject MarkNewMail;
    public UIScrollView scrMailBox;
    public UIGrid GridMailBox;
    public UIScrollView scrFriends;
    public UIGrid GridFriends;
    public PMHistoryItem Item = null;
    public ChangeCardItem ChangeCardItem = null;
    public List<UIToggle> ListTogle;

    public UIScrollView scrChargeZen;
    public UIGrid gridChargeZen;
    public UIScrollView scrChargeGold;
    public UIGrid gridChargeGold;
    public UIScrollView scrChageCard;
    public UIGrid gridChageCard;
    public UIScrollView scrEarnMoney;
    public UIGrid gridEarnMoney;

    /// <summary>
    /// Each history list keeps its own page number, starting at 1, and an IsNext flag that turns
    /// false once a requested page comes back empty.
    /// </summary>
    private int IndexPageChargeZen = 1;
    private bool IsNextChargeZen = true;
    private int IndexPageChargeGold = 1;
    private bool IsNextChargeGold = true;
    private int IndexPageChageCard = 1;
    private bool IsNextChageCard = true;
    private int IndexPageEarnMoney = 1;
    private bool IsNextEarnMoney = true;


    /// <summary>
    /// This list is static, so every instance shares it. onEarnMoneyTabClick reads each row as five
    /// strings: a label, three whole numbers and a reason.
    /// </summary>
    public static List<List<string>> FakeData = new List<List<string>>();

    private List<MessageItem> ListMails { get; set; }
    public List<CMail> ListMailData { get; set; }
    /// <summary>
    /// Number of ListMailData entries already turned into MessageItems. showListMails starts from
    /// here, and removeItemListMail lowers it.
    /// </summary>
    public int LastIndexMail { get; set; }

    private List<FriendItem> ListFriends { get; set; }
    public List<CPlayer> ListFriendData { get; set; }
    public int LastIndexFriend { get; set; }
    private bool Inited { get; set; }

    public int CurrentTab { get; set; }

    void OnEnable()
    {
        // Tab 4 stays hidden unless the version config has DoiThuongIos set true; with no config
        // it remains hidden.
        ListTabHeaders[4].gameObject.SetActive(false);
        var version_config = GameController.GetVersionConfig();
        if (version_config != null)
        {
            if (version_config["DoiThuongIos"].AsBool)
            {
                ListTabHeaders[4].gameObject.SetActive(true);
            }
            else
            {
                ListTabHeaders[4].gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Closing the popup forgets the active tab, and show() reopens tab 0 in any case.
        CurrentTab = 0;
    }

    public void show()
    {
        gameObject.SetActive(true);
        // The mail badge is turned on here only when there is unread mail; a count of zero leaves
        // it as it was.
        if (GameController.Instance.CountMail > 0) showMark(GameController.Instance.CountMail);

        // Header callbacks are wired only on the first show. The index is copied into a local
        // inside the loop so each delegate reports its own header's position; for example, the
        // third header calls onTabHeaderClick(2).
        if (!Inited)
        {
            foreach (var tabHeader in ListTabHeaders)
            {
                int index = ListTabHeaders.IndexOf(tabHeader);
                tabHeader.init(new EndCallback(delegate { onTabHeaderClick(index); }));
            }
        }
        onTabHeaderClick(0);
        Inited = true;
    }

    public void onTabHeaderClick(int index)
    {
        CurrentTab = index;
        // Headers and contents are parallel lists, so index must be valid in both. Everything is
        // switched off before the chosen pair is switched on, which leaves exactly one tab
        // showing.
        foreach (var tabHeader in ListTabHeaders)
        {
            tabHeader.onSelectInfo(false);
        }

        foreach (var content in ListTabContents)
        {
            content.SetActive(false);
        }

        ListTabHeaders[index].onSelectInfo(true);
        ListTabContents[index].SetActive(true);

        if (index == 0)
        {
            lblId.text = Mine.Id.ToString();
            lblName.text = Mine.DisplayName;
            lblZen.text = "Zen: " + AppUtils.FormatMoney(Mine.Zen);
            lblGold.text = "Gold: " + AppUtils.FormatMoney(Mine.Gold);

            ListInfosItem[0].show(Mine.StatusText);
            ListInfosItem[1].show(Mine.Address);
            ListInfosItem[2].show(Mine.PhoneNumber);
            ListInfosItem[3].show(Mine.RegisterTime, false);
            ListInfosItem[4].show(Mine.Level.ToString(), false);
        }

        if (index == 2)
        {
            showListFriends();
        }

        if (index == 3)
        {
            // Opening the mail tab clears the new-mail mark through GameController before the list
            // is drawn.
            GameController.Instance.hideMarkNewMail();
            showListMails();
        }

        if (index == 4)
        {
            onChargeZenTabClick();
        }
    }

    #region Account

    public void onChargeZenTabClick()
    {
        GameController.onLoading(false);
        // The grid is emptied before the request, so each page replaces the previous one rather
        // than adding to it. The loading indicator stays up until onLoadChargeZen calls
        // onLoadComplete.
        if (gridChargeZen.GetChildList().Count > 0) Utils.cleanAllChilds(gridChargeZen.gameObject);
        // History type 0 is used here, 1 for Gold and 2 for card exchange, each with 10 rows per
        // page.
        MessageSender.M_PMHistoryRequest(0, IndexPageChargeZen, 10);
    }

    public void onLoadChargeZen(string[] codes, string[] datetimes, long[] balances, long[] befores, long[] afters, string[] resons, int index)
    {
        // An empty page clears IsNextChargeZen so next() stops, and the page counter keeps the
        // value next() gave it. For example, on page 3 next moves to 4; if page 4 comes back
        // empty, the grid stays cleared and the counter stays at 4 until previous() goes back to
        // 3.
        if (balances.Length == 0)
        {
            IsNextChargeZen = false;
            GameController.onLoadComplete();
            return;
        }

        // The page number is taken from the response rather than from the request.
        IndexPageChargeZen = index;
        for (int i = 0; i < balances.Length; i++)
        {
            var go = NGUITools.AddChild(gridChargeZen.gameObject, Item.gameObject);
            var pm_history_item = go.GetComponent<PMHistoryItem>();
            // Rows are read by position from every array, so datetimes, befores, afters and resons
            // must each be at least as long as balances.
            pm_history_item.showText("", datetimes[i], "", balances[i].ToString(), befores[i].ToString(), afters[i].ToString(), resons[i]);
        }
        gridChargeZen.Reposition();
        scrChargeZen.ResetPosition();
        GameController.onLoadComplete();
    }

    public void onChargeGoldTabClick()
    {
        GameController.onLoading(false);
        if (gridChargeGold.GetChildList().Count > 0) Utils.cleanAllChilds(gridChargeGold.gameObject);
        MessageSender.M_PMHistoryRequest(1, IndexPageChargeGold, 10);
    }

    public void onLoadChargeGold(string[] codes, string[] datetimes, long[] balances, long[] befores, long[] afters, string[] resons, int index)
    {
        // The same rules as the Zen history apply: an empty page stops next(), and otherwise the
        // page number comes from the response.
        if (balances.Length == 0)
        {
            IsNextChargeGold = false;
            GameController.onLoadComplete();
            return;
        }

        IndexPageChargeGold = index;
        for (int i = 0; i < balances.Length; i++)
        {
            var go = NGUITools.AddChild(gridChargeGold.gameObject, Item.gameObject);
            var pm_history_item = go.GetComponent<PMHistoryItem>();
            pm_history_item.showText("", datetimes[i], "", balances[i].ToString(), befores[i].ToString(), afters[i].ToString(), resons[i]);
        }
        gridChargeGold.Reposition();
        scrChargeGold.ResetPosition();
        GameController.onLoadComplete();
    }

    public void onChageCardTabClick()
    {
        GameController.onLoading(false);
        if (gridChageCard.GetChildList().Count > 0) Utils.cleanAllChilds(gridChageCard.gameObject);
        MessageSender.M_PMHistoryRequest(2, IndexPageChageCard, 10);
    }

    public void onLoadChageCard(string[] datetimes, string[] type_cards, int[] amounts, int[] numbers, long[] zen_losts, string[] data, int index)
    {
        // Card exchange rows are counted by datetimes, and the other arrays are read at the same
        // positions.
        if (datetimes.Length == 0)
        {
            IsNextChageCard = false;
            GameController.onLoadComplete();
            return;
        }

        IndexPageChageCard = index;
        for (int i = 0; i < datetimes.Length; i++)
        {
            var go = NGUITools.AddChild(gridChageCard.gameObject, ChangeCardItem.gameObject);
            var change_card_item = go.GetComponent<ChangeCardItem>();
            change_card_item.showText(datetimes[i], type_cards[i], amounts[i], numbers[i], zen_losts[i], data[i]);
        }
        gridChageCard.Reposition();
        scrChageCard.ResetPosition();
        GameController.onLoadComplete();
    }

    public void onEarnMoneyTabClick()
    {
        GameController.onLoading(false);
        if (gridEarnMoney.GetChildList().Count > 0) Utils.cleanAllChilds(gridEarnMoney.gameObject);
        List<string> key = new List<string>();
        List<long> balances = new List<long>();
        List<long> befores = new List<long>();
        List<long> afters = new List<long>();
        List<string> resons = new List<string>();
        int index = 1;
        // Each FakeData row needs five entries. Entries 1 to 3 go through long.Parse, which throws
        // on text that is not a whole number, and entry 0 fills the date column.
        for (int i = 0; i < FakeData.Count; i++)
        {
            key.Add(FakeData[i][0]);
            balances.Add(long.Parse(FakeData[i][1]));
            befores.Add(long.Parse(FakeData[i][2]));
            afters.Add(long.Parse(FakeData[i][3]));
            resons.Add(FakeData[i][4]);
        }

        // codes is passed as null, which onLoadEarnMoney does not read. The page is fixed at 1,
        // and having no FakeData rows turns IsNextEarnMoney false.
        onLoadEarnMoney(null, key.ToArray(), balances.ToArray(), befores.ToArray(), afters.ToArray(), resons.ToArray(), index);
    }

    public void onLoadEarnMoney(string[] codes, string[] datetimes, long[] balances, long[] befores, long[] afters, string[] resons, int index)
    {
        if (balances.Length == 0)
        {
            IsNextEarnMoney = false;
            GameController.onLoadComplete();
            return;
        }

        IndexPageEarnMoney = index;
        for (int i = 0; i < balances.Length; i++)
        {
            var go = NGUITools.AddChild(gridEarnMoney.gameObject, Item.gameObject);
            var pm_history_item = go.GetComponent<PMHistoryItem>();
            pm_history_item.showText("", datetimes[i], "", balances[i].ToString(), befores[i].ToString(), afters[i].ToString(), resons[i]);
        }
        gridEarnMoney.Reposition();
        scrEarnMoney.ResetPosition();
        GameController.onLoadComplete();
    }

    public void next()
    {
        // The active list is the first toggle whose value is on; if none is on, nothing happens.
        UIToggle toggle = ListTogle.FirstOrDefault(x => x.value);
        if (toggle == null) return;

        int index = ListTogle.IndexOf(toggle);

        // Only toggles 0 and 1 page through history; any other position does nothing.
        switch (index)
        {
            case 0:
                // Paging forward stops once a page has come back empty.
                if (!IsNextChargeZen) return;
                IndexPageChargeZen++;
                onChargeZenTabClick();
                break;
            case 1:
                if (!IsNextChargeGold) return;
                IndexPageChargeGold++;
                onChargeGoldTabClick();
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
        }
    }

    public void previous()
    {
        UIToggle toggle = ListTogle.FirstOrDefault(x => x.value);
        if (toggle == null) return;
        int index = ListTogle.IndexOf(toggle);


        switch (index)
        {
            case 0:
                // Page 1 is the lowest page. Going back sets IsNext again, so next() can move
                // forward after an empty page.
                if (IndexPageChargeZen == 1) return;
                IndexPageChargeZen--;
                onChargeZenTabClick();
                IsNextChargeZen = true;
                break;
            case 1:
                if (IndexPageChargeGold == 1) return;
                IndexPageChargeGold--;
                onChargeGoldTabClick();
                IsNextChargeGold = true;
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
        }
    }

    #endregion
    public void onCloseClick()
    {
        gameObject.SetActive(false);
    }


    public void onUpdateInfosClick()
    {
        WelsaLinSdk.Instance.ShowInfo();
    }

    public void onClosePopupReply()
    {
        PopupReply.gameObject.SetActive(false);
    }

    public void onSaveDataMail(List<CMail> mails)
    {
        if (ListMailData == null)
        {
            ListMailData = new List<CMail>();
        }
        foreach (var mail in mails)
        {
            // Mails are matched by Key. An unknown key is added unless the mail's IdFriend is the
            // player's own id. A known, non-empty key has its content updated both in the stored
            // data and in any MessageItem already shown.
            CMail _mail = ListMailData.FirstOrDefault(x => x.Key == mail.Key);
            if (_mail == null)
            {
                if (mail.IdFriend != Mine.Id)
                {
                    ListMailData.Add(mail);
                }
            }
            else
            {
                if (mail.Key != string.Empty)
                {
                    _mail.Content = mail.Content;
                    MessageItem _messAgeItem = ListMails == null ? null : ListMails.FirstOrDefault(x => x.Key == mail.Key);
                    if (_messAgeItem != null)
                    {
                        _messAgeItem.updateContent(mail.Content);
                    }
                }
            }
        }
    }

    public void onSaveDataFriend(List<CPlayer> players)
    {
        if (ListFriendData == null)
        {
            ListFriendData = new List<CPlayer>();
        }

        foreach (var player in players)
        {
            // Players are appended without checking for ones already stored.
            ListFriendData.Add(player);
        }
    }

    public void showListMails()
    {
        if (ListMails == null)
        {
            ListMails = new List<MessageItem>();
        }

        if (ListMailData == null)
        {
            ListMailData = new List<CMail>();
        }

        // Items are built only from LastIndexMail onward, so reopening the tab adds just the mails
        // saved since. For example, with 5 shown and 2 more saved, items 5 and 6 are created and
        // LastIndexMail becomes 7.
        var index = LastIndexMail;
        for (var i = index; i < ListMailData.Count; i++)
        {
            GameObject _go = NGUITools.AddChild(GridMailBox.gameObject, ResourceControllers.prefabItemMessage);
            MessageItem _messAgeItem = _go.GetComponent<MessageItem>();
            _messAgeItem.show(ListMailData[i], removeItemListMail);
            ListMails.Add(_messAgeItem);
            LastIndexMail++;
        }
        GridMailBox.Reposition();
        scrMailBox.ResetPosition();
    }

    public void showListFriends()
    {
        if (ListFriends == null)
        {
            ListFriends = new List<FriendItem>();
        }

        if (ListFriendData == null)
        {
            ListFriendData = new List<CPlayer>();
        }

        // Friends follow the same incremental rule, tracked by LastIndexFriend.
        var index = LastIndexFriend;
        for (var i = index; i < ListFriendData.Count; i++)
        {
            GameObject _go = NGUITools.AddChild(GridFriends.gameObject, ResourceControllers.prefabFriendItem);
            FriendItem _friendItem = _go.GetComponent<FriendItem>();
            _friendItem.show(ListFriendData[i]);
            ListFriends.Add(_friendItem);
            LastIndexFriend++;
        }
        GridFriends.Reposition();
        scrFriends.ResetPosition();
    }

    public void ResetPositionListMails()
    {
        GridMailBox.Reposition();
        scrMailBox.ResetPosition();
    }

    public void ResetPositionListFriends()
    {
        GridFriends.Reposition();
        scrFriends.ResetPosition();
    }

    public void showMark(int number)
    {
        MarkNewMail.SetActive(true);
        MarkNewMail.GetComponentInChildren<UILabel>().text = number + string.Empty;
    }

    public void hideMark()
    {
        MarkNewMail.gameObject.SetActive(false);
        // Hiding the mark also resets GameController's mail count, so show() will not turn it back
        // on until new mail is counted.
        GameController.Instance.CountMail = 0;
        // The true argument includes inactive children, which is needed because MarkNewMail was
        // deactivated just above.
        MarkNewMail.GetComponentInChildren<UILabel>(true).text = "0";
    }

    /// <summary>
    /// Passed to every MessageItem as its remove callback. The first mail with a matching IdFriend
    /// is dropped and LastIndexMail is lowered by one, so the next showListMails starts one
    /// position earlier. The MessageItem itself stays in ListMails.
    /// </summary>
    public void removeItemListMail(int id)
    {
        CMail _mail = ListMailData.FirstOrDefault(x => x.IdFriend == id);
        if (_mail != null)
        {
            ListMailData.Remove(_mail);
            LastIndexMail--;
        }
    }
}
