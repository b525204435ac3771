/*
 * Handles the game's login routes: WeChat code login, a two-step WeChat list login with a status
 * check, anonymous device login, binding an anonymous account to WeChat, Apple login, and fetching
 * the user profile. Each public method only starts a coroutine on
 * Framework.GameEntry.MonoBehaviour and returns at once. The coroutine posts with UnityWebRequest,
 * parses the JSON reply through deserializeToDictionary from ServerBase, and reports through a
 * fresh ServerData passed to the callback. The state these routes share is ServerModule.Token:
 * most login routes write it, most of them also save it in PlayerPrefs under "Token", and the
 * state check, WeChat binding, list player data and user data requests send it. A login must
 * therefore finish before those calls, and profile fields land in ServerModule.PersonalInfo.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Public fields are matched to JSON keys by name when a reply is deserialized into this type, so
/// renaming a field breaks that mapping.
/// </summary>
[Serializable]
public class PushVersionData
{
    //每个包的版本号
    public string Version;

    //包的平台
    public string Platform;

    //该包当前是否可以推送更新
    public int Pushing;

    //推送方式
    public int Method;
}

/// <summary>
/// Field names are lower-case with underscores so that they match the server's JSON keys exactly;
/// force_update is an int rather than a bool.
/// </summary>
[Serializable]
public class GameVersionData {
    public int id;
    public string platform;
    public string version;
    public string share_url;
    public int force_update;
    public string resource;
}

/// <summary>
/// Keeps no state beyond its endpoint URLs, which each instance builds from
/// ServerBase.RootURLString. Every result is written into the ServerModule given to the base
/// constructor.
/// </summary>
public class LoginServer : ServerBase
{
    public LoginServer(ServerModule serverModule) : base(serverModule)
    {

    }

    /// <summary>
    /// Target of WXLoginRequest, which sends a WeChat authorization code and gets back a game token
    /// plus WeChat profile data.
    /// </summary>
    string WXLoginURL = ServerBase.RootURLString + "api/wxApp/wxRegisterS";

    /// <summary>
    /// Target of the second step of the list login (WXListPlayerDataRequest), which trades the
    /// token from the first step for a game token.
    /// </summary>
    string WXRegisterUrL = ServerBase.RootURLString + "api/wxApp/wxRegisterQ";
	
	/// <summary>
	/// Target of AnonymousLoginRequest; its reply carries TokenID directly inside data, not inside
	/// a nested token object.
	/// </summary>
	string AnonymousLoginURL = ServerBase.RootURLString + "api/wxApp/AnonymousRegister";

    /// <summary>
    /// 微信绑定
    /// </summary>
    string WXBindURL = ServerBase.RootURLString + "api/wxApp/bind";

    /// <summary>
    /// Target of AppleLoginRequest.
    /// </summary>
    string AppleLoginURL = ServerBase.RootURLString + "api/Apple/login";

    /// <summary>
    /// Fetched with GET rather than POST; the Bearer header carries the current token.
    /// </summary>
    string UserDataURL = ServerBase.RootURLString + "api/user";

    #region 微信登录
    /// <summary>
    /// 微信登录
    /// </summary>
    /// <param name="code"></param>
    /// <param name="requestDataCallback"></param>
    public void WXLoginRequest(string code, string appid, Action<ServerData> requestDataCallback)
    {
        // StartCoroutine returns immediately, and requestDataCallback runs later on Unity's main
        // thread once the response has been handled. The caller must not read ServerModule.Token
        // before that.
        Framework.GameEntry.MonoBehaviour.StartCoroutine(PostLoginWXLogin(code, appid, requestDataCallback));
    }

    /// <summary>
    /// Posts the code together with the channel, then walks the reply from status to data, then to
    /// token and wechatData. It fails out at the first missing piece, and each exit invokes the
    /// callback once.
    /// </summary>
    private IEnumerator PostLoginWXLogin(string code, string appid, Action<ServerData> requestDataCallback)
    {
        WWWForm form = new WWWForm();

        // invite_id is sent as an empty field; the key is still present in the form.
        string invote = "";
        var _source = ServerModule.CurChannel;

        string _device_no = "";

        if (string.IsNullOrEmpty(_device_no))
        {
            _device_no = "123";
        }

        form.AddField("code", code);
        form.AddField("appid", appid);
        form.AddField("invite_id", invote);
        form.AddField("source", _source);
        form.AddField("device_no", _device_no);

        using UnityWebRequest www = UnityWebRequest.Post(WXLoginURL, form);
        // The coroutine suspends here until the request completes. The using declaration disposes
        // www when the coroutine finishes, including after a yield break.
        yield return www.SendWebRequest();

        var backData = new ServerData();

        // UnityWebRequest sets error for connection failures and also for HTTP error statuses, so
        // a reply with a 4xx or 5xx status takes this branch and its body is not parsed.
        if (www.error != null)
        {

            Debug.Log("Error:" + www.error);

            backData.status = false;

            backData.msg = www.error;

            backData.code = www.responseCode.ToString();


            requestDataCallback?.Invoke(backData);
        }
        else
        {
            var json = www.downloadHandler.text;

            Debug.Log("WXLogin" + json);

            var resultDict = deserializeToDictionary(json);

            // The indexer throws if "status" is absent. The text comparison accepts both a JSON
            // boolean and a string: false serializes through ToString as "False", which lowercases
            // to "false".
            if (resultDict["status"].ToString().ToLower() == "false")
            {
                backData.status = false;

                // On a false status the server's code value is passed back as msg, not as code.
                backData.msg = resultDict["code"].ToString();

                if (null != requestDataCallback)
                {
                    requestDataCallback(backData);
                }
                yield break;
            }

            // data must be an object holding both a "token" key and a "wechatData" key. The null
            // check below catches values that are present but are not objects.
            var dataDict = resultDict["data"] as Dictionary<string, object>;

            var _Token = dataDict["token"] as Dictionary<string, object>;
            var _wechatData = dataDict["wechatData"] as Dictionary<string, object>;

            if (_Token == null || _wechatData == null)
            {
                backData.status = false;

                backData.msg = "jsonToken或者wechatData 包数据没有发送";

                requestDataCallback?.Invoke(backData);

                yield break;
            }

            // The token is saved to PlayerPrefs before the emptiness check, so an empty TokenID is
            // stored too.
            ServerModule.Token = _Token["TokenID"].ToString();

            PlayerPrefs.SetString("Token", ServerModule.Token);


            if (string.IsNullOrEmpty(ServerModule.Token))
            {
                backData.status = false;

                backData.msg = "_token错误";
            }
            else
            {
                backData.status = true;

                // int.Parse turns "1" into true and "0" into false; text that is not a number
                // throws FormatException. Each profile field is overwritten only when its key is
                // present, so earlier values survive otherwise.
                if (_Token.ContainsKey("isNew"))
                    ServerModule.PersonalInfo.IsNewUser = int.Parse(_Token["isNew"].ToString()) == 1;
                if (_wechatData.ContainsKey("unionid"))
                    ServerModule.PersonalInfo.Unionid = _wechatData["unionid"].ToString();
                if (_wechatData.ContainsKey("nickname"))
                    ServerModule.PersonalInfo.userName = _wechatData["nickname"].ToString();
                if (_wechatData.ContainsKey("headimgurl"))
                    ServerModule.PersonalInfo.userAvatar = _wechatData["headimgurl"].ToString();
            }

            if (null != requestDataCallback)
            {
                requestDataCallback(backData);
            }
        }
    }

    /// <summary>
    /// 微信列表登录
    /// </summary>
    /// <param name="code"></param>
    /// <param name="requestDataCallback"></param>
    public void WXListLoginRequest(string code, string appid, int ClientID, Action<ServerData> requestDataCallback)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(PostLoginWXListLogin(code, appid, ClientID, requestDataCallback));
    }

    /// <summary>
    /// First step of the list login. It posts the code to an external login host: ClientID 2
    /// selects the alternate endpoint, and any other value selects the default. On success it sets
    /// ServerModule.Token but does not write PlayerPrefs. RequestWXLoginState and
    /// WXListPlayerDataRequest then use that token.
    /// </summary>
    private IEnumerator PostLoginWXListLogin(string code, string appid, int ClientID, Action<ServerData> requestDataCallback)
    {

        WWWForm form = new WWWForm();
        string _domain = "http://game.example";
        form.AddField("code", code);
        form.AddField("appid", appid);
        form.AddField("domain", _domain);

        string uri = "https://login.example/code2token.php";
        if (ClientID == 2)
        {
            uri = "https://login.example/go/getUserInfo";
        }

        using UnityWebRequest www = UnityWebRequest.Post(uri, form);

        Debug.Log("000000000");

        yield return www.SendWebRequest();

        var backData = new ServerData();

        // Unlike PostLoginWXLogin, both failure paths fall through to the single callback at the
        // end of the method.
        if (www.error != null)
        {
            backData.status = false;
            backData.msg = www.error;
            backData.code = www.responseCode.ToString();
        }
        else
        {
            var json = www.downloadHandler.text;

            Debug.Log("PostLoginWXListLogin" + json);

            var resultDict = deserializeToDictionary(json);

            // All three conditions must hold. For example, {"status":"SUCCESS","token":"t"}
            // succeeds, while {"status":"success"} with no token key fails.
            if (resultDict.ContainsKey("status") && (resultDict["status"].ToString().ToLower() == "success") && resultDict.ContainsKey("token"))
            {
                ServerModule.Token = resultDict["token"].ToString();
                backData.status = true;
                requestDataCallback?.Invoke(backData);
                yield break;
            }

            backData.status = false;
            // message is optional, so msg stays unset when the reply has no such key.
            if (resultDict.ContainsKey("message"))
            {
                backData.msg = resultDict["message"].ToString();
            }
        }

        requestDataCallback?.Invoke(backData);
    }

    public void RequestWXLoginState(int ClientID,Action<ServerData> requestDataCallback)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(PostWXLoginState(ClientID,requestDataCallback));
    }

    /// <summary>
    /// Posts the current ServerModule.Token to the same host family as the list login, with the
    /// same choice of endpoint by ClientID. Any reply that has a "code" key counts as success
    /// whatever its value, and that value goes back in backData.code for the caller to interpret.
    /// </summary>
    private IEnumerator PostWXLoginState(int ClientID, Action<ServerData> requestDataCallback)
    {
        WWWForm form = new WWWForm();

        form.AddField("token", ServerModule.Token);
        string uri = "https://login.example/tokenStatus.php";
        if (ClientID == 2)
        {
            uri = "https://login.example/go/getUserStatus";
        }
        using UnityWebRequest www = UnityWebRequest.Post(uri, form);

        yield return www.SendWebRequest();

        var backData = new ServerData();

        if (www.error != null)
        {

            Debug.Log("Error:" + www.error);

            backData.status = false;

            backData.msg = www.error;

            backData.code = www.responseCode.ToString();
        }
        else
        {
            var json = www.downloadHandler.text;

            Debug.Log("PostWXLoginState" + json);

            var resultDict = deserializeToDictionary(json);

            if (resultDict.ContainsKey("code"))
            {
                backData.status = true;
                backData.code = resultDict["code"].ToString();
            }
            else
            {
                backData.status = false;
            }
        }

        requestDataCallback?.Invoke(backData);
    }

    /// <summary>
    /// 微信列表登录
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void WXListPlayerDataRequest(Action<ServerData> requestDataCallback)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(PostWXListPlayerData(requestDataCallback));
    }

    /// <summary>
    /// Second step of the list login. It sends the list-login token to WXRegisterUrL, replaces
    /// ServerModule.Token with the game's TokenID and copies the WeChat profile fields. The order
    /// of steps matches PostLoginWXLogin, except that here a missing TokenID is handled explicitly.
    /// </summary>
    private IEnumerator PostWXListPlayerData(Action<ServerData> requestDataCallback)
    {

        WWWForm form = new WWWForm();

        string invote = "";
        var _source = ServerModule.CurChannel;

        string _device_no = "";
        if (string.IsNullOrEmpty(_device_no))
        {
            _device_no = "123";
        }
        form.AddField("token", ServerModule.Token);
        form.AddField("source", _source);
        form.AddField("invite_id", invote);
        form.AddField("device_no", _device_no);

        using UnityWebRequest www = UnityWebRequest.Post(WXRegisterUrL, form);

        yield return www.SendWebRequest();

        var backData = new ServerData();

        if (www.error != null)
        {

            Debug.Log("Error:" + www.error);

            backData.status = false;

            backData.msg = www.error;

            backData.code = www.responseCode.ToString();


            requestDataCallback?.Invoke(backData);
        }
        else
        {
            var json = www.downloadHandler.text;

            Debug.Log("PostWXListPlayerData" + json);

            var resultDict = deserializeToDictionary(json);

            if (resultDict["status"].ToString().ToLower() == "false")
            {
                backData.status = false;

                backData.msg = resultDict["code"].ToString();

                if (null != requestDataCallback)
                {
                    requestDataCallback(backData);
                }
                yield break;
            }

            var dataDict = resultDict["data"] as Dictionary<string, object>;

            var _Token = dataDict["token"] as Dictionary<string, object>;
            var _wechatData = dataDict["wechatData"] as Dictionary<string, object>;
            if (_Token == null || _wechatData == null)
            {
                backData.status = false;

                backData.msg = "jsonToken或者wechatData 包数据没有发送";

                requestDataCallback?.Invoke(backData);

                yield break;
            }
            // Without TokenID, the token is cleared both in memory and in PlayerPrefs, so neither
            // one keeps the list-login token; the emptiness check below then reports failure.
            if (_Token.ContainsKey("TokenID"))
            {
                ServerModule.Token = _Token["TokenID"].ToString();
                PlayerPrefs.SetString("Token", ServerModule.Token);

            }
            else
            {
                ServerModule.Token = "";
                if (PlayerPrefs.HasKey("Token"))
                {
                    PlayerPrefs.DeleteKey("Token");
                }
            }
            // On an empty token the profile is left untouched and the callback fires here. Profile
            // fields are copied only once a usable token exists.
            if (string.IsNullOrEmpty(ServerModule.Token))
            {
                backData.status = false;

                backData.msg = "_token错误";

                requestDataCallback?.Invoke(backData);

                yield break;
            }
            else
            {
                if (_Token.ContainsKey("isNew"))
                    ServerModule.PersonalInfo.IsNewUser = int.Parse(_Token["isNew"].ToString()) == 1;
                if (_wechatData.ContainsKey("unionid"))
                    ServerModule.PersonalInfo.Unionid = _wechatData["unionid"].ToString();
                if (_wechatData.ContainsKey("nickname"))
                    ServerModule.PersonalInfo.userName = _wechatData["nickname"].ToString();
                if (_wechatData.ContainsKey("headimgurl"))
                    ServerModule.PersonalInfo.userAvatar = _wechatData["headimgurl"].ToString();

                backData.status = true;
            }


            if (null != requestDataCallback)
            {
                requestDataCallback(backData);
            }
        }
    }


    #endregion

    #region 游客登录（快速登录,试玩登录）
    /// <summary>
    /// 游客账号绑定微信
    /// </summary>
    public void AnonymousLoginWXLoginRequest(string code, string appid, Action<ServerData> requestDataCallback)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(PostAnonymousLoginWXLogin(code, appid, requestDataCallback));
    }

    /// <summary>
    /// Binds the current guest account to WeChat. The Bearer header carries the guest token, and
    /// the reply is handled like a WeChat login: the token it returns replaces ServerModule.Token
    /// and is saved.
    /// </summary>
    private IEnumerator PostAnonymousLoginWXLogin(string code, string appid, Action<ServerData> requestDataCallback)
    {
        WWWForm form = new WWWForm();

        form.AddField("code", code);
        form.AddField("appid", appid);

        using UnityWebRequest www = UnityWebRequest.Post(WXBindURL, form);

        // The header has to be set before SendWebRequest; the request is already in flight after
        // the yield below.
        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);

        yield return www.SendWebRequest();

        ServerData backData = new ServerData();
        if (www.error != null)
        {

            Debug.Log("Error:" + www.error);

            backData.status = false;

            backData.msg = www.error;

            backData.code = www.responseCode.ToString();


            requestDataCallback?.Invoke(backData);
        }
        else
        {
            var json = www.downloadHandler.text;

            Debug.Log("WXLogin" + json);

            var resultDict = deserializeToDictionary(json);

            if (resultDict["status"].ToString().ToLower() == "false")
            {
                backData.status = false;

                backData.msg = resultDict["code"].ToString();

                requestDataCallback?.Invoke(backData);
                yield break;
            }

            var dataDict = resultDict["data"] as Dictionary<string, object>;

            var _Token = dataDict["token"] as Dictionary<string, object>;
            var _wechatData = dataDict["wechatData"] as Dictionary<string, object>;

            if (_Token == null || _wechatData == null)
            {
                backData.status = false;

                backData.msg = "jsonToken或者wechatData 包数据没有发送";

                requestDataCallback?.Invoke(backData);

                yield break;
            }

            ServerModule.Token = _Token["TokenID"].ToString();

            PlayerPrefs.SetString("Token", ServerModule.Token);


            if (string.IsNullOrEmpty(ServerModule.Token))
            {
                backData.status = false;

                backData.msg = "_token错误";
            }
            else
            {
                backData.status = true;

                if (_Token.ContainsKey("isNew"))
                    ServerModule.PersonalInfo.IsNewUser = int.Parse(_Token["isNew"].ToString()) == 1;
                if (_wechatData.ContainsKey("unionid"))
                    ServerModule.PersonalInfo.Unionid = _wechatData["unionid"].ToString();
                if (_wechatData.ContainsKey("nickname"))
                    ServerModule.PersonalInfo.userName = _wechatData["nickname"].ToString();
                if (_wechatData.ContainsKey("headimgurl"))
                    ServerModule.PersonalInfo.userAvatar = _wechatData["headimgurl"].ToString();
            }

            if (null != requestDataCallback)
            {
                requestDataCallback(backData);
            }
        }
    }

    //游客登录
    public void AnonymousLoginRequest(string device_no, Action<ServerData> requestDataCallback)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(CallAnonymousLogin(device_no,requestDataCallback));
    }

    /// <summary>
    /// The device number comes from the caller here rather than being filled in locally. The token
    /// is saved to PlayerPrefs only when it is non-empty, unlike the WeChat paths, which save
    /// before checking.
    /// </summary>
    IEnumerator CallAnonymousLogin(string device_no,Action<ServerData> requestDataCallback)
    {
        WWWForm form = new WWWForm();

        string invote = "";
        var _source = ServerModule.CurChannel;

        form.AddField("source", _source);
        form.AddField("invite_id", invote);
        form.AddField("device_no", device_no);

        using UnityWebRequest www = UnityWebRequest.Post(AnonymousLoginURL, form);
      
        yield return www.SendWebRequest();

        var backData = new ServerData();

        if (www.error != null)
        {
            Debug.Log("Error:" + www.error);

            backData.status = false;

            backData.msg = www.error;

            backData.code = www.responseCode.ToString();

            requestDataCallback?.Invoke(backData);
        }
        else
        {
            var json = www.downloadHandler.text;

            Debug.Log("CallAnonymousLogin" + json);

            var resultDict = deserializeToDictionary(json);

            if (resultDict["status"].ToString().ToLower() == "false")
            {
                backData.status = false;

                backData.msg = resultDict["code"].ToString();
                requestDataCallback?.Invoke(backData);
                yield break;
            }

            var dataDict = resultDict["data"] as Dictionary<string, object>;
            // Reads TokenID straight from data; there is no nested token or wechatData object on
            // this route.
            if (dataDict.ContainsKey("TokenID"))
            {
                ServerModule.Token = dataDict["TokenID"].ToString();


                if (string.IsNullOrEmpty(ServerModule.Token))
                {
                    backData.status = false;

                    backData.msg = "_token错误";
                    requestDataCallback?.Invoke(backData);
                    yield break;
                }
                else
                {
                    backData.status = true;
                    PlayerPrefs.SetString("Token", ServerModule.Token);
                    requestDataCallback?.Invoke(backData);
                }

            }
            else
            {
                backData.status = false;

                backData.msg = "jsonToken或者wechatData 包数据没有发送";

                requestDataCallback?.Invoke(backData);
            }
        }
    }
    #endregion

    #region Apple登录
    /// <summary>
    /// 苹果登录
    /// </summary>
    /// <param name="userid"></param>
    /// <param name="idtoken"></param>
    /// <param name="requestDataCallback"></param>
    public void AppleLoginRequest(string userid, string idtoken, Action<ServerData> requestDataCallback)
    {
        Debug.Log("AppleLoginRequest");
        Framework.GameEntry.MonoBehaviour.StartCoroutine(PostAppleLogin(userid, idtoken, requestDataCallback));
    }
    /// <summary>
    /// userid is sent as the issuer field and idtoken as identityToken, alongside the channel and
    /// an empty invite_id. No profile fields are copied from this reply; only the token is kept.
    /// </summary>
    private IEnumerator PostAppleLogin(string userid, string idtoken, Action<ServerData> requestDataCallback)
    {

        WWWForm form = new WWWForm();

        form.AddField("issuer", userid);

        form.AddField("identityToken", idtoken);

        string invote = "";

        var _source = ServerModule.CurChannel;

        form.AddField("invite_id", invote);
        form.AddField("source", _source);

        using UnityWebRequest www = UnityWebRequest.Post(AppleLoginURL, form);

        yield return www.SendWebRequest();

        var backData = new ServerData();

        if (www.error != null)
        {

            Debug.Log("Error:" + www.error);

            backData.status = false;

            // On this route a network or HTTP error leaves msg unset and reports only the response
            // code.
            backData.code = www.responseCode.ToString();

            requestDataCallback?.Invoke(backData);
        }
        else
        {
            var json = www.downloadHandler.text;
            Debug.Log("applelogin:" + json);
            var resultDict = deserializeToDictionary(json);

            if (resultDict["status"].ToString().ToLower() == "false")
            {
                backData.status = false;

                backData.msg = resultDict["code"].ToString();

                requestDataCallback?.Invoke(backData);

                yield break;
            }
            var dataDict = resultDict["data"] as Dictionary<string, object>;

            // Checked before indexing "token" so that a reply without a data object fails with
            // status false instead of throwing.
            if (dataDict == null)
            {
                backData.status = false;
                requestDataCallback?.Invoke(backData);
                yield break;
            }
            var _Token = dataDict["token"] as Dictionary<string, object>;

            if (_Token == null)
            {
                backData.status = false;

                backData.msg = "jsonToken 包数据没有发送";

                requestDataCallback?.Invoke(backData);

                yield break;
            }

            // The indexer throws if the token object lacks TokenID. The value is saved before the
            // emptiness check, as in the WeChat login.
            ServerModule.Token = _Token["TokenID"].ToString();
            PlayerPrefs.SetString("Token", ServerModule.Token);


            if (string.IsNullOrEmpty(ServerModule.Token))
            {
                backData.status = false;

                backData.msg = "_token错误";

                requestDataCallback?.Invoke(backData);

                yield break;
            }

            backData.status = true;

            requestDataCallback?.Invoke(backData);
        }
    }
    #endregion
    /// <summary>
    /// 获取用户信息
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void RequestUserData(Action<ServerData> requestDataCallback)
    {
        Framework.GameEntry.MonoBehaviour.StartCoroutine(CallPostUserData(requestDataCallback));
    }

    /// <summary>
    /// GET with the Bearer token. On success it copies whichever profile keys are present into
    /// ServerModule.PersonalInfo. Callers normally run this after a login has set
    /// ServerModule.Token.
    /// </summary>
    IEnumerator CallPostUserData(Action<ServerData> requestDataCallback)
    {

        using UnityWebRequest www = UnityWebRequest.Get(UserDataURL);
        www.SetRequestHeader("Authorization", "Bearer " + ServerModule.Token);
        yield return www.SendWebRequest();

        ServerData backData = new ServerData();

        if (www.error != null)
        {
            backData.status = false;
            backData.code = www.responseCode.ToString();

            // Any request error, whether a timeout or a 401, deletes the stored token, so the
            // saved credential is not reused afterwards. ServerModule.Token itself is left as it
            // is.
            if (PlayerPrefs.HasKey("Token"))
            {
                PlayerPrefs.DeleteKey("Token");
            }

            requestDataCallback?.Invoke(backData);

        }
        else
        {
            var json = www.downloadHandler.text;

            Debug.Log("请求用户数据" + json);

            var resultDict = deserializeToDictionary(json);
            if (resultDict["status"].ToString().ToLower() == "false")
            {
                backData.status = false;
                // This endpoint reports its failure text under "msg", whereas the login routes
                // pass back "code".
                backData.msg = resultDict["msg"].ToString();

            }
            else
            {
                var dataDict = resultDict["data"] as Dictionary<string, object>;


                // Round-trips data through JSON text and parses it again, so userDict has the same
                // shape that deserializeToDictionary gives for top-level replies.
                var _dataStr = JsonConvert.SerializeObject(dataDict);

                if (!string.IsNullOrEmpty(_dataStr))
                {

                    Dictionary<string, object> userDict = deserializeToDictionary(_dataStr);

                    // Level and VideoCoin go through int.Parse, so a non-numeric value throws.
                    // RegisterTime is kept as the server's text.
                    if (userDict.ContainsKey("Level"))
                        ServerModule.PersonalInfo.userLevel = int.Parse(userDict["Level"].ToString());

                    if (userDict.ContainsKey("UserId"))
                        ServerModule.PersonalInfo.userId = userDict["UserId"].ToString();

                    if (userDict.ContainsKey("Name"))
                        ServerModule.PersonalInfo.userName = userDict["Name"].ToString();

                    if (userDict.ContainsKey("Avatar"))
                        ServerModule.PersonalInfo.userAvatar = userDict["Avatar"].ToString();

                    if (userDict.ContainsKey("VideoCoin"))
                        ServerModule.PersonalInfo.VideoCoin = int.Parse(userDict["VideoCoin"].ToString());

                    if (userDict.ContainsKey("RegisterTime"))
                        ServerModule.PersonalInfo.RegisterTime = userDict["RegisterTime"].ToString();

                    backData.status = true;
                }

            }

            // A single callback covers both the false-status and the success branch.
            requestDataCallback?.Invoke(backData);
        }
    }
}
