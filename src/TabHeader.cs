/*
 * One tab header that runs a callback on click and shows whether it is selected through its
 * background sprite. onSelectInfo uses "pu-5" for indices 0 and 4 and "pu-6" for all others.
 * onSelect uses "nen-bt2" for every index. Deselecting clears the sprite name and IsActive.
 */
using UnityEngine;
public class TabHeader : MonoBehaviour
{
    public UISprite Background;
    public UILabel lblTitle;
    public int index;
    public bool IsActive;
    EndCallback ActionWhenClick
    {
        get;
        set;
    }

    public void init(EndCallback callback)
    {
        ActionWhenClick = callback;
    }

    void OnClick()
    {
        if (ActionWhenClick != null)
        {
            ActionWhenClick();
        }
    }

    public void onSelectInfo(bool selected)
    {
        if (selected)
        {
            IsActive = true;
            if (index == 0 || index == 4)
            {
                Background.spriteName = "pu-5";
            }
            else
            {
                Background.spriteName = "pu-6";
            }
        }
        else
        {
            IsActive = false;
            Background.spriteName = string.Empty;
        }
    }

    public void onSelect(bool selected)
    {
        if (selected)
        {
            IsActive = true;
            if (index == 1)
            {
                Background.spriteName = "nen-bt2";
            }
            else
            {
                Background.spriteName = "nen-bt2";
            }
        }
        else
        {
            IsActive = false;
            Background.spriteName = string.Empty;
        }
    }
}
