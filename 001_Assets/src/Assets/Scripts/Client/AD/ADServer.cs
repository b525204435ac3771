/*
 * Talks to the advert backend through coroutines started on GameEntry.MonoBehaviour. Every request
 * posts a form with the bearer token from ServerModule and reports a ServerData to its callback.
 * One request creates an ad reward record and keeps it in ADExpressRewardData, whose code and
 * extra are sent back by a later check. Another uploads encrypted income data. The channel request
 * caches advert IDs, which GetApplicationId searches by source type. A 401 on the create, upload
 * or check request sends the player back to login through EnterMianScenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Framework;

using Newtonsoft.Json;

using UnityEngine;
using UnityEngine.Networking;

using Object = System.Object;

public class ADServer : ServerBase
{
    /// <summary>
    /// Null until a channel advert request succeeds; until then GetApplicationId returns empty
    /// strings.
    /// </summary>
    private List<AdvertIDData> AdvertIDDatas;
    
    private string ExpressRewardAdUrl = "https://arcade-api.example/api/advert/create";

    private string CheckADUrl = "https://arcade-api.example/api/advert/check_v3";
    
    private string RewardVideoPlayEndsUrl = "https://arcade-api.example/api/advert/advert_income_flow_rsa";

    private string GetChannelAdvertUrl = "https://arcade-api.example/api/user/channel_advert";

    public ADServer(ServerModule serverModule) : base(serverModule) { }
    
    public ADExpressRewardData ADExpressRewardData { get; private set; }
    
    /// <summary>
    /// On success, the record is stored in ADExpressRewardData before the callback runs, so callers
    /// read it from there.
    /// </summary>
    public void RequestExpressRewardAd(Action<ServerData> requestConfigCallBack)
    {
        GameEntry.MonoBehaviour.StartCoroutine(CallPostExpressRewardAd(requestConfigCallBack));
    }

    private IEnumerator CallPostExpressRewardAd(Action<ServerData> requestConfigCallBack)
    {
        WWWForm form = new WWWForm();
        form.AddField("type", 1);

        using UnityWebRequest www = UnityWebRequest.Post(ExpressRewardAdUrl ,form);
        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);

        yield return www.SendWebRequest();

        ServerData sendData = new ServerData();

        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            // The failure callback still runs after the return to login starts.
            if (www.responseCode == 401)
            {
                EnterMianScenes();
            }
            sendData.status = false;
            // code carries the HTTP status, such as "401", for the caller.
            sendData.code = www.responseCode.ToString();
            sendData.msg = "网络请求失败";
            requestConfigCallBack?.Invoke(sendData);
        }
        else
        {
            string json = www.downloadHandler.text;
            GameLog.Log("创建广告:" + json);
            
            Dictionary<string, Object> resultDict = deserializeToDictionary(json);
            // Status is compared as lowercase text because a JSON boolean parsed as System.Boolean
            // prints as "True".
            string statusStr = resultDict["status"].ToString();
            if (statusStr.ToLower() == "false")
            {
                sendData.status = false;
                sendData.msg = resultDict["msg"].ToString();
                requestConfigCallBack?.Invoke(sendData);
            }

            if (statusStr.ToLower() == "true")
            {
                sendData.status = true;

                // data arrives as a nested Dictionary from deserializeToDictionary, so it is
                // serialized back to JSON and then bound to the typed class.
                ADExpressRewardData = JsonConvert.DeserializeObject<ADExpressRewardData>(JsonConvert.SerializeObject(resultDict["data"]));
                GameLog.Log("创建广告Code:" + ADExpressRewardData.code);
                
                requestConfigCallBack?.Invoke(sendData);
            }
        }
    }
    
    public void RequestRewardVideoPlayEnd(AdvertIncomeFlowRsa flowRsa, Action<ServerData> requestCallBack)
    {
        GameEntry.MonoBehaviour.StartCoroutine(CallPostRewardVideoPlayEnd(flowRsa, requestCallBack));
    }

    //上传收益
    private IEnumerator CallPostRewardVideoPlayEnd(AdvertIncomeFlowRsa flowRsa, Action<ServerData> requestCallBack)
    {
        WWWForm form = new WWWForm();
        
        // flowRsa is serialized to JSON, encrypted by the platform plugin and posted as the single
        // data field.
        string dataJson = JsonConvert.SerializeObject(flowRsa);

        string data = LanberelPlugins.Social.getEncryptData(dataJson);
        
        form.AddField("data", data);

        using UnityWebRequest www = UnityWebRequest.Post(RewardVideoPlayEndsUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);

        yield return www.SendWebRequest();

        ServerData sendData = new ServerData();

        if (www.error != null)
        {
            Debug.Log("error:" + www.error);
            if (www.responseCode == 401)
            {
                EnterMianScenes();
                // On a 401, the coroutine ends after starting the return to login and does not
                // invoke the callback.
                yield break;
            }
            sendData.status = false;
            sendData.code = www.responseCode.ToString();        
            sendData.msg = "网络请求失败";
            requestCallBack?.Invoke(sendData);
        }
        else
        {
            string json = www.downloadHandler.text;
            GameLog.Log("上传收益:" + json);

            Dictionary<string, object> resultDict = deserializeToDictionary(json);
            // bool.Parse ignores case, so "True" and "true" both parse.
            sendData.status = bool.Parse(resultDict["status"].ToString());
            
            requestCallBack?.Invoke(sendData);
        }
    }

    public void RequestCheckAD(ADExpressRewardData rewardData, Action<ServerData> requestConfigCallBack)
    {
        GameEntry.MonoBehaviour.StartCoroutine(CallPostCheckAD(rewardData, requestConfigCallBack));
    }

    //检测观看广告
    private IEnumerator CallPostCheckAD(ADExpressRewardData rewardData, Action<ServerData> requestConfigCallBack)
    {
        WWWForm form = new WWWForm();
        // code and extra come from the record saved by the create request.
        form.AddField("code", rewardData.code);
        form.AddField("extra", rewardData.extra);

        GameLog.Log("广告播放完毕Code:" + rewardData.code);
        
        using UnityWebRequest www = UnityWebRequest.Post(CheckADUrl ,form);
        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);

        yield return www.SendWebRequest();

        ServerData sendData = new ServerData();

        if (www.error != null)
        {
            Debug.Log("error:" + www.error);
            if (www.responseCode == 401)
            {
                EnterMianScenes();
            }
            sendData.status = false;
            sendData.msg = "网络请求失败";
            sendData.code = www.responseCode.ToString();
            requestConfigCallBack?.Invoke(sendData);
        }
        else
        {
            string json = www.downloadHandler.text;
            GameLog.Log("播放完毕:" + json);
            
            Dictionary<string, Object> resultDict = deserializeToDictionary(json);
            
            if (resultDict["status"].ToString().ToLower() == "false")
            {
                sendData.status = false;
                sendData.msg = resultDict["msg"].ToString();
            }
            else
            {
                // The coin data sits two levels deep, under data.data. Each level is re-serialized
                // and parsed again to reach it as a dictionary.
                Dictionary<string, object> data = deserializeToDictionary(JsonConvert.SerializeObject(deserializeToDictionary(JsonConvert.SerializeObject(resultDict["data"]))["data"]));
                if (data.ContainsKey("VideoCoin"))
                {
                    string videoCoin = data["VideoCoin"].ToString();
                    int coin = 0;
                    // A VideoCoin value that fails to parse leaves coin at 0.
                    int.TryParse(videoCoin, out coin);
                    // The server total counts as a new award only when it exceeds the local video
                    // currency. For example, 3 against a local 2 stores 3 and shows the first tip,
                    // while 2 against 2 shows the second tip.
                    if (coin > SystemManager.BaseSystem.GetVedioCurrency())
                    {
                        MainEntry.ServerModule.PersonalInfo.VideoCoin = coin;
                        // PersonalInfo is updated on MainEntry.ServerModule, not through this
                        // instance's ServerModule field.
                        SystemManager.UITipsSystem.ShowTips("获得一个视频币!", true);
                        GameLog.Log("获得一个视频币");
                    }
                    else
                    {
                        SystemManager.UITipsSystem.ShowTips("今日视频币获得次数已达上限!", true);
                        GameLog.Log("今日视频币获得次数已达上限");
                    }
                }
                else
                {
                    GameLog.Log("未包含VideoCoin");
                }
                // The check reports success whether or not a coin was granted.
                sendData.status = true;
            }
            requestConfigCallBack?.Invoke(sendData);
        }
    }


    public void RequestChannelAdvert(Action<ServerData> requestConfigCallBack)
    {
        GameEntry.MonoBehaviour.StartCoroutine(CallPostChannelAdvert(requestConfigCallBack));
    }
    
    //获取渠道广告配置
    private IEnumerator CallPostChannelAdvert(Action<ServerData> requestConfigCallBack)
    {
        WWWForm form = new WWWForm();
        // user_channel is CurChannel, which stays null until ServerModule.SetChannel is called.
        form.AddField("user_channel", ServerModule.CurChannel);
        Debug.Log($"当前渠道{ServerModule.CurChannel}");
        using UnityWebRequest www = UnityWebRequest.Post(GetChannelAdvertUrl ,form);
        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);
        yield return www.SendWebRequest();

        ServerData sendData = new ServerData();

        // Any error, not only a 401, removes the cached Token from PlayerPrefs; the in-memory
        // token is left unchanged.
        if (!string.IsNullOrEmpty(www.error))
        {
            // 删除本地缓存的token
            if (PlayerPrefs.HasKey("Token"))
            {
                PlayerPrefs.DeleteKey("Token");
            }
            sendData.status = false;
            sendData.msg = www.error;
            requestConfigCallBack?.Invoke(sendData);
        }
        else
        {
            string json = www.downloadHandler.text;
            Debug.Log($"获取媒体渠道{json}");
            Dictionary<string, Object> resultDict = deserializeToDictionary(json);
            if (resultDict["status"].ToString().ToLower() == "true")
            {
                sendData.status = true;
                
                Debug.Log("AdvertIDData" + JsonConvert.SerializeObject(resultDict["data"]));
                
                // The new list replaces any earlier one.
                AdvertIDDatas = JsonConvert.DeserializeObject<List<AdvertIDData>>(JsonConvert.SerializeObject(resultDict["data"]));

                // A non-empty SplashAD id is saved as SplashADCode. An empty one leaves any stored
                // value untouched.
                string splashAD = GetApplicationId("SplashAD");
                if (!string.IsNullOrEmpty(splashAD))
                {
                    PlayerPrefs.SetString("SplashADCode", splashAD);
                }
            }
            else
            {
                sendData.status = false;
                sendData.msg = resultDict["msg"].ToString();
            }
            
            requestConfigCallBack?.Invoke(sendData);
        }
    }

    /// <summary>
    /// Returns the application_id of the first cached entry whose source_type equals ADType, or an
    /// empty string when the list is unset or has no match.
    /// </summary>
    public string GetApplicationId(string ADType)
    {
        string applicationID = "";
        if (AdvertIDDatas != null)
        {
            AdvertIDData findAdData = AdvertIDDatas.Find((t) =>
            {
                return t.source_type == ADType;
            });

            if (findAdData != null)
            {
                applicationID = findAdData.application_id;
            }
        }
        
        return applicationID;
    }
}
