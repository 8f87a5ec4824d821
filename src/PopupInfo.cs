using UnityEngine;

// A message with a title, and a link button when a url is given.
public class PopupInfo : MonoBehaviour
{
	public UILabel lblTitle;
	public UILabel lblContent;
	public GameObject btnLink;

	private string url;

	public void show (string message, string title, string url)
	{
		gameObject.SetActive (true);
		this.url = url;
		lblTitle.text = string.IsNullOrEmpty (title) ? "THÔNG BÁO" : title;
		lblContent.text = message;
		btnLink.SetActive (!string.IsNullOrEmpty (url));
	}

	public void onLinkClick ()
	{
		Application.OpenURL (url);
		onCloseClick ();
	}

	public void onCloseClick ()
	{
		gameObject.SetActive (false);
	}
}
