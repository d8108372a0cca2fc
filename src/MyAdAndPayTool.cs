/*
 * Static front for the game's ads and purchases. It turns AdShowType values into the integer
 * positions that ADManager forwards to the native bridge, and it sends purchases and restores to
 * PurchaseManager. It keeps an ads-free flag in PlayerPrefs that blocks full-screen ads only. It
 * also mutes and restores the music preference and toggles a loading overlay around an ad. Both
 * singletons must have woken before any call, since each method reaches them through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class MyAdAndPayTool
{
    public static string[] PayId =
    {
        "whw0001",
        "whw0002",
        "whw0003",
        "whw0004",
        "whw0005",
        "whw0006",
        "whw0007",
        "whw0008",
        "whw0009",
    };
    
    //给钻石的数量
    public static int[] GiveGemsCount = { 25000, 40000, 80000, 180000, 400000, 1000000, 2000000, 100000, 100000, 100000 };

    //每个Id对应的价格
    public static float[] GemsPrice = { 1.99f, 2.99f, 4.99f, 9.99f, 19.99f, 49.99f, 99.99f };

    /// <summary>
    /// 用于屏蔽广告
    /// </summary>
    public const string AD_IsFree = "AD_IsFree";

    /// <summary>
    /// Each value is cast to int and sent as the ad position; video slots use 21 to 28 and
    /// full-screen slots use 10 to 15.
    /// </summary>
    public enum AdShowType
    {
        VideoAd01 = 21,
        VideoAd02 = 22,
        VideoAd03 = 23,
        VideoAd04 = 24,
        VideoAd05 = 25,
        VideoAd06 = 26,
        VideoAd07 = 27,
        VideoAd08 = 28,

        TableScreenAd01 = 10,
        TableScreenAd02 = 11,
        TableScreenAd03 = 12,
        TableScreenAd04 = 13,
        TableScreenAd05 = 14,
        TableScreenAd06 = 15,
    }

    public enum EquipmentType
    {
        None = 0,
        Ipad = 1,//ipad
        Iphone = 2,//iphone
    }

    //用于全屏广告关闭后 主界面解锁回收所有东西
    public static bool isSucessToMain = false;
    //满全屏回到关卡加载数据
    public static bool isFinish = false;
    //设备ID
    public static EquipmentType equipmentType = EquipmentType.Iphone;
    

    public static void InitSdk()
    {
        ADManager.Instance.InitSDK();
    }
    /// <summary>
    /// 播放Video视频广告
    /// </summary>
    /// <param name="position">广告位id，上传后台中的cat</param>
    public static void ShowVideo(AdShowType position, System.Action successCallback, System.Action failCallback = null)
    {
        // failCallback defaults to null, and ADManager then does nothing on a failed video.
        ADManager.Instance.ShowVideo((int)position, successCallback, failCallback);
    }

    static bool isMusicOnTemp = false;
    
    /// <summary>
    /// 加载广告之前调用的函数
    /// </summary>
    /// <param name="flag"></param>
    
    public static void ChangeMusicAndLoadData( bool flag )
    {
        // Call this with true before an ad and with false after, which restores the music and
        // hides the overlay.
        ChangeMusic(flag);
        ShowLoadData(flag);
    }

    public static void ChangeMusic(bool flag)
    {
        // The music pref is 0 while music is on; the ad gets it muted and gives it back after.
        if (flag)
        {
            // Example: music 0 gives isMusicOnTemp true and sets the pref to 1, and a later false
            // puts 0 back. If music was already 1, nothing is restored. A second true before a
            // false reads the muted 1 and loses the restore.
            isMusicOnTemp = PlayerPrefs.GetInt("music") == 0;
            PlayerPrefs.SetInt("music", 1);
        }
        else if (isMusicOnTemp)
        {
            PlayerPrefs.SetInt("music", 0);
        }
    }
    
    public static void ShowLoadData(bool flag)
    {
        // Uses the first mainbar found; with none in the scene the call does nothing.
        mainbar obj = Object.FindObjectOfType<mainbar>();
        if (obj)
        {
            obj.LoadDateObj.SetActive(flag);
        }
    }
    /// <summary>
    /// 显示全屏广告
    /// </summary>
    /// <param name="position">广告位id，上传后台中的cat</param>
    /// <param name="delaySeconds">延迟delaySeconds秒播放</param>
    public static void ShowFullScreenAd(AdShowType position, float delaySeconds = 0, bool isDelay = true)
    {
        // Checks the flag set by SetAdsFree; ShowVideo has no such check, so rewarded videos still
        // play.
        if (PlayerPrefs.GetInt(AD_IsFree) == 1)
        {
            return;
        }
        // With isDelay true the ad waits on the coroutine even when delaySeconds is 0; false shows
        // it at once.
        if (isDelay)
        {
            ADManager.Instance.ShowFullScreenAd((int)position, delaySeconds);
        }
        else
        {
            ADManager.Instance.ShowFullScreenAd((int)position);
        }
    }
    /// <summary>
    /// 购买宝石商品
    /// </summary>
    /// <param name="skuId">宝石商品对应的ID 后台设置</param>
    /// <param name="successCallback">购买成功回调</param>
    /// <param name="failCallback">购买失败回调</param>
    public static void Purchase(string skuId, System.Action<string> successCallback, System.Action<string> failCallback)
    {
        // The callbacks get the native result string unchanged.
        PurchaseManager.Instance.Purchase(skuId, successCallback, failCallback);
    }
    /// <summary>
    /// 恢复购买
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public static void RestorePurchase(System.Action<string> successCallback, System.Action<string> failCallback)
    {
        PurchaseManager.Instance.RestorePurchase(successCallback, failCallback);
    }

    /// <summary>
    /// 屏蔽广告的接口
    /// </summary>
    public static void SetAdsFree()
    {
        // Stored in PlayerPrefs, so the flag survives restarts; no method here sets it back to 0.
        PlayerPrefs.SetInt(AD_IsFree, 1);
    }


    /// <summary>
    /// 类似隐私政策接口，返回0，审核通过，返回2，就不过！
    /// </summary>
    /// <returns></returns>
    public static int IsOnLineFunClose()
    {
        // Always 0; unlike most members here it does not reach ADManager.
        return 0;
    }

    /// <summary>
    /// 统计事件
    /// </summary>
    public static void LogEvent(string name, string param)
    {
        ADManager.Instance.LogEvent(name, param);
    }

    public static bool IsVideoReady()
    {
        return ADManager.Instance.IsVideoReady();
    }
}
