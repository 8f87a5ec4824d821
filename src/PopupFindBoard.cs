/*
 * Reads a board number and password, shows the loading state and sends the join request, closing
 * itself; Cancel only closes.
 */
using UnityEngine;

// Joins a board by its number (and password).
public class PopupFindBoard : MonoBehaviour
{
	public UIInput inputBoardId;
	public UIInput inputPassword;
	public UIButton btnFind;
	public UIButton btnCancel;

	void Awake ()
	{
		EventDelegate.Set (btnFind.onClick, onFindClick);
		EventDelegate.Set (btnCancel.onClick, onCloseClick);
	}

	void OnEnable ()
	{
		// Both fields clear each time the popup opens.
		inputBoardId.value = string.Empty;
		inputPassword.value = string.Empty;
	}

	public void onFindClick ()
	{
		long boardId;
		// Empty or non-numeric input only shows a toast and keeps the popup open.
		if (!long.TryParse (inputBoardId.value.Trim (), out boardId)) {
			GameController.showToast ("Vui lòng nhập số bàn");
			return;
		}
		GameController.onLoading (true);
		MessageSender.MJoinBoard (boardId, inputPassword.value.Trim ());
		gameObject.SetActive (false);
	}

	public void onCloseClick ()
	{
		gameObject.SetActive (false);
	}
}
