/*
 * Exercises the chat, mail, friends, profile, history, settings, set-name and news popups. Each
 * test loads the main scene, replays scripted server replies and clicks, and then checks labels,
 * toasts and the messages sent under each tag. Start clears stored preferences and the static
 * world chat log, loads the scene and logs in under the given display name; each test then runs
 * its own script, adding Table when it needs a seat. Find, Text and Toast resolve paths, including
 * rows addressed as name#n, and report the visible toast or null.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The social and account popups, through the scene as the player builds it: I am Alice (7).
public class SocialPopupTests
{
    const string Configs = @"wait 0.5
reply 432 {1: ""{\""DoiThuongIos\"": true}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}";
    /// <summary>
    /// Start replaces NAME; an empty name makes the set-name popup appear after login.
    /// </summary>
    const string Login = @"reply 201 {1: 7, 2: ""alice01"", 3: ""NAME"", 4: 12000L, 5: 50L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""090"", 10: ""2020-01-01"", 11: true, 12: 2}
reply 204 {1: [2], 2: [""tlmn""], 3: [""Tiến lên""], 4: [""TL""], 5: [4], 6: [true], 7: [1]}";
    /// <summary>
    /// The 203 room list is followed by a 206 reply that seats Binh (8) and me in room 11. It is
    /// used where chat or mail must arrive while at a table.
    /// </summary>
    const string Table = @"reply 203 {1: 2, 2: [11L], 3: [""B""], 4: [1000L], 5: [4], 6: [1]}
reply 206 {1: 11L, 2: 8, 3: 0, 4: 1000L, 12: 2, 17: 4, 41: 2, 5: [8,7], 6: [""binh"",""alice01""], 42: [""Binh"",""Alice""], 7: [20000L,12000L], 8: [0,1], 9: [2,2], 11: [true,false], 13: [1,2], 14: [3,4], 15: [""2019"",""2020""], 16: ["""",""""], 19: [""HN"",""HCM""], 20: [5,3], 40: [0L,0L], 43: [20000L,12000L], 44: [10L,100L], 21: 0}
wait 0.2";
    /// <summary>
    /// Parallel arrays with one entry per mail: row 0 is a friend request from Binh (8) and row 1 a
    /// reply from Chi (9). A second mail list replaces this one rather than appending to it.
    /// </summary>
    const string Mails = @"reply 415 {1: [""k1"", ""k2""], 2: [8, 9], 3: [""Binh"", ""Chi""], 4: [""kết bạn nhé"", ""chào""], 5: [0, 2], 6: [false, true], 7: [false, true]}";
    const string Infos = "GameController/PopupUserInfos/";

    /// <summary>
    /// messageChatAll is static, so without Clear, lines from an earlier test would be replayed
    /// when the chat opens.
    /// </summary>
    static void Start(string name = "Alice")
    {
        PlayerPrefs.DeleteAll();
        GameController.messageChatAll.Clear();
        MainScene.Load();
        Scene.Run(Configs + "\n" + Login.Replace("NAME", name));
    }

    static string Chat(string id, string name, string content)
    {
        // Builds a reply whose key 2 is a JSON string, with quotes escaped once for C# and once
        // for the script parser. Chat("9", "Bob", "chào") yields UserId 9, UserName Bob and
        // Content chào.
        return "{2: \"{\\\"UserId\\\": \\\"" + id + "\\\", \\\"UserName\\\": \\\"" + name + "\\\", \\\"Content\\\": \\\"" + content + "\\\"}\"}";
    }

    // PATH#n/CHILD: a child of the n-th row.
    static GameObject Find(string path)
    {
        // The path is split at the first slash after '#'. "GridMailBox/ItemMessage#0/GoAccept"
        // resolves "GridMailBox/ItemMessage#0" through Commands.Find, then finds child "GoAccept".
        // A path with no '#', or nothing after the row, goes whole to Commands.Find.
        int slash = path.IndexOf('#') < 0 ? -1 : path.IndexOf('/', path.IndexOf('#'));
        return slash < 0 ? Commands.Find(path) : Commands.Find(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject;
    }

    static string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    static string Toast()
    {
        // Returns null while the toast is hidden, so an expected null means no toast appeared.
        return Scene.Shown("GameController/PopupToast") ? Text("GameController/PopupToast/lblContent") : null;
    }

    [Fact]
    public void WorldChatPreviewsWhileClosedReplaysOnOpenAndSendsMasked()
    {
        Start();
        // My own line, from UserId 7, arrives second, yet the closed-chat preview still shows
        // Bob's line, so my messages do not replace it.
        Scene.Run("reply 243 " + Chat("9", "Bob", "chào") + "\nreply 243 " + Chat("7", "Alice", "tôi"));
        Assert.Equal("Bob: chào", Text("lblContentWithoutOpen"));
        // Opening replays both stored lines in arrival order with coloured names. The line sent
        // under 243 has its blocked word replaced by ***.
        Scene.Run("call GameController/PopupChatAll OnShowWindowChat\nwait 0.2\ninput sprChatWindow/mInput mày vcl quá\ncall GameController/PopupChatAll OnSubmitText");
        Assert.Equal("[FF7400]Bob[-]: chào\n[FF7400]Alice[-]: tôi", Text("sprChatWindow/areaTextList/textLabel"));
        Assert.Equal("mày *** quá", Assert.Single(Scene.Sent(243))[1]);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(119, 1, null)]
    [InlineData(120, 0, "text_limit_40")]
    public void ChatLinesFrom120CharactersAreRefused(int length, int sent, string toast)
    {
        Start();
        // 119 characters go out; 120 are refused with the toast and nothing is sent.
        Scene.Run("call GameController/PopupChatAll OnShowWindowChat\ninput sprChatWindow/mInput " + new string('a', length) + "\ncall GameController/PopupChatAll OnSubmitText");
        Assert.Equal(sent, Scene.Sent(243).Count);
        Assert.Equal(toast, Toast());
    }

    [Fact]
    public void TableChatSendsQuickChatAndFillsTheLobbyAndAllLists()
    {
        Start();
        // Bob's world line arrives before the lobby chat opens. QuickChat1 sends 242 with key 1
        // set to 0, and Binh's echo appears both in the lobby list and on his seat's chat label.
        Scene.Run(Table + "\nreply 243 " + Chat("9", "Bob", "world") + "\ncall GameController/PopupChatLobby OnShowWindowChat\nclick QuickChat1\nreply 242 " + Chat("8", "Binh", "Nhanh lên nào"));
        Assert.Equal(new object[] { 0, "Nhanh lên nào" }, new[] { Scene.Sent(242)[0][1], Scene.Sent(242)[0][2] });
        Assert.Equal("[FF7400]Binh[-]: Nhanh lên nào", Text("atlLobby/textLabel"));
        Assert.Equal("Nhanh lên nào", GameController.CurrentBoard.getPlayerById(8).lblChat[0].text);
        // Sending from the all-chat panel uses 242 with key 1 set to 1. The atlAll list holds
        // Bob's earlier line as well as Binh's new one.
        Scene.Run("click btnChatAll\ncall GameController/PopupChatLobby OnOpenAllChat\ninput mInputAll hi vcl\ncall GameController/PopupChatLobby OnSubmitText\nreply 243 " + Chat("8", "Binh", "all"));
        Assert.Equal(new object[] { 1, "hi ***" }, new[] { Scene.Sent(242)[1][1], Scene.Sent(242)[1][2] });
        Assert.True(Scene.Shown("pnChatAll") && !Scene.Shown("pnChatLobby"));
        Assert.Equal("[FF7400]Bob[-]: world\n[FF7400]Binh[-]: all", Text("atlAll/textLabel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MailTabHidesTheBadgesListsRowsAndRepliesInAThread()
    {
        Start();
        // The count 3 from 413, plus the friend request in the 411 reply with 1: 1, makes the
        // badge 4. Dung's request is appended after the two listed mails.
        Scene.Run(Mails + "\nreply 413 {1: 3}\nreply 411 {1: 1, 2: \"{\\\"Key\\\": \\\"k3\\\", \\\"IdFriend\\\": 10, \\\"DisplayName\\\": \\\"Dung\\\", \\\"Content\\\": \\\"bạn nhé\\\"}\"}");
        Assert.Equal("4", Text("GameController/PanelGeneral/MarkNewMail/lblCount"));
        // A 411 reply with 1: 0 shows its Content as a toast instead of adding a row.
        Scene.Run("reply 411 {1: 0, 2: \"{\\\"Content\\\": \\\"Em đã đồng ý\\\"}\"}");
        Assert.Equal("Em đã đồng ý", Toast());
        // Opening the mail tab hides the new-mail badges on both the panel and the profile.
        Scene.Run("call GameController/PanelGeneral onUserInfosClick\nclick tab3");
        Assert.False(Scene.Shown("GameController/PanelGeneral/MarkNewMail") || Scene.Shown(Infos + "MarkNewMail"));
        Assert.Equal(new[] { "Binh", "Chi", "Dung" }, Enumerable.Range(0, 3).Select(i => Text("GridMailBox/ItemMessage#" + i + "/lblDisplay")));
        Assert.True(new[] { "0/GoAccept", "1/GoReply", "1/NewMessage" }.All(p => Find("GridMailBox/ItemMessage#" + p).activeInHierarchy));
        // Denying removes row 0, so the reply call on ItemMessage#0 then targets Chi. That is why
        // 416 carries 9 and the grid ends with two rows.
        Scene.Run("call GridMailBox/ItemMessage#0 onDenyFriend\ncall GridMailBox/ItemMessage#0 onReplyMail");
        Assert.Equal(new object[] { 8, false }, new[] { Scene.Sent(412)[0][1], Scene.Sent(412)[0][2] });
        Assert.Equal(9, Assert.Single(Scene.Sent(416))[1]);
        // The thread arrives newest first and is shown oldest first, titled with the sender's
        // name.
        Scene.Run("reply 416 {1: [\"{\\\"DisplayName\\\": \\\"Chi\\\", \\\"Content\\\": \\\"mới\\\", \\\"IsReply\\\": true}\", \"{\\\"DisplayName\\\": \\\"Chi\\\", \\\"Content\\\": \\\"cũ\\\", \\\"IsReply\\\": true}\"]}");
        Assert.Equal("Chi", Text("PopupReply/lblTitle"));
        Assert.Equal("Chi: cũ\nChi: mới", Text("PopupReply/areaTextList/textLabel"));
        // The first reply is sent masked. The second, 40 characters long, is refused with the
        // toast, so only one 415 goes out.
        Scene.Run("input inpReply cảm ơn vcl\ncall PopupReply OnSubmitText\ninput inpReply " + new string('a', 40) + "\ncall PopupReply OnSubmitText");
        Assert.Equal(new object[] { 9, "cảm ơn ***" }, new[] { Scene.Sent(415)[0][1], Scene.Sent(415)[0][2] });
        Assert.Single(Scene.Sent(415));
        Assert.Equal("text_limit_40", Toast());
        Assert.Equal(2, Commands.Find("GridMailBox").transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MailPushesAtATableOrBeforeTheTabKeepTheCountForTheLobby()
    {
        Start();
        // Everything here arrives while seated at a table. The second mail list replaces the
        // first, and the count 5 plus Dung's request is kept until the lobby shows it as 6.
        Scene.Run(Mails + "\n" + Mails.Replace("chào", "chào lại") + "\n" + Table + "\nreply 413 {1: 5}\nreply 411 {1: 1, 2: \"{\\\"Key\\\": \\\"k3\\\", \\\"IdFriend\\\": 10}\"}");
        Assert.Empty(Engine.Errors);
        Scene.Run("call GameController setScreen LIST_GAMES false");
        Assert.Equal("6", Text("GameController/PanelGeneral/MarkNewMail/lblCount"));
        Scene.Run("call GameController/PanelGeneral onUserInfosClick\nclick tab3");
        Assert.Equal("chào lại", Text("GridMailBox/ItemMessage#1/lblContent"));
    }

    [Fact]
    public void TheProfileOpensWithTheCountThatCameWhileItWasClosed()
    {
        Start();
        // The count arrives while the profile is closed and appears once it opens.
        Scene.Run("reply 413 {1: 5}\ncall GameController/PanelGeneral onUserInfosClick");
        Assert.Equal("5", Text(Infos + "MarkNewMail/lblCount"));
    }

    [Fact]
    public void ARequestRedrawsTheOpenMailList()
    {
        Start();
        // With the mail tab already open, the request redraws the grid; the plain path finds its
        // only row.
        Scene.Run("call GameController/PanelGeneral onUserInfosClick\nclick tab3\nreply 411 {1: 1, 2: \"{\\\"Key\\\": \\\"k3\\\", \\\"IdFriend\\\": 10, \\\"DisplayName\\\": \\\"Dung\\\"}\"}");
        Assert.Equal("Dung", Text("GridMailBox/ItemMessage/lblDisplay"));
    }

    [Fact]
    public void FriendsTabListsRowsAndAClickOpensTheReply()
    {
        Start();
        // Rows follow the array order. 1500 zen prints as 1,5K, while 70 gold prints as is.
        Scene.Run("reply 414 {1: [8, 9], 2: [\"Binh\", \"Chi\"], 3: [1500L, 20L], 4: [70L, 0L]}\ncall GameController/PanelGeneral onUserInfosClick\nclick tab2");
        Assert.Equal(new[] { "Binh", "1,5K", "70" }, new[] { "lblName", "lblBalanceZen", "lblBalanceGold" }.Select(l => Text("GridFriends/FriendItem#0/" + l)));
        // Clicking a row opens the reply popup bound to that friend's id and name.
        Scene.Run("click GridFriends/FriendItem#1");
        Assert.True(Scene.Shown(Infos + "PopupReply"));
        Assert.Equal(9, GameController.Instance.PopupUserInfos.PopupReply.FriendId);
        Assert.Equal("Chi", Text("PopupReply/lblTitle"));
    }

    [Fact]
    public void ProfileShowsMineAndA244Refreshes()
    {
        PlayerPrefs.DeleteAll();
        MainScene.Load();
        // Before the login reply, the profile stays closed and the screen remains LOGIN.
        Scene.Run(Configs + "\ncall GameController/PanelGeneral onUserInfosClick");
        Assert.False(Scene.Shown(Infos.TrimEnd('/')));
        Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
        Scene.Run(Login.Replace("NAME", "Alice") + "\ncall GameController/PanelGeneral onUserInfosClick");
        // content0 shows the id, name, zen in K units, status and region from the 201 reply.
        Assert.Equal(new[] { "7", "Alice", "Zen: 12K", "hi", "HN" }, new[] { "lblId", "lblName", "lblZen", "info0/lblContent", "info1/lblContent" }.Select(l => Text(Infos + "content0/" + l)));
        // After the 244 reply, the name and region labels show its new values.
        Scene.Run("reply 244 {1: \"Alice Mới\", 2: \"vui\", 3: \"HCM\", 4: \"091\"}\ncall GameController/PopupUserInfos onUpdateInfosClick");
        Assert.Equal(new[] { "Alice Mới", "HCM" }, new[] { "lblName", "info1/lblContent" }.Select(l => Text(Infos + "content0/" + l)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HistoryPagesFollowTheCheckedListAndStopAtAnEmptyPage()
    {
        Start();
        // Opening the zen tab asks for page 1 at key 1 of 700 and fills rows from the reply.
        Scene.Run("call GameController/PanelGeneral onUserInfosClick\nclick tab4\nreply 700 {1: [\"c1\"], 2: [\"2020-01-01\"], 3: [100L], 4: [1000L], 5: [1100L], 6: [\"nạp\"], 7: 1}");
        Assert.Equal("nạp", Text("gridChargeZen/PMHistoryItem/lblDetail"));
        // Page 2 comes back empty, so the second next sends nothing; 700 goes out only for pages 1
        // and 2.
        Scene.Run("call GameController/PopupUserInfos next\nreply 700 {1: string[], 2: string[], 3: long[], 4: long[], 5: long[], 6: string[], 7: 2}\ncall GameController/PopupUserInfos next");
        Assert.Equal(new[] { 1, 2 }, Scene.Sent(700).Select(d => (int)d[1]));
        // The gold list pages on its own under 701: opening sends page 1, next sends 2, previous
        // sends 1, and the zen tab sends no more.
        Scene.Run("click togGold\ncall GameController/PopupUserInfos onChargeGoldTabClick\ncall GameController/PopupUserInfos next\ncall GameController/PopupUserInfos previous");
        Assert.Equal(new[] { 1, 2, 1 }, Scene.Sent(701).Select(d => (int)d[1]));
        Assert.Equal(2, Scene.Sent(700).Count);
        // Key 6 holds a JSON array of card serials and codes, which the row formats into one
        // label.
        Scene.Run("click togCard\ncall GameController/PopupUserInfos onChageCardTabClick\nreply 702 {1: [\"2020-01-03\"], 2: [\"Viettel\"], 3: [50000], 4: [1], 5: [55000L], 6: [\"[{\\\"CardSerial\\\": \\\"s1\\\", \\\"CardCode\\\": \\\"m1\\\"}]\"], 7: 1}");
        Assert.Equal("Serial:s1 \n Mã:m1", Text("gridChageCard/ChangeCardItem/lblCardCode"));
        Assert.False(Scene.Shown("scrChargeZen") || Scene.Shown("GameController/PanelPopupLoading"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("call GameController/PopupSettings onCloseClick")]
    [InlineData("key Escape")]
    public void SettingsSwitchesTutorialSupportAndCloseSendTheInviteFlag(string close)
    {
        Start();
        // CurrentGameId decides which tutorial page is centered; here it is the Phom page.
        GameController.CurrentGameId = GameCode.PHOM;
        // Unchecking sound sets the listener volume to 0 and disables SoundController; support
        // answers with a refusal toast.
        Scene.Run("call GameController/PanelGeneral onSettingClick\nclick SoundCb\nclick AllowInviteCb\ncall GameController/PopupSettings onShowTutorial\ncall GameController/PopupSettings onSupport");
        Assert.Equal((0f, false), (AudioListener.volume, SoundController.Enable));
        Assert.Equal("Phom", GameController.Instance.PopupSettings.Tutorial.Grid.GetComponent<UICenterOnChild>().centeredObject.name);
        Assert.Equal("Không thể thực hiện thao tác này", Toast());
        // Either way of closing sends 237 with the invite flag, now false, and stores @Sound as 0.
        Scene.Run(close);
        Assert.Equal(false, Assert.Single(Scene.Sent(237))[1]);
        Assert.Equal(0, PlayerPrefs.GetInt("@Sound", 1));
        Assert.False(Scene.Shown("GameController/PopupSettings"));
        // Logout sends 233 only after the confirm popup is accepted.
        Scene.Run("call GameController/PanelGeneral onSettingClick\ncall GameController/PopupSettings onLogout\ncall GameController/PopupConfirm onAcceptClick");
        Assert.Single(Scene.Sent(233));
        // Both values are static and would otherwise carry into later tests.
        AudioListener.volume = 1;
        SoundController.Enable = true;
    }

    [Fact]
    public void AnEmptyNameAsksForOneAndTheReplyShowsIt()
    {
        Start("");
        // Confirm sends the name under 254 and shows the loading panel until the reply arrives.
        Scene.Run("input txtSetName alice_99\ncall GameController/PopupSetName onConfirm");
        Assert.Equal("alice_99", Assert.Single(Scene.Sent(254))[1]);
        Assert.True(Scene.Shown("GameController/PanelPopupLoading"));
        // The reply sets the panel's user name and closes both the popup and the loading panel.
        Scene.Run("reply 254 {1: \"alice_99\"}");
        Assert.Equal("alice_99", Text("GameController/PanelGeneral/lblUsername"));
        Assert.False(Scene.Shown("GameController/PopupSetName") || Scene.Shown("GameController/PanelPopupLoading"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("ab", "Tên đăng nhập phải dài 6 đến 20 ký tự, chỉ gồm chữ, số và dấu _")]
    [InlineData("vcl_123", "sensitive_name")]
    public void NameRefusalsToastAndSendNothing(string name, string toast)
    {
        Start("");
        // A name shorter than six characters gets the length toast, and one holding a blocked word
        // gets sensitive_name. Neither is sent, and neither starts loading.
        Scene.Run("input txtSetName " + name + "\ncall GameController/PopupSetName onConfirm");
        Assert.Equal(toast, Toast());
        Assert.Empty(Scene.Sent(254));
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
    }

    [Theory]
    [InlineData("\"\", \"http://img.example/2.png\"")]
    [InlineData("\"\", \"\"")]
    public void NewsShowsRowsTurnsAndEndsTheLoading(string images)
    {
        Start();
        // An empty news list gives the no-news toast.
        Scene.Run("call GameController/PanelGeneral onNewsClick\nreply 417 {1: int[], 2: string[], 3: string[], 4: string[], 5: string[]}");
        Assert.Equal("Chưa có tin tức!", Toast());
        // Reopening sends 417 again and fills rows from the parallel arrays. Loading ends whether
        // the image entry is set or empty.
        Scene.Run("call GameController/PanelGeneral onNewsClick\nreply 417 {1: [1, 2], 2: [\"Tin 1\", \"Tin 2\"], 3: [\"Nội dung 1\", \"Nội dung 2\"], 4: [\"\", \"\"], 5: [" + images + "]}\nwait 0.2");
        Assert.Equal(2, Scene.Sent(417).Count);
        Assert.Equal("Nội dung 2", Text("Grid/AdItem#1/txtContent"));
        Assert.False(Scene.Shown("GameController/PanelPopupLoading") || Scene.Shown("GameController/PopupAds/LoadingAds"));
        // Starting from the first of two items, next, next and previous end on Tin 2 only if
        // turning wraps past the ends.
        Scene.Run("call GameController/PopupAds next\ncall GameController/PopupAds next\ncall GameController/PopupAds previous");
        Assert.Equal("Tin 2", GameController.Instance.PopupAds.Grid.GetComponent<UICenterOnChild>().centeredObject.GetComponent<AdsItem>().Title);
    }
}
