using UnityEngine;

// The main scene's money popups: rankings, shop, cash-out, bonuses and the gift-box event.
public static partial class MainScene
{
    static GameObject rankingItem, shopItem, giftEventHistoryItem, onlineGiftItem;

    static void MoneyData(GameController game)
    {
        if (rankingItem == null)
        {
            rankingItem = Prefab<RankingItem>("RankingItem");
            shopItem = Prefab<ShopItem>("ShopItem");
            giftEventHistoryItem = Prefab<GiftEventHistoryItem>("GiftEventHistoryItem");
            // A bonus row is tinted as a whole; its button has a sprite and a label.
            onlineGiftItem = Engine.CreatePrefab("OnlineGiftItem");
            onlineGiftItem.AddComponent<UISprite>();
            onlineGiftItem.AddComponent<OnlineGiftItem>();
            Engine.Wire(onlineGiftItem);
            GameObject button = onlineGiftItem.GetComponent<OnlineGiftItem>().btnRequestBonus.gameObject;
            Child<UISprite>(button, "Background");
            Child<UILabel>(button, "Label");
            Art(onlineGiftItem.GetComponent<OnlineGiftItem>().checkImage);
        }
        // The gift button's light and the gift-box event's mark.
        Art(game.PanelGeneral.LightEffect).SetActive(false);
        Art(game.MarkEvent);
        // The rankings' tabs show a sprite under the chosen one.
        PopupRankings rankings = game.PopupRankings;
        rankings.RankingItemPrefab = Replace(rankings.RankingItemPrefab, rankingItem);
        Child<UISprite>(rankings.TabZen.gameObject, "Sprite");
        Child<UISprite>(rankings.TabGold.gameObject, "Sprite");
        ShopPanel shop = game.PanelGeneral.ShopPanel;
        shop.ShopItemPrefab = Replace(shop.ShopItemPrefab, shopItem);
        shop.gameObject.SetActive(false);
        // The cash-out lists: card types (as ConvertName reads them), counts, one Zen/value label pair per row.
        PopupCOT cot = game.PopupCOT;
        cot.pNameCard.items.AddRange(new[] { "Thẻ Viettel", "Thẻ Vinaphone", "Thẻ Mobiphone" });
        cot.pNumberCard.items.AddRange(new[] { "1", "2", "3", "4", "5" });
        for (int i = 0; i < 4; i++)
        {
            cot.ListZen.Add(Child<UILabel>(cot.gameObject, "ListZen" + i));
            cot.ListExchange.Add(Child<UILabel>(cot.gameObject, "ListExchange" + i));
        }
        game.PopupGift.PrefabOnlineGiftItem = Replace(game.PopupGift.PrefabOnlineGiftItem, onlineGiftItem);
        PopupEvent popupEvent = game.PopupEvent;
        popupEvent.HistoryItemPrefab = Replace(popupEvent.HistoryItemPrefab, giftEventHistoryItem);
        // Its three pages: the gift box, the guide, the history list.
        foreach (Component part in new Component[] { popupEvent.GiftIcon, popupEvent.GiftOpen, popupEvent.GiftCountLb })
            part.transform.SetParent(popupEvent.GiftGroup.transform, false);
        popupEvent.TitleLb.transform.SetParent(popupEvent.GuideGroup.transform, false);
        popupEvent.GuideLb.transform.SetParent(popupEvent.GuideGroup.transform, false);
        popupEvent.HistoryScrollview.transform.SetParent(popupEvent.HistoryGroup.transform, false);
        popupEvent.HistoryGrid.transform.SetParent(popupEvent.HistoryScrollview.transform, false);
        popupEvent.GiftIcon.spriteName = "qua1";
        popupEvent.GiftOpen.gameObject.SetActive(false);
    }
}
