using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The slot machine (issue 18), through the scene as the player builds it.
public class SlotMachineTests
{
    const string S = "SlotMachine(Clone)";
    const string Join = "op 101 {102: 9, 103: 301, 1: 2, 2: false, 3: 77L, 4: 0, 5: 5000000L, 6: 900L, 7: 20000L, 8: 50L, 24: 0, 25: 20}";

    // A spin result: reels, win, free spins, winning lines; the other keys as the server sends them.
    static string Result(long win = 3000, int free = 0, string lines = "[0, 1]", string more = "17: false")
    {
        return "op 101 {102: 9, 103: 1, 1: [[1,2,3],[1,2,3],[1,2,3],[4,5,6],[7,8,9]], 2: " + win + "L, 3: " + free + ", 4: 2, 5: 78L, 6: " + lines +
            ", 7: [1, 2], 8: [3, 3], 9: 900L, 10: 5100000L, 11: 11000L, 12: 50L, 13: 14000L, 14: 50L, 15: 0, 16: 20, 21: 8000L, 22: false, " + more + "}";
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
        Scene.Run($"op 101 {{102: 9, 103: 501, 1: \"stop\"}}");
        Assert.False(slot.isRolling);
        Assert.Empty(Engine.Errors);
    }
}
