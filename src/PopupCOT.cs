/*
 * Runs a popup with three forms: phone-card exchange, Zen transfer to another player, and a
 * money-withdrawal form that only shows a coming-soon notice. Exchange rates live in the static
 * ListExchangeData, which LoadExchangeData must fill before the popup is enabled, because OnEnable
 * reads it to fill the price labels and the amount dropdown. Each confirm handler checks its
 * inputs, asks for confirmation through GameController's PopupConfirm, then builds a request item
 * and hands it to MessageSender. Every cancel button runs OnCancel, which puts the placeholder
 * texts back and hides the popup. SendRequest is a coroutine that checks an OTP over HTTP and runs
 * a callback on success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using LitJson;

public class PopupCOT : MonoBehaviour
{

    public UIPopupList pNameCard;

    public UIPopupList pValue;

    public UIPopupList pNumberCard;

    public UIInput iOTP;

    public UIButton btnConfirm;

    public UIButton btnCancel;

  
    public List<UILabel> ListZen;

    public List<UILabel> ListExchange;

    /// <summary>
    /// Static, so it is shared by every instance and survives the popup being hidden. OnEnable
    /// indexes it with the same i as ListZen and ListExchange, so it needs at least as many entries
    /// as the longer of those lists.
    /// </summary>
    public static List<ExchangeItem> ListExchangeData;

 

    public UIInput iNickName;

    public UIInput iZenTranfer;

    public UIInput iReason;

    public UIInput iOtpTranfer;

    public UILabel lblService;

    public UIButton btnConfirmTranfer;

    public UIButton btnCancelTranfer;


    public UIInput iEarnZen;

    public UIInput iRef;

    public UIInput iName;

    public UIInput iNumberPank;

    public UIInput iOtpEarnMoney;

    public UIButton btnConfirmEarnMoney;

    public UIButton btnCancelEarnMoney;


    public UIPopupList pank;


    /// <summary>
    /// EventDelegate.Set replaces any handler already on each onClick, so every button ends up with
    /// exactly one handler. All three cancel buttons share OnCancel.
    /// </summary>
    void Start()
    {
        EventDelegate.Set(this.btnConfirm.onClick, OnConfirm);

        EventDelegate.Set(this.btnCancel.onClick, OnCancel);

        EventDelegate.Set(this.btnConfirmTranfer.onClick, OnConfirmTranfer);

        EventDelegate.Set(this.btnCancelTranfer.onClick, OnCancel);

        EventDelegate.Set(this.btnConfirmEarnMoney.onClick, OnConfirmEarnMoney);
        
        EventDelegate.Set(this.btnCancelEarnMoney.onClick, OnCancel);
    }



    public void OnCancel()
    {
        // Fields get their placeholder strings back rather than being emptied, so the hints show
        // again when the popup reopens.
        this.iOTP.value=TXT_OTP;
        this.pNameCard.value=TXT_TYPE_CARD;
        this.pNumberCard.value=TXT_NUMBER;

        this.iNickName.value=TXT_NICK_NAME;
        this.iZenTranfer.value=TXT_ZEN_TRANFER;
        this.iReason.value=TXT_REASON;
        // CalculateServiceEarnMoney writes the fee into lblService, so it is set back to "0" here.
        this.lblService.text = "0";


        this.iEarnZen.value=this.TXT_EARN_MONEY;
        this.pank.value=TXT_PANK;
        this.iRef.value=TXT_REF;
        this.iName.value=TXT_NAME;
        this.iNumberPank.value=TXT_NUMBER_PANK;
        this.gameObject.SetActive(false);
    }


    private string TXT_TYPE_CARD="Loại thẻ";
    private string TXT_AMOUNT="Mệnh giá";
    private string TXT_NUMBER="Số lượng";
    private string TXT_OTP="Nhập mã OTP";

    void OnEnable()
    {
        // With no exchange data the popup turns itself off inside its own OnEnable, so it never
        // shows empty labels or an empty dropdown.
        if (ListExchangeData == null || ListExchangeData.Count == 0)
        {

            GameController.showToast("Đã có lỗi xảy ra, không thể thực hiện tác vụ này");
            this.gameObject.SetActive(false);

            return;
        }
    
            // For example, four ListZen labels read entries 0 to 3 of ListExchangeData.
            for (int i = 0; i < ListZen.Count; i++)
            {
                ListZen[i].text = AppUtils.FormatMoney(ListExchangeData[i].zen, true, string.Empty, string.Empty) + " Zen";
            }

            // The dropdown is cleared before refilling so that reopening the popup does not add
            // the amounts twice. Its entries are formatted amounts, which ConvertValue later turns
            // back into integers.
            pValue.Clear();
            for (int i = 0; i < ListExchange.Count; i++)
            {
                ListExchange[i].text = AppUtils.FormatMoney(ListExchangeData[i].amount, true, string.Empty, string.Empty);
                pValue.AddItem(AppUtils.FormatMoney(ListExchangeData[i].amount, true, string.Empty, string.Empty));
            }
   
    }


    private string TXT_NICK_NAME="ID nhận";
    private string TXT_ZEN_TRANFER="Số Zen chuyển";
    private string TXT_REASON="Lý do chuyển";


    public void OnComingSoonClick()
    {
        GameController.showConfirm2(false, Localization.Get("comming_soon"));
    }

    /// <summary>
    /// Stops an auto-running slot machine or mini poker round, resets it to its idle state and
    /// hides it. Each game is handled only if its instances exist and it is in auto mode.
    /// </summary>
    public void CheckMiniGameAuto()
    {
        // Kiểm tra xem có chơi game (Slot Machine auto) không 
        if (SlotMachine.Instance != null && SlotMachine.Instance.isAuto)
        {
            // Dừng quá trình chơi auto quay 
            SlotMachine.Instance.ClearChoice();
            SlotMachine.Instance.ClearHighlight();
            SlotMachine.Instance.restartStatus();
            SlotMachine.Instance.reset();
            SlotMachine.Instance.btSpin.GetComponent<UILabel>().text = Localization.Get("spin");

            SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(true);
           
            SlotMachine.Instance.gameObject.transform.localPosition = Vector3.zero;
            SlotMachine.Instance.gameObject.SetActive(false);
        }

        // Kiểm tra xem có chơi game (Mini Poker auto) không
        if (MiniPokerController.Instance != null && MiniPokerManager.Instance != null && MiniPokerController.Instance.getStatus() == MiniPokerController.statusRoll.isRollAndAuto)
        {
			MiniPokerController.Instance.gameObject.transform.localPosition = Vector3.zero;
            MiniPokerManager.Instance.resetMiniPoker();

            MiniPokerManager.Instance.startQuay = false;
          

            MiniPokerController.Instance.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Only the first non-empty load is kept; later calls return early while the list still has
    /// entries. The array is copied into a new list.
    /// </summary>
    public void LoadExchangeData(ExchangeItem[] arr_item)
    {
        if (ListExchangeData != null && ListExchangeData.Count > 0)
            return;
        ListExchangeData = new List<ExchangeItem>(arr_item);
    }


    public void OnConfirm()
    {
        // Parsing happens inside the confirm callback, so the dialog text shows the raw dropdown
        // values even if they are still placeholders.
        GameController.Instance.PopupConfirm.show(false, string.Format("Bạn có chắc chắn muốn đổi {0} {1}, mệnh giá {2}?", pNumberCard.value, pNameCard.value, pValue.value), delegate()
        {
            try
            {
                // If the card count is still the placeholder "Số lượng", int.Parse throws and the
                // catch shows the "choose card type, value and amount" toast.
                int number_of_card = int.Parse(pNumberCard.value);
                // An unknown card name gives 0 and throws nothing, so a missing card type alone
                // does not trigger the toast.
                int type = ConvertName(pNameCard.value);
                int value = ConvertValue(pValue.value);
                    
                COTItem item = new COTItem
                {
                    CardCode = type,
                    CardValue = value,
                    NumberOfCard = number_of_card,
                    OTPCode = iOTP.value

                };
                MessageSender.MCOT(item);
                // The OTP is cleared only after a send; if parsing fails, the typed OTP stays in
                // the field.
                iOTP.value = string.Empty;
            }
            catch (System.Exception ex)
            {
                GameController.showToast("Vui lòng chọn loại thẻ, mệnh giá và số lượng");
            }

        }, null);
       
    }


    /// <summary>
    /// Needs an exact string match; any other name, including the placeholder, falls through and
    /// returns 0.
    /// </summary>
    public int ConvertName(string name)
    {
        int type = 0;
        switch (name)
        {
            case "Thẻ Viettel":

                type = (int)TelcoCode.VIETTEL;
                break;

            case "Thẻ Vinaphone":

                type = (int)TelcoCode.VINAPHONE;
                break;
            case "Thẻ Mobiphone":

                type = (int)TelcoCode.MOBIFONE;
                break;

        }

        return type;
    }
    
    public int ConvertValue(string value)
    {
        // Removes commas and dots, so "50.000" or "50,000" becomes 50000. Any other non-digit
        // makes int.Parse throw, which OnConfirm catches.
        return int.Parse(Regex.Replace(value,@"[\,\.]",string.Empty));
    }


    private long Minimum = 50000;


    /// <summary>
    /// Checks recipient, then amount, then reason, and stops at the first failure with a toast
    /// before any dialog opens.
    /// </summary>
    public void OnConfirmTranfer(){

        if (String.IsNullOrEmpty(iNickName.value))
        {
            GameController.showToast("Tên người nhận không được để trống");
            return;
        }
        try
        {
            // TryParse rejects non-numeric text without throwing. With Minimum at 50000, 49999 is
            // refused and 50000 passes. The toast states the figure itself rather than reading
            // Minimum.
            if (string.IsNullOrEmpty(iZenTranfer.value) || !long.TryParse(iZenTranfer.value, out long zen) || zen < Minimum)
            {
                GameController.showToast("Tiền chuyển Zen ít nhất là 50.000");
                return;
            }
        }catch(System.Exception ex){
        }

        if (string.IsNullOrEmpty(iReason.value))
        {
            GameController.showToast("Xin vui lòng thêm lý do chuyển tiền");
            return;
        }
      

        // In the format string the Id is {0} and the amount is {1}, although the message shows the
        // amount first.
        GameController.Instance.PopupConfirm.show(false, string.Format("Bạn có chắc chắn muốn chuyển {1} Zen cho người chơi có Id là {0}?", this.iNickName.value, this.iZenTranfer.value), delegate()
        {
            try
            {
                TransferZenItem item = new TransferZenItem
                {
                    Id = this.iNickName.value,
                    Zen = long.Parse(this.iZenTranfer.value),
                    Reason = this.iReason.value,
                    OTPCode = iOtpTranfer.value

                };
                MessageSender.MTranferZen(item);
                iOtpTranfer.value = string.Empty;
            }
            catch (System.Exception ex)
            {
            }

        }, null);

       
    }


    public void CalculateServiceCharge()
    {
       
    }



    private float Service = 2;



    public void OnConfirmEarnMoney()
    {
        GameController.showConfirm2(false, Localization.Get("comming_soon"));
    }


    private string TXT_EARN_MONEY="Tiền rút";
    private string TXT_PANK="Ngân hàng";
    private string TXT_NUMBER_PANK="Số tài khoản";
    private string TXT_NAME="Tên tài khoản";
    private string TXT_REF="Chi nhánh";

  

    /// <summary>
    /// Reads iZenTranfer, strips commas, shows the formatted number and sets a 2% fee with integer
    /// math. For example, 100000 gives 2000, and 149 gives 298/100 = 2. Text that does not parse
    /// throws into the empty catch, so lblService keeps its last value. Dots are not stripped, so
    /// "50.000" fails to parse.
    /// </summary>
    public void CalculateServiceEarnMoney()
    {
        try
        {
            string val = iZenTranfer.value;
            val = val.Replace(",",string.Empty);
            long number = long.Parse(val);
            iZenTranfer.label.text=AppUtils.FormatMoney(number, true, string.Empty, string.Empty);

            if (number > 0)
            {
                long service_charge = number*2/100;
                this.lblService.text = AppUtils.FormatMoney(service_charge, true, string.Empty, string.Empty);
            }
        }catch(System.Exception ex){
        }
    }
    IEnumerator SendRequest(string user_name, string otp, Action callback)
    {
        // The data field is "client_key||otp|secret", Triple-DES encrypted in ECB mode with the
        // client secret as key. The second field is an empty string.
        string data = Utils.EncryptTripleDes(Const.client_scecret, string.Format("{0}|{1}|{2}|{3}", new object[]
		{
			Const.client_key,
			string.Empty,
			otp,
			Const.client_scecret
		}), true, System.Security.Cryptography.CipherMode.ECB);
        // The local time as a 14-digit yyyyMMddHHmmss string. It goes into the signature and also
        // into the form, so the server can rebuild the signature.
        string request_time = DateTime.Now.ToString("yyyyMMddHHmmss");
        string sign = string.Format("{0}|{1}|{2}|{3}", new object[]
		{
			Const.client_key,
			data,
			request_time,
			Const.client_scecret
		});
		WWWForm form = new WWWForm();
        form.AddField("client_key", Const.client_key);
        form.AddField("data", WWW.EscapeURL(data));
        form.AddField("request_time", request_time);
        // The signature is the MD5 of "client_key|data|request_time|secret", where data is the
        // encrypted string before URL escaping.
        form.AddField("sign", Utils.MD5Hash(sign));

        // Any "VG|" inside the user name is removed before it is sent as account_id.
        form.AddField("account_id", user_name.Replace("VG|", string.Empty));

		Dictionary<string, string> headers = form.headers;
		// Content-Type is added only if the form headers don't already have it.
		if (!headers.Keys.Contains("Content-Type"))
		{
			headers.Add("Content-Type", "application/x-www-form-urlencoded");
		}
        WWW www = new WWW(Const.CheckOtpUrl, form.data, headers);
        yield return www;
        if (www.error == null)
        {
            CheckOTPResponseData response_data = JsonMapper.ToObject<CheckOTPResponseData>(www.text);
            if (response_data.code == 0)
            {
                if(callback!=null)
                    callback();
                 
            }
            else
            {
                GameController.showToast(response_data.code + " " +  response_data.message);
            }
        }
        else
        {
            GameController.showToast(www.error);
        }
    }
  

}
