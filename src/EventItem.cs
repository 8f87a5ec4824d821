/*
 * Displays one event entry whose description can be opened and closed. show fills the labels,
 * stores the click callback and leaves the description closed. Each call to showDescription flips
 * it, then resizes the row's BoxCollider and moves the bottom line to match.
 */
using UnityEngine;

public class EventItem : MonoBehaviour
{
    public GameObject TopLine;
    public GameObject BottomLine;
    public UILabel lblName;
    public UILabel lblTime;
    public UILabel lblDescription;
    public UISprite iconArrow;
    EndCallback ActionWhenClick;

    bool DescriptionShowed
    {
        get;
        set;
    }

    public void show(CEvent event_data, EndCallback callback, bool first)
    {
        lblName.text = event_data.Name;
        lblTime.text = event_data.Time;
        lblDescription.text = event_data.Description;
        ActionWhenClick = callback;
        TopLine.SetActive(!first);
        // Set to true so the flip inside showDescription leaves the description closed.
        DescriptionShowed = true;
        showDescription();
    }

    /// <summary>
    /// Returns the signed height change for the caller: a 40-px description gives -40 when opened
    /// and 40 when closed. When open, the collider grows from 120 to 120 plus the height and its
    /// centre moves down by half the height. The arrow turns to 90 degrees when open and 270 when
    /// closed.
    /// </summary>
    public int showDescription()
    {
        DescriptionShowed = !DescriptionShowed;
        lblDescription.gameObject.SetActive(DescriptionShowed);
        int height_description = lblDescription.height;
        if (DescriptionShowed)
        {
            BottomLine.transform.localPosition = new Vector3(0, -60 - height_description, 0);
            this.gameObject.GetComponent<BoxCollider>().size = new Vector3(560, 120 + height_description, 0);
            this.gameObject.GetComponent<BoxCollider>().center = new Vector3(0, -height_description / 2, 0);
            iconArrow.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
            return -height_description;
        }
        else
        {
            BottomLine.transform.localPosition = new Vector3(0, -60, 0);
            this.gameObject.GetComponent<BoxCollider>().size = new Vector3(560, 120, 0);
            this.gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
            iconArrow.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 270);

            return height_description;
        }
    }

    void OnClick()
    {
        if (ActionWhenClick != null)
        {
            ActionWhenClick();
        }
    }
}
