/*
 * Drives the login screen from the version check to entering the Game scene. Show hides the login
 * button, checks the version and requests channel ad info. It then sets up resources, config and
 * systems, and either shows the WeChat button or requests user data at once when a stored token
 * allows it. The WeChat button authorises, picks a login method from the push version that matches
 * the app version code, and then either logs in directly or polls the login state every two
 * seconds. Each successful path ends in OnLoginClick, which loads the Game scene through
 * LoadingPanel. Failures bring the button back through ShowLoginBtn.
 */
using UnityEngine;
using Framework;
using UnityEngine.UI;
using System.Collections.Generic;
using Newtonsoft.Json;
using LanberelPlugins;
using System.Collections;

public class MainPanel : UIBase
{

    public override string UIName
    {
        get
        {
            return "MainPanel";
        }
    }
    public override UILayerEnum UILayerEnum => UILayerEnum.BGLayer;
    private Transform tran_Bg;
    private Transform tran_Init;
    private Button btn_Login;
    private Text txt_Version;
    private BeforeLoginServer beforeLoginServer;
    private LoginServer loginServer;
    /// <summary>
    /// Login method used when no PushVersion entry matches the app version code. WXAuthCallback
    /// replaces it with the matching entry's Method.
    /// </summary>
    private int curLoginType = 2;

    /// <summary>
    /// Poll counter and continue flag, shared between StartInquireWXLoginState and its request
    /// callbacks.
    /// </summary>
    int index;
    bool state = true;

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        tran_Init = transform.Find("tran_Bg/Bg/tran_Init").GetComponent<Transform>();
        btn_Login = transform.Find("tran_Bg/Bg/btn_Login").GetComponent<Button>();
        txt_Version = transform.Find("tran_Bg/Bg/txt_Version").GetComponent<Text>();
    }
    public override void Start()
    {
        base.Start();
        OnClick(btn_Login, OnClickWXBtn);
    }
    public override void Show()
    {
        txt_Version.text = "版本号：" + Application.version;
        ShowLoginBtn(false);
        beforeLoginServer = MainEntry.ServerModule.BeforeLoginServer;
        loginServer = MainEntry.ServerModule.LoginServer;
        // ServerLogin gives isOk true only when a stored token was loaded. The channel request
        // runs either way, and its failure is only logged.
        ServerLogin(isOk =>
        {
            //请求媒体渠道信息
            MainEntry.ServerModule.ADServer.RequestChannelAdvert(callBack =>
            {
                if (!callBack.status)
                {
                    GameLog.Log("获取媒体渠道信息失败");
                }

                if (!isOk)
                {
                    // ConfigInit and EnterSystem run inside ABInitResource's callback, so they
                    // start only after resource setup reports completion.
                    GameEntry.ResourceModule.ABInitResource(() =>
                    {
                        GameEntry.ConfigModule.ConfigInit();
                        GameEntry.SystemModule.EnterSystem();
                        GameLog.Log("显示登录按钮，初始化资源");
                        ShowLoginBtn(true);
                    });
                }
                else
                {
                    GameEntry.ResourceModule.ABInitResource(() =>
                    {
                        GameEntry.ConfigModule.ConfigInit();
                        GameEntry.SystemModule.EnterSystem();
                        GameLog.Log("不显示登录按钮，初始化资源");
                        ShowLoginBtn(false);
                        // With a token already set, the button stays hidden and user data is
                        // requested directly.
                        OnLoginClick();
                    });
                }
            });

        });



    }

    #region 登录流程

    /// <summary>
    /// 检查版本，回调是否可直接登录
    /// </summary>
    private void ServerLogin(System.Action<bool> callback)
    {
        beforeLoginServer.CheckVersion(callBackData =>
        {
            if (callBackData.status)
            {
                int curAppVersion = Social.getAppVersionCode();
                VersionData versionData = beforeLoginServer.curVersionData;

                // A missing game version, or an empty or missing push version list, is treated as
                // unable to log in automatically.
                if (versionData.GameVersion == null || versionData.PushVersion == null || versionData.PushVersion.Count <= 0)
                {
                    GameLog.Log("获取版本配置信息错误,请联系客服");
                    callback(false);
                    return;
                }
                int serverVersionCode = 0;
                // If version fails to parse, serverVersionCode stays 0, so the check below treats
                // the app as current whenever its code is zero or more.
                int.TryParse(versionData.GameVersion.version, out serverVersionCode);

                // Example: server 12 and app 12 means no update, while server 13 and app 12 means
                // the update prompt.
                if (serverVersionCode <= curAppVersion)
                {
                    if (PlayerPrefs.HasKey("Token"))
                    {
                        MainEntry.ServerModule.Token = PlayerPrefs.GetString("Token");
                        callback(true);//正常登录
                    }
                    else
                    {
                        callback(false);
                    }
                }
                else
                {
                    //可以更新
                    if (versionData.GameVersion.force_update == 1)//强制更新
                    {
                        SystemManager.UITipsSystem.ShowPopTwoPenl("请先下载更新至最新版本！","提示",  () =>
                        {
                            Application.OpenURL(versionData.GameVersion.resource);
                            Application.Quit();
                        }, () =>
                        {
                            Application.Quit();
                        });

                    }
                    else//非强制更新
                    {
                        SystemManager.UITipsSystem.ShowPopTwoPenl("请先下载更新至最新版本！","提示", () =>
                        {
                            Application.OpenURL(versionData.GameVersion.resource);
                            Application.Quit();
                        }, () =>
                        {
                            if (PlayerPrefs.HasKey("Token"))
                            {
                                MainEntry.ServerModule.Token = PlayerPrefs.GetString("Token");
                                callback(true);//正常登录
                            }
                            else
                            {
                                callback(false);
                            }
                        });
                    }
                }

            }
            else
            {
                // Code "0" only adds the network message, and any failed check reports false.
                if (callBackData.code == "0")
                {
                    GameLog.Log("无法连接服务器,请检查您的网络连接.");
                }
                callback(false);
            }

        });

    }


    private void OnLoginClick()
    {

        loginServer.RequestUserData(LogincallBack =>
        {
            if (LogincallBack.status)
            {
                // The ad module is set up only after user data has been fetched successfully.
                MainEntry.AdModule.AdModuleInit();
                ShowResPanel<LoadingPanel>(panel =>
                {
                    // This panel is hidden once LoadingPanel is shown, and CutProcess runs only
                    // after the Game scene has loaded.
                    HidePanel(this);
                    (panel as LoadingPanel).Load("Game", () =>
                    {
                        // The RegisterCps key acts as a once-only flag and only its presence is
                        // checked. The registration event is sent on the first successful entry on
                        // this device, and Login on every entry.
                        if (!PlayerPrefs.HasKey("RegisterCps"))
                        {
                            PlayerPrefs.SetString("RegisterCps", "");
                            MainEntry.BuriedPointModule.GetTelmeZoBuriedPoint().RegisterCps();
                        }
                        MainEntry.BuriedPointModule.GetTelmeZoBuriedPoint().Login();
                        GameEntry.ProcessModule.CutProcess("Game", null);
                    });

                });
            }
            else
            {
                // A failed user-data request logs the server message and returns the player to the
                // WeChat button.
                GameLog.Log(LogincallBack.msg);
                ShowLoginBtn(true);
            }
        });
    }


    #region  微信登录

    //点击微信登录按钮
    private void OnClickWXBtn()
    {
        Social.Authorize(Platform.WEIXIN, WXAuthCallback);
    }

    //微信OpenId授权回调
    private void WXAuthCallback(string code, string appid)
    {
        GameLog.Log("微信登录,appid=" + appid);
        // Both code and appid must be non-empty, otherwise the button is shown again.
        if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(appid))
        {
            ShowLoginBtn(false);
            VersionData versionData = MainEntry.ServerModule.BeforeLoginServer.curVersionData;
            int curAppVersion = Social.getAppVersionCode();
            if (versionData != null && versionData.PushVersion != null)
            {
                // Push versions are matched by comparing their Version string with the app version
                // code as text, e.g. "12".
                var pushData = versionData.PushVersion.Find(data => data.Version == curAppVersion.ToString());
                if (pushData != null)
                {
                    curLoginType = pushData.Method;
                }
            }
            GameLog.Log("微信登录+" + curLoginType);

            //针对不同的微信渠道方式需要不同的登录
            switch (curLoginType)
            {
                // Method 1 is the only direct login. 2, 4 and any other value go through
                // WXListLoginRequest with the method passed along, followed by polling.
                case 1:
                    //一、微信直接授权登录
                    loginServer.WXLoginRequest(code, appid, CallLogninBack);
                    break;
                case 2:
                    //二、通过公众号授权微信登录
                    loginServer.WXListLoginRequest(code, appid,curLoginType,CallWXListLoginBack);

                    break;
                case 4:
                    //三、小程序授权微信登录
                    loginServer.WXListLoginRequest(code, appid, curLoginType, CallWXListLoginBack);
                    break;
                default:
                    loginServer.WXListLoginRequest(code, appid, curLoginType, CallWXListLoginBack);
                    break;
            }

        }
        else
        {
            ShowLoginBtn(true);
        }
    }

    /// <summary>
    /// 一、微信直接授权登录回调
    /// </summary>
    /// <param name="request"></param>
    private void CallLogninBack(ServerData request)
    {
        if (request.status)
        {
            //获取客户端配置信息
            MainEntry.ServerModule.BeforeLoginServer.GetCloudConfigRequest(callBack =>
            {
                // The cloud-config result is not inspected, and OnLoginClick runs whatever it
                // returns.
                OnLoginClick();
                ShowLoginBtn(false);
            });

        }
        else
        {
            ShowLoginBtn(true);
        }
    }
    /// <summary>
    /// 二、通过公众号授权微信登录回调
    /// </summary>
    /// <param name="requestCallBackData"></param>
    private void CallWXListLoginBack(ServerData requestCallBackData)
    {
        if (requestCallBackData.status)
        {
            Debug.Log("开始循环查询登录情况");
            //通过公众号授权微信登录后，循环获取登录状态（RequestWXLoginState）
            GameEntry.MonoBehaviour.StartCoroutine(StartInquireWXLoginState());
        }
        else
        {
            ShowLoginBtn(true);
        }


    }
    IEnumerator StartInquireWXLoginState()
    {
        // Reset so that a new poll after an earlier one starts from zero.
        index = 0;
        state = true;

        // index runs from 1 to 11, so there are at most 11 requests about 2 seconds apart. The
        // loop also stops once a callback clears state.
        while (index <= 10 && state)
        {
            index++;
            // A reply may arrive after later iterations have started. The index it logs is then
            // the current shared counter, and a cleared state is noticed only at the next loop
            // check.
            loginServer.RequestWXLoginState(curLoginType, callBack =>
            {
                if (callBack.status)
                {
                    Debug.Log(string.Format("当前查询第{0}次,返回code+{1}", index, callBack.code));

                    // Code 0 means logged in and 99 means keep polling. Any other code, or a
                    // failed request, ends polling and shows the button.
                    if (int.Parse(callBack.code) == 0)//当前登录状态成功
                    {
                        state = false;
                        ShowLoginBtn(false);

                        //获取账户信息
                        loginServer.WXListPlayerDataRequest(PlayerDataBack => {
                            OnLoginClick();
                        });
                    }
                    else if (int.Parse(callBack.code) == 99)
                    {
                        state = true;
                    }
                    else
                    {
                        state = false;
                        ShowLoginBtn(true);
                    }

                }
                else
                {
                    state = false;
                    ShowLoginBtn(true);
                }
            });

            yield return new WaitForSeconds(2);
        }
        // state still true means no final answer arrived within the attempts, so the button is
        // restored.
        if (state)
        {
            ShowLoginBtn(true);
        }
    }


    #endregion 微信登录


    private void ShowLoginBtn(bool isShow = true)
    {
        GameLog.Log("是否显示微信登录按钮+" + isShow.ToString());
        // tran_Init is visible exactly when the login button is hidden, so one call switches
        // between the two.
        tran_Init.gameObject.SetActive(!isShow);
        btn_Login.gameObject.SetActive(isShow);

    }
    #endregion 登录流程
}
