/*
 * Runs a chat-style reply window for one friend. setTitleId stores the friend, show and
 * OnShowAllText append JSON messages as "name: content" lines, and OnSubmitText sends typed text
 * to that friend. The history is cleared each time the window is enabled, so earlier lines don't
 * carry over.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class PopupReply : MonoBehaviour
{
    public UILabel lblTitle;
    public UIInput inpReply;
    public GameObject ReplyObject;
    public UITextList areaTextList;
    public UIButton btnClose;

    public int FriendId { get; set; }
    public string DisplayName { get; set; }

    public void setTitleId(int friend_id, string display_name)
    {
        this.FriendId = friend_id;
        this.DisplayName = display_name;
        this.lblTitle.text = display_name;
    }

    public void show(string data)
    {
        Dictionary<string, object> dataObj = JsonMapper.ToObject<Dictionary<string, object>>(data);
        areaTextList.Add(dataObj["DisplayName"] + ": " + dataObj["Content"]);
        // IsReply must be a JSON boolean, and it decides whether the reply input area is shown.
        ReplyObject.SetActive((bool)dataObj["IsReply"]);
    }

    public void OnSubmitText()
    {
        if (areaTextList != null)
        {
            string contactContent = NGUIText.StripSymbols(this.inpReply.value);
            // Text of 40 or more characters after symbol stripping is rejected with a toast, so
            // the longest accepted message is 39 characters.
            if (!string.IsNullOrEmpty(contactContent) && contactContent.Length >= 40)
            {
                GameController.showToast(Localization.Get("text_limit_40"));
                return;
            }

            if (!string.IsNullOrEmpty(contactContent))
            {
                MessageSender.MSendMailBox(this.FriendId, Utils.CheckBadWord(contactContent));
                // Clearing and reselecting the input lets the user type the next message at once.
                this.inpReply.value = string.Empty;
                this.inpReply.isSelected = true;
            }
        }
    }

    public void OnEnable()
    {
        if (areaTextList != null)
        {
            areaTextList.Clear();
        }
    }

    public void OnShowAllText(string[] messages)
    {
        // Walks the array from the end, so the last element is added first.
        for (int i = messages.Length - 1; i >= 0; i--)
        {
            Dictionary<string, object> dataObj = JsonMapper.ToObject<Dictionary<string, object>>(messages[i]);
            if (areaTextList != null)
            {
                areaTextList.Add(dataObj["DisplayName"] + ": " + dataObj["Content"]);
            }
        }
    }

    public void OnHideWindowChat()
    {
        if (btnClose != null)
        {
            if (this.gameObject.activeSelf == true)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
