/*
 * Checks the jackpot popups from the lobby: the win effect, the table's jackpot history with its
 * tabs, and the mini games' own history requests and list. Lobby clears PlayerPrefs, reloads the
 * scene and runs the table tests' login script plus any extra steps. Rows reads JPItem rows,
 * inactive ones included, and LastSent returns the last operation sent with a tag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The jackpot jobs, through the scene as the player builds it: logged in, in the lobby.
public class JackpotTests
{
    static void Lobby(string script = "")
    {
        PlayerPrefs.DeleteAll();
        MainScene.Load();
        Scene.Run(TableTests.Login + script);
    }

    static List<JPItem> Rows(string grid)
    {
        return Commands.Find(grid).GetComponentsInChildren<JPItem>(true).ToList();
    }

    static Dictionary<byte, object> LastSent(int tag)
    {
        return Scene.Sent(tag).Last();
    }

    [Fact]
    public void AJackpotWonShowsTheEffectCountsUpAndHides()
    {
        // The 6000000 win shows within a second, has counted up to 6.000.000 by 5.5 s, and is
        // hidden by 7.5 s.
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
        // The table button asks 426 with 2 in key 1 and -1 in key 2; the gold tab later changes
        // key 1 to 1.
        Assert.Equal(2, LastSent(426)[1]);
        Assert.Equal(-1, LastSent(426)[2]);
        Scene.Run(@"reply 426 {1: [""a"",""b""], 2: [1000L,2000000L]}");
        List<JPItem> rows = Rows("GameController/PopupJPHistory/Grid");
        // Rows are numbered from 1 with amounts shortened to 1K and 2M, backgrounds alternate
        // white and black, and the loading panel is gone once the list arrives.
        Assert.Equal(new[] { "1 a 1K", "2 b 2M" }, rows.Select(r => r.STT.text + " " + r.Name.text + " " + r.Balance.text));
        Assert.Equal(new[] { Color.white, Color.black }, rows.Select(r => r.Bg.color));
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
        Scene.Run("call GameController/PopupJPHistory TabGoldClick");
        Assert.Equal(1, LastSent(426)[1]);
        Scene.Run(@"reply 426 {1: [""c""], 2: [5L]}");
        // A shorter list hides the spare row instead of removing it, which is why Rows includes
        // inactive items.
        Assert.Equal(new[] { true, false }, rows.Select(r => r.gameObject.activeSelf));
        Scene.Run("call GameController/PopupJPHistory onCloseClick");
        Assert.False(Scene.Shown("GameController/PopupJPHistory"));
        Assert.Empty(Engine.Errors);
    }

    // The slot machine opened from the lobby's list, before any table.
    const string Slot = @"op 101 {103: 201, 1: [[9, ""SlotMachine"", ""True"", ""4""], [13, ""UpDown"", ""True"", ""2""]]}
call MiniGameManager JoinGameRequest SLOT_MACHINE
op 101 {102: 9, 103: 301, 1: 2, 2: false, 3: 77L, 4: 0, 5: 5000000L, 6: 900L, 7: 20000L, 8: 50L, 24: 0, 25: 20}
wait 0.2";

    [Fact]
    public void TheMiniGamesButtonsAskForTheirOwnJackpotsFromTheLobby()
    {
        Lobby(Slot + "\ncall SlotMachine(Clone) ShowJpHistory");
        // Each mini game's button sends 426 with key 2 set to its id from the 201 list: 9 for the
        // slot machine, 13 for UpDown.
        Assert.Equal(new object[] { 2, 9 }, new[] { LastSent(426)[1], LastSent(426)[2] });
        Scene.Run("call GameController/PopupJPHistory onCloseClick\ncall MiniGameManager onMiniGameClick\nclick pnMiniGame/Grid/game2\nwait 0.5\ncall UpDown(Clone) ShowJpHistory");
        Assert.Equal(13, LastSent(426)[2]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheSlotsJackpotListShowsNumberedRows()
    {
        Lobby(Slot + "\n" + @"op 101 {102: 9, 103: 514, 2: [[""10:00"", ""x"", 5000L], [""11:00"", ""y"", 7000L]]}");
        string list = "SlotMachine(Clone)/historyJackPot";
        Assert.True(Scene.Shown(list));
        Assert.Equal(new[] { "1 x 5K", "2 y 7K" }, Rows(list).Select(r => r.STT.text + " " + r.Name.text + " " + r.Balance.text));
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
        Scene.Run(@"op 101 {102: 9, 103: 514, 2: [[""12:00"", ""z"", 5L]]}");
        // A one-row list leaves the second row inactive.
        Assert.Equal(new[] { true, false }, Rows(list).Select(r => r.gameObject.activeSelf));
        Assert.Empty(Engine.Errors);
    }
}
