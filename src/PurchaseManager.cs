/*
 * Android purchase bridge built like ADManager: Awake sets the singleton and creates the native
 * object from the class named by Class_Name, passing this GameObject's name. Purchase and
 * RestorePurchase each store the callbacks and call the native method. The string answer arrives
 * in handleResult and is handed to the chosen callback.
 */
using System;
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
    private AndroidJavaClass _jc;
    private AndroidJavaObject _jo;

    private static PurchaseManager _instance;

    /// <summary>
    /// Purchase and restore share this pair, so starting one while another is pending replaces the
    /// earlier callbacks, and the earlier answer reaches the newer pair.
    /// </summary>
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

    void Awake()
    {
        _instance = this;
        InitSDK();
    }

    public void InitSDK()
    {
        _jc = new AndroidJavaClass(Class_Name);
        _jo = _jc.CallStatic<AndroidJavaObject>("init", gameObject.name);
    }

    public void Purchase(string skuId, System.Action<string> successCallback, System.Action<string> failCallback)
    {
        onPurchaseSuccess = successCallback;
        onPurchaseFail = failCallback;
        _jo.Call("purchase", skuId);
    }

    public void RestorePurchase(System.Action<string> successCallback, System.Action<string> failCallback)
    {
        onPurchaseSuccess = successCallback;
        onPurchaseFail = failCallback;
        _jo.Call("restore");
    }

    private void handleResult(string result)
    {
        // The bridge's answer: a result starting "success" goes to the success callback, any
        // other to the fail callback.
        Debug.Log("OnPurchaseHandleResult result: " + result);
        // A null result throws here before either callback runs.
        System.Action<string> callback = result.StartsWith("success") ? onPurchaseSuccess : onPurchaseFail;
        if (callback != null)
        {
            callback(result);
        }
    }
}
