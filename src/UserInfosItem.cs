/*
 * Shows one user-info value as a label and swaps to an editable input when its edit button is
 * clicked.
 */
using UnityEngine;

public class UserInfosItem : MonoBehaviour
{
	public UIInput inputContent;
	public UILabel lblContent;
	public GameObject btnEdit;

	public void show (string content, bool can_edit = true)
	{
		lblContent.gameObject.SetActive (true);
		inputContent.gameObject.SetActive (false);
		btnEdit.SetActive (can_edit);
		// Null or empty content shows a dotted placeholder, while the input still receives the raw
		// content.
		this.lblContent.text = (content == string.Empty || content == null) ? "......................................" : content;
		this.inputContent.value = content;
	}

	public void onEditClick ()
	{
		btnEdit.SetActive (false);
		lblContent.gameObject.SetActive (false);
		inputContent.gameObject.SetActive (true);
	}
}
