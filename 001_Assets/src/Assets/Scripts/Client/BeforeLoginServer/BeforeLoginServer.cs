/*
 * Makes the two requests needed before login: a version check and a cloud config download. Both
 * run as coroutines on GameEntry.MonoBehaviour without an auth header and report a ServerData to
 * their callback. A successful version check stores the response data in curVersionData. A
 * successful config download rebuilds systemConstantDatas from its SystemConstant section. Both
 * fields keep their previous values when a request fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

using Framework;

public class BeforeLoginServer : ServerBase
{
    private string CheckVersionUrl = "https://arcade-api.example/api/games_version";

    private string CloudConfigURL = "https://arcade-api.example/config/CloudConfig.json";

    public VersionData curVersionData;

    public Dictionary<string, SystemConstantInfo> systemConstantDatas;

    public BeforeLoginServer(ServerModule serverModule) : base(serverModule) { }
    
    public void CheckVersion(Action<ServerData> requestDataCallback)
    {
        // The platform is the channel set through ServerModule.SetChannel, and is null if it was
        // never set.
        string platform = ServerModule.CurChannel;
        
        GameEntry.MonoBehaviour.StartCoroutine(CallPostCheckVersion(platform, requestDataCallback));
    }

    private IEnumerator CallPostCheckVersion(string platform, Action<ServerData> requestDataCallback)
    {
        WWWForm form = new WWWForm();
        Debug.Log($"platform{platform}");
        form.AddField("platform", platform);

        using UnityWebRequest www = UnityWebRequest.Post(CheckVersionUrl, form);
        yield return www.SendWebRequest();

        ServerData sendData = new ServerData();
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Error:" + www.error);
            sendData.status = false;
            sendData.msg = www.error;
            sendData.code = www.responseCode.ToString();
            requestDataCallback?.Invoke(sendData);
        }
        else
        {
            string json = www.downloadHandler.text;
            GameLog.Log("CheckVersion" + json);
            Dictionary<string, object> resultDict = deserializeToDictionary(json);
            GameLog.Log("CheckVersion_0");
            if (resultDict["status"].ToString().ToLower() == "false")
            {
                sendData.status = false;
                sendData.msg = "检测版本号请求失败！status=false!";
                requestDataCallback?.Invoke(sendData);
                // yield break stops the callback from firing a second time at the end.
                yield break;
            }
            
            // deserializeToDictionary turns nested JSON objects into Dictionary values, so this
            // test passes only for an object. An array or a null value gives status false.
            if (resultDict["data"] is Dictionary<string, object>)
            {
                sendData.status = true;
                GameLog.Log("CheckVersion_1");
                curVersionData = JsonConvert.DeserializeObject<VersionData>(JsonConvert.SerializeObject(resultDict["data"]));
                GameLog.Log("CheckVersion_2");
            }
            else
            {
                sendData.status = false;
            }
            
            requestDataCallback?.Invoke(sendData);
        }
    }

    public void GetCloudConfigRequest(Action<ServerData> requestDataCallback)
    {
        GameEntry.MonoBehaviour.StartCoroutine(CallCloudConfigBack(requestDataCallback));
    }
    
    private IEnumerator CallCloudConfigBack(Action<ServerData> requestDataCallback)
    {
        using UnityWebRequest www = UnityWebRequest.Get(CloudConfigURL + "?t=" + TimeTool.GetNowDayTimeInt());

        yield return www.SendWebRequest();
        ServerData sendData = new ServerData();

        // Unlike CheckVersion, this tests the error for null rather than empty, and sets no code
        // or msg.
        if (www.error != null)
        {
            sendData.status = false;
            Debug.Log(www.error);
            requestDataCallback?.Invoke(sendData);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> data = deserializeToDictionary(json);

            // Without a SystemConstant section, the request reports failure and the previous table
            // remains.
            if (data.ContainsKey("SystemConstant"))
            {
                Dictionary<string, object> dataDictionary =
                    deserializeToDictionary(JsonConvert.SerializeObject(data["SystemConstant"]));
                
                // A fresh table is built each time, so constants missing from the new file
                // disappear. An entry such as {"value1": 5, "value2": 10} becomes a
                // SystemConstantInfo with value1 5 and value2 10.
                systemConstantDatas = new Dictionary<string, SystemConstantInfo>();
                
                foreach (KeyValuePair<string, object> d in dataDictionary)
                {
                    SystemConstantInfo systemConstantInfo =
                        JsonConvert.DeserializeObject<SystemConstantInfo>(JsonConvert.SerializeObject(d.Value));
                    systemConstantDatas.Add(d.Key, systemConstantInfo);
                }
                
                sendData.status = true;
            }
            else
            {
                sendData.status = false;
            }
            
            requestDataCallback?.Invoke(sendData);
        }
    }
}
