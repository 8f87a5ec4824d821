/*
 * Runs a gift event popup with three tabs: open gifts, guide and history. Open registers this
 * instance as GiftEventClient.popupEvent, so the client's asynchronous replies come back through
 * OpenGiftDone, GetGuideDone and GetHistoryDone. OnDestroy clears that registration. Opening a
 * gift is blocked while the two-second open animation plays or when no gifts remain. History rows
 * come from a pool that reuses existing items by index and instantiates more from the prefab only
 * when needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupEvent : MonoBehaviour
{
    public const int MAX_GIFT = 30;

    public UISprite GiftIcon;
    public UISprite GiftOpen; 
    public UILabel GiftCountLb;
    public UILabel GuideLb;
    public UILabel TitleLb;
    public GameObject GiftGroup;
    public GameObject GuideGroup;
    public GameObject HistoryGroup;
    public UIButton JoinBtn;
    public UIButton GuideBtn;
    public UIButton HistoryBtn;
    public UIGrid HistoryGrid;
    public UIScrollView HistoryScrollview;
    public GameObject HistoryItemPrefab;

    private string guide;
    private string title;

    private bool playing;
    /// <summary>
    /// Pool of history rows. Rows are deactivated and reused, and the code here never destroys
    /// them.
    /// </summary>
    private List<GiftEventHistoryItem> createdObjs = new List<GiftEventHistoryItem>();


    private int giftCount;
    public int GiftCount
    {
        get
        {
            return giftCount;
        }

        set
        {
            // The guide stays null until GetGuideDone arrives, so every count update before then
            // requests it again.
            if (guide == null)
            {
                GiftEventClient.GetInstance().GetGuide();
            }
            giftCount = value;
            // The localized format takes the count as argument 0.
            GiftCountLb.text = string.Format(Localization.Get("remainGift"), GiftCount);
        }
    }

    public void Open()
    {
        GameController.Instance.MarkEvent.SetActive(false);
        gameObject.SetActive(true);
        // The popup registers before sending requests, so the replies reach this instance.
        GiftEventClient.popupEvent = this;
        GiftEventClient.GetInstance().GetGiftCount();
        JoinClick();
    }

    void OnDestroy()
    {
        GiftEventClient.popupEvent = null;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OpenGift()
    {
        // playing blocks a new request while the effect runs, and a count of zero blocks it as
        // well.
        if (!playing && GiftCount > 0)
        {
            GameController.onLoading(true);
            GiftEventClient.GetInstance().OpenGift();
        }
    }

    IEnumerator playOpenEffect()
    {
        // playing stays true for the whole effect: one frame, two seconds showing the open sprite,
        // then one more frame.
        playing = true;
        yield return 0;
        GiftOpen.gameObject.SetActive(true);
        GiftIcon.spriteName = "qua2";
        yield return new WaitForSeconds(2);
        GiftOpen.gameObject.SetActive(false);
        GiftIcon.spriteName = "qua1";
        yield return 0;
        playing = false;
    }

    public void OpenGiftDone(GiftEventHistoryData data)
    {
        GameController.onLoadComplete();
        // A null reply sets the count to 0. The setter also refreshes the label.
        GiftCount = data != null ? data.GiftCount : 0;
        if (data != null)
        {
            // The reward value is formatted as money. The currency word is "Gold" only for
            // TypeMoney.Gold and "Zen" for every other type.
            string message = string.Format(
                Localization.Get("giftCongrate"),
                AppUtils.FormatMoney(data.Value, true, string.Empty, string.Empty),
                data.MoneyType == TypeMoney.Gold ? "Gold" : "Zen"
            );
            GameController.showToast(message);
        }
        GameController.RunCoroutine(playOpenEffect());
    }
    public void GetGuideDone(string title,string guide)
    {
        GameController.onLoadComplete();
        this.title = title;
        this.guide = guide;
        GuideLb.text = guide;
        TitleLb.text = title;
    }

    public void GetHistoryDone(GiftEventHistoryData[] data)
    {
        GameController.onLoadComplete();
        GameController.RunCoroutine(createHistoryList(data));
    }

    IEnumerator createHistoryList(GiftEventHistoryData[] data)
    {
        //reset
        clearHistory();

        yield return 0;

        int index = 0;
        foreach (var gehd in data)
        {
            // With 3 pooled rows and 5 entries, rows 0 to 2 are reused and rows 3 and 4 are
            // instantiated. With 2 entries, row 2 stays hidden.
            GiftEventHistoryItem item = obtainHistoryItem(index);
            item.SetData(index, gehd.DateTime, gehd.MoneyType, gehd.Value);
            index++;
        }

        yield return 0;

        // The grid is repositioned one frame after the rows are activated and filled.
        HistoryGrid.Reposition();
        HistoryScrollview.ResetPosition();

    }

    void clearHistory()
    {
        foreach (var i in createdObjs)
        {
            i.gameObject.SetActive(false);
        }
    }

    private GiftEventHistoryItem obtainHistoryItem(int index)
    {
        if (index < createdObjs.Count)
        {
            var item = createdObjs[index];
            item.gameObject.SetActive(true);
            return item;
        }
        else
        {
            GameObject child = NGUITools.AddChild(HistoryGrid.gameObject, HistoryItemPrefab);
            GiftEventHistoryItem component = child.GetComponent<GiftEventHistoryItem>();

            createdObjs.Add(component);
            return component;
        }
    }

    //events
    public void GiftEventClick()
    {
        JoinClick();
    }

    public void CommingSoonEventClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

    public void JoinClick()
    {
        // Each tab disables its own button and enables the other two, and only its group is shown.
        JoinBtn.isEnabled = false;
        GuideBtn.isEnabled = true;
        HistoryBtn.isEnabled = true;
        GiftCountLb.text = string.Format(Localization.Get("remainGift"), GiftCount);
        GiftGroup.SetActive(true);
        GuideGroup.SetActive(false);
        HistoryGroup.SetActive(false);
    }
    public void GuideClick()
    {
        JoinBtn.isEnabled = true;
        GuideBtn.isEnabled = false;
        HistoryBtn.isEnabled = true;
        // A cached guide is reused. Otherwise GetGuideDone fills the label when the reply arrives.
        if (guide != null)
        {
            GuideLb.text = guide;
        }
        else
        {
            GameController.onLoading(false);
            GiftEventClient.GetInstance().GetGuide();
        }
        GiftGroup.SetActive(false);
        GuideGroup.SetActive(true);
        HistoryGroup.SetActive(false);
    }
    public void HistoryClick()
    {
        JoinBtn.isEnabled = true;
        GuideBtn.isEnabled = true;
        HistoryBtn.isEnabled = false;
        // History is fetched again every time the tab opens.
        GameController.onLoading(true);
        GiftEventClient.GetInstance().GetHistory();
        GiftGroup.SetActive(false);
        GuideGroup.SetActive(false);
        HistoryGroup.SetActive(true);
    }
}
