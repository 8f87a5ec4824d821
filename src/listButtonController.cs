/*
 * Holds the poker action controls: auto-action toggles, action buttons and a raise slider. Auto
 * toggles are shown or hidden by scaling them to one or zero, while action buttons are
 * deactivated. onChangeValueSlider turns the slider into a raise amount and pushes it to
 * PokerBoardController.Instance.
 */
using UnityEngine;

public class listButtonController : MonoBehaviour {
	public UIToggle auto_none;
	public UIToggle auto_theo;
	public UIToggle auto_theo_moi_cuoc;
	public UIToggle auto_bo_bai;
	public UIToggle auto_xem_bai_bo_bai;

	public UIButton bt_xem_bai;
	public UIButton bt_bo_bai;
	public UIButton bt_theo;
	public UIButton bt_them_cuoc;
	public UIButton bt_tat_tay;

	//label 
	public UILabel tx_theo;
	public UILabel tx_value_them_cuoc;

	//slider them cuoc
	public UISlider slider_them_cuoc;
	public long minSlider;
	public long maxSlider;
	public long valueThemCuoc;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only the scale changes, so the toggles stay active while hidden.
	/// </summary>
	public void showBtAuto(){
		auto_theo.gameObject.transform.localScale = Vector3.one;
		auto_theo_moi_cuoc.gameObject.transform.localScale = Vector3.one;
		auto_bo_bai.gameObject.transform.localScale = Vector3.one;
		auto_xem_bai_bo_bai.gameObject.transform.localScale = Vector3.one;
	}

	public void hideBtAuto(){
		auto_theo.gameObject.transform.localScale = Vector3.zero;
		auto_theo_moi_cuoc.gameObject.transform.localScale = Vector3.zero;
		auto_bo_bai.gameObject.transform.localScale = Vector3.zero;
		auto_xem_bai_bo_bai.gameObject.transform.localScale = Vector3.zero;
	}

	public void hideButtons(){
		bt_bo_bai.gameObject.SetActive(false);
		bt_them_cuoc.gameObject.SetActive(false);
		bt_theo.gameObject.SetActive(false);
		bt_xem_bai.gameObject.SetActive(false);
		bt_tat_tay.gameObject.SetActive(false);
	}

	public void resetBtAuto(){
		auto_none.value = true;
	}

	public void onChangeValueSlider(){
		// Maps the slider's 0..1 value linearly onto minSlider..maxSlider, and the long cast
		// truncates toward zero. With min 100, max 1000 and slider 0.5 this gives 550; slider 0
		// gives minSlider.
		valueThemCuoc = minSlider + (long)(slider_them_cuoc.value* (maxSlider - minSlider));
		PokerBoardController.Instance.valueBetPlus = valueThemCuoc;
		tx_value_them_cuoc.text = AppUtils.FormatMoney(valueThemCuoc, true, string.Empty, string.Empty);
	}
}
