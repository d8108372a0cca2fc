using System;
using UnityEngine;

/// <summary>
/// Holds the purchase and restore callbacks, which each take a string result.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    private AndroidJavaClass _jc;
    private AndroidJavaObject _jo;

    private static PurchaseManager _instance;

    System.Action<string> onPurchaseSuccess;
    System.Action<string> onPurchaseFail;

    private readonly string Class_Name = "e";

    public static PurchaseManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public void InitSDK()
    {
    }

    public void Purchase(string skuId, System.Action<string> successCallback, System.Action<string> failCallback)
    {
    }

    public void RestorePurchase(System.Action<string> successCallback, System.Action<string> failCallback)
    {
    }

    private void handleResult(string result)
    {
        // Only logs the raw result string.
        Debug.Log("OnPurchaseHandleResult result: " + result);
    }
}
