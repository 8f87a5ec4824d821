/*
 * Shows a carousel of advertisement items built from CAds records and steps through them. For an
 * empty list, show() calls onLoadComplete and shows a toast. Otherwise it counts the entries that
 * have image links, creates one AdsItem per record under the grid, starts a download for each
 * image link, and repositions the grid. Each finished download decrements CountAds, and the
 * LoadingAds indicator hides when the count reaches zero. next and previous wrap around ListAds
 * through UICenterOnChild. Disabling the popup clears the list, destroys the grid children and
 * resets the scroll position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupAds : MonoBehaviour
{
	public List<AdsItem> ListAds;
	public UIGrid Grid;
	public UIScrollView ListView;
	public GameObject LoadingAds;
	public int CountAds;
	public void next ()
	{
		var ucntr = Grid.GetComponent<UICenterOnChild> ();
		// Recenter lets UICenterOnChild choose a centered child when none is set yet, so the
		// IndexOf lookup below has an object to find.
		if(ucntr.centeredObject == null)
		{
			ucntr.Recenter();
		}
		int curIndex = ListAds.IndexOf (ucntr.centeredObject.GetComponent<AdsItem>());
		curIndex++;
		// Wraps past the last item: with 3 ads, index 2 becomes 3 and is reset to 0.
		if (curIndex >= ListAds.Count) {
			curIndex = 0;
		}
		ucntr.CenterOn (ListAds [curIndex].gameObject.transform);
	}

	public void previous ()
	{
		var ucntr = Grid.GetComponent<UICenterOnChild> ();
		if(ucntr.centeredObject == null)
		{
			ucntr.Recenter();
		}
		int curIndex = ListAds.IndexOf (ucntr.centeredObject.GetComponent<AdsItem>());
		curIndex--;
		// Wraps before the first item: with 3 ads, index 0 becomes -1 and moves to 2.
		if (curIndex < 0) {
			curIndex = ListAds.Count-1;
		}
		ucntr.CenterOn (ListAds [curIndex].gameObject.transform);
	}

	public void onClose ()
	{
		this.gameObject.SetActive (false);
	}

	void OnDisable ()
	{
		if (ListAds.Count > 0)
			ListAds.Clear ();
		// Clearing the list and grid children here lets each show start from an empty carousel.
		// The clip offset and panel position are zeroed so the next list starts unscrolled.
		Utils.cleanAllChilds (Grid.gameObject);
		ListView.panel.clipOffset = Vector2.zero;
		ListView.panel.transform.localPosition = Vector3.zero;
	}

	public void show (CAds[] list_ads)
	{
		if (list_ads == null || list_ads.Length == 0) {
			GameController.onLoadComplete();
			GameController.showToast ("Chưa có tin tức!");
			return;
		}
		if (list_ads != null) {
			// Only records with an image link start a download, so the counter matches the
			// coroutines started below. For example, 4 ads with 3 links give CountAds 3, and the
			// indicator is shown.
			CountAds = System.Array.FindAll (list_ads, ad => !string.IsNullOrEmpty (ad.LinkImage)).Length;
			LoadingAds.SetActive (CountAds > 0);
		}
		this.gameObject.SetActive (true);
		if (ListAds == null)
			ListAds = new List<AdsItem> ();
		if (ListAds.Count > 0)
			ListAds.Clear ();
		var version_config = GameController.GetVersionConfig ();
		foreach (CAds ca in list_ads) {
			var item = NGUITools.AddChild (Grid.gameObject, ResourceControllers.prefabAdItem);
			var ad_item = item.GetComponent<AdsItem> ();
			ad_item.btnDetail.gameObject.SetActive(false);
			// The detail button shows only when a version config exists and its DoiThuongIos flag
			// is true; otherwise it stays hidden.
			if(version_config != null){
				if(version_config["DoiThuongIos"].AsBool){
					ad_item.btnDetail.gameObject.SetActive(true);
				}
				else{
					ad_item.btnDetail.gameObject.SetActive(false);
				}
			}
			ad_item.Title = ca.Title;
			ad_item.Content = ca.Detail;
			ad_item.Link = ca.Link;
			ad_item.LinkImage = ca.LinkImage;
			object[] parms = new object[] {
				ca.LinkImage,
				ad_item.image
			};
			if (!string.IsNullOrEmpty (ca.LinkImage)) {
				// Started by name, so the coroutine receives the link and the item's UITexture
				// packed into one object array.
				StartCoroutine ("downloadImage", parms);
			} 
			ad_item.show ();
			ListAds.Add (ad_item);
		}

		Grid.GetComponent<UIWrapContent>().SortBasedOnScrollMovement ();
		Grid.Reposition ();
		ListView.ResetPosition ();
	}
	
	public IEnumerator downloadImage (object[] parms)
	{
		WWW www = new WWW (parms [0].ToString ());
		yield return www;
		// Failed downloads decrement the counter too, so the indicator still hides once every
		// started download has finished. A failure also calls onLoadComplete.
		CountAds--;
		if (string.IsNullOrEmpty (www.error)) {
			var texture = parms [1] as UITexture;
			if(www != null){
				texture.mainTexture = www.texture;
			}
		} else {
			GameController.onLoadComplete ();
		}
		Debug.Log("Download" + CountAds);
		if (CountAds == 0) {
			Debug.Log("Done");
			LoadingAds.SetActive(false);
		}
	}

}
