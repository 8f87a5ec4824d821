/*
 * Runs the gift popup with three parts: a list of online time bonuses, a list of online day
 * bonuses, and a gift code form. OnEnable hooks this popup's handlers into GameController's
 * response delegates and requests the bonuses. OnDisable unhooks them and destroys the rows it
 * created. Each response rebuilds its grid from the shared prefab. A row's Allow flag decides its
 * look and whether it gets a claim handler, which sends the row's log code and greys the row at
 * once. Gift codes are checked only for being non-empty before sending, and validation text shows
 * for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using AdminCMS.Common;
using UnityEngine;

public class PopupGift : MonoBehaviour
{
    public UIButton btnSendGiftCode;
    public UIInput inpGiftCode;
    public UILabel lblValidateGiftCode;
    
    public UIGrid GridTime;
    public UIScrollView ParentListOnlineGiftItem;
    public UIGrid GridDay;
    public UIScrollView ListOnlDay;
    public GameObject PrefabOnlineGiftItem;


    void OnEnable()
    {
        this.lblValidateGiftCode.gameObject.SetActive(false);
        // These delegates point at this popup only while it is enabled. OnDisable sets them back
        // to null.
        GameController.OnResponseOnlineBonus = OnResponseOnlineBonus;
        GameController.OnResponseOnlineDayBonus = OnResponseOnlineDayBonus;
        // Only the online bonus request is sent here. The day list is filled whenever
        // GameController invokes OnResponseOnlineDayBonus.
        MessageSender.MGetOnlineBonus();
        GameController.Instance.PanelGeneral.hideAllowBonus();
    }

    /// <summary>
    /// Each array holds the rows made by the latest response, in the same order as the bonus array.
    /// </summary>
    GameObject[] OnlineGiftItems;
    GameObject[] OnlineDayGiftItems;

    void OnDisable()
    {
        GameController.OnResponseOnlineBonus = null;
        // Rows are destroyed and removed from their grid, and the array is nulled so the next
        // response starts from nothing.
        if (OnlineGiftItems != null && OnlineGiftItems.Length > 0)
        {
            foreach (var i in OnlineGiftItems)
            {
                Destroy(i);
                GridTime.RemoveChild(i.transform);
            }
            OnlineGiftItems = null;
        }

        GameController.OnResponseOnlineDayBonus = null;
        if (OnlineDayGiftItems != null && OnlineDayGiftItems.Length > 0)
        {
            foreach (var i in OnlineDayGiftItems)
            {
                Destroy(i);
                GridDay.RemoveChild(i.transform);
            }
            OnlineDayGiftItems = null;
        }
    }

	// Use this for initialization
	void Start ()
	{
	    // The send button is wired once, in Start, not on every enable.
	    EventDelegate.Set(this.btnSendGiftCode.onClick, delegate() { this.onSendGiftCode(); });
	}

    void OnResponseOnlineBonus(OnlineBonus[] bonus)
	{
        // The rows from the previous response are removed first. The null check skips entries that
        // Unity already reports as destroyed.
        if (OnlineGiftItems != null && OnlineGiftItems.Length > 0)
        {
            foreach (var i in OnlineGiftItems)
            {
                if (i == null)
                {
                    continue;
                }
                Destroy(i);
                GridTime.RemoveChild(i.transform);
            }
        }

        // The array is sized to the response. An empty response leaves the grid empty.
        OnlineGiftItems = new GameObject[bonus.Length];
        for (int i = 0; i < bonus.Length; i++)
        {
            var go = NGUITools.AddChild(this.GridTime.gameObject, this.PrefabOnlineGiftItem);
            var gift = go.GetComponent<OnlineGiftItem>();
            // The title is the amount plus the currency word: 500 with TypeMoney.Zen gives "500
            // Zen", and any other type gives "500 Gold".
            gift.lblTitle.text = bonus[i].Gold + (bonus[i].TypeMoney == TypeMoney.Zen ? " Zen" : " Gold");
            gift.checkImage.SetActive(bonus[i].Used);
            // The sprite name uses the 1-based row position, so the third row gets "coins3".
            gift.ImageGold.spriteName = string.Format("{0}{1}", "coins", i + 1);
            // Allow decides whether the button is enabled, the tint, and the label. A row that is
            // not allowed is tinted 0.3 grey and shows its Content text.
            gift.btnRequestBonus.enabled = bonus[i].Allow;
            if (bonus[i].Allow)
            {
                gift.GetComponent<UISprite>().color = Color.white;
                gift.btnRequestBonus.GetComponentInChildren<UISprite>().color = Color.white;
                gift.btnRequestBonus.GetComponentInChildren<UILabel>().text = "Nhận quà";
                gift.allowReceive.SetActive(true);
            }
            else
            {
                gift.GetComponent<UISprite>().color = new Color(0.3f, 0.3f, 0.3f, 1);
                gift.btnRequestBonus.GetComponentInChildren<UISprite>().color = new Color(0.3f, 0.3f, 0.3f, 1);
                gift.btnRequestBonus.GetComponentInChildren<UILabel>().text = bonus[i].Content;
                gift.allowReceive.SetActive(false);
            }
            if (gift.btnRequestBonus.enabled)
            {
                // The log code is copied into a local declared inside the loop body, so each click
                // handler keeps its own row's value rather than reading bonus[i] after the loop
                // has moved on.
                int LogCode = bonus[i].LogCode;
                EventDelegate.Add(gift.btnRequestBonus.onClick, () =>
                {
                    Debug.LogFormat("Item {0} clicked", LogCode);
                    MessageSender.MUseOnlineBonus(LogCode);
                    // The row is greyed and disabled locally as soon as the claim is sent, without
                    // waiting for the server's reply.
                    gift.GetComponent<UISprite>().color = new Color(0.3f, 0.3f, 0.3f, 1);
                    gift.btnRequestBonus.GetComponentInChildren<UISprite>().color = new Color(0.3f, 0.3f, 0.3f, 1);
                    gift.btnRequestBonus.GetComponentInChildren<UILabel>().text = "Đã nhận";
                    gift.checkImage.SetActive(true);
                    gift.btnRequestBonus.enabled = false;
                    gift.allowReceive.SetActive(false);
                });
            }
            this.OnlineGiftItems[i] = go;
        }
        this.GridTime.Reposition();
        this.ParentListOnlineGiftItem.ResetPosition();
	}

    /// <summary>
    /// Rebuilds the day grid the same way as the time bonus grid, but claims go through
    /// MUseOnlineDayBonus.
    /// </summary>
    void OnResponseOnlineDayBonus(OnlineBonus[] bonus)
    {
        if (OnlineDayGiftItems != null && OnlineDayGiftItems.Length > 0)
        {
            foreach (var i in OnlineDayGiftItems)
            {
                if (i == null)
                {
                    continue;
                }
                Destroy(i);
                GridDay.RemoveChild(i.transform);
            }
        }

        OnlineDayGiftItems = new GameObject[bonus.Length];
        for (int i = 0; i < bonus.Length; i++)
        {
            var go = NGUITools.AddChild(this.GridDay.gameObject, this.PrefabOnlineGiftItem);
            var gift = go.GetComponent<OnlineGiftItem>();
            gift.lblTitle.text = bonus[i].Gold + (bonus[i].TypeMoney == TypeMoney.Zen ? " Zen" : " Gold");
            gift.checkImage.SetActive(bonus[i].Used);
            gift.ImageGold.spriteName = string.Format("{0}{1}", "coins", i + 1);
            gift.btnRequestBonus.enabled = bonus[i].Allow;
            if (bonus[i].Allow)
            {
                gift.GetComponent<UISprite>().color = Color.white;
                gift.btnRequestBonus.GetComponentInChildren<UISprite>().color = Color.white;
                gift.btnRequestBonus.GetComponentInChildren<UILabel>().text = "Nhận quà";
                gift.allowReceive.SetActive(true);
            }
            else
            {
                gift.GetComponent<UISprite>().color = new Color(0.3f, 0.3f, 0.3f, 1);
                gift.btnRequestBonus.GetComponentInChildren<UISprite>().color = new Color(0.3f, 0.3f, 0.3f, 1);
                gift.btnRequestBonus.GetComponentInChildren<UILabel>().text = bonus[i].Content;
                gift.allowReceive.SetActive(false);
            }
            if (gift.btnRequestBonus.enabled)
            {
                int LogCode = bonus[i].LogCode;
                EventDelegate.Add(gift.btnRequestBonus.onClick, () =>
                {
                    Debug.LogFormat("Item {0} clicked", LogCode);
                    MessageSender.MUseOnlineDayBonus(LogCode);
                    gift.GetComponent<UISprite>().color = new Color(0.3f, 0.3f, 0.3f, 1);
                    gift.btnRequestBonus.GetComponentInChildren<UISprite>().color = new Color(0.3f, 0.3f, 0.3f, 1);
                    gift.btnRequestBonus.GetComponentInChildren<UILabel>().text = "Đã nhận";
                    gift.checkImage.SetActive(true);
                    gift.btnRequestBonus.enabled = false;
                    gift.allowReceive.SetActive(false);
                });
            }
            this.OnlineDayGiftItems[i] = go;
        }
        this.GridDay.Reposition();
        this.ListOnlDay.ResetPosition();
    }

    public void onClose()
    {
        gameObject.SetActive(false);
    }

    public void onSendGiftCode()
    {
        string code = this.inpGiftCode.value;
        if (!string.IsNullOrEmpty(code))
        {
            MessageSender.MSendGiftCode(code);
            // The input is cleared and refocused after each send.
            this.inpGiftCode.value = string.Empty;
            this.inpGiftCode.isSelected = true;
        }
        else
        {
            this.showValidateGiftCode(Localization.Get("gif_code_empty"));
        }
    }

    public void onReceiveGiftInGiftCodeSuccess(long zen, long gold)
    {
        string message = Localization.Get("congrate_to_get");
        // When zen is 0, only gold is named, even when gold is also 0. When gold is 0, only zen is
        // named. Otherwise both are named. For example, zen 0 and gold 1000 append " 1000 Gold".
        if (zen == 0)
        {
            message += string.Format(" {0} Gold", gold);
        }
        else if (gold == 0)
        {
            message += string.Format(" {0} {1}", zen, "Zen");
        }
        else
        {
            message += string.Format(" {0} {1} và {2} Gold", zen, "Zen", gold);
        }
        GameController.showMessage(message, null);
    }

    public void showValidateGiftCode(string message)
    {
        this.lblValidateGiftCode.gameObject.SetActive(true);
        this.lblValidateGiftCode.text = message;
        if (this.lblValidateGiftCode.gameObject.activeSelf)
        {
            // The coroutine is started by name and hides the label two seconds later.
            StartCoroutine("hideValidateGiftCode");
        }
    }

    public IEnumerator hideValidateGiftCode()
    {
        yield return new WaitForSeconds(2);
        this.lblValidateGiftCode.gameObject.SetActive(false);
    }
    public void onFbFriendClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }
}
