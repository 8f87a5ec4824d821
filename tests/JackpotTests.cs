using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The jackpot jobs (issue 19), through the scene as the player builds it: logged in, in the lobby.
public class JackpotTests
{
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [2,3], 2: [""tlmn"",""tlmn2""], 3: [""Tiến lên"",""Tiến lên đấu trường""], 4: [""TL"",""TLDT""], 5: [4,4], 6: [true,true], 7: [1,2]}
";

    static void Lobby(string script = "")
    {
        PlayerPrefs.DeleteAll();
        MainScene.Load();
        Scene.Run(Login + script);
    }

    static List<JPItem> Rows(string grid)
    {
        return Commands.Find(grid).GetComponentsInChildren<JPItem>().ToList();
    }

    static Dictionary<byte, object> LastSent(int tag)
    {
        return Scene.Sent(tag).Last();
    }

    [Fact]
    public void AJackpotWonShowsTheEffectCountsUpAndHides()
    {
        Lobby("reply 424 {1: 6000000L}\nwait 1");
        Assert.True(Scene.Shown("GameController/JackpotWinEffect"));
        Scene.Run("wait 4.5");
        Assert.Equal("6.000.000", GameController.Instance.JackpotWinEffect.WinAmountLb.text);
        Scene.Run("wait 2");
        Assert.False(Scene.Shown("GameController/JackpotWinEffect"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheTableButtonShowsAllGamesJackpotsPerTabAndCloses()
    {
        Lobby("call GameController/GeneralBoardController OnJackPotClick");
        Assert.Equal(2, LastSent(426)[1]);
        Assert.Equal(-1, LastSent(426)[2]);
        Scene.Run(@"reply 426 {1: [""a"",""b""], 2: [1000L,2000000L]}");
        List<JPItem> rows = Rows("GameController/PopupJPHistory/Grid");
        Assert.Equal(new[] { "1 a 1K", "2 b 2M" }, rows.Select(r => r.STT.text + " " + r.Name.text + " " + r.Balance.text));
        Assert.Equal(new[] { Color.white, Color.black }, rows.Select(r => r.Bg.color));
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
        Scene.Run("call GameController/PopupJPHistory TabGoldClick");
        Assert.Equal(1, LastSent(426)[1]);
        Scene.Run(@"reply 426 {1: [""c""], 2: [5L]}");
        Assert.Equal(new[] { true, false }, rows.Select(r => r.gameObject.activeSelf));
        Scene.Run("call GameController/PopupJPHistory onCloseClick");
        Assert.False(Scene.Shown("GameController/PopupJPHistory"));
        Assert.Empty(Engine.Errors);
    }
}
