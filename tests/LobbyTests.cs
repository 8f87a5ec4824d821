/*
 * Drives the lobby through text scripts given to Scene.Run, then checks two things: the requests
 * captured by Scene.Sent and what the scene shows. Start clears saved prefs and the static game
 * state, loads the scene and plays the startup replies. LogIn builds on that state: it logs in as
 * alice01 and receives the game list, so lobby tests call Start and then LogIn in that order. Get,
 * Text and Toast read components by scene path. Toast gives null while the toast popup is hidden,
 * so an absent message compares as null.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The account and lobby jobs, through the scene as the player builds it.
public class LobbyTests
{
    /// <summary>
    /// Startup replies. After a half-second wait, reply 432 carries a version config JSON with
    /// MuaZen on. Reply 209 is a bet table whose keys 1, 2 and 3 pair game 3 with rooms 0 and 1 and
    /// the bet lists 100/200 and 500/1000. Test 148 reads room 1 of game 3 back as 500 and 1000.
    /// </summary>
    const string Configs = @"wait 0.5
reply 432 {1: ""{\""MuaZen\"": true, \""TimeReady\"": 10}""}
reply 209 {1: [3,3], 2: [0,1], 3: [[100,200],[500,1000]]}
reply 427 {}";
    /// <summary>
    /// Login reply for account 7: name alice01, display name Alice, 12000 Zen, 50 coin, level 3 and
    /// address HN. Key 12 is 2, which test 83 sees as the new-mail count. Test 48 reuses this reply
    /// with the name replaced.
    /// </summary>
    const string LoginReply = @"reply 201 {1: 7, 2: ""alice01"", 3: ""Alice"", 4: 12000L, 5: 50L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""090"", 10: ""2020-01-01"", 11: true, 12: 2}";
    /// <summary>
    /// Two games as parallel arrays: code 3 TLMN_NEW and code 5 PHOM. Key 6 is true only for the
    /// first, and test 159 shows that clicking the second toasts instead of asking for boards.
    /// </summary>
    const string Games = @"reply 204 {1: [3, 5], 2: [""TLMN_NEW"", ""PHOM""], 3: [""Tiến lên"", ""Phỏm""], 4: [""TL"", ""P""], 5: [4, 4], 6: [true, false], 7: [1, 2]}";
    /// <summary>
    /// Board list for game 3: boards 11 and 12 with bets 100 and 200, four seats each, and 1 and 3
    /// players. The second name has 30 characters and is cut in the list.
    /// </summary>
    const string Boards = @"reply 203 {1: 3, 2: [11L, 12L], 3: [""Bàn vui"", ""Một cái tên bàn rất là dài quá""], 4: [100L, 200L], 5: [4, 4], 6: [1, 3]}";

    /// <summary>
    /// Prefs and the static login, game, room and currency state are reset before the scene loads,
    /// so no test inherits an earlier test's choices.
    /// </summary>
    static void Start()
    {
        PlayerPrefs.DeleteAll();
        PanelLogin.isReload = false;
        GameController.CurrentGameId = GameCode.NONE;
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        GameController.TypeMoneyBet = TypeMoney.Zen;
        MainScene.Load();
        Scene.Run(Configs);
    }

    static void LogIn()
    {
        // Types the credentials, clicks login, then answers with the login reply and the game
        // list. This leaves the lobby open with exactly one 201 request sent.
        Scene.Run("input inputUsername alice01\ninput inputPassword secret1\nclick GameController/PanelLogin/btnLogin\n" + LoginReply + "\n" + Games);
    }

    static T Get<T>(string path) where T : Component
    {
        return Commands.Find(path).GetComponent<T>();
    }

    static string Text(string path)
    {
        return Get<UILabel>(path).text;
    }

    static string Toast()
    {
        // Returns null when no toast is up, so a theory row with a null expected text checks that
        // nothing was toasted.
        return Scene.Shown("GameController/PopupToast") ? Text("GameController/PopupToast/lblContent") : null;
    }

    [Fact]
    public void RegisterSendsTheNineKeysAndItsReplyLogsIn()
    {
        Start();
        Scene.Run(@"click GameController/PanelLogin/btnRegister
input inputUsername bobby1
input inputPasswordRepeat secret1");
        // Set directly on the component with a leading space. The expected hash below uses
        // "secret1" without the space, so the space is trimmed before the password is hashed with
        // the username appended.
        Get<UIInput>("GameController/PanelRegister/inputPassword").value = " secret1";
        // Return submits the register form from the keyboard.
        Scene.Run("key Return");
        var sent = Assert.Single(Scene.Sent(202));
        Assert.Equal("bobby1", sent[2]);
        Assert.Equal(Utils.Md5("secret1bobby1"), sent[3]);
        // The register request must hold keys 1 to 9 and no others; key 100 is left out of the
        // comparison.
        Assert.Equal(Enumerable.Range(1, 9).Select(k => (byte)k), sent.Keys.Where(k => k != 100).OrderBy(k => k));
        // The login reply also answers a register request and opens the lobby for the new name.
        Scene.Run(LoginReply.Replace("alice01", "bobby1"));
        Assert.Equal(ScreenCode.LIST_GAMES, GameController.CurrentScreen);
        Assert.True(Scene.Shown("GameController/PanelGeneral"));
        Assert.Empty(Engine.Errors);
        // The saved account logs in again with the password the server was given.
        Scene.Run("reply 233 {}\nwait 6\nreply 427 {}");
        // After the simulated drop, the saved account's login sends the same key 3 that
        // registration sent.
        Assert.Equal(sent[3], Assert.Single(Scene.Sent(201))[3]);
    }

    /// <summary>
    /// Each row breaks one check: a three-letter username, a three-letter password, and a repeat
    /// that differs from the password.
    /// </summary>
    [Theory]
    [InlineData("bob", "secret1", "secret1", "Tên đăng nhập phải dài 6 đến 20 ký tự, chỉ gồm chữ, số và dấu _")]
    [InlineData("bobby1", "123", "123", "Mật khẩu phải dài 6 đến 30 ký tự")]
    [InlineData("bobby1", "secret1", "secret2", "PASSWORD_KHONG_GIONG_NHAU")]
    public void InvalidRegisterInputToastsAndSendsNothing(string user, string password, string repeat, string toast)
    {
        Start();
        Scene.Run($"click GameController/PanelLogin/btnRegister\ninput inputUsername {user}\ninput inputPassword {password}\ninput inputPasswordRepeat {repeat}\nkey Return");
        Assert.Equal(toast, Toast());
        Assert.Empty(Scene.Sent(202));
        // After a failed check the screen stays on register.
        Assert.Equal(ScreenCode.REGISTER, GameController.CurrentScreen);
    }

    [Fact]
    public void LoginSendsTheHashedPasswordAndTheReplyOpensTheLobby()
    {
        Start();
        LogIn();
        var sent = Assert.Single(Scene.Sent(201));
        Assert.Equal("alice01", sent[2]);
        // The password is hashed with the username appended: Md5 of "secret1alice01".
        Assert.Equal(Utils.Md5("secret1alice01"), sent[3]);
        Assert.Equal(7, Mine.Id);
        Assert.Equal(12000L, Mine.Zen);
        Assert.Equal(3, Mine.Level);
        Assert.Equal("HN", Mine.Address);
        Assert.True(Scene.Shown("GameController/PanelGeneral"));
        Assert.Equal("Alice", Text("GameController/PanelGeneral/lblUsername"));
        // 12000 is shown with a dot as the thousands separator.
        Assert.Equal("12.000", Text("GameController/PanelGeneral/lblBalanceZen"));
        Assert.Equal("50", Text("GameController/PanelGeneral/lblBalanceCoin"));
        Assert.Equal("2", Text("GameController/PanelGeneral/MarkNewMail/lblCount"));
        // The loading popup is gone once the login reply has been handled.
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RefusedLoginShowsTheServersMessageAndStaysOnLogin()
    {
        Start();
        // Reply 222 refuses the login, and its key 1 text becomes the toast.
        Scene.Run("input inputUsername alice01\ninput inputPassword secret1\nclick GameController/PanelLogin/btnLogin\nreply 222 {1: \"Sai mật khẩu\"}");
        Assert.Single(Scene.Sent(201));
        Assert.Equal("Sai mật khẩu", Toast());
        Assert.Equal(1136, Get<UISprite>("GameController/PanelPopupLoading/backgroundMask").width);
        Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
    }

    // A lost connection reloads and logs in again with the kept account; a logout does not.
    [Theory]
    [InlineData(false, 2)]
    [InlineData(true, 1)]
    public void AfterAReloadOnlyAnUnloggedOutSessionLogsInAgain(bool logout, int logins)
    {
        Start();
        LogIn();
        if (logout)
        {
            // Escape in the lobby asks, through the confirm popup, whether to log out.
            Scene.Run("key Escape");
            Assert.Equal("TXT_QUEST_LOGOUT", Text("GameController/PopupConfirm/lblContent"));
            // Accepting sends the logout request 233.
            Scene.Run("call GameController/PopupConfirm onAcceptClick");
            Assert.Single(Scene.Sent(233));
        }
        // Reply 233, a six-second wait and reply 427 act out the dropped connection. Without a
        // logout, the kept account logs in again and two 201 requests are sent; after a logout
        // only the first one is.
        Scene.Run("reply 233 {}\nwait 6\nreply 427 {}");
        Assert.Equal(logins, Scene.Sent(201).Count);
        // Last() is the relogin when there are two requests and the first login otherwise; both
        // carry alice01.
        Assert.Equal("alice01", Scene.Sent(201).Last()[2]);
        Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
        Assert.True(Scene.Shown("GameController/PanelLogin"));
    }

    [Fact]
    public void EscapeAfterACancelledQuestionAsksAgain()
    {
        Start();
        LogIn();
        // After a cancel, a second Escape must show the same question again.
        Scene.Run("key Escape\ncall GameController/PopupConfirm onCancelClick\nkey Escape");
        Assert.True(Scene.Shown("GameController/PopupConfirm"));
        Assert.Equal("TXT_QUEST_LOGOUT", Text("GameController/PopupConfirm/lblContent"));
    }

    [Fact]
    public void ConfigsFillTheVersionConfigAndTheBetsTheCreatePopupOffers()
    {
        Start();
        Assert.True(GameController.GetVersionConfig()["MuaZen"].AsBool);
        // Game 3 in room 1 picks the second list of the startup bet table: [500, 1000].
        Assert.Equal(new[] { 500, 1000 }, Config.DataConfig.getIdsValue(GameCode.TLMN_NEW, RoomType.DAI_GIA));
        LogIn();
        // Choosing the Dai Gia room before opening the create popup makes the popup offer those
        // same bets as text.
        Scene.Run(Boards + "\nclick GameController/PanelBoardControl/btnDaiGia\nclick GameController/PanelBoardControl/btnCreateBoard");
        Assert.Equal(new[] { "500", "1000" }, Get<UIPopupList>("GameController/PopupCreateBoard/pulValue").items);
    }

    [Fact]
    public void GameListShowsTilesAndChoosingOneAsksForItsBoards()
    {
        Start();
        LogIn();
        Assert.Equal(2, GameController.ListGames.Count);
        // Game code 3 is drawn as tile game1 with its own sprite.
        Assert.Equal("icon_game_tlmn_arena", Get<UISprite>("GameController/PanelGeneral/Grid/game1/BackGround").spriteName);
        // game2, whose key 6 is false, toasts and requests no boards.
        Scene.Run("click game2");
        Assert.Equal("TXT_GAME_IN_DEVERLOPING", Toast());
        Assert.Empty(Scene.Sent(203));
        // Playing with no game chosen sends nothing, toasts, and leaves the loading popup hidden.
        Scene.Run("call GameController/PanelGeneral onPlayZenClick");
        Assert.Empty(Scene.Sent(228));
        Assert.Equal("Vui lòng chọn game", Toast());
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
        Scene.Run("click game1");
        Assert.Equal(3, Assert.Single(Scene.Sent(203))[1]);
    }

    [Fact]
    public void TheTabsListMarksTheGameChosenAndPlaySendsIt()
    {
        Start();
        LogIn();
        // Moves to the mini-games screen, opens the main-game tab list and picks game1. That sets
        // the current game, shows its mark and asks for its boards.
        Scene.Run("call GameController setScreen LIST_MINI_GAMES false\nclick GameController/PanelMainControl/btnMainGame\nclick GameController/PanelMainControl/pnMainGame/Grid/game1");
        Assert.Equal(GameCode.TLMN_NEW, GameController.CurrentGameId);
        Assert.True(Scene.Shown("GameController/PanelMainControl/pnMainGame/Grid/game1/Mark"));
        Assert.Equal(3, Assert.Single(Scene.Sent(203))[1]);
        Scene.Run("call GameController/PanelGeneral onPlayGoldClick");
        var play = Assert.Single(Scene.Sent(228));
        // Play sends game 3 together with the Gold currency as an int.
        Assert.Equal(new object[] { 3, (int)TypeMoney.Gold }, new[] { play[1], play[2] });
    }

    const string Toolbar = "GameController/PanelBoardControl/";
    const string List = Toolbar + "PanelListBoard/ListBoardArea/";

    [Fact]
    public void BoardListShowsOneItemPerBoardAndTheToolbarRequestsAgainOrCloses()
    {
        Start();
        LogIn();
        Scene.Run("click game1\n" + Boards);
        Assert.Equal(ScreenCode.LIST_BOARDS, GameController.CurrentScreen);
        Assert.Equal("TIẾN LÊN", Text(Toolbar + "GameNameLb"));
        // The row for board 11 shows its id, name, bet, and players over seats.
        Assert.Equal(new[] { "11", "Bàn vui", "100", "1 / 4" }, new[] { "lblId", "lblName", "lblBet", "lblMaxPlayer" }.Select(l => Text(List + "board11/" + l)));
        // The 30-character name keeps its first 17 characters followed by "...".
        Assert.Equal("Một cái tên bàn r...", Text(List + "board12/lblName"));
        Scene.Run("click " + Toolbar + "btnDaiGia\nclick " + Toolbar + "btnGold\ncall GameController/PanelBoardControl onRefresh");
        // Request keys 1, 2 and 3 are game, room and currency. Choosing the game sends room 0 with
        // currency 2. btnDaiGia switches to room 1, btnGold to currency 1, and refresh resends the
        // current choice unchanged.
        Assert.Equal(new[] { "3 0 2", "3 1 2", "3 1 1", "3 1 1" }, Scene.Sent(203).Select(d => $"{d[1]} {d[2]} {d[3]}"));
        // The rooms and the currencies are each one group: the last one clicked is the one on.
        Scene.Run("click " + Toolbar + "btnTrieuPhu\nclick " + Toolbar + "btnZen\nclick " + Toolbar + "btnZen");
        // Clicking btnZen twice leaves it on, so the last request is room 2 with currency 2.
        Assert.Equal("3 2 2", Scene.Sent(203).Select(d => $"{d[1]} {d[2]} {d[3]}").Last());
        Assert.Equal(new[] { false, false, true, false, true, false }, new[] { "btnBinhDan", "btnDaiGia", "btnTrieuPhu", "btnVip", "btnZen", "btnGold" }.Select(b => Get<UIToggle>(Toolbar + b).value));
        // Closing returns to the game list and removes the board items.
        Scene.Run("call GameController/PanelBoardControl onClose");
        Assert.Equal(ScreenCode.LIST_GAMES, GameController.CurrentScreen);
        Assert.False(Scene.Shown(List + "board11"));
        Assert.True(Scene.Shown("GameController/PanelGeneral"));
    }

    [Fact]
    public void BoardAndRoomPushesUpdateTheLists()
    {
        Start();
        LogIn();
        // Reply 235 sets board 12 to 4 players, and reply 236 sets room 1 to status 3.
        Scene.Run("click game1\n" + Boards + "\nreply 235 {1: 12L, 2: 4}\nreply 236 {1: 1, 2: 3}");
        Assert.Equal("4 / 4", Text(List + "board12/lblMaxPlayer"));
        // Room 1 is the btnDaiGia button. Its status icon takes the width set for RoomStatus.FULL.
        Assert.Equal(GameConfigs.RoomStateWidths[RoomStatus.FULL], Get<RoomItem>(Toolbar + "btnDaiGia").iconStatus.width);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void QuickPlaySendsTheChoiceAndShowsTheServersAnswer()
    {
        Start();
        LogIn();
        // Quick play sends the current game, room and currency (3, 0, 2). The refusal text in
        // reply 229 becomes a toast.
        Scene.Run("click game1\n" + Boards + "\nclick " + Toolbar + "btnQuickPlay\nreply 229 {1: \"Không tìm thấy bàn phù hợp\"}");
        var sent = Assert.Single(Scene.Sent(229));
        Assert.Equal(new object[] { 3, 0, 2 }, new[] { sent[1], sent[2], sent[3] });
        Assert.Equal("Không tìm thấy bàn phù hợp", Toast());
    }

    [Fact]
    public void CreateBoardSendsTheBetIndexAndShowsTheStatus()
    {
        Start();
        LogIn();
        Scene.Run("click game1\n" + Boards + "\nclick " + Toolbar + "btnCreateBoard");
        Assert.True(Scene.Shown("GameController/PopupCreateBoard"));
        // The create request carries game 3, the typed name in key 3, currency 2 in key 4 and bet
        // index 0 in key 5. The reply text is shown after a "* " prefix.
        Scene.Run("input inputBoardName Ban cua toi\nclick GameController/PopupCreateBoard/btnCreateBoard\nreply 205 {1: \"Tạo bàn thành công\"}");
        var sent = Assert.Single(Scene.Sent(205));
        Assert.Equal(new object[] { 3, "Ban cua toi", 2, 0 }, new[] { sent[1], sent[3], sent[4], sent[5] });
        Assert.Equal("* Tạo bàn thành công", Text("GameController/PopupCreateBoard/StatusLb"));
    }

    [Theory]
    [InlineData("12", 1)]
    [InlineData("abc", 0)]
    public void FindBoardJoinsTheBoardOfThatNumber(string number, int sent)
    {
        Start();
        LogIn();
        // A numeric id joins that board through request 206 as a long. Non-numeric text sends
        // nothing and toasts instead.
        Scene.Run("click game1\n" + Boards + "\nclick " + Toolbar + "btnFindBoard\ninput inputBoardId " + number + "\nclick GameController/PopupFindBoard/btnFind");
        Assert.Equal(sent, Scene.Sent(206).Count);
        if (sent == 1)
            Assert.Equal(12L, Scene.Sent(206)[0][1]);
        else
            Assert.Equal("Vui lòng nhập số bàn", Toast());
    }

    [Fact]
    public void ABoardClickJoinsAndTheReplyOpensThatGamesBoard()
    {
        Start();
        LogIn();
        Scene.Run("click game1\n" + Boards + "\nclick board11");
        Assert.Equal(11L, Assert.Single(Scene.Sent(206))[1]);
        // The join reply lists the seats as parallel arrays for players 7 and 9. Handling it makes
        // the tournament TLMN board current and hides the lobby.
        Scene.Run(@"reply 206 {1: 11L, 2: 7, 3: 0, 4: 100L, 12: 0, 17: 4, 41: 2, 5: [7, 9], 6: [""alice01"", ""bob""], 42: [""Alice"", ""Bob""], 7: [12000L, 500L], 8: [0, 2], 9: [2, 2], 11: [false, true], 13: [1, 2], 14: [0, 1], 15: ["""", """"], 16: ["""", """"], 19: [""HN"", ""HCM""], 20: [3, 4], 40: [0L, 0L], 43: [12000L, 500L], 44: [50L, 5L], 21: 0}");
        Assert.Same(GameController.Instance.TlmnBoardTournament, GameController.CurrentBoard);
        Assert.Equal(ScreenCode.IN_BOARD, GameController.CurrentScreen);
        Assert.True(Scene.Shown("GameController/TlmnBoardTournament"));
        Assert.False(Scene.Shown("GameController/PanelGeneral"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BalanceProfileAndTopMessagePushesReachTheLobby()
    {
        Start();
        LogIn();
        // The second 214 reply has 99 in key 3, not the player's id 7, and leaves the labels at
        // 15000 and 70.
        Scene.Run("reply 214 {1: 15000L, 2: 70L, 3: 7}\nreply 214 {1: 1L, 2: 1L, 3: 99}");
        Assert.Equal(new[] { "15.000", "70" }, new[] { Text("lblBalanceZen"), Text("lblBalanceCoin") });
        // Reply 600 sets both balances, 244 changes the display name and address, and 238 puts its
        // text into the notification.
        Scene.Run("reply 600 {1: 16000L, 2: 80L}\nreply 244 {1: \"Alice Mới\", 2: \"vui\", 3: \"HCM\", 4: \"091\"}\nreply 238 {1: \"Chúc mừng Bob\", 2: 1}");
        Assert.Equal(new[] { "16.000", "80", "Alice Mới" }, new[] { Text("lblBalanceZen"), Text("lblBalanceCoin"), Text("lblUsername") });
        Assert.Equal("HCM", Mine.Address);
        Assert.Equal("Chúc mừng Bob", Text("GameController/Notification/Content"));
        Assert.Empty(Engine.Errors);
    }
}
