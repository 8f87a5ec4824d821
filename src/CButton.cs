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
            Background.color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
            lblTitle.color = new Color32((byte)0, (byte)0, (byte)0, (byte)255);
            lblTitle.effectStyle = UILabel.Effect.Outline;
        }
        else
        {
            Background.color = new Color32((byte)120, (byte)120, (byte)120, (byte)255);

            lblTitle.color = new Color32((byte)36, (byte)36, (byte)36, (byte)255);
            lblTitle.effectStyle = UILabel.Effect.None;
        }
        gameObject.GetComponent<UIButton>().isEnabled = enable;
    }

}
