/*
 * On click, passes the text of the first child UILabel to the QuickChat delegate, if one is set.
 */
using UnityEngine;

public class QuickChatButton : MonoBehaviour
{
    public QuickChat action;
    void OnClick()
    {
        if (action != null)
        {
            var text = this.gameObject.GetComponentInChildren<UILabel>().text;
            action(text); 
        } 
    }
}
