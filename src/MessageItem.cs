/*
 * Shows one mail and handles its actions. show fills the labels and stores the mail key and the
 * sender's id and name. It shows accept/deny controls for friend requests and the reply control
 * for ordinary mail; system mail gets neither. Accepting or denying sends the answer, destroys the
 * row, passes the friend id to the RemoveItem callback and asks the user-info popup to reposition
 * its mail list. Replying clears the new marker, opens the reply popup and reports the mail as
 * seen.
 */
using UnityEngine;

public class MessageItem : MonoBehaviour
{
    public UILabel lblDisplay;
    public UILabel lblContent;
    public GameObject GoReply;
    public GameObject GoAccept;
    public GameObject NewMessage;
    public RemoveItem CallBack;

    public string Key
    {
        get;
        set;
    }

    public int FriendId
    {
        get;
        set;
    }

    public string FriendName
    {
        get;
        set;
    }

    public void show(CMail mail, RemoveItem callback)
    {
        lblDisplay.text = AppUtils.formatUsername(mail.DisplayName, 9);
        lblContent.text = AppUtils.formatContent(mail.Content, 50);
        Key = mail.Key;
        FriendId = mail.IdFriend;
        FriendName = mail.DisplayName;
        CallBack = callback;
        GoReply.SetActive(false);
        GoAccept.SetActive(false);
        switch (mail.TypeMail)
        {
            case TypeMail.ACCEPT_FRIEND_MAIL:
                GoAccept.SetActive(true);
                break;
            case TypeMail.ORDINARY_MAIL:
                GoReply.SetActive(true);
                break;
            case TypeMail.SYSTEM_MAIL:
                break;
        }

        if (mail.IsNew) showNewIcon();
    }

    public void updateContent(string new_content)
    {
        lblContent.text = new_content;
    }

    public void showNewIcon()
    {
        NewMessage.SetActive(true);
    }

    public void hideNewIcon()
    {
        NewMessage.SetActive(false);
    }

    public void onAcceptFriend()
    {
        // A FriendId of -1 means no friend to answer, so nothing is sent or removed.
        if (FriendId != -1)
        {

            MessageSender.MAcceptOrDenyFriend(FriendId, true);
            // DestroyImmediate removes the row before the callback and the repositioning, so the
            // list no longer contains it when positions are reset.
            DestroyImmediate(this.gameObject);
            if (CallBack != null)
            {
                CallBack(FriendId);
            }
            GameController.Instance.PopupUserInfos.ResetPositionListMails();
        }
    }

    public void onDenyFriend()
    {
        if (FriendId != -1)
        {

            MessageSender.MAcceptOrDenyFriend(FriendId, false);
            DestroyImmediate(this.gameObject);
            if (CallBack != null)
            {
                CallBack(FriendId);
            }
            GameController.Instance.PopupUserInfos.ResetPositionListMails();
        }
    }

    public void onReplyMail()
    {
        hideNewIcon();
        GameController.Instance.onOpenPopupReply(FriendId, FriendName);
        MessageSender.MSeenMail(FriendId);
    }
}
