/*
 * Shows one history card: rank 1, 11, 12 and 13 as letters and other numbers as digits, and a suit
 * sprite for types 0–2, with any other type getting the last sprite.
 */
using UnityEngine;

public class UpDownHistoryItem : MonoBehaviour
{
	public UILabel CardNumber;
	
	public UISprite CardType;


	public void SetCard (int number, int type)
	{
		switch (number) {
		case 11 :
			CardNumber.text = "J";
			break;
		case 12 :
			CardNumber.text = "Q";
			break;
		case 13 :
			CardNumber.text = "K";
			break;
		case 1 :
			CardNumber.text = "A";
			break;
		default :
			CardNumber.text = ""+number;
			break;
		}
		
		switch (type) {
		case 0 :
			CardType.spriteName  = "co";
			break;
		case 1 :
			CardType.spriteName  = "ro";
			break;
		case 2 :
			CardType.spriteName  = "bich";
			break;
		default :
			CardType.spriteName  = "tep";
			break;
		}
	}
}
