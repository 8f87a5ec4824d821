/*
 * Click handler that hides the mini-game list and the chat window when they are shown; either
 * reference may be left unset.
 */
using UnityEngine;

public class ManagerPanelInBoard : MonoBehaviour {

    public PanelListMiniInGame pnListMiniGame;
    public GameObject ChatWindow;
    void OnClick()
    {
        if (pnListMiniGame != null && pnListMiniGame.gameObject.activeSelf)
        {
            pnListMiniGame.gameObject.SetActive(false);
        }

        if (ChatWindow != null && ChatWindow.activeSelf)
        {
            ChatWindow.SetActive(false);
        }
    }
}
