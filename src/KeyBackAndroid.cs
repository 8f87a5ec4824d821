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
                    if (GameController.CurrentBoard != null)
                    {
                        switch (GameController.CurrentBoard.Status)
                        {
                            case BoardStatus.WAITING:
                                if (Mine.Status == PlayerStatus.VIEWING)
                                {
                                    MessageSender.MExitBoardRequest(false,false);
                                }
                                else
                                {
                                    var generalBoardController = GameController.Instance.GeneralBoardController;
                                    MessageSender.MReady(false);
                                    if (GameController.CurrentGameId != GameCode.POKER)
                                    {
                                        generalBoardController.btnReady.SetActive(true);
                                    }
                                    string msg = generalBoardController.waitToQuit ? Localization.Get("cancel_leave_board") : Config.GetText("TXT_QUEST_QUIT_BOARD");
                                    GameController.showConfirm(false, msg, new EndCallback(delegate
                                    {
                                        MessageSender.MExitBoardRequest(true,false);
                                    }));
                                }
                                break;
                            default:
                                MessageSender.MExitBoardRequest(false,false);
                                break;
                        }
                    }
                    else
                    {
                        MessageSender.MExitBoardRequest(false,false);
                    }
                    break;
                case ScreenCode.LIST_BOARDS:
                    GameController.Instance.setScreen(ScreenCode.LIST_GAMES);
                    break;
                case ScreenCode.LIST_GAMES:
                    EndCallback confirmCallback = new EndCallback(delegate
                    {
                        MessageSender.MLogout(true);
                        GameController.onLoading(true);
                    });
                    string mss = Config.GetText("TXT_QUEST_LOGOUT");
                    GameController.showConfirm(false, mss, confirmCallback);
                    break;
                case ScreenCode.LOGIN:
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
