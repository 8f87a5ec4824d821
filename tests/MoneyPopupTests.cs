using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The money popups: rankings, shop, cash-out, bonuses, gift code and the gift-box event.
public class MoneyPopupTests
{
    const string Exchange = @"\""ListExchangeData\"": [{\""amount\"": 10000, \""zen\"": 12000}, {\""amount\"": 20000, \""zen\"": 24000}, {\""amount\"": 50000, \""zen\"": 60000}, {\""amount\"": 100000, \""zen\"": 120000}]";
    const string Configs = @"wait 0.5
reply 432 {1: ""{\""DoiThuong\"": true, \""MuaGold\"": true, " + Exchange + @"}""}
reply 209 {1: [3,3], 2: [0,1], 3: [[100,200],[500,1000]]}
reply 427 {}";
    const string Games = @"reply 204 {1: [3, 5], 2: [""TLMN_NEW"", ""PHOM""], 3: [""Tiến lên"", ""Phỏm""], 4: [""TL"", ""P""], 5: [4, 4], 6: [true, false], 7: [1, 2]}";
    const string Entry = @"{\""UserID\"": 7, \""DateTime\"": \""18/12 10:00\"", \""MoneyType\"": \""Zen\"", \""Value\"": \""1000\"", \""GiftCount\"": 1}";

    public static void LogIn(long gold = 50, bool exchange = true)
    {
        PlayerPrefs.DeleteAll();
        PanelLogin.isReload = false;
        GameController.CurrentGameId = GameCode.NONE;
        PopupCOT.ListExchangeData = null;
        MainScene.Load();
        Scene.Run((exchange ? Configs : Configs.Replace(", " + Exchange, "")) + "\ninput inputUsername alice01\ninput inputPassword secret1\nclick GameController/PanelLogin/btnLogin\n"
            + $"reply 201 {{1: 7, 2: \"alice01\", 3: \"Alice\", 4: 12000L, 5: {gold}L, 6: 3, 7: \"hi\", 8: \"HN\", 9: \"090\", 10: \"2020-01-01\", 11: true, 12: 0}}\n" + Games);
    }

    static string Text(string path) => Commands.Find(path).GetComponent<UILabel>().text;

    static string Json(int tag, int i = -1) => Encoding.UTF8.GetString((byte[])Scene.Sent(tag).ElementAt(i < 0 ? Scene.Sent(tag).Count - 1 : i)[1]);

    static string Toast() => Scene.Shown("GameController/PopupToast") ? Text("GameController/PopupToast/lblContent") : null;

    static string Message() => Scene.Shown("GameController/PopupInfo") ? Text("GameController/PopupInfo/lblContent") : null;

    [Fact]
    public void RankingsAskForEachTabAndDrawTheRows()
    {
        LogIn();
        Scene.Run(@"call GameController/PanelGeneral onRankingClick
reply 402 {1: json{""codeRun"": ""topZen"", ""data"": [{""displayName"": ""Bob"", ""balance"": ""50000""}, {""displayName"": ""Cat"", ""balance"": ""1200""}]}}");
        Assert.Contains("\"codeRun\":\"topZen\"", Json(401));
        Assert.Equal("Cat", Text("GameController/PopupRankings/Grid/RankingItem/Name#1"));
        Assert.Equal("50.000", Text("GameController/PopupRankings/Grid/RankingItem/Balance#0"));
        Scene.Run("call GameController/PopupRankings TabGoldClick\nreply 402 {1: json{\"codeRun\": \"topGold\", \"data\": [{\"displayName\": \"Dan\", \"balance\": \"900\"}]}}");
        Assert.Contains("topGold", Json(401));
        Assert.Equal("Dan", Text("GameController/PopupRankings/Grid/RankingItem/Name"));
        Assert.False(Commands.Find("GameController/PopupRankings/TabGold").GetComponent<UIButton>().isEnabled);
        Scene.Run("call GameController/PopupRankings onCloseClick\ncall GameController/PanelGeneral onRankingClick");
        Assert.Equal(3, Scene.Sent(401).Count);
        Assert.Contains("topZen", Json(401));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RankingsOpenOnTheAskedTabAndALateReplyKeepsToItsTab()
    {
        LogIn();
        Scene.Run("call GameController/PopupRankings show 1\nwait 0.1");
        Assert.Single(Scene.Sent(401));
        Assert.Contains("topGold", Json(401));
        Assert.False(Commands.Find("GameController/PopupRankings/TabGold").GetComponent<UIButton>().isEnabled);
        Scene.Run("call GameController/PopupRankings TabZenClick\nreply 402 {1: json{\"codeRun\": \"topGold\", \"data\": [{\"displayName\": \"Dan\", \"balance\": \"900\"}]}}");
        Assert.Equal(0, Commands.Find("GameController/PopupRankings/Grid").transform.childCount);
        Scene.Run("reply 402 {1: json{\"codeRun\": \"topZen\", \"data\": [{\"displayName\": \"Bob\", \"balance\": \"50000\"}]}}\ncall GameController/PopupRankings TabGoldClick");
        Assert.Equal("Dan", Text("GameController/PopupRankings/Grid/RankingItem/Name"));
        Assert.Equal(2, Scene.Sent(401).Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShopListsZenToGoldAndBuysAfterTheConfirm()
    {
        LogIn();
        Scene.Run(@"click GameController/PanelGeneral/btnBuyGold
reply 404 {1: json{""codeRun"": ""listZenToGold"", ""data"": [{""count"": 0, ""valueOut"": ""10000"", ""valueIn"": ""1000""}, {""count"": 7, ""valueOut"": ""5000"", ""valueIn"": ""800""}]}}
call ShopItem#1 CashIn");
        Assert.Contains("listZenToGold", Json(403, 1));
        Assert.Equal("35K", Text("ShopItem/Value#1"));
        Assert.Equal("coins2", Commands.Find("ShopItem/ItemIcon#1").GetComponent<UISprite>().spriteName);
        Assert.Equal("7_day", Text("ShopItem/SubContentLb#1"));
        Assert.Equal("gold_subscription_confirm\ngold_confirm_1", Text("GameController/PopupConfirm/lblContent"));
        Scene.Run("call GameController/PopupConfirm onAcceptClick");
        Assert.Contains("\"codeRun\":\"purchaseItemGold\",\"index\":1", Json(403));
        Assert.True(Scene.Shown("GameController/PanelPopupLoading"));
        Scene.Run("reply 404 {1: json{\"codeRun\": \"purchaseItemGold\", \"msg\": \"Mua thành công\"}}\ncall GameController/PanelGeneral/ShopPanel Hide\nclick GameController/PanelGeneral/btnBuyGold");
        Assert.Equal("Mua thành công", Message());
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
        Assert.Equal(3, Scene.Sent(403).Count);
        Assert.Equal(2, GameController.Instance.PanelGeneral.ShopPanel.ItemsGrid.GetComponentsInChildren<ShopItem>().Length);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("5000", "earn_gold_subscription")]
    [InlineData("0", null)]
    public void LoginChecksTheSubscriptionAndAnEarnedAmountShowsLater(string amount, string message)
    {
        LogIn();
        Assert.Contains("checkSubscription", Json(403));
        Scene.Run($"reply 404 {{1: json{{\"codeRun\": \"checkSubscription\", \"amount\": \"{amount}\"}}}}\nwait 0.3");
        Assert.Null(Message());
        Scene.Run("wait 0.3");
        Assert.Equal(message, Message());
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("Thẻ Viettel", 1)]
    [InlineData("Thẻ Vinaphone", (int)TelcoCode.VINAPHONE)]
    [InlineData("Thẻ Mobiphone", (int)TelcoCode.MOBIFONE)]
    public void CardOutSendsTheCardCodeValueCountAndOtp(string card, int code)
    {
        LogIn();
        Scene.Run($"call GameController/PanelGeneral earnMoneyClick\ninput pNameCard {card}\ninput pValue 20.000\ninput pNumberCard 2\ninput iOTP 123456\nclick btnConfirm");
        Assert.Equal("24.000 Zen", Text("GameController/PopupCOT/ListZen1"));
        Assert.Equal(new[] { "10.000", "20.000", "50.000", "100.000" }, Commands.Find("pValue").GetComponent<UIPopupList>().items);
        Assert.Equal($"Bạn có chắc chắn muốn đổi 2 {card}, mệnh giá 20.000?", Text("GameController/PopupConfirm/lblContent"));
        Scene.Run("call GameController/PopupConfirm onAcceptClick");
        var sent = Assert.Single(Scene.Sent(428));
        Assert.Equal(new object[] { code, 20000, 2, "123456" }, new[] { sent[1], sent[2], sent[3], sent[4] });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CardOutWithoutACountToastsAndSendsNothing()
    {
        LogIn();
        Scene.Run("call GameController/PanelGeneral earnMoneyClick\nclick btnCancel\ncall GameController/PanelGeneral earnMoneyClick\ninput pNameCard Thẻ Viettel\ninput pValue 20.000\nclick btnConfirm\ncall GameController/PopupConfirm onAcceptClick");
        Assert.Empty(Scene.Sent(428));
        Assert.Equal("Vui lòng chọn loại thẻ, mệnh giá và số lượng", Toast());
    }

    [Fact]
    public void WithoutAnExchangeTableCashOutToastsAndCloses()
    {
        LogIn(exchange: false);
        Scene.Run("call GameController/PanelGeneral/ShopPanel OpenCOT");
        Assert.Equal("Đã có lỗi xảy ra, không thể thực hiện tác vụ này", Toast());
        Assert.False(Scene.Shown("GameController/PopupCOT"));
    }

    [Theory]
    [InlineData("", "60000", "quà", "Tên người nhận không được để trống")]
    [InlineData("42", "40000", "quà", "Tiền chuyển Zen ít nhất là 50.000")]
    [InlineData("42", "abc", "quà", "Tiền chuyển Zen ít nhất là 50.000")]
    [InlineData("42", "60000", "", "Xin vui lòng thêm lý do chuyển tiền")]
    [InlineData("42", "60000", "quà", null)]
    public void TransferChecksItsInputsThenSendsAfterTheConfirm(string id, string zen, string reason, string toast)
    {
        LogIn();
        Scene.Run($"call GameController/PanelGeneral/ShopPanel OpenCOT\ninput iNickName {id}\ninput iZenTranfer {zen}\ninput iReason {reason}\ninput iOtpTranfer 999\nclick btnConfirmTranfer");
        Assert.Equal(toast, Toast());
        Assert.Equal(toast == null, Scene.Shown("GameController/PopupConfirm"));
        Scene.Run("call GameController/PopupConfirm onAcceptClick");
        Assert.Equal(toast == null ? 1 : 0, Scene.Sent(430).Count);
        if (toast == null)
            Assert.Equal(new object[] { "42", 60000L, "quà", "999" }, Scene.Sent(430)[0].Where(p => p.Key != 100).OrderBy(p => p.Key).Select(p => p.Value));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CancelResetsTheInputsAndCloses()
    {
        LogIn();
        Scene.Run("call GameController/PanelGeneral/ShopPanel OpenCOT\ninput iRef HN\nclick btnCancelTranfer");
        Assert.False(Scene.Shown("GameController/PopupCOT"));
        Assert.Equal("Ngân hàng", Commands.Find("pank").GetComponent<UIPopupList>().value);
        Assert.Equal("Chi nhánh", Commands.Find("iRef").GetComponent<UIInput>().value);
        Assert.Equal("Số Zen chuyển", Commands.Find("iZenTranfer").GetComponent<UIInput>().value);
    }

    [Fact]
    public void BonusRowsFollowAllowAndUsedAndAClickClaims()
    {
        LogIn();
        Scene.Run("reply 429 {}");
        Assert.True(Scene.Shown("GameController/PanelGeneral/LightEffect"));
        Scene.Run(@"call GameController/PanelGeneral onGiftClick
reply 420 {1: [1000L, 500L], 2: [1, 2], 3: [true, false], 4: [false, true], 5: [""Sau 5 phút"", """"], 6: [11, 12]}
reply 422 {1: [2000L], 2: [1], 3: [false], 4: [true], 5: [""""], 6: [21]}
reply 429 {}");
        Assert.Single(Scene.Sent(420));
        Assert.False(Scene.Shown("GameController/PanelGeneral/LightEffect"));
        Assert.Equal("500 Zen", Text("GridTime/OnlineGiftItem/lblTitle#1"));
        Assert.True(Commands.Find("GridTime/OnlineGiftItem/checkImage#0").activeSelf);
        Assert.False(Commands.Find("GridTime/OnlineGiftItem/checkImage#1").activeSelf);
        Assert.Equal("Sau 5 phút", Text("GridTime/OnlineGiftItem/btnRequestBonus/Label#0"));
        Assert.Equal("Nhận quà", Text("GridTime/OnlineGiftItem/btnRequestBonus/Label#1"));
        Scene.Run("click GridTime/OnlineGiftItem/btnRequestBonus#0\nclick GridTime/OnlineGiftItem/btnRequestBonus#1\nclick GridDay/OnlineGiftItem/btnRequestBonus");
        Assert.Equal(12, Assert.Single(Scene.Sent(419))[1]);
        Assert.Equal(21, Assert.Single(Scene.Sent(423))[1]);
        Assert.Equal("Đã nhận", Text("GridTime/OnlineGiftItem/btnRequestBonus/Label#1"));
        Scene.Run("call GameController/PopupGift onClose\nreply 429 {}");
        Assert.True(Scene.Shown("GameController/PanelGeneral/LightEffect"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("", null, "gif_code_empty")]
    [InlineData("ABC", "{1: false, 2: 0L, 3: 0L, 4: \"Mã không hợp lệ\"}", "Mã không hợp lệ")]
    [InlineData("ABC", "{1: true, 2: 5000L, 3: 200L, 4: \"\"}", "congrate_to_get 5000 Zen và 200 Gold")]
    [InlineData("ABC", "{1: true, 2: 5000L, 3: 0L, 4: \"\"}", "congrate_to_get 5000 Zen")]
    [InlineData("ABC", "{1: true, 2: 0L, 3: 200L, 4: \"\"}", "congrate_to_get 200 Gold")]
    public void GiftCodeIsSentAndItsAnswerShown(string code, string reply, string text)
    {
        LogIn();
        Scene.Run($"call GameController/PanelGeneral onGiftClick\ninput inpGiftCode {code}\nclick btnSendGiftCode" + (reply == null ? "" : "\nreply 418 " + reply));
        Assert.Equal(code == "" ? 0 : 1, Scene.Sent(418).Count);
        bool ok = text.StartsWith("congrate");
        Assert.Equal(text, ok ? Message() : Text("lblValidateGiftCode"));
        Scene.Run("wait 2.1");
        Assert.False(Scene.Shown("lblValidateGiftCode"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GiftBoxEventCountsOpensAndListsTheHistory()
    {
        LogIn(20000);
        Scene.Run("reply 406 {1: json{\"codeRun\": \"onGotGift\"}}\nwait 0.6");
        Assert.Equal("gotGift", Message());
        Assert.True(Commands.Find("GameController/MarkEvent").activeSelf);
        Scene.Run("call GameController/PopupInfo onCloseClick\ncall GameController/PopupEvent Open\nreply 406 {1: json{\"codeRun\": \"giftCount\", \"count\": \"2\"}}");
        Assert.False(Commands.Find("GameController/MarkEvent").activeSelf);
        Assert.Contains("getGuide", Json(421));
        Scene.Run("reply 406 {1: json{\"codeRun\": \"getGuide\", \"title\": \"Hộp quà\", \"content\": \"Mở hộp\"}}\ncall GameController/PopupEvent GuideClick");
        Assert.Equal("Mở hộp", Text("GuideGroup/GuideLb"));
        Scene.Run($"call GameController/PopupEvent JoinClick\ncall GameController/PopupEvent OpenGift\nreply 406 {{1: json{{\"codeRun\": \"openGift\", \"ok\": true, \"data\": \"{Entry}\"}}}}\nwait 0.1");
        Assert.Contains("openGift", Json(421));
        Assert.Equal("giftCongrate", Toast());
        Assert.Equal(1, GameController.Instance.PopupEvent.GiftCount);
        Assert.Equal("qua2", Commands.Find("GiftIcon").GetComponent<UISprite>().spriteName);
        Scene.Run($"wait 2.1\ncall GameController/PopupEvent HistoryClick\nreply 406 {{1: json{{\"codeRun\": \"getHistory\", \"data\": [\"{Entry}\"]}}}}\nwait 0.2");
        Assert.Equal("qua1", Commands.Find("GiftIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal("1.000 Zen", Text("GiftEventHistoryItem/ValueLb"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(20000, "0", null)]
    [InlineData(5000, "2", "giftOpenRequirement")]
    public void GiftBoxRefusesWithoutGiftsOrGold(long gold, string count, string message)
    {
        LogIn(gold);
        Scene.Run($"call GameController/PopupEvent Open\nreply 406 {{1: json{{\"codeRun\": \"giftCount\", \"count\": \"{count}\"}}}}\ncall GameController/PopupEvent OpenGift\nwait 0.6");
        Assert.DoesNotContain(Scene.Sent(421), op => Encoding.UTF8.GetString((byte[])op[1]).Contains("openGift"));
        Assert.Equal(message, Message());
        Assert.False(Scene.Shown("GameController/PanelPopupLoading"));
    }

    [Fact]
    public void DistributorReplyIsTakenWithoutError()
    {
        LogIn();
        Scene.Run("reply 407 {1: json{\"codeRun\": \"list\"}}");
        Assert.Empty(Engine.Errors);
    }
}
