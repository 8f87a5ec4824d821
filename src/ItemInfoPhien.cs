/*
 * Holds one round's record: id, three xucXac values, the text totals for each side, the date and
 * the listTai/listXiu rows. The set method copies all of these from another ItemInfoPhien and
 * picks this object's sprite: "bt6" when the three values sum above 10, otherwise "bt5".
 */
using System;
using UnityEngine;

public class ItemInfoPhien : MonoBehaviour {

    /// <summary>
    /// Stays -1 until set copies in an id.
    /// </summary>
    public long idPhien = -1;
    public int xucXac1 { get; set; }
    public int xucXac2 { get; set; }
    public int xucXac3 { get; set; }
    public String tonghoantai { get; set; }
    public String tongdattai { get; set; }
    public String tonghoanxiu { get; set; }
    public String tongdatxiu { get; set; }
    public String date { get; set; }

    public object[][] listTai;
    public object[][] listXiu;

	// Use this for initialization
	void Start () {
	
	}

    public void set(ItemInfoPhien item)
    {
        this.idPhien = item.idPhien;
        this.xucXac1 = item.xucXac1;
        this.xucXac2 = item.xucXac2;
        this.xucXac3 = item.xucXac3;
        this.tonghoantai = item.tonghoantai;
        this.tongdattai = item.tongdattai;
        this.tonghoanxiu = item.tonghoanxiu;
        this.tongdatxiu = item.tongdatxiu;
        this.date = item.date;

        // Only the array references are copied, so both instances share the same row arrays.
        this.listTai = item.listTai;
        this.listXiu = item.listXiu;

        if (xucXac1 + xucXac2 + xucXac3 > 10)
        {
            this.gameObject.GetComponent<UISprite>().spriteName = "bt6";
        }
        else
        {
            this.gameObject.GetComponent<UISprite>().spriteName = "bt5";
        }
    }

    void OnClick()
    {
    }
}
