/*
 * Turns the back key (Escape) into one action per press. When checkAllPopupClose() returns true,
 * closeAllPopup() runs and nothing else happens. Otherwise the action depends on
 * GameController.CurrentScreen, and screens not listed in the switch ignore the key.
 */
using UnityEngine;

public class KeyBackAndroid : MonoBehaviour {

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameController.Instance.checkAllPopupClose())
            {
                GameController.Instance.closeAllPopup();
                return;
            }
            switch (GameController.CurrentScreen)
            {
                case ScreenCode.IN_BOARD:
                    // The table's back button rules (GeneralBoardController): one action per press.
                    GameController.Instance.GeneralBoardController.onBackClick();
                    break;
                case ScreenCode.LIST_BOARDS:
                    // From the board list, back returns to the game list.
                    GameController.Instance.setScreen(ScreenCode.LIST_GAMES);
                    break;
                case ScreenCode.LIST_GAMES:
                    // From the game list, back asks for confirmation first. Logout is sent and
                    // loading is shown only when the player confirms.
                    EndCallback confirmCallback = new EndCallback(delegate
                    {
                        MessageSender.MLogout(true);
                        GameController.onLoading(true);
                    });
                    string mss = Config.GetText("TXT_QUEST_LOGOUT");
                    GameController.showConfirm(false, mss, confirmCallback);
                    break;
                case ScreenCode.LOGIN:
                    // On the login screen, confirming the prompt quits the app.
                    EndCallback confirmCallback_login = new EndCallback(delegate
                    {
                        MainApplication.Instance.quitApp();
                    });
                    string mss_login = Localization.Get("quit_game");
                    GameController.showConfirm(false, mss_login, confirmCallback_login);
                    break;
            }
        }
    }
}
