/*
 * Gives an NGUI button an enabled look (white background, black outlined label) or a greyed,
 * unoutlined disabled look, and sets its UIButton to match; Awake starts it enabled.
 */
using UnityEngine;

public class CButton : MonoBehaviour
{
    public UISprite Background;
    public UILabel lblTitle;

    private void Awake()
    {
        setEnable(true);
    }

    public void setEnable(bool enable)
    {
        if (enable)
        {
            Background.color = new Color32(255, 255, 255, 255);
            lblTitle.color = new Color32(0, 0, 0, 255);
            lblTitle.effectStyle = UILabel.Effect.Outline;
        }
        else
        {
            Background.color = new Color32(120, 120, 120, 255);

            lblTitle.color = new Color32(36, 36, 36, 255);
            lblTitle.effectStyle = UILabel.Effect.None;
        }
        // Requires a UIButton on this same GameObject.
        gameObject.GetComponent<UIButton>().isEnabled = enable;
    }

}
