/*
 * Wraps a native feed ad placement. The placement id comes from the server's "FeedAd" id, then the
 * per-channel table, then a default. LoadAD registers one listener and loads at a size scaled from
 * 720x384. ShowAD(int) runs success at once, then renders if an ad is ready or raises IsLoadAD and
 * loads; onAdLoaded clears that flag after re-entering ShowAD(0). ShowAD() lays out the ad in the
 * bottom 30% of the screen. HideAd removes the view and preloads, and the close button and video
 * callbacks drive it.
 */
using AnyThinkAds.Api;
using AnyThinkAds.ThirdParty.MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdNative : IAd
{
    /// <summary>
    /// Created by the first LoadAD and kept, so the SDK listener is registered once.
    /// </summary>
    private ATNativeCallbackListener callbackListener;
    /// <summary>
    /// 广告位置Id
    /// </summary>
    public string PlacementId { get; set; }
    /// <summary>
    /// Pending-show flag: set when ShowAD(int) finds no ready ad, cleared by onAdLoaded after
    /// showing.
    /// </summary>
    public bool IsLoadAD { get; set; }

    /// <summary>
    /// Whether a caller still wants the ad visible; onAdVideoStart hides the ad when this is false.
    /// </summary>
    public bool IsShowAD { get; set; }
    /// <summary>
    /// Keyed by CurChannel directly, with no suffix; used only when the server gives no "FeedAd"
    /// id.
    /// </summary>
    private Dictionary<string, string> PIDs = new Dictionary<string, string>
    {
        { "jrtt_0719_1_kxjjt","NATIVE_PLACEMENT_ID_1" },
        { "jrtt_0719_2_kxjjt" ,"NATIVE_PLACEMENT_ID_2"},
         { "ks_0719_3_kxjjt" ,"NATIVE_PLACEMENT_ID_3"},
           { "ks_0719_4_kxjjt" ,"NATIVE_PLACEMENT_ID_4"}
    };

    /// <summary>
    /// 是否一次性展示
    /// </summary>
    public bool IsOneShow { get; set; }
    public AdNative()
    {

        string id = MainEntry.ServerModule.ADServer.GetApplicationId("FeedAd");
        if (!string.IsNullOrEmpty(id))
            PlacementId = id;
        else if (PIDs.ContainsKey(MainEntry.ServerModule.CurChannel))
            PlacementId =  PIDs[MainEntry.ServerModule.CurChannel];
        else
            PlacementId = "NATIVE_PLACEMENT_ID_1";

        IsOneShow = false;
    }
    public void LoadAD()
    {
        Debug.Log("原生广告id = " + PlacementId);
        if (callbackListener == null)
        {
            callbackListener = new ATNativeCallbackListener(this);
            ATNativeAd.Instance.setListener(callbackListener);
        }
        Dictionary<string, object> localExtra = new Dictionary<string, object>();
        // The 720x384 size goes through AdModule.GetPixel2Screen before being passed as the
        // load-size extra.
        ATSize nativeAdSize = new ATSize(MainEntry.AdModule.GetPixel2Screen(720), MainEntry.AdModule.GetPixel2Screen(384));
        localExtra.Add(ATNativeAdLoadingExtra.kATNativeAdLoadingExtraNativeAdSizeStruct, nativeAdSize);  //默认使用TM2的API的，如果需要进行横版模板渲染，那么可以在信息流广告加载阶段将图片尺寸作为参数进行传递
        ATNativeAd.Instance.loadNativeAd(PlacementId, localExtra);
    }
    public void ShowAD(int probability, Action success = null, Action failure = null)
    {
        // When CountTool.IsPercentage rejects probability, only failure runs and no load starts.
        if(!CountTool.IsPercentage(probability))
        {
            if(failure!=null)
                failure();
        }
        else
        {
            // success runs before the ad is rendered or even loaded, not on impression.
            if(success!=null)
                success();
            IsShowAD = true;

            // A ready ad is rendered now; otherwise the flag makes onAdLoaded render it once the
            // load completes.
            if (IsLoadAd())
            {
                ShowAD();
                IsLoadAD = false;
            }
            else
            {
                IsLoadAD = true;
                LoadAD();
            }
        }
    }
    public void ShowAD(PanelType panelType)
    {
        // PanelType.None does nothing; other values are recorded on BuriedPointModule before
        // rendering.
        if (panelType == PanelType.None)
            return;

        int probability = 100;
        if (probability != 0 && !CountTool.IsPercentage(probability))
            return;

        MainEntry.BuriedPointModule.PanelType = panelType;



        // Renders directly, with no readiness check and without setting IsShowAD.
        ShowAD();
    }
    public void ShowAD()
    {
        Debug.Log("Developer show native....");
        ATNativeConfig nativeConfig = new ATNativeConfig();
        //底层母版容器属性，后续自定义广告都是挂靠在这个容器下面，画布指针
        string backgroundColor = "#ffffff"; string textColor = "#000000";
        float screenWidth = Screen.width; float screenHeight = Screen.height;
        // The parent container takes the bottom 30% of the screen: at 1080x1920 it starts at y
        // 1344, is 576 high and 1080 wide.
        int offsetX = 0; int offsetY = (int)(screenHeight * 0.7f); int width = (int)screenWidth; int height = (int)(screenHeight * 0.3f);
        int textSize = 17;
        nativeConfig.parentProperty = new ATNativeItemProperty(offsetX, offsetY, width, height, backgroundColor, textColor, textSize);
        //双擎logo
        offsetX = 0; offsetY = 0; width = 90; height = 60; textSize = 17;
        nativeConfig.adLogoProperty = new ATNativeItemProperty(offsetX, offsetY, width, height, backgroundColor, textColor, textSize);
        //广告icon属性
        offsetY = 100;
        offsetX = 0; width = 180; height = 150; textSize = 17;
        nativeConfig.appIconProperty = new ATNativeItemProperty(offsetX, offsetY, width, height,
            backgroundColor, textColor, textSize);


        
        // These positions and sizes are fixed pixel values; only the title height goes through
        // GetPixel2Screen.
        nativeConfig.ctaButtonProperty = new ATNativeItemProperty(
                30, 480, 720, 200, "#ff21bcab", "#ffffff", 17);

        nativeConfig.descProperty = new ATNativeItemProperty(0, 460, 720,
                140, "#ffffff", "#777777", 10);

        width = Screen.width; offsetX = 180; offsetY = 23; height = 290; textSize = 17;
        // The main image starts at x 180, y 23, is 290 high and spans Screen.width.
        nativeConfig.mainImageProperty = new ATNativeItemProperty(180, 23, Screen.width, height, backgroundColor, textColor, textSize);

        nativeConfig.titleProperty = new ATNativeItemProperty(0, 430, 180,
                MainEntry.AdModule.GetPixel2Screen(150), "#ffffff", "#000000", 12);

        nativeConfig.dislikeButtonProperty = new ATNativeItemProperty(825, 0, 75,
                75, "#00000000", "#000000", 12);
        ATNativeAdView anyThinkNativeAdView = new ATNativeAdView(nativeConfig);
        // Stored on ATManager so HideAd can pass the same view to cleanAdView.
        AnyThinkAds.Demo.ATManager.anyThinkNativeAdView = anyThinkNativeAdView;
        Debug.Log("Developer renderAdToScene--->");
        ATNativeAd.Instance.renderAdToScene(PlacementId, anyThinkNativeAdView);
    }

    public void HideAd()
    {
        // Clears the visible flag, removes the rendered view and starts loading the next ad.
        IsShowAD = false;
        ATNativeAd.Instance.cleanAdView(PlacementId, AnyThinkAds.Demo.ATManager.anyThinkNativeAdView);
        LoadAD();
    }
    public void Update()
    {
    }
    public bool IsLoadAd()
    {
        return ATNativeAd.Instance.hasAdReady(PlacementId);
    }
    public class ATNativeCallbackListener : ATNativeAdListener
    {
        private AdNative adNative;
        public ATNativeCallbackListener(AdNative adNative)
        {
            this.adNative = adNative;
        }

        public void onAdLoaded(string placementId)
        {
            Debug.Log("信息流广告加载成功 Developer onAdLoaded------:" + placementId);
            Loom.InvokeMain(obj =>
            {
                // Re-enters ShowAD(int) with probability 0 and no callbacks; whether it goes on to
                // render depends on CountTool.IsPercentage(0).
                if (adNative.IsLoadAD)
                {
                    adNative.ShowAD(0);
                    adNative.IsLoadAD = false;
                }
            });
        }

        /// <summary>
        /// Only logs; IsLoadAD stays set, so a later successful load still shows the ad.
        /// </summary>
        public void onAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("信息流广告加载失败 Developer onAdLoadFail------:" + placementId + "--code:" + code + "--msg:" + message);
        }
        public void onAdImpressed(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("信息流广告展示成功 Developer onAdImpressed------:" + placementId + "->" + Json.Serialize(callbackInfo.toDictionary()));
            Loom.InvokeMain(obj =>
            {
                if (MainEntry.BuriedPointModule != null)
                {
                    MainEntry.BuriedPointModule.SetEvent(ADType.native, ADEventType.r);
                }
            });
        }

        public void onAdClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("信息流广告被点击 Developer onAdClicked------:" + placementId + "->" + Json.Serialize(callbackInfo.toDictionary()));
            Loom.InvokeMain(obj =>
            {
                if (MainEntry.BuriedPointModule != null)
                {
                    MainEntry.BuriedPointModule.SetEvent(ADType.native, ADEventType.c);
                    MainEntry.BuriedPointModule.GetTelmeZoBuriedPoint().AdClick(MainEntry.AdModule.GetAdNative().PlacementId);
                }
            });
        }

        public void onAdVideoStart(string placementId)
        {
            Debug.Log("信息流广告视频开始播放，部分广告平台有此回调 Developer onAdVideoStart------:" + placementId);

            Loom.InvokeMain(obj =>
            {
                // An ad that starts playing after the caller hid it is hidden again.
                if (!adNative.IsShowAD)
                {
                    adNative.HideAd();
                }
                if (MainEntry.BuriedPointModule != null)
                {
                    MainEntry.BuriedPointModule.SetEvent(ADType.native, ADEventType.s);
                }
            });
        }

        public void onAdVideoEnd(string placementId)
        {
            Debug.Log("信息流广告视频结束播放，部分广告平台有此回调 Developer onAdVideoEnd------:" + placementId);

            Loom.InvokeMain(obj =>
            {
                // Each finished video starts loading the next ad.
                adNative.LoadAD();
            });
        }

        public void onAdVideoProgress(string placementId, int progress)
        {
            Debug.Log("信息流广告视频播放进度，部分广告平台有此回调 Developer onAdVideoProgress------:" + placementId);
        }

        public void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("信息流广告关闭按钮被点击，部分广告平台有此回调 Developer onAdCloseButtonClicked------:" + placementId + "->" + Json.Serialize(callbackInfo.toDictionary()));
            Loom.InvokeMain(obj =>
            {
                // The close button hides the ad and, through HideAd, preloads the next one.
                adNative.HideAd();
            });
        }
    }
}
