/*
 * Each time the popup is enabled, it sizes the background mask to fill the screen at a fixed
 * height of 640 units. It then starts a one-second rotation tween of the first loading graphic
 * toward 360 degrees about Y.
 */
using UnityEngine;

public class PanelPopupLoading : MonoBehaviour
{
	
	private const float DEFAULT_TIME1 = 0.1f;
	private const float DEFAULT_TIME2 = 0.05f;
	private const float DEFAULT_ANGLE = 30.0f;
	private float angle1;
	private float angle2;
	public GameObject bgLoading1;
	public GameObject bgLoading2;
	public GameObject lblLoading;
	private Vector3 scaleLabel;
	public UISprite backgroundMask;

	void OnEnable ()
	{
		int w = 0;
		int h = 640;
		int sw = Screen.width;
		int sh = Screen.height;
		// Width keeps the screen aspect ratio. Multiplying first avoids truncating the ratio:
		// 1920x1080 gives 640*1920/1080 = 1137 with integer division.
		w = h * sw / sh;
		backgroundMask.width = w;
		backgroundMask.height = h;
		TweenRotation.Begin (bgLoading1, 1.0f, Quaternion.Euler (new Vector3 (0, 360, 0)));
	}
}
