// Stand-in for NGUI's layout helpers (NGUI is not available here): UIGrid orders and places its children in a row,
// UIScrollView, UICenterOnChild and UIWrapContent keep their state; nothing scrolls on screen.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    const float CellWidth = 200, CellHeight = 200;

    public Comparison<Transform> onCustomSort;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
            list.Add(child);
        if (onCustomSort != null)
            list.Sort(onCustomSort);
        return list;
    }

    public bool RemoveChild(Transform t)
    {
        List<Transform> list = GetChildList();
        if (!list.Remove(t))
            return false;
        Place(list);
        return true;
    }

    public void Reposition() { Place(GetChildList()); }

    static void Place(List<Transform> list)
    {
        for (int i = 0; i < list.Count; i++)
            list[i].localPosition = new Vector3(i * CellWidth, 0, list[i].localPosition.z);
    }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    public void ResetPosition() { }
}

public class UICenterOnChild : MonoBehaviour
{
    [NonSerialized] GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    public void CenterOn(Transform target)
    {
        mCenteredObject = target != null ? target.gameObject : null;
    }

    // Keeps the centred child while it is still an active child, else takes the first active child.
    public void Recenter()
    {
        if (mCenteredObject != null && mCenteredObject.activeInHierarchy && mCenteredObject.transform.parent == transform)
            return;
        mCenteredObject = null;
        foreach (Transform child in transform)
            if (child.gameObject.activeInHierarchy)
            {
                mCenteredObject = child.gameObject;
                return;
            }
    }
}

public class UIWrapContent : MonoBehaviour
{
    public void SortBasedOnScrollMovement() { }
}
