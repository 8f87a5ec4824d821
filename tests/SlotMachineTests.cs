using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The slot machine, through the scene as the player builds it.
public class SlotMachineTests
{
    const string S = "SlotMachine(Clone)";
    const string Join = "op 101 {102: 9, 103: 301, 1: 2, 2: false, 3: 77L, 4: 0, 5: 5000000L, 6: 900L, 7: 20000L, 8: 50L, 24: 0, 25: 20}";

    // A spin result: reels, win, free spins, winning lines; the other keys as the server sends them.
    static string Result(long win = 3000, int free = 0, string lines = "[0, 1]", string more = "17: false", string end = "false")
    {
        return "op 101 {102: 9, 103: 1, 1: [[1,2,3],[1,2,3],[1,2,3],[4,5,6],[7,8,9]], 2: " + win + "L, 3: " + free + ", 4: 2, 5: 78L, 6: " + lines +
            ", 7: [1, 2], 8: [3, 3], 9: 900L, 10: 5100000L, 11: 11000L, 12: 50L, 13: 14000L, 14: 50L, 15: 0, 16: 20, 21: 8000L, 22: " + end + ", " + more + "}";
    }

    static SlotMachine Open(string join = Join)
    {
        PlayerPrefs.DeleteAll();
        PanelLogin.isReload = false;
        GameController.TypeMoneyBet = TypeMoney.Zen;
        MainScene.Load();
        Scene.Run(@"wait 0.5
reply 432 {1: ""{}""}
reply 209 {1: [1,2], 2: [1,2], 3: [[1,2],[5,10]]}
reply 427 {}
input inputUsername alice01
input inputPassword secret1
click GameController/PanelLogin/btnLogin
reply 201 {1: 7, 2: ""alice01"", 3: ""Alice"", 4: 12000L, 5: 50L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""090"", 10: ""2020-01-01"", 11: true, 12: 2}
op 101 {103: 201, 1: [[9, ""SlotMachine"", ""True"", ""4""]]}
call MiniGameManager JoinGameRequest SLOT_MACHINE
" + join + "\nwait 0.2");
        return SlotMachine.Instance;
    }

    static List<Dictionary<byte, object>> Sent(int subOp)
    {
        return GameServerStandIn.Sent.Where(op => op.Key == 101 && (int)op.Value[103] == subOp).Select(op => op.Value).ToList();
    }

    static string Toast()
    {
        return GameController.Instance.PopupToast.gameObject.activeSelf ? GameController.Instance.PopupToast.lblContent.text : null;
    }

    [Fact]
    public void OpenShowsTheBoard()
    {
        SlotMachine slot = Open();
        Assert.Single(Sent(200));
        Assert.Equal("total_2,000", slot.betLabel.text);
        Assert.Equal("5M", slot.txQuyThuong.text);
        Assert.Equal("20K", slot.MoneyLb.text);
        Assert.Equal("phien_77", slot.txPhienId.text);
        Assert.Equal(35, slot.items.Length);
        Assert.True(Scene.Shown(S + "/objGameMain") && slot.tutorial.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BetSetupWrapsAndIsRefusedDuringASpin()
    {
        SlotMachine slot = Open();
        Scene.Run($"call {S} MaxBet");
        Assert.Equal("total_500,000", slot.betLabel.text);
        Scene.Run($"call {S} PlusBetLine\ncall {S} PlusLanes\ncall {S} MinusBetLine\ncall {S} MinusLanes\ncall {S} SelectScactter2\ncall {S} SelectBonus1");
        Assert.Equal(10000 * 50, PayData.betting[slot.betIndex] * slot.lanes);
        Scene.Run($"call {S} PlusLanes\ncall {S} PlusBetLine\ncall {S} Roll\ncall {S} PlusLanes");
        Assert.Equal(5, slot.lanes);
        Assert.Equal("cannot_act_while_spin", Toast());
        Assert.Equal(new object[] { 0, 5, 4, 3 }, new[] { 1, 2, 4, 5 }.Select(k => Sent(1)[0][(byte)k]));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SpinShowsTheResultAndFlashesTheLines()
    {
        SlotMachine slot = Open();
        Scene.Run($"call {S} MaxBet\ncall {S} Roll");
        Assert.Empty(Sent(1));
        Assert.Equal("not_enough_zen_to_spin", Toast());
        Scene.Run($"call {S} PlusBetLine\ncall {S} Roll\n" + Result() + "\nwait 1");
        Assert.Equal(new object[] { 0, 50, TypeMoney.Zen, 0, 0 }, new[] { 1, 2, 3, 4, 5 }.Select(k => Sent(1)[0][(byte)k]));
        Assert.Equal("win_0", slot.winLabel.text);
        Scene.Run("wait 1.5");
        Assert.Equal(new[] { "gold", "diamond", "jeremejevite" }, slot.listLine[0]._items.Skip(2).Take(3).Select(t => t.sprSymbol.spriteName));
        Assert.Equal("win_3,000", slot.winLabel.text);
        Assert.Equal(14000, Mine.Zen);
        Assert.Equal("+3K", Commands.Find(S + "/listTextPlusMoney/textPlusMoney1").GetComponent<UILabel>().text);
        // Line 1 (row 0 on every reel) flashes its three tiles.
        Assert.Equal(Enumerable.Range(0, 5).Select(j => slot.listLine[j]._items[2].transform.position.x), slot.highlightLine.path.Select(p => p.x));
        Scene.Run($"call {S} Roll\nop 101 {{102: 9, 103: 0, 1: \"busy\"}}");
        Assert.Equal("busy", Toast());
        Assert.False(SlotMachine.locked);
        // The refused spin frees the controls: the bet can change and the next spin goes out.
        Assert.True(slot.btPlusBet.enabled);
        Scene.Run($"call {S} Roll");
        Assert.Equal(3, Sent(1).Count);
        Scene.Run($"op 101 {{102: 9, 103: 501, 1: \"stop\"}}");
        Assert.False(slot.isRolling);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFirstJoinWithBonusAutoPlaySpinsAtOnce()
    {
        Open("");
        SlotMachine.Instance.AutoPlayMiniSlotMachine = true;
        Scene.Run(Join + "\nwait 0.2");
        Assert.Single(Sent(1));
        Assert.Equal("stop", SlotMachine.Instance.btSpin.GetComponent<UILabel>().text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AutoRunStopsAfterItsCountOrOnRoll()
    {
        SlotMachine slot = Open();
        Scene.Run($"call {S} Auto25\ncall {S} Roll");
        Assert.Equal("stop", slot.btSpin.GetComponent<UILabel>().text);
        for (int i = 0; i < 26; i++)
            Scene.Run(Result(0, 0, "[]") + "\nwait 4");
        Assert.Equal(25, Sent(1).Count);
        Assert.Equal("spin", slot.btSpin.GetComponent<UILabel>().text);
        Scene.Run($"call {S} AutoBonus\ncall {S} Roll\n" + Result(0, 0, "[]") + $"\ncall {S} Roll\nwait 4");
        Assert.Equal(26, Sent(1).Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FreeSpinsLockTheBetAndTheirPopupClosesItself()
    {
        SlotMachine slot = Open(Join.Replace("4: 0,", "4: 3,").Replace("7: 20000L", "7: 0L"));
        Assert.False(slot.btPlusBet.enabled);
        Scene.Run($"call {S} Roll\n" + Result(0, 0, "[]", end: "true") + "\nwait 3.5");
        Assert.Single(Sent(1));
        PopupConfirm popup = GameController.Instance.PopupConfirm2;
        Assert.True(popup.gameObject.activeSelf);
        Assert.StartsWith("SlotMachine free_spin_result8000", popup.lblContent.text);
        Scene.Run("wait 3.5");
        Assert.False(popup.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BonusGameOpensBoxesAndGivesTheReelsBack()
    {
        SlotMachine slot = Open();
        Scene.Run($"call {S} Roll\n" + Result(0, 0, "[]", "17: true, 18: 2, 19: 0L, 20: 0L") + "\nwait 4");
        Assert.Contains("can_play_mini_game", GameController.Instance.PopupConfirm2.lblContent.text);
        Scene.Run("call " + Engine.Path(GameController.Instance.PopupConfirm2.gameObject) + " onAcceptClick");
        Assert.False(slot.btSpin.enabled);
        Assert.Single(Sent(490));
        Scene.Run($"op 101 {{102: 9, 103: 490, 18: 2, 19: 0L}}\nclick {S}/objMiniSlotMachine/Box2");
        Assert.False(Scene.Shown(S + "/objGameMain"));
        Assert.Equal(2, Sent(491)[0][1]);
        Scene.Run($"op 101 {{102: 9, 103: 491, 1: 2, 2: 500L, 18: 1, 19: 500L}}\nop 101 {{102: 9, 103: 491, 1: 4, 2: 700L, 18: 0, 19: 1200L}}");
        Assert.Equal("500", Commands.Find(S + "/objMiniSlotMachine/Box2/sprValueThuong").GetComponent<UILabel>().text);
        Scene.Run("wait 2.5");
        Assert.True(Scene.Shown(S + "/objGameMain") && !Scene.Shown(S + "/objMiniSlotMachine"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARejoinMidBonusNumbersTheBoxes()
    {
        Open("op 101 {102: 9, 103: 301, 2: true, 3: 77L, 18: 1, 19: 500L}");
        Scene.Run($"click {S}/objMiniSlotMachine/Box3");
        Assert.Equal(3, Sent(491)[0][1]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CurrencyChangeAndPool()
    {
        SlotMachine slot = Open();
        Scene.Run($"call {S} Roll\ncall {S} btChangeTypeMoney");
        Assert.Equal("cannot_act_while_spin", Toast());
        Scene.Run(Result() + $"\nwait 4\ncall {S} btChangeTypeMoney\nop 101 {{102: 9, 103: 500, 1: 900L, 2: 1, 3: 777L}}");
        Assert.Equal(TypeMoney.Zen, Sent(500).Single()[1]);
        Assert.Equal("gold", slot.sprTypeMoney.spriteName);
        Assert.Equal(777, Mine.Gold);
        Assert.Equal("777", slot.MoneyLb.text);
        Scene.Run("op 101 {102: 9, 103: 502, 1: 5L, 2: 1L, 3: 2}");
        Assert.Equal("900", slot.txQuyThuong.text);
        Scene.Run("op 101 {102: 9, 103: 502, 1: 950L, 2: 1L, 3: 1}");
        Assert.Equal("950", slot.txQuyThuong.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HistoryAndRankingRows()
    {
        SlotMachine slot = Open();
        Scene.Run("op 101 {102: 9, 103: 512, 2: [[1L, \"10:00\", 2000L, 0L], [2L, \"10:01\", 2000L, 3000L]]}");
        Assert.True(slot.history.activeSelf);
        Assert.Equal(new[] { false, true }, slot.listItemHistory.Select(r => r.GetComponent<UISprite>().enabled));
        Assert.Equal("3.000", slot.listItemHistory[1].txWin.text.Replace(",", "."));
        Scene.Run($"call {S}/slotRanking show");
        Assert.False(slot.cameraEffectLine.gameObject.activeSelf);
        Assert.Equal(TypeMoney.Zen, Sent(513).Single()[1]);
        Scene.Run("op 101 {102: 9, 103: 513, 2: [[1, \"bob\", 500L], [2, \"ann\", 300L]]}");
        Assert.Equal(new[] { "bob", "ann" }, slot.slotRanking.Grid.GetComponentsInChildren<RankingItem>().Select(r => r.Name.text));
        Scene.Run("key Escape");
        Assert.True(slot.cameraEffectLine.gameObject.activeSelf && !slot.slotRanking.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BackInAnAutoRunTheLinesAreHighlightedAgain()
    {
        SlotMachine slot = Open();
        Scene.Run($"call {S} Auto25\ncall {S} Roll\ncall {S} btCloseSlotMachine\n" + Result() + "\nwait 4");
        Assert.Equal(10000, slot.transform.localPosition.x);
        Assert.Empty(slot.highlightLine.path);
        Scene.Run("call MiniGameManager JoinGameRequest SLOT_MACHINE\n" + Result() + "\nwait 4");
        Assert.Single(Sent(200));
        Assert.Equal(0, slot.transform.localPosition.x);
        Assert.NotEmpty(slot.highlightLine.path);
        Assert.Empty(Engine.Errors);
    }
}
