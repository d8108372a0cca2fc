/*
 * Wraps a native Android ad object through Unity's Java bridge. Awake stores the singleton and
 * builds that object, and every later show, readiness check and event log is forwarded to it by
 * method name. ShowVideo keeps one pair of success and fail callbacks in fields, and handleResult
 * later takes the native side's string answer and runs one of them. A delayed full-screen ad runs
 * through a coroutine that waits in unscaled time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ADManager : MonoBehaviour
{
    private AndroidJavaClass _jc;
    private AndroidJavaObject _jo;

    private static ADManager _instance;

    /// <summary>
    /// Only one pair is held: a second ShowVideo before the first answers replaces these, and they
    /// are never cleared after firing.
    /// </summary>
    System.Action onVideoRewardSuccess;
    System.Action onVideoRewardFail;

    private readonly string Class_Name = "ela";

    public static ADManager Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        // Instance is null until this Awake runs; if several ADManagers exist, the last one to
        // wake wins.
        _instance = this;
        InitSDK();
    }
    public void InitSDK()
    {
        _jc = new AndroidJavaClass(Class_Name);
        // Passes this GameObject's name to the native init call, and keeps the object it returns
        // for every later call.
        _jo = _jc.CallStatic<AndroidJavaObject>("init", gameObject.name);
    }
    private void ShowAd(int position)
    {
        _jo.Call("showAd", position);
    }


    public void ShowVideo(int position, System.Action successCallback, System.Action failCallback)
    {
        onVideoRewardSuccess = successCallback;
        onVideoRewardFail = failCallback;
        _jo.Call("showVideo", position);
    }
    public bool IsVideoReady()
    {
        return _jo.Call<bool>("isVideoReady");
    }


    public void ShowFullScreenAd(int position)
    {
        ShowAd(position);
    }

    public void ShowFullScreenAd(int position, float delaySeconds)
    {
        StartCoroutine(IShowFullScreenAd(position, delaySeconds));
    }

    IEnumerator IShowFullScreenAd(int position, float delaySeconds)
    {
        // Waits on real time, so the delay still passes while Time.timeScale is 0; with a delay of
        // 0 the ad still comes one frame later.
        yield return StartCoroutine(new WaitForUnscaledTime(delaySeconds));
        ShowAd(position);
    }

    /// <summary>
    /// The bridge's answer to a video: a result starting "success" rewards, any other fails.
    /// </summary>
    private void handleResult(string result)
    {
        Debug.Log("OnVideoRewardHandleResult result: " + result);
        // A null result would throw here before any callback runs.
        System.Action callback = result.StartsWith("success") ? onVideoRewardSuccess : onVideoRewardFail;
        if (callback != null)
        {
            callback();
        }
    }

    #region umeng
    public void LogEvent(string name, string param)
    {
        _jo.Call("logEvent", name, param);
    }
    #endregion

    /// <summary>
    /// 类似隐私政策接口，返回0，审核通过，返回2，就不过！
    /// </summary>
    /// <returns></returns>
    public int IsOnLineFunClose()
    {
        // Always 0, without asking the native side.
        return 0;
    }
}
