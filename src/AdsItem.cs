/*
 * Shows one advertisement's title and content in NGUI labels and wires the detail button to open
 * the ad's link. Callers set the properties before calling show.
 */
using UnityEngine;

public class AdsItem : MonoBehaviour
{
    public UITexture image;
    public UILabel txtContent;
    public UILabel txtTitle;
    public UIButton btnDetail;

    public string Title { get; set; }

    public string Content { get; set; }

    public string Link { get; set; }

    public string LinkImage { get; set; }

    public void show()
    {
        txtTitle.text = this.Title;
        txtContent.text = this.Content;
        EventDelegate.Set(btnDetail.onClick, delegate { this.onClickDetail(); });
    }

    public void onClickDetail()
    {
        // A null or empty Link makes the click do nothing.
        if (!string.IsNullOrEmpty(Link))
        {
            Application.OpenURL(Link);
        }
    }
}
