/*
 * Shows one indicator as lit or dimmed: full alpha with its win object visible when on, half alpha
 * with it hidden when off. TurnWin does the same switch and also plays the win fade forward when
 * turning on.
 */
using UnityEngine;

public class AController : MonoBehaviour {
    public UILabel AText;
    public TweenAlpha Win;

    public void Turn(bool on) {
        AText.alpha = (on) ? 1f : 0.5f;
        Win.gameObject.SetActive(on);
    }

    public void TurnWin(bool on) {
        Win.gameObject.SetActive(on);
        AText.alpha = (on) ? 1f : 0.5f;
        if (on) {
            Win.PlayForward();
        }
    }
}
