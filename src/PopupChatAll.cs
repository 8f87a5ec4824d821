/*
 * Runs the global chat window. Incoming messages are JSON ChatContent strings. OnShowText appends
 * a colored line to the text list, and setTextChatWhenInvisible puts another user's latest message
 * on a preview label while the window is closed. Opening the window clears the preview and the
 * input, then replays GameController.messageChatAll after two frames. OnSubmitText strips symbols,
 * refuses text of 120 or more characters, filters bad words and sends the result with
 * MessageSender.MChat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupChatAll : MonoBehaviour
{
	public UIInput mInput;
	public UISprite sprChatWindow;
	public UIButton btnIconChat;
	private const string CHAT_FORMAT = "[FF7400]{0}[-]: {1}";
	public UIButton btnClose;
	public UITextList areaTextList;
	public UILabel lblContentWithoutOpen;//this name send chat content but not open the window

	public void setTextChatWhenInvisible(string message)
	{
		if(!sprChatWindow.gameObject.activeSelf)
		{
			ChatContent chatContent = LitJson.JsonMapper.ToObject<ChatContent> (message);
			// Messages whose UserId equals the player's own id are skipped, so the preview shows
			// only other users' chat.
			if(!chatContent.UserId.Equals (Mine.Id.ToString()))
			{
				string contentChat = string.Format("{0}: {1}", chatContent.UserName, chatContent.Content);
				lblContentWithoutOpen.text = contentChat;
			}
		}
	}

	// Show the window chat when click on Icon chat
	public void OnShowWindowChat ()
	{
		if (btnIconChat != null) {
			mInput.value = string.Empty;
				lblContentWithoutOpen.text = string.Empty;
				if(!sprChatWindow.gameObject.activeSelf)
					sprChatWindow.gameObject.SetActive (true);
		}
				// The list is cleared before the replay so that reopening the window does not
				// duplicate history lines.
				areaTextList.Clear ();
				Debug.Log ("Message in history: " + GameController.messageChatAll.Count);
				StartCoroutine (fetchHistory ());
	}
		
		private IEnumerator fetchHistory()
		{
				// The two yields push the history replay past the frame in which the window was
				// activated.
				yield return null;
				yield return null;
				foreach (string message in GameController.messageChatAll) {
						OnShowText (message);
				}
		}

	//Hide the window chat when click Button Close
	public void OnHideWindowChat ()
	{
		if(btnClose != null)
		{
			if (sprChatWindow.gameObject.activeSelf)
				sprChatWindow.gameObject.SetActive (false);
		}
	}
		
	//click button Send 
	public void OnSubmitText ()
	{
		if (areaTextList != null) {
			string strInput = NGUIText.StripSymbols (mInput.value);
			// For example, a message that is 130 characters after symbol stripping is refused with
			// a toast, and the input keeps its text.
			if (!string.IsNullOrEmpty (strInput) && strInput.Length >= 120)
			{
				GameController.showToast(Localization.Get("text_limit_40") );
				return;
			}
			else if(!string.IsNullOrEmpty (strInput)){
			MessageSender.MChat (Utils.CheckBadWord (strInput));
			mInput.value = string.Empty;
			// Re-selects the input so the player can type the next message straight away.
			mInput.isSelected = true;
			}
		}
	}
		
	public void OnShowText (string message)
	{
		ChatContent chatCnt = LitJson.JsonMapper.ToObject<ChatContent> (message);
		// CHAT_FORMAT wraps the user name in NGUI color tags, so user A sending hi becomes
		// [FF7400]A[-]: hi.
		string chatContent = string.Format (CHAT_FORMAT, chatCnt.UserName, chatCnt.Content);
		areaTextList.Add (chatContent);
	}
}
