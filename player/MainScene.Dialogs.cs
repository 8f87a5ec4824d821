using UnityEngine;

// The main scene's app-wide dialogs: what the wiring cannot know.
public static partial class MainScene
{
    static void DialogData(GameController game)
    {
        // The second confirm is a popup of its own (the wiring gave both fields the one it made).
        GameObject confirm2 = Object.Instantiate(game.PopupConfirm.gameObject, game.transform);
        confirm2.name = "PopupConfirm2";
        game.PopupConfirm2 = confirm2.GetComponent<PopupConfirm>();
        // The loading overlay's watchdog runs while it shows; its spinner is the overlay's art.
        game.PanelPopupLoading.gameObject.AddComponent<LoadingTimeOut>();
        Art(game.PanelPopupLoading.bgLoading1);
        // An info's link button.
        EventDelegate.Set(Art(game.PopupInfo.btnLink).AddComponent<UIButton>().onClick, game.PopupInfo.onLinkClick);
    }
}
