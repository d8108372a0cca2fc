using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ADManager : MonoBehaviour
{
    private AndroidJavaClass _jc;
    private AndroidJavaObject _jo;

    private static ADManager _instance;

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
    public void InitSDK()
    {
    }
    private void ShowAd(int position)
    {
    }


    public void ShowVideo(int position, System.Action successCallback, System.Action failCallback)
    {
    }
    public bool IsVideoReady()
    {
        return false;
    }


    public void ShowFullScreenAd(int position)
    {
    }

    public void ShowFullScreenAd(int position, float delaySeconds)
    {
    }

    /// <summary>
    /// Counts real time, so the delay still ends while Time.timeScale is 0.
    /// </summary>
    IEnumerator IShowFullScreenAd(int position, float delaySeconds)
    {
        yield return StartCoroutine(new WaitForUnscaledTime(delaySeconds));
    }

    /// <summary>
    /// Only logs the raw result string.
    /// </summary>
    private void handleResult(string result)
    {
        Debug.Log("OnVideoRewardHandleResult result: " + result);
    }

    #region umeng
    public void LogEvent(string name, string param)
    {
    }
    #endregion

    /// <summary>
    /// 类似隐私政策接口，返回0，审核通过，返回2，就不过！
    /// </summary>
    /// <returns></returns>
    public int IsOnLineFunClose()
    {
        // Always 0 here, the passing value described in the summary above.
        return 0;
    }
}
