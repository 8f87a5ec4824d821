/*
 * Runs the client's dialogs, news ticker, reconnect paths, loading watchdog and back key through
 * scripted replies, clicks and key presses, then checks which popups show, their texts and the
 * operations sent. Start clears PlayerPrefs and two static flags before reloading the scene, so
 * reload and logged-elsewhere state does not carry over from another test. Sit adds a four-seat
 * table join, waiting or playing. Login here types the credentials and clicks the login button, so
 * the login request itself is among the sent operations.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Server dialogs, ticker, lost connection, watchdog and back key: I am An (7).
public class DialogTests
{
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
input inputUsername an0001
input inputPassword secret1
click GameController/PanelLogin/btnLogin
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [2,3], 2: [""tlmn"",""tlmn2""], 3: [""Tiến lên"",""Tiến lên đấu trường""], 4: [""TL"",""TLDT""], 5: [4,4], 6: [true,true], 7: [1,2]}";
    /// <summary>
    /// BOARD sets the table status and STATUS both seats' entries: Sit uses 1 and 1 for a playing
    /// table, 0 and 2 for a waiting one.
    /// </summary>
    const string Table = @"reply 203 {1: 2, 2: [11L], 3: [""B""], 4: [1000L], 5: [4], 6: [1]}
reply 206 {1: 11L, 2: 8, 3: BOARD, 4: 1000L, 12: 2, 17: 4, 41: 2, 5: [8,7], 6: [""binh"",""an""], 42: [""Binh"",""An""], 7: [20000L,50000L], 8: [0,1], 9: [STATUS,STATUS], 11: [true,false], 13: [1,2], 14: [3,4], 15: ["""",""""], 16: ["""",""""], 19: [""HN"",""HCM""], 20: [5,3], 40: [0L,0L], 43: [20000L,50000L], 44: [10L,100L], 21: 0}
wait 0.2";
    const string Confirm = "GameController/PopupConfirm";

    static void Start(string script = Login)
    {
        PlayerPrefs.DeleteAll();
        PanelLogin.isReload = false;
        NetworkController.isLoggedByAnother = false;
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        Scene.Run(script);
    }

    static void Sit(bool playing = false)
    {
        Start(Login + "\n" + Table.Replace("BOARD", playing ? "1" : "0").Replace("STATUS", playing ? "1" : "2"));
    }

    static string Text(string path)
    {
        return Commands.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void ServerMessagesToastConfirmAndInform()
    {
        Start();
        // Escape in the lobby asks about logging out, and the 405 maintenance text opens a second
        // confirm on top of it.
        Scene.Run("key Escape\nreply 405 {1: \"Bảo trì\"}");
        Assert.True(Scene.Shown(Confirm) && Scene.Shown("GameController/PopupConfirm2"));
        Assert.Equal(new[] { "TXT_QUEST_LOGOUT", "Bảo trì" }, new[] { Text(Confirm + "/lblContent"), Text("GameController/PopupConfirm2/lblContent") });
        Scene.Run("reply 213 {1: \"Chào\", 2: \"Tin\"}");
        Assert.Equal("Tin", Text("GameController/PopupInfo/lblTitle"));
        // Without key 2, the info title falls back to THÔNG BÁO.
        Scene.Run("reply 213 {1: \"Chào\"}\nreply 222 {1: \"Lỗi\"}");
        Assert.Equal("THÔNG BÁO", Text("GameController/PopupInfo/lblTitle"));
        // The second error, 1.5 s later, shows as a toast: still up after 1 s and gone after 2.1
        // s.
        Scene.Run("wait 1.5\nreply 222 {1: \"Lỗi 2\"}\nwait 1");
        Assert.True(Scene.Shown("GameController/PopupToast"));
        Scene.Run("wait 1.1");
        Assert.False(Scene.Shown("GameController/PopupToast"));
        Assert.Empty(Engine.Errors);
    }

    // The back key on a question answers it as its cancel button does: the untick of invites is sent.
    [Fact]
    public void TheBackKeyCancelsAQuestion()
    {
        Start();
        // A table invite (227) opens the confirm. Ticking its invite box and pressing Escape must
        // send 237 with false and no join on 206.
        Scene.Run("reply 227 {1: 11L, 2: \"Binh\", 3: 2, 4: 1000L}\ncall " + Confirm + " onCheckedInvitePlay\nkey Escape");
        Assert.False(Scene.Shown(Confirm));
        Assert.Equal(false, Scene.Sent(237).Last()[1]);
        Assert.Empty(Scene.Sent(206));
    }

    [Theory]
    [InlineData(0, "http://a.b", false)]
    [InlineData(1, "http://a.b", false)]
    [InlineData(2, "", true)]
    [InlineData(3, "", false)]
    public void TheServerDialogRunsItsAction(int action, string url, bool atTable)
    {
        if (atTable)
            Sit();
        else
            Start();
        // Console output is captured because the asserts read the "[OpenURL]" line written when a
        // link opens; it is restored before those asserts.
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        Scene.Run("reply 434 {1: \"Tin\", 2: \"Nội dung\", 3: \"" + url + "\", 4: " + action + "}");
        // Action 0 opens an info popup with a link button; the other actions open a confirm with
        // the message.
        if (action == 0)
        {
            Assert.True(Scene.Shown("GameController/PopupInfo/btnLink"));
            Scene.Run("click GameController/PopupInfo/btnLink");
        }
        else
        {
            Assert.Equal("Nội dung", Text(Confirm + "/lblContent"));
            Scene.Run("call " + Confirm + " onAcceptClick");
        }
        if (action == 2)
        {
            // QuitBoard at a waiting table: un-ready, the leave question, then the exit.
            Assert.Equal("TXT_QUEST_QUIT_BOARD", Text(Confirm + "/lblContent"));
            Scene.Run("call " + Confirm + " onAcceptClick");
            Assert.Equal(true, Scene.Sent(221).Last()[1]);
        }
        System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        // Actions 0 and 1 open the link, action 3 requests quit, and action 2 only leaves the
        // table.
        Assert.Equal(action < 2, output.ToString().Contains("[OpenURL] http://a.b"));
        Assert.Equal(action == 3, Engine.QuitRequested);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheTickerShowsRepeatsAndWaitsForAScheduledTime()
    {
        Start();
        // The scheduled message is set 30 s ahead in local time.
        string later = System.DateTime.Now.AddSeconds(30).ToString("yyyy-MM-dd HH:mm:ss");
        Scene.Run("reply 410 {1: \"{\\\"Type\\\": 0, \\\"Message\\\": \\\"A\\\", \\\"DisplayDuration\\\": 6, \\\"RepeatTimes\\\": 2, \\\"RepeatDuration\\\": 10}\"}\n"
            + "reply 410 {1: \"{\\\"Type\\\": 1, \\\"DisplayTime\\\": \\\"" + later + "\\\", \\\"Message\\\": \\\"S\\\", \\\"DisplayDuration\\\": 6, \\\"RepeatTimes\\\": 1}\"}");
        string content = "GameController/Notification/Content";
        // A shows at 0 s for 6 s, with the bar resting at y 0 midway. It clears by 6.5 s, repeats
        // by 16.5 s and clears by 23.5 s. S shows by 30.5 s, after its scheduled time.
        Assert.Equal("A", Text(content));
        Scene.Run("wait 3");
        Assert.Equal(0f, Commands.Find("GameController/Notification").transform.localPosition.y);
        Scene.Run("wait 3.5");
        Assert.Equal("", Text(content));
        Scene.Run("wait 10");
        Assert.Equal("A", Text(content));
        Scene.Run("wait 7");
        Assert.Equal("", Text(content));
        Scene.Run("wait 7");
        Assert.Equal("S", Text(content));
    }

    // A lost connection with its retries spent asks before reloading; in maintenance it only offers to quit.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ALostConnectionWithItsRetriesSpentAsks(bool maintain)
    {
        // The config reply carries Maintain instead of TimeReady, and a retry count of 0 makes the
        // lost connection (233) ask at once.
        Start(Login.Replace("\\\"TimeReady\\\": \\\"10\\\"", "\\\"Maintain\\\": " + (maintain ? "true" : "false")));
        PlayerPrefs.SetInt(NetworkManager.RETRY_RECONNECT_KEY, 0);
        Scene.Run("reply 233 {}\nwait 0.2");
        Assert.True(Scene.Shown("GameController/PopupConfirm2"));
        Assert.Equal(maintain, Text("GameController/PopupConfirm2/lblContent").StartsWith("Hệ thống đang bảo trì"));
        Scene.Run("call GameController/PopupConfirm2 onAcceptClick\nwait 6");
        Assert.Equal(maintain, Engine.QuitRequested);
        // Without maintenance, accepting reloads and the reconnect sends 427 a second time within
        // 6 s. In maintenance, accepting quits and 427 stays at one.
        Assert.Equal(maintain ? 1 : 2, Scene.Sent(427).Count);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(0)]
    public void LoggedInElsewhereReloadsAndLogsInAgainOrAsks(int retries)
    {
        Start();
        PlayerPrefs.SetInt(NetworkManager.RETRY_RECONNECT_KEY, retries);
        Scene.Run("reply 431 {}\nwait 0.2");
        // With retries left the reload goes ahead without a question; with none, the confirm must
        // be accepted first. Either way a second login (201) is sent with the stored user name,
        // and my id is 0 until its reply.
        Assert.Equal(retries == 0, Scene.Shown("GameController/PopupConfirm2"));
        if (retries == 0)
            Scene.Run("call GameController/PopupConfirm2 onAcceptClick");
        Scene.Run("wait 6\nreply 427 {}");
        Assert.Equal(2, Scene.Sent(201).Count);
        Assert.Equal("an", Scene.Sent(201).Last()[2]);
        Assert.Equal(0, Mine.Id);
    }

    [Fact]
    public void TheLoadingWatchdogClosesTheConnectionAfter122Seconds()
    {
        Start();
        // 200 s after the first click on table 11 the connection is still up, so the count runs
        // from the second click. 100 + 22.5 = 122.5 s after it, the connection is closed, and 6 s
        // later the reconnect sends 427 again.
        Scene.Run("click game2\n" + Table.Split('\n')[0] + "\nclick board11\nwait 100\nreply 222 {1: \"x\"}\nclick board11\nwait 100");
        Assert.True(Scene.Shown("GameController/PanelPopupLoading"));
        Assert.True(PhotonNetwork.connected);
        Scene.Run("wait 22.5");
        Assert.False(PhotonNetwork.connected);
        Scene.Run("wait 6");
        Assert.Equal(2, Scene.Sent(427).Count);
    }

    [Theory]
    [InlineData("LOGIN", "quit_game", 0)]
    [InlineData("LIST_BOARDS", null, 0)]
    [InlineData("SHOP", null, 0)]
    [InlineData("INFOS", null, 0)]
    [InlineData("PLAYING", null, 1)]
    public void TheBackKeyDoesOneThing(string where, string question, int exits)
    {
        // LOGIN skips the login clicks and so stays on the login panel; INFOS and PLAYING sit at a
        // waiting or a playing table.
        if (where == "LOGIN")
            Start("wait 0.5\nreply 427 {}");
        else if (where == "INFOS" || where == "PLAYING")
            Sit(where == "PLAYING");
        else
            Start();
        if (where == "LIST_BOARDS")
            Scene.Run("click game2\nreply 203 {1: 2, 2: [11L], 3: [\"B\"], 4: [1000L], 5: [4], 6: [1]}");
        if (where == "SHOP")
            Scene.Run("call GameController/PanelGeneral/ShopPanel Show");
        if (where == "INFOS")
            Scene.Run("click GameController/TlmnBoardController/ListPlayerArea/TlmnPlayer#3");
        // Counts operations 200 not tagged 403 before Escape, so the assert below can demand
        // exactly one more when leaving a playing table and none otherwise.
        int sent = GameServerStandIn.Sent.Count(op => op.Key == 200 && (int)op.Value[100] != 403);
        Scene.Run("key Escape");
        Assert.Equal(question != null, Scene.Shown(Confirm));
        if (question != null)
            Assert.Equal(question, Text(Confirm + "/lblContent"));
        Assert.Equal(exits, Scene.Sent(221).Count);
        Assert.Equal(sent + exits, GameServerStandIn.Sent.Count(op => op.Key == 200 && (int)op.Value[100] != 403));
        if (where == "LIST_BOARDS")
            Assert.Equal(ScreenCode.LIST_GAMES, GameController.CurrentScreen);
        Assert.Empty(Engine.Errors);
    }
}
