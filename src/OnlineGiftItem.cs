/*
 * Holds references to the UI parts of one online gift entry.
 */
using UnityEngine;

public class OnlineGiftItem : MonoBehaviour {

    public UILabel lblTitle;
    public UISprite ImageGold;
    public GameObject checkImage;
    public UIButton btnRequestBonus;
    public GameObject allowReceive;
	
}
