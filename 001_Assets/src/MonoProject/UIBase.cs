/*
 * Base panel class that adds click sounds to buttons and toggles. On Show it builds a UIData from
 * SystemString entries keyed by UIName, enables the child animator only when configured, and shows
 * interstitial, native and banner ads. Hide hides the banner and native ads again. Subclasses also
 * get a rewarded-ad helper that covers the screen with a mask panel while the ad runs, and a
 * coin-spending helper that can offer MoneyAddPanel when the balance is short.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Framework;

public abstract class UIBase : PanelBase
{
    /// <summary>
    /// Sound used for OnClick and OnToggle only when the control has no ClickSound component; an
    /// empty string plays nothing.
    /// </summary>
    public string soundStr = "Button";
    private Animator anim;

    public override UILayerEnum UILayerEnum => UILayerEnum.Normal;

    protected UIData uiData;

    public override void Start()
    {
        base.Start();

        // GetChild(0) throws if the panel has no child; if that child has no Animator, anim stays
        // null, which UIAnim allows.
        anim = transform.GetChild(0).GetComponent<Animator>();

    }

    public void OnClick(Button btn, UnityAction call)
    {
        // The ClickSound lookup happens once, at registration; if the component exists, its
        // soundStr is used even when empty, without falling back to this panel's soundStr.
        var clickSound = btn.GetComponent<ClickSound>();
        btn.onClick.AddListener(() =>
        {
            if (clickSound != null)
            {
                string clickSoundName = clickSound.soundStr;
                if (!string.IsNullOrEmpty(clickSoundName))
                {
                    GameEntry.SoundModule.AePlay(clickSoundName);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(soundStr))
                {
                    GameEntry.SoundModule.AePlay(soundStr);
                }
            }
            // The user callback runs after the sound has started, whichever sound branch was
            // taken.
            call?.Invoke();
        });
    }

    public void OnToggle(Toggle tog, UnityAction<bool> call)
    {
        var clicksound = tog.GetComponent<ClickSound>();
        // Fires on every value change, both on and off, and passes the new isOn value through to
        // call.
        tog.onValueChanged.AddListener((isOn) =>
        {
            if (clicksound != null)
            {
                string clickSoundName = clicksound.soundStr;
                if (!string.IsNullOrEmpty(clickSoundName))
                {
                    GameEntry.SoundModule.AePlay(clickSoundName);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(soundStr))
                {
                    GameEntry.SoundModule.AePlay(soundStr);
                }

            }
            call?.Invoke(isOn);
        });
    }

    public virtual void ClosePanel()
    {
        HidePanel(this);
    }

    public override void Show()
    {
        base.Show();
        // Panels whose UIName contains "Item" skip data setup, animation and ads, so uiData keeps
        // its previous value (null if never set).
        if (UIName.Contains("Item"))
        {
            return;
        }
        InitUIData();
        UIAnim();
        ShowUIAd();
    }

    /// <summary>
    /// 初始化UIData数据
    /// </summary>
    private void InitUIData()
    {
        //获取界面信息
        int isAnim = SystemString.GetSystem(UIName + "Anim").Item1;
        int insertP = SystemString.GetSystem(UIName + "IP").Item1;
        int nativeP = SystemString.GetSystem(UIName + "NP").Item1;
        // The native and banner values come from Item1 and Item2 of the same "NP" entry.
        int bannerP = SystemString.GetSystem(UIName + "NP").Item2;
        int fullP = SystemString.GetSystem(UIName + "FP").Item1;
        uiData = new UIData(UIName, UIName, isAnim, insertP, nativeP, bannerP, fullP);

    }
    public override void Hide()
    {
        base.Hide();
        HideUIAd();
    }

    private void UIAnim()
    {
        // The animator is switched off first so it only runs when IsAnim is exactly 1; for example
        // IsAnim 0 or 2 leaves it disabled.
        if (anim != null)
        {
            anim.enabled = false;

        }
        if (anim == null || uiData == null)
        {
            return;
        }

        if (uiData.IsAnim != 1)
        {
            return;
        }

        anim.enabled = true;
    }

    private void ShowUIAd()
    {
        if (uiData == null)
        {
            return;


        }

        if (!MainEntry.IsShowAD)
        {
            return;

        }

        // The interstitial is shown with probability uiData.InterstitialPro; the callback only
        // logs.
        ShowAdInterstitial(true,uiData.InterstitialPro, () =>
        {
            GameLog.Log("插屏广告名次=" + UIName);

        });

        // The banner is attempted only from the native ad's failure callback, and only when
        // BannerPro is nonzero.
        ShowAdNative(uiData.NativePro, () =>
        {
            GameLog.Log("信息流广告名次=" + UIName);
        }, () =>
        {
            if (uiData.BannerPro != 0)
            {
                ShowAdBanner();
                GameLog.Log("Banner广告名次=" + UIName);
            }
        });
    }

    private void HideUIAd()
    {
        // uiData is null when Show never built it, e.g. for "Item" panels, and then no ads are
        // hidden.
        if (uiData == null)
        {
            return;

        }
        HideAdBanner();
        HideAdNative();
    }


    protected void ShowAdRewarded(Action succeed, Action failure = null, int type = 1)
    {
        var ad = MainEntry.AdModule.GetAdRewarded();
        // The mask is hidden in both callbacks; on success the caller's action runs before the
        // mask hides, and on failure the tip shows first.
        MainEntry.AdModule.ShowMaskPanel();
        ad.ShowAD(() =>
        {
            succeed?.Invoke();
            MainEntry.AdModule.HideMaskPanel();
            SystemManager.UITipsSystem.RedPiggyAnim(ad.EcpmRed, null, 10);
        }, () =>
        {
            SystemManager.UITipsSystem.ShowTips("视频奖励下发失败", true);
            MainEntry.AdModule.HideMaskPanel();
            failure?.Invoke();
        });
    }


    protected void ShowAdInterstitial(bool isInterstitial, int Probability = 0, Action succeed = null, Action failure = null)
    {
        if (!MainEntry.IsShowAD)
        {

            GameLog.Log("跳过信息流，插屏，banner");
            return;

        }
        var ad = MainEntry.AdModule.GetAdInterstitial();

        ad.ShowAD(isInterstitial,Probability, succeed, failure);
    }

    protected void ShowAdBanner()
    {
        if (!MainEntry.IsShowAD)
        {

            GameLog.Log("跳过信息流，插屏，banner");
            return;

        }
        var ad = MainEntry.AdModule.GetAdBanner();
        ad.ShowAD();
    }

    protected void HideAdBanner()
    {
        // Unlike the show helpers, the hide helpers do not check MainEntry.IsShowAD.
        var ad = MainEntry.AdModule.GetAdBanner();
        ad.HideAD();
    }


    protected void ShowAdNative(int probability, Action success = null, Action failure = null)
    {
        if (!MainEntry.IsShowAD)
        {

            GameLog.Log("跳过信息流，插屏，banner");
            return;

        }

        var ad = MainEntry.AdModule.GetAdNative();
        ad.ShowAD(probability, success, failure);

    }

    protected void HideAdNative()
    {
        var ad = MainEntry.AdModule.GetAdNative();
        ad.HideAd();
    }

    private bool GetShowMoneyAddPanel(int money)
    {

        var max = SystemConstantConfig.Get("MoneyAdd").Value_2;
        var moneyPro = SystemConstantConfig.Get("MoneyAdd").Value_1;
        // The shortfall offer applies when money*Value_1% is within Value_2 and below the current
        // coins; e.g. money 1000, Value_1 90, Value_2 1000 gives poor 900, so a balance of 950
        // returns true.
        float poor = money * moneyPro * 0.01f;
        if (poor <= max && SystemManager.BaseSystem.GetCoin() > poor)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    protected void IsShowMoneyAddPanel(int money, Action action)
    {
        // ChangeCoin is called with the negative amount, and its bool decides whether the purchase
        // went through.
        bool isok = SystemManager.BaseSystem.ChangeCoin(money * -1);

        if (isok)
        {
            action?.Invoke();
        }
        else
        {
            if (GetShowMoneyAddPanel(money))
            {
                ShowPanel<MoneyAddPanel>((item) =>
                {
                    (item as MoneyAddPanel).Init(() =>
                    {
                        // Subtracts the full current balance, leaving coins at zero, before
                        // running the caller's action and closing the panel.
                        SystemManager.BaseSystem.ChangeCoin(SystemManager.BaseSystem.GetCoin() * -1);
                        action?.Invoke();
                        HidePanel<MoneyAddPanel>();
                    });


                });
            }
            else
            {
                SystemManager.UITipsSystem.ShowTips("金额不足，请努力赚钱！！", true);
            }
        }
    }
}
