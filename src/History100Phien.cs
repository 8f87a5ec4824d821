/*
 * Shows a row of result markers from an integer array: each value above 10 gets the "ic-tai"
 * sprite and is counted into lb_count_tai, and any other value gets "ic-xiu" and is counted into
 * lb_count_xiu. Awake sets the static Instance so other code can reach this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class History100Phien : MonoBehaviour
{
    public List<GameObject> listHistory100Phien = new List<GameObject>();

    public UILabel lb_count_tai, lb_count_xiu;

    public static History100Phien Instance;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    public void showHistory100Phien(int[] list_history_100)
    {
        int count_tai = 0;
        int coutn_xiu = 0;
        // An empty array leaves the markers and both count labels unchanged.
        if (list_history_100.Length > 0)
        {
            for (int i = listHistory100Phien.Count - 1; i >= 0; i--)
            {
                listHistory100Phien[i].SetActive(false);
            }

            // Entry i goes into slot Length-1-i, so the markers run in reverse order. For three
            // values, the last value fills slot 0 and the first fills slot 2.
            for (int i = list_history_100.Length - 1; i >= 0; i--)
            {
                listHistory100Phien[list_history_100.Length - 1 - i].SetActive(true);
                if (list_history_100[i] > 10)
                {
                    count_tai += 1;
                    listHistory100Phien[list_history_100.Length - 1 - i].gameObject.GetComponent<UISprite>().spriteName = "ic-tai";
                }
                else
                {
                    listHistory100Phien[list_history_100.Length - 1 - i].gameObject.GetComponent<UISprite>().spriteName = "ic-xiu";
                    coutn_xiu += 1;
                }
            }

            lb_count_tai.text = count_tai.ToString();
            lb_count_xiu.text = coutn_xiu.ToString();
        }
    }
}
