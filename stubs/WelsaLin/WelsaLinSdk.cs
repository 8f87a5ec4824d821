// Stand-in for the WelsaLin sign-in and payment SDK (not available here): the SDK is off,
// and a top-up is never paid.
using System;
using UnityEngine;

public class WelsaLinSdk : MonoBehaviour
{
    public static WelsaLinSdk Instance;

    public bool EnableSDK;
    public bool GooglePlayVersion;
    public Action topupSuccessCallback;
    public Action<string> topupErrorCallback;

    void Awake()
    {
        Instance = this;
    }

    public void Topup()
    {
        if (topupErrorCallback != null)
            topupErrorCallback("Chưa thanh toán: SDK không khả dụng.");
    }

    public void ShowInfo()
    {
        Debug.Log("WelsaLinSdk.ShowInfo: SDK không khả dụng.");
    }
}
