/*
 * Marks one button in a group as chosen, either by enlarging it or by moving a highlight onto it.
 * LockButton holds the chosen index, starting at -1, and a repeat click on that index is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
public class RadioButtonItem : MonoBehaviour
{
    public List<GameObject> GameObjects;
    public float FixScale = 0;
    Vector3 CurrentScale;
    public GameObject Light;
    int LockButton = -1;

    void Awake()
    {
        // Other buttons are reset to the first button's scale recorded here, so all buttons must
        // share that starting scale.
        CurrentScale = GameObjects[0].transform.localScale;
    }

    public void onShowClick(int index)
    {
        if (index != LockButton)
        {
            for (int i = 0; i < GameObjects.Count; i++)
            {
                if (i != index)
                {
                    GameObjects[i].transform.localScale = CurrentScale;
                }
                else
                {
                    var fix = new Vector3(FixScale, FixScale, 0);
                    // Adds FixScale to x and y, so a scale of 1 with FixScale 0.1 becomes 1.1. The
                    // index is then locked, so the same button is not enlarged twice in a row.
                    GameObjects[i].transform.localScale += fix;
                    LockButton = i;
                }
            }
        }

    }

    public void onShowHighlightClick(int index)
    {
        if (index != LockButton)
        {
            for (int i = 0; i < GameObjects.Count; i++)
            {
                if (i == index)
                {
                    // Only the Light moves here; button scales are left unchanged.
                    if (!Light.activeSelf) Light.SetActive(true);
                    var pos = GameObjects[i].transform.position;
                    Light.transform.position = pos;
                    LockButton = i;
                }
            }
        }

    }
}
