/*
 * Lays out a horizontal strip of itemResultPhien markers from rows of [id, value1, value2,
 * value3]. It reuses the markers pooled in listResultPhien and instantiates copies of the given
 * item under SubView when there are more rows than markers. Each shown marker gets anchors for its
 * slot, its data, and an "ic-tai" or "ic-xiu" sprite depending on whether the three values sum
 * above 10. Only the last marker keeps its TweenScale enabled. Awake sets the static Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhiensManager : MonoBehaviour
{
    public static PhiensManager Instance;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    public GameObject Item;
    
    public int countItem;

    [SerializeField]
    public List<itemResultPhien> listResultPhien = new List<itemResultPhien>();

    private int totalItemInfo = 20;

    /// <summary>
    /// The gap, the marker width and the start offset below feed the anchor positions computed in
    /// CreateList.
    /// </summary>
    private int InfoSpacingRight = 5;

    private int withItem = 36;

    private int SpacingLeftStart = 5;

    void Start()
    {
    }

    public void CreateList(GameObject SubView, GameObject item, object[][] listObj)
    {
        // Every pooled marker is hidden first, so markers beyond the new row count stay hidden
        // after a shorter list.
        foreach (itemResultPhien phien in listResultPhien)
        {
            phien.gameObject.SetActive(false);
        }

        List<GameObject> ListPhienNew = new List<GameObject>();
        if (listObj.Length > listResultPhien.Count)
        {
            // Creates exactly the shortfall: 25 rows with 20 pooled markers adds 5. The item must
            // carry an itemResultPhien component, because the pool stores that component.
            for (int i = 0; i < (listObj.Length - listResultPhien.Count); i++)
            {
                GameObject Gobj = (GameObject)GameObject.Instantiate(item);
                Gobj.name = "GobjNew" + i.ToString();
                Gobj.GetComponent<Transform>().parent = SubView.GetComponent<Transform>();
                // Reparenting keeps the world scale, so the local scale is reset to 1 to match the
                // parent's scale.
                Gobj.GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
                ListPhienNew.Add(Gobj);
            }

            for (int x = 0; x < ListPhienNew.Count; x++)
            {
                listResultPhien.Add(ListPhienNew[x].GetComponent<itemResultPhien>());
            }
        }


        for (int j = 0; j < listObj.Length; j++)
        {
            if (j >= listResultPhien.Count)
            {
                return;
            }

            listResultPhien[j].gameObject.SetActive(true);
            listResultPhien[j].gameObject.name = "ObjOld" + j.ToString();
            // Marker j spans from 5 + 41*j to 36 units further: j=0 gives 5..41, and j=2 gives
            // 87..123.
            int left = SpacingLeftStart + (withItem + InfoSpacingRight) * j;
            int right = left + withItem;
            listResultPhien[j].gameObject.GetComponent<UISprite>().leftAnchor.absolute = left;
            listResultPhien[j].gameObject.GetComponent<UISprite>().rightAnchor.absolute = right;
            listResultPhien[j].gameObject.GetComponent<UISprite>().bottomAnchor.absolute = 0;
            listResultPhien[j].gameObject.GetComponent<UISprite>().topAnchor.absolute = 0;
            // These casts unbox directly, so element 0 must be a boxed long and elements 1 to 3
            // boxed ints; any other type throws InvalidCastException.
            listResultPhien[j].idPhien = (long)listObj[j][0];
            listResultPhien[j].xucXac1 = (int)listObj[j][1];
            listResultPhien[j].xucXac2 = (int)listObj[j][2];
            listResultPhien[j].xucXac3 = (int)listObj[j][3];
            listResultPhien[j].index = j;
            if (listResultPhien[j].xucXac1 + listResultPhien[j].xucXac2 + listResultPhien[j].xucXac3 > 10)
            {
                listResultPhien[j].gameObject.GetComponent<UISprite>().spriteName = "ic-tai";
            }
            else
            {
                listResultPhien[j].gameObject.GetComponent<UISprite>().spriteName = "ic-xiu";
            }
             // Every marker's tween is stopped and its scale reset to 1, so nothing is left
             // half-scaled. Only the last marker is then re-enabled to animate.
             listResultPhien[j].gameObject.GetComponent<TweenScale>().enabled = false;
              listResultPhien[j].gameObject.transform.localScale = Vector3.one;

              if (j == listObj.Length - 1)
              {
                  listResultPhien[j].gameObject.GetComponent<TweenScale>().enabled = true;
              }
        }
        

    }

}
