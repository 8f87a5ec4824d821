using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Tom Cua Ca: the board class and a round, through the scene as the player builds it.
public class TomCuaCaTests
{
    const string B = "MiniGameManager/MiniGameObject/TomCuaCa(Clone)/";
    const string Join = @"op 101 {102: 11, 103: 1, 20: 1, 21: 2, 22: 5000L, 36: 90000L, 23: 20, 24: [[0,1,2],[3,3,5]], 25: [100L,0L,500L,0L,0L,1000L], 26: [0L,0L,100L,0L,0L,0L], 27: 0, 34: 1234L}";

    static TomCuaCaController Open()
    {
        MiniGameTests.Start();
        Scene.Run(MiniGameTests.List + "\ncall MiniGameManager onMiniGameClick\nclick pnMiniGame/Grid/game2\n" + Join);
        return TomCuaCaController.Instance;
    }

    static string Text(string path)
    {
        return Commands.Find(B + path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void OpenShowsTotalsMyBetsShakesCountdownAndBalance()
    {
        Open();
        Assert.Equal(new Dictionary<byte, object> { { 102, 11 }, { 103, (int)SUB_OP.TO_GAME } }, GameServerStandIn.Sent[GameServerStandIn.Sent.Count - 1].Value);
        Assert.True(Scene.Shown(B + "TOM"));
        Assert.True(Scene.Shown("MiniGameManager/MiniGameObject/Mask"));
        Assert.Equal("1K", Text("HUOU/lbTotalBet"));
        Assert.Equal("100", Text("CA/lbUserBet"));
        Assert.Equal("BAU BAU HUOU\nTOM CUA CA", Text("lbShakeHistories"));
        Assert.Equal("5K", Text("Player/lbBalanceZen"));
        Scene.Run("wait 3");
        Assert.Equal("17", Text("lbTimeCount"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("btnRoom2\nclick " + B + "btnChip2", "5K", "5K", "0")]
    [InlineData("btnTypeMoney\nclick " + B + "btnRoom2\nclick " + B + "btnChip1", "10K", "10K", "80K")]
    public void RoomAndMoneyPickTheChipACellTapAdds(string clicks, string chip, string bet, string balanceZen)
    {
        Open();
        Scene.Run("click " + B + clicks + "\nclick " + B + "GA");
        Assert.Equal(chip, Text(clicks.EndsWith("Chip2") ? "btnChip2/lbChip" : "btnChip1/lbChip"));
        Assert.Equal(bet, Text("GA/lbUserBet"));
        Assert.Equal(balanceZen, Text(balanceZen == "0" ? "Player/lbBalanceZen" : "Player/lbBalanceGold"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ConfirmSendsTheTemporaryBetsAndTheReplyMakesThemMine()
    {
        TomCuaCaController board = Open();
        Scene.Run($"click {B}CUA\nclick {B}CUA\nclick {B}btnXacNhan");
        Assert.Equal(new Dictionary<byte, object> { { 102, 11 }, { 103, 5 }, { 21, 2 }, { 27, 0 }, { 29, new long[] { 0, 200, 0, 0, 0, 0 } } }, MiniGameTests.LastMini());
        Assert.Equal("4,8K", Text("Player/lbBalanceZen"));
        Scene.Run("op 101 {102: 11, 103: 5, 26: [0L,200L,100L,0L,0L,0L], 22: 4800L, 36: 90000L}");
        Assert.Equal("200", Text("CUA/lbUserBet"));
        Assert.Equal("4,8K", Text("Player/lbBalanceZen"));
        Assert.Equal(0, board.Cells[1].TempUserBetZen[0]);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("click " + B + "btnRoom3\nclick " + B + "btnChip3", "TXT_CALL_KHONG_HOP_LE")]
    [InlineData("op 101 {102: 11, 103: 4, 20: 2, 23: 5}", null)]
    public void BetsAreRefusedOverTheBalanceAndOutsideBetting(string before, string toast)
    {
        Open();
        Scene.Run(before + "\nclick " + B + "TOM");
        Assert.Equal("0", Text("TOM/lbUserBet"));
        Assert.Equal("5K", Text("Player/lbBalanceZen"));
        Assert.Equal(toast, MiniGameTests.Toast());
    }

    [Fact]
    public void CancelGivesTheBalanceBack()
    {
        Open();
        Scene.Run($"click {B}TOM\nclick {B}GA\nclick {B}btnHuyCuoc");
        Assert.Equal("5K", Text("Player/lbBalanceZen"));
        Assert.Equal("0", Text("GA/lbUserBet"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DoubleSendsThisRoundsBetsAndBetAgainLastRounds()
    {
        Open();
        Scene.Run($"click {B}btnGapDoi");
        Assert.Equal(new long[] { 0, 0, 100, 0, 0, 0 }, MiniGameTests.LastMini()[29]);
        Assert.Equal(10, MiniGameTests.LastMini()[103]);
        Scene.Run("op 101 {102: 11, 103: 10, 26: [0L,0L,200L,0L,0L,0L], 22: 4900L, 36: 90000L}\nop 101 {102: 11, 103: 2, 20: 1, 23: 20, 34: 1235L}");
        Assert.Equal("0", Text("CA/lbUserBet"));
        Scene.Run($"click {B}btnDatLai");
        Assert.Equal(new long[] { 0, 0, 200, 0, 0, 0 }, MiniGameTests.LastMini()[29]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnErrorReplyToAConfirmShowsItsText()
    {
        Open();
        Scene.Run($"click {B}CUA\nclick {B}btnXacNhan\nop 101 {{102: 11, 103: 0, 1: \"Hết thời gian đặt cược\"}}");
        Assert.Equal("Hết thời gian đặt cược", MiniGameTests.Toast());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OthersBetsUpdateTheTotals()
    {
        Open();
        Scene.Run("op 101 {102: 11, 103: 3, 25: [100L,700L,500L,0L,0L,1000L]}");
        Assert.Equal("700", Text("CUA/lbTotalBet"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(false, "[1,2]", "x2", "+400", "5,4K", "90K")]
    [InlineData(true, "[4,3]", "x3", "+40K", "5K", "130K")]
    public void ARoundShakesClosesOpensAndPays(bool coin, string lucky, string mark, string effect, string zen, string gold)
    {
        TomCuaCaController board = Open();
        Scene.Run((coin ? $"click {B}btnTypeMoney\n" : "") + "op 101 {102: 11, 103: 2, 20: 1, 23: 20, 34: 1235L}");
        Assert.True(board.Shake.gameObject.activeSelf);
        Assert.Equal("0", Text("CA/lbTotalBet"));
        Scene.Run("op 101 {102: 11, 103: 4, 20: 2, 23: 5}");
        Assert.False(board.btnXacNhan.activeSelf);
        Scene.Run("wait 10\nop 101 {102: 11, 103: 6, 30: [1,1,4], 33: " + lucky + ", 31: [0L,400L,0L,0L,0L,0L], 35: [0L,0L,0L,0L,40000L,0L], 22: " + (coin ? "5000L" : "5400L") + ", 36: " + (coin ? "130000L" : "90000L") + "}\nwait 0.5");
        Assert.Equal("xx-cua-2", board.Shake.Dices[1].GetComponent<UISprite>().spriteName);
        // The closed bowl got its scale back after the shake swelled it.
        Assert.Equal(Vector3.one, board.Shake.Bowl.transform.localScale);
        Assert.True(board.Cells[1].NewSprite.activeSelf && board.Cells[4].NewSprite.activeSelf && !board.Cells[0].NewSprite.activeSelf);
        Assert.Equal(mark, board.LuckyNumber.Mark.spriteName);
        Assert.Equal(effect, board.Cells[coin ? 4 : 1].GetComponentInChildren<BetBalanceItem>().GetComponent<UILabel>().text);
        Assert.Equal(zen, Text("Player/lbBalanceZen"));
        Assert.Equal(gold, Text("Player/lbBalanceGold"));
        Assert.StartsWith("CUA CUA GA\n", Text("lbShakeHistories"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HistoryAndRankingTabsAskAndFillTheirRows()
    {
        Open();
        Scene.Run($"click {B}btnHistory\nclick {B}History/TabGold");
        Assert.Equal(new Dictionary<byte, object> { { 102, GameCode.TOM_CUA_CA }, { 103, 9 }, { 1, TypeMoney.Gold }, { 2, 7 } }, MiniGameTests.LastMini());
        Scene.Run(@"op 101 {102: 11, 103: 9, 32: [[""88"", ""10:00"", 300L, [0L,300L,0L,0L,0L,0L], [1,1,4], ""x2"", 900L]]}");
        Assert.Equal("88", TomCuaCaController.Instance.History.GetComponentInChildren<TccItemHistory>().lblTurnId.text);
        Scene.Run($"click {B}btnRanking\nclick {B}Ranking/TabZen");
        Assert.Equal(new Dictionary<byte, object> { { 102, GameCode.TOM_CUA_CA }, { 103, 8 }, { 21, TypeMoney.Zen } }, MiniGameTests.LastMini());
        Scene.Run(@"op 101 {102: 11, 103: 8, 32: [[1, ""bob"", 5000L]]}");
        Assert.Equal("bob", TomCuaCaController.Instance.Ranking.GetComponentInChildren<RankingItem>().Name.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CloseSendsExitAndHidesBoardAndMask()
    {
        Open();
        Scene.Run($"click {B}btnClose");
        Assert.Equal(new Dictionary<byte, object> { { 102, 11 }, { 103, 7 } }, MiniGameTests.LastMini());
        Assert.False(TomCuaCaController.Instance.gameObject.activeSelf);
        Assert.False(Scene.Shown("MiniGameManager/MiniGameObject/Mask"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheTutorialPlaysAtTheFirstOpenOnly()
    {
        TomCuaCaController board = Open();
        Scene.Run("wait 2.5");
        Assert.True(board.tutorial.Tutorials[0].activeSelf);
        Scene.Run($"click {B}btnClose\nclick pnMiniGame/Grid/game2\n{Join}\nwait 2.5");
        Assert.False(board.tutorial.Tutorials[0].activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
