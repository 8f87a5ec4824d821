using UnityEngine;

// The main scene's Up/Down data: MiniGameManager's Up/Down prefab (saved hidden): the board on its
// panel, the stake toggles, the three falling cards, the Aces, the card strip, the clock, the
// ranking and history popups with their rows, and the tutorial.
public static partial class MainScene
{
    static GameObject upDown, upDownHistoryItem, upDownPopUpHistoryItem;

    static void UpDownData(MiniGameManager mini)
    {
        if (upDown == null)
        {
            upDownHistoryItem = Prefab<UpDownHistoryItem>("UpDownHistoryItem");
            upDownPopUpHistoryItem = Prefab<UpDownPopUpHistoryItem>("UpDownPopUpHistoryItem");
            upDown = Engine.CreatePrefab("UpDown");
            upDown.AddComponent<UIPanel>();
            UpDownBoard board = upDown.AddComponent<UpDownBoard>();
            UIButton[] bets = { board.Bet1 = Child<UIButton>(upDown, "Bet1"), board.Bet2 = Child<UIButton>(upDown, "Bet2"), board.Bet3 = Child<UIButton>(upDown, "Bet3"), board.Bet4 = Child<UIButton>(upDown, "Bet4") };
            EventDelegate.Callback[] selects = { board.BetSlotSelect1, board.BetSlotSelect2, board.BetSlotSelect3, board.BetSlotSelect4 };
            board.BetMoneyIcons = new UISprite[bets.Length];
            for (int i = 0; i < bets.Length; i++)
            {
                UIToggle toggle = bets[i].gameObject.AddComponent<UIToggle>();
                toggle.group = 13;
                toggle.startsActive = i == 0;
                EventDelegate.Add(toggle.onChange, selects[i]);
                board.BetMoneyIcons[i] = Icon(bets[i].gameObject, "gold").GetComponent<UISprite>();
            }
            board.NewRoundBtn = Child<UIButton>(upDown, "NewRoundBtn");
            board.NewRoundLb = Child<UILabel>(board.NewRoundBtn.gameObject, "NewRoundLb");
            EventDelegate.Add(board.NewRoundBtn.onClick, board.NewRound);
            EventDelegate.Add((board.BetUpBtn = Child<UIButton>(upDown, "BetUpBtn")).onClick, board.BetUp);
            EventDelegate.Add((board.BetDownBtn = Child<UIButton>(upDown, "BetDownBtn")).onClick, board.BetDown);
            board.Aces = Child<AManager>(upDown, "Aces");
            board.Aces.As = new AController[3];
            for (int i = 0; i < board.Aces.As.Length; i++)
            {
                AController ace = board.Aces.As[i] = Child<AController>(board.Aces.gameObject, "A" + i);
                ace.AText = Child<UILabel>(ace.gameObject, "AText");
                ace.AText.text = "A";
                ace.Win = Tween<TweenAlpha>(Icon(ace.gameObject, "Win"));
            }
            board.CardController = Child<CardManager>(upDown, "Cards");
            CardUpDown next = board.CardController.CardNext = Child<CardUpDown>(board.CardController.gameObject, "CardNext");
            CardUpDown current = board.CardController.CardCurrent = Child<CardUpDown>(board.CardController.gameObject, "CardCurrent");
            CardUpDown prev = board.CardController.CardPrev = Child<CardUpDown>(board.CardController.gameObject, "CardPrev");
            prev.FrontCard = next;
            current.FrontCard = prev;
            next.FrontCard = current;
            foreach (CardUpDown card in new[] { next, current, prev })
            {
                // One spacing (222) above and below the centre (-2.75).
                card.FromY = 219.25f;
                card.ToY = -224.75f;
                card.FallSpeed = 3000;
            }
            board.UDHistory = Child<HistoryManager>(upDown, "UDHistory");
            board.UDHistory.TheGrid = board.UDHistory.gameObject.AddComponent<UIGrid>();
            board.UDHistory.HistoryItemPrefab = upDownHistoryItem;
            board.PopUpRanking = Child<UpDownRanking>(upDown, "PopUpRanking");
            board.PopUpRanking.RankingItemPrefab = rankingItem;
            board.PopUpHistory = Child<UpDownHistory>(upDown, "PopUpHistory");
            board.PopUpHistory.HistoryItemPrefab = upDownPopUpHistoryItem;
            Engine.Wire(upDown);
            EventDelegate.Add(board.PopUpRanking.TabZen.onClick, board.PopUpRanking.TabZenClick);
            EventDelegate.Add(board.PopUpRanking.TabGold.onClick, board.PopUpRanking.TabGoldClick);
            EventDelegate.Add(board.PopUpHistory.TabZen.onClick, board.PopUpHistory.TabZenClick);
            EventDelegate.Add(board.PopUpHistory.TabGold.onClick, board.PopUpHistory.TabGoldClick);
            board.WinLb.gameObject.SetActive(false);
            board.PopUpRanking.gameObject.SetActive(false);
            board.PopUpHistory.gameObject.SetActive(false);
            board.Tutorial.gameObject.SetActive(false);
            board.objTutorial.SetActive(false);
            upDown.SetActive(false);
        }
        mini.UpDownPrefab = Replace(mini.UpDownPrefab, upDown);
    }
}
