/*
 * Checks the mini-game list reply, how its entries are registered and shown, and what joining and
 * routing do, using the same script runner as the lobby tests. Start logs in without asking for
 * the game list. List is an op 101 with sub-op 201 whose entries include a repeated code 10, an
 * unknown code 99 and a disabled Slot. LastMini gives the payload of the most recent op 101 sent,
 * and Toast gives the toast text or null.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using UnityEngine;
using Xunit;

// The mini-game list, routing and join, through the scene as the player builds it.
public class MiniGameTests
{
    const string Login = @"wait 0.5
reply 432 {1: ""{\""MuaZen\"": true, \""TimeReady\"": 10}""}
reply 209 {1: [3,3], 2: [0,1], 3: [[100,200],[500,1000]]}
reply 427 {}
input inputUsername alice01
input inputPassword secret1
click GameController/PanelLogin/btnLogin
reply 201 {1: 7, 2: ""alice01"", 3: ""Alice"", 4: 12000L, 5: 50L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""090"", 10: ""2020-01-01"", 11: true, 12: 2}";
    /// <summary>
    /// Each entry is code, name, enabled text and a position. Code 10 appears a second time set to
    /// False, yet the test at 323 still finds a single enabled TaiXiu.
    /// </summary>
    public const string List = @"op 101 {103: 201, 1: [[10, ""TaiXiu"", ""True"", ""1""], [11, ""TomCuaCa"", ""True"", ""2""], [99, ""X"", ""True"", ""3""], [10, ""TaiXiu"", ""False"", ""1""], [9, ""Slot"", ""False"", ""4""]]}";

    public static void Start()
    {
        PlayerPrefs.DeleteAll();
        PanelLogin.isReload = false;
        MainScene.Load();
        Scene.Run(Login);
    }

    [Fact]
    public void TheListRegistersTaiXiuOnceAndShowsItsTileAndIcon()
    {
        Start();
        Scene.Run(List + "\ncall MiniGameManager onMiniGameClick");
        // Exactly one registered game has code 10, and it stays enabled.
        IGame game = Assert.Single(MiniGameManager.Instance.Games.Values, g => g.Code == 10);
        Assert.True(game.Enable);
        Assert.Single(MiniGameManager.Instance.MiniGameObject.MiniGameBoards, b => b.GetComponent<IGame>().Code == 10);
        Assert.Equal("icon_game_tai_xiu", Commands.Find("pnMiniGame/Grid/game1").GetComponent<GameItem>().BackGround.spriteName);
        Scene.Run("call PanelGeneral onOpenPnMG");
        Assert.Equal("Tài xỉu", Commands.Find("GameController/PanelListMiniInGame").GetComponentInChildren<GameItem>().GameName.text);
        Assert.Empty(Engine.Errors);
    }

    public static Dictionary<byte, object> LastMini()
    {
        return GameServerStandIn.Sent.Last(op => op.Key == 101).Value;
    }

    public static string Toast()
    {
        return Scene.Shown("GameController/PopupToast") ? Commands.Find("GameController/PopupToast/lblContent").GetComponent<UILabel>().text : null;
    }

    [Fact]
    public void ATileJoinsWithLoadingAndClosesTheIcons()
    {
        Start();
        Scene.Run(List + "\ncall PanelGeneral onOpenPnMG\nclick GameController/PanelListMiniInGame/Grid/GameItem");
        // The join payload holds only game code 10 and the TO_GAME sub-op.
        Assert.Equal(new Dictionary<byte, object> { { 102, 10 }, { 103, (int)SUB_OP.TO_GAME } }, LastMini());
        Assert.True(Scene.Shown("GameController/PanelPopupLoading"));
        Assert.False(Scene.Shown("GameController/PanelListMiniInGame"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ADisabledGameToastsFromTheTileAndTheIcon()
    {
        Start();
        // Setting TaiXiu's enabled text to False makes both the list tile and the in-game icon
        // toast instead of sending a join.
        Scene.Run(List.Replace("\"True\", \"1\"", "\"False\", \"1\"") + "\ncall MiniGameManager onMiniGameClick\nclick pnMiniGame/Grid/game1");
        Assert.Equal("TXT_GAME_IN_DEVERLOPING", Toast());
        Scene.Run("call PanelGeneral onOpenPnMG\nclick GameController/PanelListMiniInGame/Grid/GameItem");
        Assert.DoesNotContain(GameServerStandIn.Sent, op => op.Key == 101 && op.Value.ContainsKey(102));
    }

    [Fact]
    public void JoiningAGameTheListLeftOutSendsNothingAndClearsLoading()
    {
        Start();
        // MINI_POKER is not in the list, so no payload with key 102 is sent and loading is
        // cleared.
        Scene.Run(List + "\ncall MiniGameManager JoinGameRequest MINI_POKER");
        Assert.DoesNotContain(GameServerStandIn.Sent, op => op.Key == 101 && op.Value.ContainsKey(102));
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
    }

    [Theory]
    [InlineData("op 101 {102: 10, 103: 0}")]
    [InlineData("op 101 {102: 42, 103: 401}")]
    public void RoutingDropsABadSubOpAndAnUnknownGameClearsLoading(string op)
    {
        Start();
        Scene.Run(List + "\ncall PanelGeneral onOpenPnMG\nclick GameController/PanelListMiniInGame/Grid/GameItem\n" + op);
        // Sub-op 0 for a known game is dropped while loading stays up. The unknown game 42 clears
        // loading. Neither creates a TaiXiu board.
        Assert.Equal(op.Contains("42"), !Scene.Shown("GameController/PanelPopupLoading"));
        Assert.False(Scene.Shown("TaiXiu(Clone)"));
        Assert.Empty(Engine.Errors);
    }
}
