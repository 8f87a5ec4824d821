/*
 * Shows a chip stack at a given local position with its amount formatted as money, and hides it by
 * clearing the label, zeroing the amount, moving it far off and deactivating it. changeIconListSpr
 * switches every sprite in listSpr to one sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupChipManager : MonoBehaviour
{
    public List<UISprite> listSpr;
    public long value = 0;
    public UILabel lbValue = null;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void show(long _value, Vector3 pos)
    {
        gameObject.SetActive(true);
        value = _value;
        lbValue.text = AppUtils.FormatMoney(value, true, string.Empty, string.Empty);
        gameObject.transform.localPosition = pos;
    }

    public void hide()
    {
        lbValue.text = string.Empty;
        value = 0;
        gameObject.transform.localPosition = new Vector3(10000,-50,0);
        gameObject.SetActive(false);
    }

    public void changeIconListSpr(string str)
    {
        // Null entries in listSpr are skipped, so unassigned slots don't throw.
        foreach(UISprite spr  in listSpr)
        {
            if(spr != null)
            {
                spr.spriteName = str;
            }      
        }
    }
}
