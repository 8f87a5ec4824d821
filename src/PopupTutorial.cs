/*
 * Pages through the tutorial items as a carousel. next and previous find the centered object's
 * index in ListItems and center the neighbouring item, wrapping at both ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupTutorial : MonoBehaviour
{
    public List<GameObject> ListItems;
    public UIGrid Grid;
    public UIScrollView ListView;

    public void next()
    {
        UICenterOnChild cenChild = this.Grid.GetComponent<UICenterOnChild>();
        // If no listed item is centered, IndexOf gives -1, so next shows the first item and
        // previous shows the last.
        int pos = this.ListItems.IndexOf(cenChild.centeredObject);

        if (++pos >= this.ListItems.Count)
            pos = 0;
        cenChild.CenterOn(this.ListItems[pos].gameObject.transform);
    }

    public void previous()
    {
        UICenterOnChild cenChild = this.Grid.GetComponent<UICenterOnChild>();
        int pos = this.ListItems.IndexOf(cenChild.centeredObject);

        if (--pos < 0)
            pos = this.ListItems.Count - 1;
        cenChild.CenterOn(this.ListItems[pos].gameObject.transform);
    }

    public void onClose()
    {
        this.gameObject.SetActive(false);
    }
}
