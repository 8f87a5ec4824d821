/*
 * Plays the Mini Poker board through scripts. Open loads the scene, lists game 12, joins it, plays
 * the joined reply and then runs the test's own script. Every message is op 101 with its sub-op in
 * key 103, and Sent filters the client's sends by that sub-op. The tests count 200 for joins, 460
 * for spins, 461 for currency switches, 462 for history and 463 for rankings. Result ends without
 * its closing brace so each test can add keys, such as 8, before closing it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The Mini Poker jobs, through the scene as the player builds it.
public class MiniPokerTests
{
    const string List = "op 101 {103: 201, 1: [[12, \"MiniPoker\", \"True\", \"4\"]]}";
    const string Join = "call MiniGameManager JoinGameRequest MINI_POKER";
    /// <summary>
    /// Joined reply: key 1 is currency 2, key 2 is the pool 1,500,000 shown as "1,5M", and key 3 is
    /// session 77 shown as "phien_77".
    /// </summary>
    const string Joined = "op 101 {102: 12, 103: 450, 1: 2, 2: 1500000L, 3: 77L}";
    /// <summary>
    /// Five card indexes that stop the reels, then key 3 is the win of 5000, key 4 the new pool
    /// 1,600,000 and key 5 the new balance of 9000.
    /// </summary>
    const string Result = "op 101 {102: 12, 103: 451, 1: [0,13,26,39,51], 2: 3, 3: 5000L, 4: 1600000L, 5: 9000L, 6: 100L, 7: 78L";

    static void Open(string script = "")
    {
        MainScene.Load();
        Scene.Run("wait 0.5\n" + List + "\n" + Join + "\n" + Joined + "\nwait 0.1\n" + script);
    }

    static List<Dictionary<byte, object>> Sent(int subOp)
    {
        // The int cast requires every op 101 sent to carry key 103.
        return GameServerStandIn.Sent.Where(op => op.Key == 101 && (int)op.Value[103] == subOp).Select(op => op.Value).ToList();
    }

    static T Get<T>(string path) where T : Component
    {
        return Commands.Find(path).GetComponent<T>();
    }

    static string Text(string path)
    {
        return Get<UILabel>(path).text;
    }

    [Fact]
    public void JoinShowsTheBoardAndComingBackSendsNothing()
    {
        MainScene.Load();
        Scene.Run("wait 0.5\n" + List);
        // Listing the game alone does not open its board.
        Assert.False(Scene.Shown("MiniPoker(Clone)"));
        Scene.Run(Join + "\n" + Joined);
        Assert.Single(Sent(200));
        Assert.True(Scene.Shown("MiniPoker(Clone)") && Scene.Shown("MiniGameObject/Mask"));
        Assert.Equal(50, Get<UIPanel>("MiniPoker(Clone)").depth);
        Assert.Equal("phien_77", Text("txPhien"));
        Assert.Equal("1,5M", Text("txTongQuy"));
        Assert.Equal("zen1", Get<UISprite>("sprBtTypeMoney").spriteName);
        Assert.True(Get<UIButton>("btQuay").isEnabled);
        // Joining again while the board is open sends no second request.
        Scene.Run(Join);
        Assert.Single(Sent(200));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SpinSendsTheBetAndStopsOnTheCards()
    {
        // btBet1 picks bet index 1. The second click lands while the reels spin and sends nothing,
        // so only one 460 request goes out.
        Open("toggle btBet1\nclick btQuay\nclick btQuay");
        var spin = Assert.Single(Sent(460));
        Assert.Equal(TypeMoney.Zen, spin[1]);
        Assert.Equal(1, spin[2]);
        Assert.False(Get<UIButton>("btQuay").isEnabled);
        Scene.Run(Result + "}\nwait 5");
        int[] cards = { 0, 13, 26, 39, 51 };
        for (int i = 0; i < 5; i++)
        {
            // In each reel, the sprite whose bottom anchor is 0 is the middle row, and it must
            // show the card named by the result index.
            UISprite middle = Commands.Find("MiniPoker(Clone)/Reel" + i).GetComponentsInChildren<UISprite>().Single(s => s.bottomAnchor.absolute == 0);
            Assert.Equal(MiniPokerManager.Instance.listNameCard[cards[i]], middle.spriteName);
        }
        Assert.Equal("+5.000", Text("textPlusMoney1"));
        Assert.Equal(9000L, Mine.Zen);
        Assert.Equal("1,6M", Text("txTongQuy"));
        Assert.True(Get<UIButton>("btQuay").isEnabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AutoSpinsTwoSecondsAfterEachResultUntilTurnedOff()
    {
        // Key 8 of 300000 in the result brings up the jackpot effect, and the bet buttons stay
        // locked while auto is on.
        Open("toggle objAuto\nclick btQuay\n" + Result + ", 8: 300000L}\nwait 5.5");
        Assert.True(Scene.Shown("JackpotWinEffect"));
        Assert.False(Get<UIButton>("btBet0").isEnabled);
        Assert.Single(Sent(460));
        // Two seconds after a result finishes, auto spins again.
        Scene.Run("wait 2");
        Assert.Equal(2, Sent(460).Count);
        // Turning auto off before the next result stops further spins and frees the bets.
        Scene.Run("toggle objAuto\n" + Result + "}\nwait 8");
        Assert.Equal(2, Sent(460).Count);
        Assert.True(Get<UIButton>("btBet0").isEnabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RefusedSpinEndsTheRunAndOtherPoolsAreIgnored()
    {
        // Sub-op 454 refuses the second auto spin. Its text is toasted and the roll status goes
        // back to none.
        Open("toggle objAuto\nclick btQuay\n" + Result + "}\nwait 7\nop 101 {102: 12, 103: 454, 1: \"Hết lượt\"}");
        Assert.Equal("Hết lượt", Text("GameController/PopupToast/lblContent"));
        Assert.Equal(MiniPokerController.statusRoll.none, MiniPokerController.Instance.getStatus());
        Assert.True(Get<UIButton>("btQuay").isEnabled && Get<UIButton>("btBet0").isEnabled);
        // A 452 pool update for currency 1 is ignored while the board is on currency 2; the update
        // for currency 2 is shown.
        Scene.Run("op 101 {102: 12, 103: 452, 1: 1, 2: 99L}");
        Assert.Equal("1,6M", Text("txTongQuy"));
        Scene.Run("op 101 {102: 12, 103: 452, 1: 2, 2: 1700000L}");
        Assert.Equal("1,7M", Text("txTongQuy"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CurrencySwitchIsRefusedMidSpinAndSwitchesIconsAndBalance()
    {
        // Switching currency mid-spin sends no 461 request.
        Open("click btQuay\nclick btTypeMoney");
        Assert.Empty(Sent(461));
        // Once the reels stop, the switch sends 461 with the current currency. Reply 453 then sets
        // the pool to 5000, the currency to 1 and the balance to 250.
        Scene.Run(Result + "}\nwait 5\nclick btTypeMoney\nop 101 {102: 12, 103: 453, 1: 5000L, 2: 1, 3: 250L}");
        Assert.Equal(TypeMoney.Zen, Assert.Single(Sent(461))[1]);
        Assert.Equal("gold", Get<UISprite>("sprBtTypeMoney").spriteName);
        Assert.Equal("gold", Get<UISprite>("PrizeMoneyIcon").spriteName);
        Assert.Equal(250L, Mine.Gold);
        Assert.Equal("250", Text("txMoney"));
        Assert.Equal("5K", Text("txTongQuy"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RankingAndHistoryShowTheirRows()
    {
        // Ranking requests go out with Zen, then Gold, as the tabs change.
        Open("click btnRanking\nop 101 {102: 12, 103: 463, 2: [[1, \"an\", 900L], [2, \"binh\", 500L]]}\nclick TabGold");
        Assert.Equal(new object[] { TypeMoney.Zen, TypeMoney.Gold }, Sent(463).Select(s => s[1]));
        Assert.Equal("binh", Text("Grid/RankingItem/Name#1"));
        Assert.Equal("2", Text("Grid/RankingItem/STT#1"));
        // Escape closes the ranking. The information button asks for history with the player's id
        // in key 2, and loading stays up until reply 462 arrives.
        Scene.Run("key Escape\nclick btnInformation");
        Assert.False(Scene.Shown("rank"));
        Assert.Equal(Mine.Id, Assert.Single(Sent(462))[2]);
        Assert.True(Scene.Shown("GameController/PanelPopupLoading"));
        Scene.Run("op 101 {102: 12, 103: 462, 2: [[78L, \"18:20\", 1000L, [0,13,26,39,51], 5000L]]}");
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
        Assert.Equal("78", Text("itemHistoryMiniPoker/txPhien"));
        Assert.Equal("k_co", Get<UISprite>("itemHistoryMiniPoker/Card4").spriteName);
        Assert.Equal("5.000", Text("itemHistoryMiniPoker/txWin"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CloseHidesTheBoardOrInAutoMovesItOffScreen()
    {
        // Closing while idle hides both the board and its mask.
        Open("call MiniPoker(Clone) btCloseMiniPoker");
        Assert.False(Scene.Shown("MiniPoker(Clone)") || Scene.Shown("MiniGameObject/Mask"));
        // With auto on, closing moves the board to x 10000 and auto keeps spinning. Rejoining
        // moves it back to x 0 without a new join request.
        Open("toggle objAuto\nclick btQuay\n" + Result + "}\nwait 5\ncall MiniPoker(Clone) btCloseMiniPoker\nwait 2");
        Assert.True(Scene.Shown("MiniPoker(Clone)"));
        Assert.Equal(10000f, Commands.Find("MiniPoker(Clone)").transform.localPosition.x);
        Assert.Equal(2, Sent(460).Count);
        Scene.Run(Join);
        Assert.Single(Sent(200));
        Assert.Equal(0f, Commands.Find("MiniPoker(Clone)").transform.localPosition.x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheCashOutStopsAnAutoRunAndTheBetsAreFreeOnComingBack()
    {
        // Logs in through MoneyPopupTests so the cash-out popup has its exchange table. Opening
        // cash-out during auto has to leave the bets free when the player rejoins.
        MoneyPopupTests.LogIn();
        Scene.Run(List + "\n" + Join + "\n" + Joined + "\ntoggle objAuto\nclick btQuay\n" + Result + "}\nwait 5\ncall GameController/PanelGeneral earnMoneyClick\n" + Join + "\n" + Joined);
        Assert.True(Get<UIButton>("btQuay").isEnabled && Get<UIButton>("btBet0").isEnabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AfterAStopMidSpinTheNextResultWaitsForFiveReels()
    {
        // The cash-out's auto check, run mid-spin, closes the board. After rejoining, a new
        // result's balance applies only once all five reels finish, between 4 and 5 seconds.
        Open("toggle objAuto\nclick btQuay\n" + Result + "}\nwait 7\n" + Result + "}\nwait 3.5\ncall GameController/PopupCOT CheckMiniGameAuto\ntoggle objAuto");
        Assert.False(Scene.Shown("MiniPoker(Clone)"));
        Scene.Run(Join + "\n" + Joined + "\nclick btQuay\n" + Result.Replace("9000L", "7777L") + "}\nwait 4");
        Assert.NotEqual(7777L, Mine.Zen);
        Scene.Run("wait 1");
        Assert.Equal(7777L, Mine.Zen);
        Assert.Empty(Engine.Errors);
    }
}
