using UnityEngine;

// The main scene's lobby data: what the wiring cannot know (prefabs, list sizes, values).
public static partial class MainScene
{
    static GameObject gameItem;

    static void LobbyData(GameController game)
    {
        // The game tiles of the lobby, of the two tabs and of the mini games' round icons.
        if (gameItem == null)
        {
            gameItem = Prefab<GameItem>("GameItem");
            gameItem.GetComponent<GameItem>().Mark.SetActive(false);
        }
        game.PanelGeneral.GameItemObj = Replace(game.PanelGeneral.GameItemObj, gameItem);
        PanelMainControl main = game.PanelMainControl;
        // The two tabs are two lists (the wiring gives both fields the one it made).
        main.pnMiniGame = new GameObject("pnMiniGame").AddComponent<PanelListGame>();
        main.pnMiniGame.transform.SetParent(main.transform, false);
        main.pnMainGame.GameItemObj = Replace(main.pnMainGame.GameItemObj, gameItem);
        main.pnMiniGame.GameItemObj = gameItem;
        game.PanelListMiniInGame.GameItemObj = Replace(game.PanelListMiniInGame.GameItemObj, gameItem);
        // The new-mail badge carries its count.
        Child<UILabel>(game.PanelGeneral.MarkNewMail.gameObject, "lblCount");
        // The board-list toolbar: its room and money buttons are toggles, a room's carries its status
        // bar; the board list sits in it, so closing the toolbar closes the list.
        PanelBoardControl toolbar = game.PanelBoardControl;
        // The rooms are one toggle group, the two currencies another.
        foreach (UIButton button in new[] { toolbar.btnBinhDan, toolbar.btnDaiGia, toolbar.btnTrieuPhu, toolbar.btnVip, toolbar.btnZen, toolbar.btnGold })
            button.gameObject.AddComponent<UIToggle>().group = button == toolbar.btnZen || button == toolbar.btnGold ? 2 : 1;
        foreach (UIButton button in new[] { toolbar.btnBinhDan, toolbar.btnDaiGia, toolbar.btnTrieuPhu, toolbar.btnVip })
            button.gameObject.AddComponent<RoomItem>();
        game.PanelListBoard.transform.SetParent(toolbar.transform, false);
        // The top-message ticker runs over every screen.
        game.Notification.gameObject.SetActive(true);
        game.Notification.transform.localPosition = new Vector3(0f, 110f, 0f);
        SocialData(game);
    }

    // An inspector field that holds a prefab: the wiring's placeholder child goes.
    static GameObject Replace(GameObject placeholder, GameObject prefab)
    {
        if (placeholder != null)
            Object.DestroyImmediate(placeholder);
        return prefab;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child.AddComponent<T>();
    }
}
