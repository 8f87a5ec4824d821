/*
 * Shows a message for two seconds and sizes its background 30 units wider than the label. A new
 * message restarts the timer rather than queuing behind the old one.
 */
using UnityEngine;

public class PopupToast : MonoBehaviour 
{
    public UILabel lblContent;
    public UISprite Background;

    private int MAX_LETTER = 50;

    public void show(string message)
    {
        this.gameObject.SetActive(true);

        this.lblContent.text = message;
        int len = message.Length > MAX_LETTER ? MAX_LETTER : message.Length;
        this.Background.width = this.lblContent.width + 30;

        this.CancelInvoke("hide");
        this.Invoke("hide", 2);
    }

    private void hide()
    {
        this.gameObject.SetActive(false);
    }
}
