/*
 * Client for a gift event service that sends requests through JsonServiceClient with message tag
 * 421. Each request carries a "codeRun" field that names the operation. The singleton from
 * GetInstance sends giftCount, openGift, getGuide and getHistory, and GotResponse dispatches each
 * reply by its codeRun to the static popupEvent, which must be set before those replies arrive.
 * The server can also push "onGotGift", which shows a message, raises the new-gift flag and shows
 * the event mark. GiftEventHistoryData holds one parsed history record.
 */
using Assets.Kp.Base;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.ObneLio.Games;
using SimpleJSON;
using System;
using System.Collections.Generic;

public class GiftEventClient : JsonServiceClient
{
    private static GiftEventClient instance;
    public static PopupEvent popupEvent;
    bool newGift = false;

    public static GiftEventClient GetInstance()
    {
        if (instance == null)
        {
            instance = new GiftEventClient();
        }
        return instance;
    }

    /// <summary>
    /// Reading the property returns the flag and clears it, so only the first read after a gift
    /// sees true.
    /// </summary>
    public bool HasNewGift { get { var t = newGift; newGift = false; return t; } set { newGift = value; } }

    public void GetGiftCount()
    {
        RequestBase request = new RequestBase();
        request.Data["codeRun"] = "giftCount";
        SendResquest(request);
    }

    public void OpenGift()
    {
        // Below 10000 Gold no request is sent. The message appears after a 0.5 s delay, and
        // onLoadComplete is still called as it would be for a response.
        if(Mine.Gold < 10000)
        {
            GameController.RunCoroutine(ShowMessage(Localization.Get("giftOpenRequirement")));
            GameController.onLoadComplete();
            return;
        }
        RequestBase request = new RequestBase();
        request.Data["codeRun"] = "openGift";
        SendResquest(request);
    }

    public void GetGuide()
    {
        RequestBase request = new RequestBase();
        request.Data["codeRun"] = "getGuide";
        SendResquest(request);
    }

    public void GetHistory()
    {
        RequestBase request = new RequestBase();
        request.Data["codeRun"] = "getHistory";
        SendResquest(request);
    }

    protected override int getMessageTag()
    {
        return 421;
    }

    public override void GotResponse(OperationResponse opResponse)
    {
        // OnGotResponse subscribers see every response before the codeRun handling below.
        ResponseBase response = GetResponse(opResponse);
        if (OnGotResponse != null)
        {
            OnGotResponse(response);
        }
        JSONNode codeRun = response.Data["codeRun"];
        // Called for every response, whatever codeRun it carries.
        GameController.onLoadComplete();
        switch (codeRun)
        {
            case "giftCount":
                // int.Parse throws if count is missing or not numeric.
                int count = int.Parse(response.Data["count"]);
                popupEvent.GiftCount = count;
                break;
            case "openGift":
                bool ok = response.Data["ok"].AsBool;
                if (ok)
                {
                    // The payload arrives as a JSON string and is parsed again before conversion;
                    // a failed open passes null to OpenGiftDone.
                    string data = response.Data["data"];
                    GiftEventHistoryData history = ToHistoryData(JSON.Parse(data));
                    popupEvent.OpenGiftDone(history);
                }
                else
                {
                    popupEvent.OpenGiftDone(null);
                }
                break;
            case "onGotGift":
                GameController.RunCoroutine(ShowMessage(Localization.Get("gotGift")));
                HasNewGift = true;
                GameController.Instance.MarkEvent.SetActive(true);
                break;
            case "getGuide":
                string content = response.Data["content"];
                string title = response.Data["title"];
                popupEvent.GetGuideDone(title,content);
                break;
            case "getHistory":
                JSONArray jsonArray = response.Data["data"].AsArray;
                GiftEventHistoryData[] arrHistory = new GiftEventHistoryData[jsonArray.Count];
                for (int i = 0, l = jsonArray.Count; i < l; i++)
                {
                    // Each array element is itself a JSON string and is parsed on its own.
                    arrHistory[i] = ToHistoryData(JSON.Parse(jsonArray[i]));
                }
                popupEvent.GetHistoryDone(arrHistory);
                break;
            // Unknown codeRun values are ignored after the listener and onLoadComplete have run.
            default:
                break;
        }
    }

    System.Collections.IEnumerator ShowMessage(string msg)
    {
        yield return new UnityEngine.WaitForSeconds(0.5f);
        GameController.showMessage(msg, null);
    }
    /// <summary>
    /// Converts one record. MoneyType must exactly match a TypeMoney name and Value must be a
    /// numeric string, or the parse exception propagates. For example,
    /// {"MoneyType":"Gold","Value":"5000"} gives TypeMoney.Gold and 5000.
    /// </summary>
    public GiftEventHistoryData ToHistoryData(SimpleJSON.JSONNode data)
    {
        GiftEventHistoryData history = new GiftEventHistoryData()
        {
            UserID = data["UserID"].AsInt,
            DateTime = (string)data["DateTime"],
            MoneyType = (TypeMoney)Enum.Parse(typeof(TypeMoney), (string)data["MoneyType"]),
            Value = long.Parse((string)data["Value"]),
            GiftCount = data["GiftCount"].AsInt
        };

        return history;
    }
}
/// <summary>
/// One gift-opening record: the user, the time as text, the money type, the amount and the gift
/// count.
/// </summary>
public class GiftEventHistoryData
{
    public int UserID;
    public string DateTime;
    public TypeMoney MoneyType;
    public long Value;
    public int GiftCount;
}
