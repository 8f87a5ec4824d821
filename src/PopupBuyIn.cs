/*
 * Lets the player pick a buy-in between a minimum and a maximum with a slider and sends it to the
 * server. ShowPopupBuyIn formats both limits, starts the slider at the minimum, and rebinds OK and
 * Cancel so that OK captures this call's board, game and room. onAcceptBuyIn packs the slider
 * value, board id, game code, room type and auto-buy toggle into message 137, then closes the
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupBuyIn : MonoBehaviour
{
		public UILabel BuyMin;
		public UILabel BuyMax;
		public UIButton btOk;
		public UIButton btCance;
		public CSlider Slider;
		public UIToggle AutoBuyChip;
		
		void Start ()
		{
		}
		
		void Update ()
		{
		
		}
		
		public void ShowPopupBuyIn (long min, long max, long boardId, GameCode gameCode, RoomType roomType)
		{
				BuyMin.text = AppUtils.FormatMoney (min, true, string.Empty, string.Empty);
				BuyMax.text = AppUtils.FormatMoney (max, true, string.Empty, string.Empty);
				Slider.show (min, max, min, null);
				// Set replaces earlier listeners, so a later call cannot send the board id
				// captured by an earlier popup.
				EventDelegate.Set (btOk.onClick, delegate() {
						onAcceptBuyIn (Slider.Value, boardId, gameCode, roomType);
				});
				EventDelegate.Set (btCance.onClick, delegate() {
						onCancel ();
				});
		}
		
		public void onAcceptBuyIn (long vaule, long boardId, GameCode gameCode, RoomType roomType)
		{
				var data = new Dictionary<byte, object> ();
				data [(byte)1] = vaule;
				data [(byte)2] = boardId; 
				data [(byte)3] = gameCode; 
				data [(byte)4] = roomType;
				data [(byte)5] = AutoBuyChip.value;
				NetworkController.sendMessage (137, data);
				this.gameObject.SetActive (false);
		}
		
		public void onCancel ()
		{
				this.gameObject.SetActive (false);
		}
}
