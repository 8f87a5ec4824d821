using UnityEngine;

// The main scene's Ba Cay data: the seat prefab and the board's widgets the wiring cannot know.
public static partial class MainScene
{
    static GameObject bacayPlayer;

    // The fan of the three cards (GameConfigs.BaCayCardRotations), as the card prefabs' tweens hold it.
    static readonly float[] bacayCardAngles = { 25f, 0f, -20f };

    static void BaCayData(GameController game)
    {
        if (bacayPlayer == null)
        {
            bacayPlayer = SeatPrefab<BaCayPlayerController>("BacayPlayer");
            BaCayPlayerController seat = bacayPlayer.GetComponent<BaCayPlayerController>();
            // The point badge pops in with its label; the pooled marks are icons.
            seat.lblCardPoint.transform.SetParent(seat.CardPoint.transform, false);
            Tween<TweenScale>(seat.CardPoint);
            seat.AvaPooled = Replace(seat.AvaPooled, Icon(bacayPlayer, "AvaPooled"));
            seat.AvaPooled.SetActive(false);
            seat.IconResultPooled = Replace(seat.IconResultPooled, Icon(bacayPlayer, "IconResultPooled"));
            // The bet's amount shows on its panel; the pool's coins are a stack of their own, as the seat's.
            seat.MoneyEffect.lblValue.transform.SetParent(seat.MoneyEffect.PanelValue.transform, false);
            seat.MoneyPooledEffect = Object.Instantiate(seat.MoneyEffect, bacayPlayer.transform);
            seat.MoneyPooledEffect.name = "MoneyPooledEffect";
            // The three cards of the hand; each one's rotation tween ends at its place in the fan.
            for (int i = 0; i < 3; i++)
            {
                GameObject card = CardItemPrefab();
                card.transform.SetParent(seat.CardsArea.transform, false);
                card.GetComponent<TweenRotation>().to = new Vector3(0f, 0f, bacayCardAngles[i]);
                seat.ListCardItems.Add(card.GetComponent<CardItemController>());
            }
        }
        ResourceControllers.prefabBacayPlayer = bacayPlayer;
        BaCayBoardController board = game.BaCayBoardController;
        Child<UILabel>(board.btnPooled, "lblTotal");
        foreach (GameObject button in new[] { board.btnPooled, board.btnBet, board.btnOpenAll })
            button.AddComponent<UIButton>();
        Tween<TweenAlpha>(board.lblSubStatus.gameObject);
        Tween<TweenPosition>(board.lblSubStatus.gameObject);
        // The auto options: a click runs the board's handler, then the toggle flips.
        board.AutoPlay = AutoToggle(board.AutoPlay, board.onAutoPlayCheck);
        board.AutoPooled = AutoToggle(board.AutoPooled, board.onAutoPooledCheck);
        board.MaxBet = AutoToggle(board.MaxBet, board.onMaxBetCheck);
        // The tutorial's six hints, hidden; step 5 waits for the bet slider.
        BaCayTutorial tutorial = board.Tutorial;
        tutorial.Tutorials = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            tutorial.Tutorials[i] = Icon(tutorial.gameObject, "Tutorial" + i);
            tutorial.Tutorials[i].SetActive(false);
        }
        tutorial.InviteTutorial = Replace(tutorial.InviteTutorial, Icon(tutorial.gameObject, "InviteTutorial"));
        tutorial.InviteTutorial.SetActive(false);
        tutorial.CancelTut.AddComponent<UIButton>();
        tutorial.CancelTut.SetActive(false);
        tutorial.Slider = game.PopupSlider.gameObject.AddComponent<UISprite>();
    }

    static UIToggle AutoToggle(UIToggle placeholder, EventDelegate.Callback check)
    {
        GameObject parent = placeholder.transform.parent.gameObject;
        string name = placeholder.name;
        Object.DestroyImmediate(placeholder.gameObject);
        UIButton button = Child<UIButton>(parent, name);
        EventDelegate.Add(button.onClick, check);
        return button.gameObject.AddComponent<UIToggle>();
    }
}
