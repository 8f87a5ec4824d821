using UnityEngine;

// The main scene's Sâm data: the seat prefab with its "báo sâm" icons and the board's count badges.
public static partial class MainScene
{
    static GameObject samPlayer;

    static void SamData(GameController game)
    {
        if (samPlayer == null)
        {
            samPlayer = SeatPrefab<SamPlayerController>("SamPlayer");
            SamPlayerController seat = samPlayer.GetComponent<SamPlayerController>();
            seat.iconRegisterKnock0 = Replace(seat.iconRegisterKnock0, Icon(samPlayer, "iconRegisterKnock0"));
            seat.iconRegisterKnock1 = Replace(seat.iconRegisterKnock1, Icon(samPlayer, "iconRegisterKnock1"));
            seat.iconRegisterKnock0.SetActive(false);
            seat.iconRegisterKnock1.SetActive(false);
        }
        ResourceControllers.prefabSamPlayer = samPlayer;
        // One remaining-count badge per seat.
        SamBoardController board = game.SamBoardController;
        for (int i = 0; i < 5; i++)
        {
            GameObject area = new GameObject("RemainCardsArea" + i);
            area.transform.SetParent(board.transform, false);
            board.ListRemainCardsArea.Add(area);
            board.ListLabelRemainCards.Add(Child<UILabel>(area, "lblRemainCards"));
        }
    }
}
