/*
 * Builds five row prefabs once, publishes three of them on ResourceControllers on every call, and
 * rearranges the scene's existing chat, profile, settings and news popups. Most steps reparent
 * objects the popups already reference, through TextList and Scroll, so that each list sits inside
 * the window or tab that shows it. The steps then add NGUI toggles, centring and wrap components
 * and hide the windows until they are opened. UserInfosData swaps historyItem and changeCardItem
 * into the user popup, so it must run after the prefab block.
 */
using UnityEngine;

// The main scene's social and account popups: chat, mail, friends, profile, history, settings, news.
public static partial class MainScene
{
    /// <summary>
    /// messageItem alone decides whether the five prefabs are built, so all five are set together.
    /// </summary>
    static GameObject messageItem, friendItem, adItem, historyItem, changeCardItem;

    static void SocialData(GameController game)
    {
        if (messageItem == null)
        {
            messageItem = Prefab<MessageItem>("ItemMessage");
            // The new-message mark is off in the saved row.
            messageItem.GetComponent<MessageItem>().NewMessage.SetActive(false);
            friendItem = Prefab<FriendItem>("FriendItem");
            adItem = Prefab<AdsItem>("AdItem");
            historyItem = Prefab<PMHistoryItem>("PMHistoryItem");
            changeCardItem = Prefab<ChangeCardItem>("ChangeCardItem");
        }
        // These three are assigned on every call, even when the prefabs come from the cache.
        ResourceControllers.prefabItemMessage = messageItem;
        ResourceControllers.prefabFriendItem = friendItem;
        ResourceControllers.prefabAdItem = adItem;
        // World chat: the window (with its list) opens from the chat icon.
        PopupChatAll chat = game.PopupChatAll;
        // Moves the list under the chat window and gives it a child label.
        TextList(chat.areaTextList, chat.sprChatWindow.gameObject);
        // With the input inside the window, hiding the window also hides the input.
        chat.mInput.transform.SetParent(chat.sprChatWindow.transform, false);
        chat.sprChatWindow.gameObject.SetActive(false);
        // Table chat: a window with the Lobby and All panels, each with its list, and the quick chat buttons.
        PopupChatLobby lobby = game.PopupChatLobby;
        TextList(lobby.atlAll, lobby.pnChatAll.gameObject);
        TextList(lobby.atlLobby, lobby.pnChatLobby.gameObject);
        // All four move under objChatWindow, so hiding that one object hides the whole table chat.
        foreach (Component part in new Component[] { lobby.pnChatAll, lobby.pnChatLobby, lobby.btnChatAll, lobby.btnLobby })
            part.transform.SetParent(lobby.objChatWindow.transform, false);
        // The shared group makes the two buttons exclusive, and each one's UIToggledObjects shows
        // only its own panel.
        lobby.btnChatAll.group = lobby.btnLobby.group = 3;
        lobby.btnChatAll.gameObject.AddComponent<UIToggledObjects>().activate.Add(lobby.pnChatAll.gameObject);
        lobby.btnLobby.gameObject.AddComponent<UIToggledObjects>().activate.Add(lobby.pnChatLobby.gameObject);
        foreach (string text in new[] { "Chào cả nhà", "Nhanh lên nào", "Chơi hay quá" })
        {
            // The name uses the list's current count, so an empty list gives QuickChat0,
            // QuickChat1 and QuickChat2, labelled in the array's order.
            QuickChatButton button = Child<QuickChatButton>(lobby.objChatWindow, "QuickChat" + lobby.ListQuickChat.Count);
            Child<UILabel>(button.gameObject, "lblText").text = text;
            lobby.ListQuickChat.Add(button);
        }
        lobby.objChatWindow.SetActive(false);
        UserInfosData(game.PopupUserInfos);
        // Settings: one switch each, and the tutorial's pages, one per game.
        PopupSettings settings = game.PopupSettings;
        // (The wiring gives the three fields the one switch it made.)
        settings.VibrationCb = Child<SettingSwitch>(settings.gameObject, "VibrationCb");
        settings.AllowInviteCb = Child<SettingSwitch>(settings.gameObject, "AllowInviteCb");
        settings.Tutorial.Grid.gameObject.AddComponent<UICenterOnChild>();
        // The tutorial's pages are added to ListItems in this order, one per game.
        foreach (string page in new[] { "BaCay", "Phom", "Sam", "TienLenMienNam", "Poker", "XocDia" })
            settings.Tutorial.ListItems.Add(Child<UILabel>(settings.Tutorial.Grid.gameObject, page).gameObject);
        // News: a carousel over the grid of the scroll view's panel.
        PopupAds ads = game.PopupAds;
        // The scroll view gets its own UIPanel, and its grid moves under it before UIWrapContent
        // and UICenterOnChild are added.
        ads.ListView.gameObject.AddComponent<UIPanel>();
        ads.Grid.transform.SetParent(ads.ListView.transform, false);
        ads.Grid.gameObject.AddComponent<UIWrapContent>();
        ads.Grid.gameObject.AddComponent<UICenterOnChild>();
    }

    // Profile (0), friends (2), mails (3) and payment history (4, its Zen, Gold and card lists).
    static void UserInfosData(PopupUserInfos infos)
    {
        // Each pass adds header tabI with index I, its content object contentI and row infoI, and
        // every row goes under content0. ListTabContents[i] only points at the new object if the
        // list starts empty.
        for (int i = 0; i < 5; i++)
        {
            TabHeader header = Child<TabHeader>(infos.gameObject, "tab" + i);
            header.index = i;
            infos.ListTabHeaders.Add(header);
            infos.ListTabContents.Add(new GameObject("content" + i));
            infos.ListTabContents[i].transform.SetParent(infos.transform, false);
            infos.ListInfosItem.Add(Child<UserInfosItem>(infos.ListTabContents[0], "info" + i));
        }
        // The id, name and balance labels join the rows in the profile tab.
        foreach (Component part in new Component[] { infos.lblId, infos.lblName, infos.lblZen, infos.lblGold })
            part.transform.SetParent(infos.ListTabContents[0].transform, false);
        // Tab 1 gets no list here; tab 4 holds three scroll views.
        Scroll(infos.scrFriends, infos.GridFriends, infos.ListTabContents[2]);
        Scroll(infos.scrMailBox, infos.GridMailBox, infos.ListTabContents[3]);
        Scroll(infos.scrChargeZen, infos.gridChargeZen, infos.ListTabContents[4]);
        Scroll(infos.scrChargeGold, infos.gridChargeGold, infos.ListTabContents[4]);
        Scroll(infos.scrChageCard, infos.gridChageCard, infos.ListTabContents[4]);
        // The order matches the kinds below: ListTogle.Count is 0 for Zen, 1 for Gold and 2 for
        // Card, which picks each toggle's view if ListTogle starts empty.
        UIScrollView[] lists = { infos.scrChargeZen, infos.scrChargeGold, infos.scrChageCard };
        foreach (string kind in new[] { "Zen", "Gold", "Card" })
        {
            UIToggle toggle = Child<UIToggle>(infos.ListTabContents[4], "tog" + kind);
            toggle.gameObject.AddComponent<UIToggledObjects>().activate.Add(lists[infos.ListTogle.Count].gameObject);
            // Group 4 makes the three toggles exclusive, and only Zen starts on.
            toggle.group = 4;
            toggle.startsActive = kind == "Zen";
            infos.ListTogle.Add(toggle);
        }
        // The popup keeps the component from the object Replace returns, not the one it had.
        infos.Item = Replace(infos.Item.gameObject, historyItem).GetComponent<PMHistoryItem>();
        infos.ChangeCardItem = Replace(infos.ChangeCardItem.gameObject, changeCardItem).GetComponent<ChangeCardItem>();
        Child<UILabel>(infos.MarkNewMail, "lblCount");
        TextList(infos.PopupReply.areaTextList, infos.PopupReply.gameObject);
        // The reply popup, now holding its text list, starts hidden.
        infos.PopupReply.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reparents without keeping the world position, then stores the list's child label.
    /// </summary>
    static void TextList(UITextList list, GameObject parent)
    {
        list.transform.SetParent(parent.transform, false);
        list.textLabel = Child<UILabel>(list.gameObject, "textLabel");
    }

    /// <summary>
    /// The scroll view goes into the tab content, and the grid into the scroll view.
    /// </summary>
    static void Scroll(UIScrollView view, UIGrid grid, GameObject content)
    {
        view.transform.SetParent(content.transform, false);
        grid.transform.SetParent(view.transform, false);
    }
}
