/*
 * Runs the chat popup that has a lobby channel and an "all" channel. The private State field
 * decides which input field OnSubmitText reads and which channel value goes to
 * MessageSender.MChatLobby. Incoming messages arrive as JSON strings, are parsed into ChatContent,
 * and are appended to the matching text list with CHAT_FORMAT. Lobby messages also start a chat
 * coroutine on the sending player's controller. OnEnable rebuilds the "all" list from the messages
 * kept in GameController.messageChatAll.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupChatLobby : MonoBehaviour
{
    /// <summary>
    /// Starts as LOBBY. OnOpenAllChat and OnOpenLobbyChat change it, and OnShowWindowChat reads it
    /// to pick which panel to show.
    /// </summary>
    private CurrentStateChat State = CurrentStateChat.LOBBY;

    public UIInput mInputLobby;
    public UIInput mInputAll;

    public GameObject objChatWindow;

    public UIButton btnIconChat;

    public UISprite pnChatAll;
    public UISprite pnChatLobby;

    public UITextList atlAll;
    public UITextList atlLobby;

    public UIToggle btnChatAll;
    public UIToggle btnLobby;
    /// <summary>
    /// NGUI colour markup wraps the user name, so user "u1" with content "hi" becomes
    /// "[FF7400]u1[-]: hi".
    /// </summary>
    private const string CHAT_FORMAT = "[FF7400]{0}[-]: {1}";

    public List<QuickChatButton> ListQuickChat;

    private void Awake()
    {
        // Every quick chat button reports its text to OnQuickChat, which sends it on whatever
        // channel State holds at click time.
        for (int i = 0; i < ListQuickChat.Count; i++)
        {
            ListQuickChat[i].action += OnQuickChat;
        }
    }

    public void OnEnable()
    {
        // The list is cleared before the replay so that enabling the popup again does not repeat
        // lines. The replay goes through OnShowAllText, which adds lines only while atlAll is
        // active.
        atlAll.Clear();
        foreach (string s in GameController.messageChatAll)
        {
            OnShowAllText(s);
        }
    }

    public void OnShowWindowChat()
    {
        if (btnIconChat != null)
        {
            // The window opens only when btnIconChat is assigned and the window is hidden. The
            // panel shown follows State, so a reopened window returns to the last chosen tab.
            if (!objChatWindow.gameObject.activeSelf)
            {
                objChatWindow.gameObject.SetActive(true);
                if (State == CurrentStateChat.LOBBY)
                {
                    this.pnChatAll.gameObject.SetActive(false);
                    this.pnChatLobby.gameObject.SetActive(true);
                    btnLobby.startsActive = true;
                }
                else
                {
                    this.pnChatAll.gameObject.SetActive(true);
                    this.pnChatLobby.gameObject.SetActive(false);
                    btnChatAll.startsActive = true;
                }
            }
        }
    }

    public void OnHideWindowChat()
    {
        if (objChatWindow.gameObject.activeSelf)
        {
            objChatWindow.gameObject.SetActive(false);
        }
    }

    public void OnQuickChat(string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            // Quick chat text is sent as given, without the StripSymbols or CheckBadWord steps
            // that OnSubmitText uses. The lobby input is cleared whatever the channel.
            MessageSender.MChatLobby(State, text);
            this.mInputLobby.value = string.Empty;
        }
    }

    public void OnSubmitText()
    {
        if (State == CurrentStateChat.LOBBY)
        {
            // Markup is stripped before the length check. Text of 120 characters or more is
            // rejected with a toast, and the input is left as it was.
            string text = NGUIText.StripSymbols(mInputLobby.value);
            if (!string.IsNullOrEmpty(text) && text.Length >= 120)
            {
                GameController.showToast(Localization.Get("text_limit_40"));
                return;
            }
            if (!string.IsNullOrEmpty(text))
            {
                MessageSender.MChatLobby(State, Utils.CheckBadWord(text));
                this.mInputLobby.value = string.Empty;
                // The input is reselected so the user can keep typing.
                this.mInputLobby.isSelected = true;
            }
        }
        else
        {
            string text = NGUIText.StripSymbols(mInputAll.value);
            if (!string.IsNullOrEmpty(text) && text.Length >= 120)
            {
                GameController.showToast(Localization.Get("text_limit_40"));
                return;
            }
            if (!string.IsNullOrEmpty(text))
            {
                MessageSender.MChatLobby(State, Utils.CheckBadWord(text));
                this.mInputAll.value = string.Empty;
                this.mInputAll.isSelected = true;
            }
        }
    }

    public void OnShowAllText(string message)
    {
        if (atlAll.gameObject.activeSelf)
        {
            // Messages that arrive while the list is hidden are not added here. OnEnable later
            // replays the stored messages.
            ChatContent content = LitJson.JsonMapper.ToObject<ChatContent>(message);
            var text = string.Format(CHAT_FORMAT, content.UserName, content.Content);
            this.atlAll.Add(text);
        }
    }

    public void OnShowLobbyText(string message)
    {
        // Does nothing when there is no current board. The JSON is parsed even when the lobby list
        // is hidden, because the player bubble below also needs it.
        if (GameController.CurrentBoard != null)
        {
            ChatContent content = LitJson.JsonMapper.ToObject<ChatContent>(message);
            if (atlLobby.gameObject.activeSelf)
            {
                var text = string.Format(CHAT_FORMAT, content.UserName, content.Content);
                this.atlLobby.Add(text);
            }

            // UserId is a string. int.Parse throws if it is not numeric, and the player lookup
            // runs only when it parses.
            BasePlayerController playerController = GameController.CurrentBoard.getPlayerById(int.Parse(content.UserId));
            if (playerController != null)
            {
                StartCoroutine(playerController.onChat(content.Content));
            }
        }
    }

    public void OnOpenAllChat()
    {
        State = CurrentStateChat.ALL;
        Debug.Log("Current State Chat" + State);
    }

    public void OnOpenLobbyChat()
    {
        State = CurrentStateChat.LOBBY;
        Debug.Log("Current State Chat" + State);
    }
}
