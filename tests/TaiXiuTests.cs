/*
 * Plays Tai Xiu through the scene by script, the way a player reaches it. Start opens the
 * mini-game list, clicks the Tai Xiu item and pushes the opening message. Each test then sends
 * scripted clicks, inputs and server messages, and checks labels, sprites, toasts and the last
 * sub-op the client sent. Phase builds a later state message whose status and three dice are set
 * by its arguments.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Tai Xiu, opened from the mini-game list as the player does.
public class TaiXiuTests
{
    /// <summary>
    /// The gold variant of a test rewrites this string, turning 23 from 0 to 1 and 16 from 1L to
    /// 10L. Those edits only work while both substrings appear here exactly as written.
    /// </summary>
    const string Open = "op 101 {102: 10, 103: 400, 1: 30, 2: 77L, 3: 2L, 4: 3L, 5: 0L, 6: 0L, 7: 1L, 8: 0L, 9: 0L, 10: 0L, 12: 12000L, 13: 50L, 14: 1, 15: 100L, 16: 1L, 23: 0}";

    /// <summary>
    /// Each test calls this first, so every one starts from the same freshly opened board. The
    /// optional argument lets a test swap in its own opening message.
    /// </summary>
    static void Start(string open = Open)
    {
        MiniGameTests.Start();
        Scene.Run(MiniGameTests.List + "\ncall PanelGeneral onOpenPnMG\nclick GameController/PanelListMiniInGame/Grid/GameItem\n" + open);
    }

    static string Text(string name)
    {
        // Throws if the path is missing or has no UILabel, so a renamed label fails the test right
        // here.
        return Commands.Find("TaiXiu(Clone)/" + name).GetComponent<UILabel>().text;
    }

    static string Phase(int status, int d1 = 4, int d2 = 5, int d3 = 6)
    {
        // The status goes under key 14 and the dice under keys 20 to 22. The doubled braces are
        // literal braces in the interpolated string.
        return $"op 101 {{102: 10, 103: 401, 1: 20, 2: 78L, 3: 0L, 4: 0L, 5: 0L, 6: 0L, 7: 0L, 8: 0L, 9: 0L, 10: 0L, 12: 9000L, 13: 40L, 14: {status}, 15: 100L, 16: 1L, 20: {d1}, 21: {d2}, 22: {d3}}}";
    }

    [Fact]
    public void OpeningShowsTheBoardInZenAndFollowsTheBalance()
    {
        Start();
        Assert.True(Scene.Shown("TaiXiu(Clone)"));
        Assert.True(Scene.Shown("MiniGameObject/Mask"));
        Assert.Equal("zen1", Commands.Find("TaiXiu(Clone)/btTypeMoney").GetComponent<UISprite>().spriteName);
        Assert.Equal("phien_77", Text("txPhien"));
        // The label follows a balance change made after opening and shows the dot separator: 5000
        // reads "5.000".
        Mine.Zen = 5000;
        Assert.Equal("5.000", Text("txMoneyInGame"));
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(1, 0, 0, 0, "18", null)]
    [InlineData(2, 0, 0, 0, "Cân kèo...", null)]
    [InlineData(4, 0, 0, 0, "Trả Thưởng...", null)]
    [InlineData(3, 4, 5, 2, "11", "objTai")]
    [InlineData(3, 4, 5, 1, "10", "objXiu")]
    public void EachPhaseShowsItsState(int status, int d1, int d2, int d3, string shown, string winner)
    {
        Start();
        // The 300 is typed before the phase message, so the check at the end shows which statuses
        // clear a pending bet.
        Scene.Run("input ValueBetTai 300\n" + Phase(status, d1, d2, d3) + "\nwait 2.5");
        Assert.Equal(shown, Text(status == 3 ? "txTongDiemXX" : "txCountDownTime"));
        if (winner != null)
            Assert.True(Commands.Find("TaiXiu(Clone)/" + winner).GetComponent<TweenScale>().enabled);
        // Only status 1 resets the typed Tai amount to "0". The other statuses keep the 300.
        Assert.Equal(status == 1 ? "0" : "300", Commands.Find("ValueBetTai").GetComponent<UIInput>().value);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABetOnTheFocusedSideGoesOutWithTaiXiusCodeAndItsReplyToasts()
    {
        Start();
        // Clicking the Tai field after typing into Xiu clears the Xiu amount, so only the focused
        // side's 500 is bet.
        Scene.Run("input ValueBetXiu 200\nclick ValueBetTai\ninput ValueBetTai 500\nclick btDatCuoc");
        Assert.Equal("0", Commands.Find("ValueBetXiu").GetComponent<UIInput>().value);
        var sent = MiniGameTests.LastMini();
        // The fields are picked out by key: money type, amount and side under 1 to 3, the game
        // code under 102 and the sub-op under 103.
        Assert.Equal(new object[] { TypeMoney.Zen, 500L, BetType.TAI, 10, 445 }, new object[] { sent[1], sent[2], sent[3], sent[102], sent[103] });
        // The 403 reply carries the confirmed amount 500 in key 1, and that amount becomes the
        // shown Tai bet.
        Scene.Run("op 101 {102: 10, 103: 403, 1: 500L, 2: 1, 3: 2}");
        Assert.Equal("500", Text("txValueBetTai"));
        Assert.Equal("Thành Công", MiniGameTests.Toast());
    }

    [Theory]
    [InlineData(0, "50", "small_than_bet_min 100")]
    [InlineData(0, "20000", "zen_overflow")]
    [InlineData(1, "5", "small_than_bet_min 10")]
    [InlineData(1, "60", "gold_overflow")]
    public void ABetUnderTheMinimumOrOverTheBalanceToasts(int gold, string amount, string toast)
    {
        // In the gold variant the minimum in the toast drops to 10. Each amount is chosen either
        // under that case's minimum or over its balance.
        Start(gold == 1 ? Open.Replace("23: 0", "23: 1").Replace("16: 1L", "16: 10L") : Open);
        Scene.Run($"click ValueBetXiu\ninput ValueBetXiu {amount}\nclick btDatCuoc");
        Assert.Equal(toast, MiniGameTests.Toast());
        // Refused bets never reach the server, because no 445 sub-op appears among the sent
        // messages.
        Assert.DoesNotContain(GameServerStandIn.Sent, op => op.Key == 101 && op.Value[103] is int sub && sub == 445);
    }

    [Fact]
    public void PushesRefundWinBalancesAndMyBets()
    {
        Start();
        // Four pushes arrive back to back. Only the refund leaves a plus-money label ("Hoàn tiền
        // 100"), the 402 balance of 7000 shows as "7.000", and the 407 values 10 and 20 fill the
        // Tai and Xiu bets.
        Scene.Run("op 101 {102: 10, 103: 404, 1: 100L, 2: 400L, 3: 2, 4: 1}\nop 101 {102: 10, 103: 452, 1: 900L, 2: 1}\nop 101 {102: 10, 103: 402, 1: 7000L, 2: 60L}\nop 101 {102: 10, 103: 407, 1: 10L, 2: 20L, 3: 30L, 4: 40L}");
        Assert.Equal("Cân kèo...", Text("txCountDownTime"));
        Assert.Equal(new[] { "Hoàn tiền 100" }, Commands.Find("TaiXiu(Clone)").GetComponentsInChildren<ItemPlusMoney>().Select(i => i.GetComponent<UILabel>().text));
        Assert.Equal("7.000", Text("txMoneyInGame"));
        Assert.Equal("10", Text("txValueBetTai"));
        Assert.Equal("20", Text("txValueBetXiu"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheCurrencyButtonAsksAndTheReplySwitchesToGold()
    {
        Start();
        // The button sends 447. The 406 reply then sets Xiu's total from key 4, the Tai bet from
        // key 5 and the player's gold from key 8.
        Scene.Run("call TaiXiu(Clone) btChangeTypeMoney\nop 101 {102: 10, 103: 406, 1: 4L, 2: 5L, 3: 60L, 4: 70L, 5: 6L, 6: 7L, 7: 0L, 8: 45L, 9: 1, 10: 77L}");
        Assert.Equal(447, MiniGameTests.LastMini()[103]);
        Assert.Equal("gold", Commands.Find("TaiXiu(Clone)/btTypeMoney").GetComponent<UISprite>().spriteName);
        Assert.Equal("70", Text("txTotalMoneyXiu"));
        Assert.Equal("6", Text("txValueBetTai"));
        Assert.Equal(45, Mine.Gold);
        Assert.Empty(Engine.Errors);
    }

    const string Rounds = "op 101 {102: 10, 103: 449, 1: [[76L, 1, 2, 3], [77L, 4, 5, 6]], 2: [6, 15, 12]}";
    /// <summary>
    /// Changing the last element from 0 to 1 is enough to make the detail's paging stop.
    /// </summary>
    const string Detail = "op 101 {102: 10, 103: 448, 2: [76L, 1, 2, 3, \"18/12\", 2, 0L, 500L, 0L, 0L, [[\"10:00\", \"bob\", 0L, 500L]], [[\"10:01\", \"eve\", 0L, 9L]], 2, 1, 0]}";

    [Fact]
    public void RecentRoundsShowMarkersAndCounts()
    {
        Start();
        Scene.Run(Rounds);
        // The newest round, 4 + 5 + 6 = 15, is marked Tai, and only its marker pulses.
        Assert.Equal("ic-tai", Commands.Find("ObjOld1").GetComponent<UISprite>().spriteName);
        Assert.True(Commands.Find("ObjOld1").GetComponent<TweenScale>().enabled);
        Assert.False(Commands.Find("ObjOld0").GetComponent<TweenScale>().enabled);
        Assert.Equal("2", Text("History100Phien/lb_count_tai"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AMarkerOpensTheRoundDetailWhichPagesAndWraps()
    {
        Start();
        Scene.Run(Rounds + "\nclick ObjOld0\n" + Detail);
        Assert.Equal(448, MiniGameTests.LastMini()[103]);
        Assert.Equal("bob", Text("ChiTietPhien/subViewTai/item0/userName"));
        ChiTietPhien detail = Commands.Find("ChiTietPhien").GetComponent<ChiTietPhien>();
        // Moving the scrollbar to the end is what lets loadAddTai ask for the next page. The
        // request carries page 1 under key 4.
        detail.scrollBarTai.value = 1;
        detail.loadAddTai();
        Assert.Equal(1L, MiniGameTests.LastMini()[4]);
        Scene.Run(Detail.Replace("2, 1, 0]", "2, 1, 1]"));
        int count = GameServerStandIn.Sent.Count;
        // Once the reply's last flag is 1, no further page request goes out.
        detail.loadAddTai();
        Assert.Equal(count, GameServerStandIn.Sent.Count);
        Scene.Run("click ChiTietPhien/btBack\ncall ChiTietPhien TabGoldClick");
        // The Gold tab sets curentIndex to 1 and asks again with the Gold money type.
        Assert.Equal(1, detail.curentIndex);
        Assert.Equal(TypeMoney.Gold, MiniGameTests.LastMini()[1]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MyHistoryAndTheRankingShowTheirRows()
    {
        Start();
        // Bet type 2 in the history row shows as "Xỉu". The ranking is asked for with sub-op 450.
        Scene.Run("call HistoryPlayerTX show\nop 101 {102: 10, 103: 451, 2: [[77L, \"10:00\", 2, 500L, 0L]]}\ncall TaiXiuRanking show\nop 101 {102: 10, 103: 450, 2: [[1, \"bob\", 9000L]]}");
        Assert.Equal("Xỉu", Text("HistoryPlayerTX/scrollviewHistory/itemHistoryPlayer(Clone)/txBetType"));
        Assert.Equal(450, MiniGameTests.LastMini()[103]);
        Assert.Equal("bob", Commands.Find("TaiXiuRanking/Grid").GetComponentInChildren<RankingItem>().Name.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClosingSendsAndResetsTheView()
    {
        Start();
        // The typed 300 is there so the test can show that closing clears it as well as sending
        // 446.
        Scene.Run("input ValueBetTai 300\ncall TaiXiu(Clone) btCloseTaiXiu");
        Assert.Equal(446, MiniGameTests.LastMini()[103]);
        Assert.False(Scene.Shown("TaiXiu(Clone)"));
        Assert.False(Scene.Shown("MiniGameObject/Mask"));
        Assert.Equal("0", Commands.Find("ValueBetTai").GetComponent<UIInput>().value);
        Assert.Empty(Engine.Errors);
    }
}
