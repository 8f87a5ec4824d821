using UnityEngine;

// The main scene's jackpot data: the history rows and the in-table controls woken at load.
public static partial class MainScene
{
    static GameObject jpItem;

    static void JackpotData(GameController game)
    {
        // A winners row: its background and the number, name and amount labels.
        if (jpItem == null)
            jpItem = Prefab<JPItem>("JPItem");
        game.PopupJPHistory.JPItemPrefab = Replace(game.PopupJPHistory.JPItemPrefab, jpItem);
        // The in-table controls are saved active so their Awake publishes the instance the mini
        // games' jackpot buttons use; GameController.Start hides them.
        game.GeneralBoardController.gameObject.SetActive(true);
    }
}
