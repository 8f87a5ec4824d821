/*
 * Each time the window is enabled, it clears the list and refills it from
 * GameController.messageChatAll. Each JSON string is parsed into a ChatContent and shown as a
 * coloured name, a colon and the text.
 */
using LitJson;
using UnityEngine;

public class WindowChatAll : MonoBehaviour
{
	public UITextList areaTextList;
    private const string CHAT_FORMAT = "[FF7400]{0}[-]: {1}";

    public void OnEnable()
    {
        areaTextList.Clear();
        foreach (var s in GameController.messageChatAll)
        {
            var jsonObject = JsonMapper.ToObject<ChatContent>(s);
            string content = string.Format(CHAT_FORMAT, jsonObject.UserName, jsonObject.Content);
            areaTextList.Add(content);
        }
    }
}
