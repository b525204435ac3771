/*
 * Wraps one interstitial or fullscreen ad placement in the ad SDK. Each show resolves the
 * placement id in a fixed order: the id from the ad server, then the per-channel table, then a
 * default. If an ad is ready it is shown at once; otherwise IsLoadShowAd is raised and a load
 * starts, and the nested listener shows the ad when that load succeeds. The listener also runs the
 * stored Succeed on close or on a failed pending load, and the stored Failure on a failed show,
 * clearing each after use. After a close it switches back to the fullscreen id and preloads.
 */
using AnyThinkAds.Api;
using AnyThinkAds.ThirdParty.MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdInterstitial : IAd
{

    /// <summary>
    /// Created once by the first LoadAD and registered as the SDK's interstitial listener, so later
    /// loads reuse it.
    /// </summary>
    private AdCallback callback;
    private float delayTime;
    private float curDelayTime;
    /// <summary>
    /// 插屏广告还是全屏
    /// </summary>
    public bool IsInterstitial { get; private set; }

    /// <summary>
    /// 广告位置Id
    /// </summary>
    public string PlacementId { get; set; }

    /// <summary>
    /// Set by ShowAD when nothing is ready yet; the load and load-fail callbacks act on it once and
    /// then clear it.
    /// </summary>
    public bool IsLoadShowAd { get; set; }
    /// <summary>
    /// Kept on the instance because the listener invokes it later, on close or on a failed pending
    /// load.
    /// </summary>
    public Action Succeed { get; set; }

    public Action Failure { get; set; }

    private Transform tmpTran;

    /// <summary>
    /// Fallback ids, keyed by CurChannel plus "_int" or "_full"; read only when the server returns
    /// no id.
    /// </summary>
    private Dictionary<string, string> PIDs = new Dictionary<string, string>
    {
        { "jrtt_0719_1_kxjjt_int","INTERSTITIAL_PLACEMENT_ID_1" },
        { "jrtt_0719_2_kxjjt_int" ,"INTERSTITIAL_PLACEMENT_ID_2"},
         { "ks_0719_3_kxjjt_int" ,"INTERSTITIAL_PLACEMENT_ID_3"},
           { "ks_0719_4_kxjjt_int" ,"INTERSTITIAL_PLACEMENT_ID_4"},
            { "jrtt_0719_1_kxjjt_full","FULLSCREEN_PLACEMENT_ID_1" },
        { "jrtt_0719_2_kxjjt_full" ,"FULLSCREEN_PLACEMENT_ID_2"},
         { "ks_0719_3_kxjjt_full" ,"FULLSCREEN_PLACEMENT_ID_3"},
           { "ks_0719_4_kxjjt_full" ,"FULLSCREEN_PLACEMENT_ID_4"}
    };

    /// <summary>
    /// Starts on the fullscreen id, so a LoadAD before any ShowAD(bool, ...) preloads the
    /// fullscreen placement.
    /// </summary>
    public AdInterstitial()
    {
        GetPlacementId(false);
    }

    /// <summary>
    /// 获取广告位置Id
    /// </summary>
    /// <param name="isInterstitial">是否插屏</param>
    private void GetPlacementId(bool isInterstitial = true)
    {
        // Example: channel "ks_0719_3_kxjjt", isInterstitial false, no server id gives key
        // "ks_0719_3_kxjjt_full" and id FULLSCREEN_PLACEMENT_ID_3.
        string sourceType = "InterstitialAd";
        string pidKey = MainEntry.ServerModule.CurChannel;
        if (isInterstitial)
            pidKey += "_int";
        else
            pidKey += "_full";
        sourceType = isInterstitial ? "InterstitialAd" : "IntFullAd";
        string id = MainEntry.ServerModule.ADServer.GetApplicationId(sourceType);

        // A non-empty server id wins over the table, and an unknown channel falls back to
        // placement 1 of the chosen kind.
        if (!string.IsNullOrEmpty(id))
            PlacementId = id;
        else if (PIDs.ContainsKey(pidKey))
            PlacementId = PIDs[pidKey];
        else
            PlacementId = isInterstitial ? "INTERSTITIAL_PLACEMENT_ID_1" : "FULLSCREEN_PLACEMENT_ID_1";

        GameLog.Log($"当前值为:{isInterstitial},id为:{PlacementId}");

    }
    public void LoadAD()
    {
        if (callback == null)
        {
            callback = new AdCallback(this);
            ATInterstitialAd.Instance.setListener(callback);
        }
        Dictionary<string, string> localExtra = new Dictionary<string, string>();
        localExtra.Add("UseRewardedVideoAsInterstitial", "0");//全屏广告使用的是激励广告的准备状态，如果find 接口返回为null，那么会直接使用激励广告作为全屏广告播放,1开启 0关闭
        ATInterstitialAd.Instance.loadInterstitialAd(PlacementId, localExtra);//加载过程扩展参数。具体使用方法可以参考文档

    }
    /// <summary>
    ///  展示广告
    /// </summary>
    /// <param name="succeed">成功回调</param>
    /// <param name="failure">失败回调</param>
    public void ShowAD(Action succeed, Action failure = null)
    {
        // Both callbacks are stored through AdModule.GetAction and replace any pending ones from
        // an earlier call.
        Succeed = MainEntry.AdModule.GetAction(succeed);
        Failure = MainEntry.AdModule.GetAction(failure);
        // Only the fullscreen kind gets the mask panel; IsInterstitial is whatever the last
        // ShowAD(bool, ...) set.
        if (!IsInterstitial)
            MainEntry.AdModule.ShowMaskPanel();
        if (IsLoadAd())
        {
            ATInterstitialAd.Instance.showInterstitialAd(PlacementId);
            IsLoadShowAd = false;
        }
        else
        {
            IsLoadShowAd = true;
            // A load starts only when no ad is ready and none is loading, so repeated calls do not
            // queue duplicate loads.
            if (!IsDoLoadAd())
                LoadAD();
        }

    }
    /// <summary>
    /// 展示广告
    /// </summary>
    /// <param name="isInterstitial"></param>
    /// <param name="Probability"></param>
    /// <param name="succeed"></param>
    /// <param name="failure"></param>
    public void ShowAD(bool isInterstitial, int Probability = 0, Action succeed = null, Action failure = null)
    {
        // Set before the probability gate, so it changes even when the show is then rejected.
        IsInterstitial = isInterstitial;
        Show(isInterstitial,succeed,Probability,failure);
    }
    private void Show(bool isInterstitial,Action succeed = null, int Probability = 0, Action failure = null)
    {
        // When CountTool.IsPercentage rejects Probability, only failure runs and the placement id
        // is left as it was.
        if (!CountTool.IsPercentage(Probability))
        {
            if (failure != null)
                failure();
        }
        else
        {
            // The id is resolved again on every accepted show, so switching between the two kinds
            // takes effect here.
            GetPlacementId(isInterstitial);
            ShowAD(succeed, failure);
        }
    }
    /// <summary>
    /// True while an ad is ready or a load is in flight.
    /// </summary>
    public bool IsDoLoadAd()
    {
        if (IsLoadAd() || IsLoading())
            return true;
        return false;
    }
    public bool IsLoadAd()
    {
        return ATInterstitialAd.Instance.hasInterstitialAdReady(PlacementId);
    }
    /// <summary>
    /// 是否正在加载
    /// </summary>
    /// <returns></returns>
    public bool IsLoading()
    {
        // Returns false for an empty, null or unparsable status, or one with no isLoading key;
        // {"isLoading":true} gives true.
        string statusJson = ATInterstitialAd.Instance.checkAdStatus(PlacementId);
        if (statusJson == "")
            return false;
        else
        {
            if (string.IsNullOrEmpty(statusJson))
                return false;
            if (Json.Deserialize(statusJson) == null)
                return false;
            var status = Json.Deserialize(statusJson) as Dictionary<string, object>;
            if (!status.ContainsKey("isLoading"))
                return false;
            return (bool)status["isLoading"];
        }

    }
    public void Update()
    {
    }

    /*
      * 核心回调
      */
    private class AdCallback : ATInterstitialAdListener
    {
        /// <summary>
        /// Back reference through which the SDK callbacks reach the shared flags and callbacks.
        /// </summary>
        private AdInterstitial adInterstitial;
        public AdCallback(AdInterstitial adInterstitial)
        {
            this.adInterstitial = adInterstitial;
        }

        public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("插屏广告被点击 Developer callback onInterstitialAdClick :" + placementId);
            // Clicks are reported as inte or intF according to the kind last chosen by
            // ShowAD(bool, ...).
            if (adInterstitial.IsInterstitial)
            {
                if (MainEntry.BuriedPointModule != null)
                {
                    MainEntry.BuriedPointModule.SetEvent(ADType.inte, ADEventType.c);
                }
            }
            else
            {
                if (MainEntry.BuriedPointModule != null)
                {
                    MainEntry.BuriedPointModule.SetEvent(ADType.intF, ADEventType.c);
                }
            }
            // The click report uses the placement id of the instance returned by
            // AdModule.GetAdInterstitial.
            if (MainEntry.BuriedPointModule != null)
                MainEntry.BuriedPointModule.GetTelmeZoBuriedPoint().AdClick(MainEntry.AdModule.GetAdInterstitial().PlacementId);
        }

        public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("插屏广告被关闭 Developer callback onInterstitialAdClose :" + placementId);

            // Succeed runs first, then the id goes back to fullscreen and a preload starts;
            // Succeed is cleared last, so it fires once per close.
            Loom.InvokeMain(obj =>
            {
                adInterstitial.Succeed?.Invoke();
                adInterstitial.GetPlacementId(false);
                adInterstitial.LoadAD();
                adInterstitial.Succeed = null;
            });
        }

        public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("插屏广告视频播放结束 Developer callback onInterstitialAdEndPlayingVideo :" + placementId);
        }

        public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
        {
            Debug.Log("插屏广告视频播放失败 Developer callback onInterstitialAdFailedToPlayVideo :" + placementId + "--code:" + code + "--msg:" + message);
        }


        public void onInterstitialAdLoad(string placementId)
        {
            Debug.Log("插屏广告加载成功 Developer callback onInterstitialAdLoad :" + placementId);
            Loom.InvokeMain(obj =>
            {
                // A pending show re-enters ShowAD with the stored callbacks, which now finds the
                // ad ready; the flag is then cleared.
                if (adInterstitial.IsLoadShowAd)
                {
                    adInterstitial.ShowAD(adInterstitial.Succeed, adInterstitial.Failure);
                    adInterstitial.IsLoadShowAd = false;
                }
                // The load is reported as inte or intF after any pending show has been started.
                if (adInterstitial.IsInterstitial)
                {
                    if (MainEntry.BuriedPointModule != null)
                    {
                        MainEntry.BuriedPointModule.SetEvent(ADType.inte, ADEventType.r);
                    }
                }
                else
                {
                    if (MainEntry.BuriedPointModule != null)
                    {
                        MainEntry.BuriedPointModule.SetEvent(ADType.intF, ADEventType.r);
                    }
                }
            });
        }

        public void onInterstitialAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("插屏广告加载失败 Developer callback onInterstitialAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);
            Loom.InvokeMain(obj =>
            {
                // When a pending show fails to load, the caller goes on through Succeed, not
                // Failure, and a new load is started.
                if (adInterstitial.IsLoadShowAd)
                {
                    adInterstitial.Succeed?.Invoke();
                    adInterstitial.Succeed = null;
                    adInterstitial.LoadAD();
                    adInterstitial.IsLoadShowAd = false;
                }
            });
        }

        public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("插屏广告展示成功 Developer callback onInterstitialAdShow :" + placementId);
            // The show is reported with the kind chosen by the last ShowAD(bool, ...).
            if (adInterstitial.IsInterstitial)
            {
                
                if (MainEntry.BuriedPointModule != null)
                {
                    MainEntry.BuriedPointModule.SetEvent(ADType.inte, ADEventType.s);
                }
            }
            else
            {
                
                if (MainEntry.BuriedPointModule != null)
                {
                    MainEntry.BuriedPointModule.SetEvent(ADType.intF, ADEventType.s);
                }
            }
        }

        public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("插屏广告视频开始播放 Developer callback onInterstitialAdStartPlayingVideo :" + placementId);
        }

        public void onInterstitialAdFailedToShow(string placementId)
        {
            Debug.Log("插屏广告展示失败 Developer callback onInterstitialAdFailedToShow :" + placementId);
            // Failure runs at most once per show and is cleared; Succeed stays set until a close
            // or failed load.
            Loom.InvokeMain(obj =>
            {
                adInterstitial.Failure?.Invoke();
                adInterstitial.Failure = null;
            });
        }
    }
}
