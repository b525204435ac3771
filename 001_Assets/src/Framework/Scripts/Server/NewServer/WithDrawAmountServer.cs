/*
 * Runs the video-coin withdrawal requests against the game server: the withdrawal amount list,
 * submitting a withdrawal, checking an order's status and reading the withdrawal history. Each
 * public method starts a coroutine that posts with the Bearer token from ServerModule.Token and
 * parses the reply with deserializeToDictionary. The coroutine caches the typed data payload in a
 * read-only property and reports through ServerData in the callback. Replies from the list and
 * withdrawal endpoints also overwrite ServerModule.PersonalInfo.VideoCoin with the server's
 * balance. A 401 response makes every request call EnterMianScenes from ServerBase before it
 * reports failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 提现请求数据类
/// </summary>
[Serializable]
public class WithdrawRedRequest
{
    /// <summary>
    /// Filled from the data of a withdrawal reply, not sent to the server. video_coin becomes the
    /// local balance.
    /// </summary>
    public int video_coin;

    public string orderID;

    public int decrement_video_coin;
}


/// <summary>
/// One entry in the withdrawal history; the whole data array of the record reply deserializes into
/// a list of these. The meanings of status and money are set by the server.
/// </summary>
[Serializable]
public class WithDrawRecordData
{
    public int id;

    public int status; //状态

    public string billno;

    public int money;

    public string msg;

    public string created_at;
}

/// <summary>
/// 微信普通支付data
/// </summary>
[Serializable]
public class WXOrdinaryPaymentData
{
    //支付状态信息
    public string message;

    //支付代码
    public int payStatus;
}


/// <summary>
/// Holds the most recent payload from each endpoint in the properties below. They are replaced only
/// by successful replies, so a failed request keeps the previous value.
/// </summary>
public class WithdrawRedServer : ServerBase
{

    /// <summary>
    /// Posted to by RequestWXOrdinaryPayment with cash_id and amount.
    /// </summary>
    string WithDrawUrl = RootURLString + "api/Pay/wxVideoCoinPayment";

    /// <summary>
    /// 获取提现金额列表URL
    /// </summary>
    string WithdrawalAmountListURL = RootURLString + "api/Pay/wxVideoCoinPaymentList";

    /// <summary>
    /// 提现记录
    /// </summary>
    string WithDrawRecordUrl = RootURLString + "api/Pay/wxVideoCoinPaymentRecords";

    /// <summary>
    /// Posted to by RequestWXOrderInquiry with order_id.
    /// </summary>
    string WXOrderInquiryUrl = RootURLString + "api/Pay/wxVideoCoinOrderStatus";

    
    #region 提现属性
    /// <summary>
    /// 提现请求数据
    /// </summary>
    public WithdrawRedRequest WithdrawRedRequest
    {
        // Only this class can set it, and it stays null until the first reply with a "true"
        // status.
        get;
        private set;
    }

    /// <summary>
    /// 提现记录数据
    /// </summary>
    public List<WithDrawRecordData> WithDrawRecordDatas
    {
        get;
        private set;
    }

    /// <summary>
    /// 提现金额列表相关数据属性
    /// </summary>
    public WithdrawRedInfo WithdrawRedInfo
    {
        get;
        private set;
    }

    public WXOrdinaryPaymentData WXOrdinaryPaymentData
    {
        get;
        private set;
    }

    #endregion

    public WithdrawRedServer(ServerModule serverModule) : base(serverModule)
    {

    }






    /// <summary>
    /// 请求微信支付
    /// </summary>
    /// <param name="cash_id"></param>
    /// <param name="amount"></param>
    /// <param name="requestDataCallback"></param>
    public void RequestWXOrdinaryPayment(int cash_id, int amount, Action<ServerData> requestDataCallback)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(CallPostWithDaw(cash_id, amount, requestDataCallback));
    }

    /// <summary>
    /// Posts the withdrawal. The status text is compared with "false" and then with "true", and any
    /// other value leaves backData at its defaults; the callback runs in every case once a reply
    /// arrives.
    /// </summary>
    IEnumerator CallPostWithDaw(int cash_id, int amount, Action<ServerData> requestDataCallback)
    {
        WWWForm form = new WWWForm();

        form.AddField("cash_id", cash_id);
        form.AddField("amount", amount);

        using UnityWebRequest www = UnityWebRequest.Post(WithDrawUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);

        yield return www.SendWebRequest();
        ServerData backData = new ServerData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            // A 401 status leads to EnterMianScenes, and the callback still runs afterwards with
            // status false.
            if (www.responseCode == 401)
            {
                EnterMianScenes();
            }
            backData.status = false;
            backData.code = www.responseCode.ToString();
            requestDataCallback?.Invoke(backData);
        }
        else
        {
            var resultDict = deserializeToDictionary(www.downloadHandler.text);

            string _status = resultDict["status"].ToString();

            if (_status.ToLower() == "false")
            {
                backData.status = false;
                backData.code = resultDict["code"].ToString();
                backData.msg = resultDict["msg"].ToString();
            }

            if (_status.ToLower() == "true")
            {
                backData.status = true;
                // The data object is round-tripped through JSON into the typed class. For example,
                // a reply whose data holds video_coin 120 sets PersonalInfo.VideoCoin to 120.
                WithdrawRedRequest = JsonConvert.DeserializeObject<WithdrawRedRequest>(JsonConvert.SerializeObject(resultDict["data"]));

                ServerModule.PersonalInfo.VideoCoin = WithdrawRedRequest.video_coin;
            }

            
            requestDataCallback?.Invoke(backData);
        }
    }

    /// <summary>
    /// 请求提现记录
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void RequestWithDrawRecord(Action<ServerData> requestDataCallback)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(CallPostGetRecorrd(requestDataCallback));
    }

    /// <summary>
    /// Posts an empty form and tests the error in the reverse order from the other requests,
    /// checking for success first. A true status replaces the whole cached record list; any other
    /// status keeps the previous list.
    /// </summary>
    IEnumerator CallPostGetRecorrd(Action<ServerData> requestDataCallback)
    {
        WWWForm form = new WWWForm();
        using UnityWebRequest www = UnityWebRequest.Post(WithDrawRecordUrl, form);

        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);
        yield return www.SendWebRequest();

        ServerData backData = new ServerData();

        if (string.IsNullOrEmpty(www.error))
        {
            var resultDict = deserializeToDictionary(www.downloadHandler.text);

            if (resultDict["status"].ToString().ToLower() == "true")
            {
                WithDrawRecordDatas = JsonConvert.DeserializeObject<List<WithDrawRecordData>>(JsonConvert.SerializeObject(resultDict["data"]));
                backData.status = true;
            }
            else
            {
                backData.status = false;
            }

            requestDataCallback?.Invoke(backData);
        }
        else
        {
            backData.status = false;
            if (www.responseCode == 401)
            {
                EnterMianScenes();
            }

            requestDataCallback?.Invoke(backData);
        }
    }

    /// <summary>
    /// 获取提现金额列表
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void GetWithdrawalAmountList(Action<ServerData> requestDataCallback)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(CallGetWithdrawAmountListBack(requestDataCallback));
    }


    /// <summary>
    /// 获取提现金额列表
    /// </summary>
    /// <param name="requestDataCallback"></param>
    IEnumerator CallGetWithdrawAmountListBack(Action<ServerData> requestDataCallback)
    {
        WWWForm form = new WWWForm();

        using UnityWebRequest www = UnityWebRequest.Post(WithdrawalAmountListURL, form);

        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);

        yield return www.SendWebRequest();

        ServerData backData = new ServerData();

        // Reports a fixed network-error message together with the HTTP code.
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            if (www.responseCode == 401)
            {
                EnterMianScenes();
            }
            backData.status = false;
            backData.msg = "网络连接错误";
            backData.code = www.responseCode.ToString();
            requestDataCallback?.Invoke(backData);
        }
        else
        {
            var json = www.downloadHandler.text;
            Debug.Log(json);
            var resultDict = deserializeToDictionary(json);

            string _status = resultDict["status"].ToString();

            if (_status.ToLower() == "false")
            {
                backData.status = false;
            }

            if (_status.ToLower() == "true")
            {
                backData.status = true;

              string dataJson = JsonConvert.SerializeObject(resultDict["data"]);

                if (string.IsNullOrEmpty(dataJson))
                {
                    backData.status = false;
                    backData.msg = "服务器DATA数据格式错误！";
                }
                else
                {
                    // WithdrawRedInfo must carry video_coin; its value replaces the local balance,
                    // and the log line prints both values so they can be compared.
                    WithdrawRedInfo = JsonConvert.DeserializeObject<WithdrawRedInfo>(dataJson);

                    ServerModule.PersonalInfo.VideoCoin = WithdrawRedInfo.video_coin;

                    GameLog.Log(string.Format("提现列表视屏币数量为：{0},VideoCount={1}", WithdrawRedInfo.video_coin, ServerModule.PersonalInfo.VideoCoin));
                }
            }
            if (null != requestDataCallback)
            {
                requestDataCallback(backData);
            }
        }
    }
    

    /// <summary>
    /// 查询状态
    /// </summary>
    /// <param name="order_id"></param>
    /// <param name="requestConfigCallBack"></param>
    public void RequestWXOrderInquiry(string order_id, Action<ServerData> requestConfigCallBack)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(CallWXOrderInquiryBack(order_id, requestConfigCallBack));
    }

    /// <summary>
    /// Checks the status of an order. A true status takes the message from data, and a false status
    /// takes it from the top-level "msg". The callback runs only when the status text is "true" or
    /// "false"; any other value ends the coroutine without invoking it.
    /// </summary>
    private IEnumerator CallWXOrderInquiryBack(string order_id, Action<ServerData> requestConfigCallBack)
    {
        WWWForm form = new WWWForm();

        form.AddField("order_id", order_id);

        using UnityWebRequest www = UnityWebRequest.Post(WXOrderInquiryUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);

        yield return www.SendWebRequest();

        ServerData backData = new ServerData();

        if (www.error != null)
        {

            Debug.Log("error:" + www.error);
            if (www.responseCode == 401)
            {
                EnterMianScenes();
            }
            backData.status = false;

            backData.code = www.responseCode.ToString();

            backData.msg = "网络请求失败";

            requestConfigCallBack?.Invoke(backData);
        }
        else
        {
            var json = www.downloadHandler.text;
            var resultDict = deserializeToDictionary(json);

            string _status = resultDict["status"].ToString();

            if (_status.ToLower() == "true")
            {
                backData.status = true;
                WXOrdinaryPaymentData = JsonConvert.DeserializeObject<WXOrdinaryPaymentData>(JsonConvert.SerializeObject(resultDict["data"]));

                backData.msg = WXOrdinaryPaymentData.message;

                requestConfigCallBack?.Invoke(backData);
            }

            if (_status.ToLower() == "false")
            {
                backData.status = false;
                backData.msg = resultDict["msg"].ToString();
                requestConfigCallBack?.Invoke(backData);
            }
      
        }
    }
}
