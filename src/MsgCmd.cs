/*
 * Base for server commands. Post and Get build a request, store its url, body and callback on the
 * instance, and start a coroutine on the app. On an HTTP or network error the stored request is
 * retried while repeatTimes is positive, after which OnTimeOut may ask the user to retry.
 * Successful responses go to the callback as text. Subclasses name their endpoint through GetMain
 * and implement Send, which returns an RSG promise.
 */
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public abstract class MsgCmd
{
    private string _key;
    protected GameApp app;
    protected Promise promise;
    /// <summary>
    /// Retries left before OnTimeOut. It defaults to 0, so unless a subclass sets it, the first
    /// failure goes straight to OnTimeOut.
    /// </summary>
    protected int repeatTimes;
    /// <summary>
    /// When false, OnTimeOut does nothing and the callback is never invoked for the failed request.
    /// </summary>
    protected bool CanRetry;
    /// <summary>
    /// The url, JSON body and callback of the last request are kept so retries reuse them; only
    /// Post assigns data.
    /// </summary>
    private string url;
    private string data;
    private Action<string> callback;

    Dictionary<string, string> requestHeader = new Dictionary<string, string>();
    public MsgCmd(GameApp _app)
    {
        app = _app;
        // This header is sent with both POST and GET requests.
        requestHeader.Add("Content-Type", "application/json");
    }

    protected void OnTimeOut()
    {
        if (!CanRetry)
        {
            return;
        }

        // Shows a retry prompt through the alert system. On confirm, repeatTimes resets to 3 and
        // the stored request is sent again, which allows four attempts (the new send plus retries
        // as the count goes 3→2→1→0) before the prompt appears again. Declining ends the request
        // without a callback.
        app.alertSystem.Show("网络好像有点问题，请重试", (res) =>
        {
            if (res)
            {
                repeatTimes = 3;
                // Because data is assigned only by Post, a non-null value selects sending again as
                // POST.
                if (this.data != null)
                {
                    app.StartCoroutine(PostRequest(url, this.data, callback));
                }
                else
                {
                    app.StartCoroutine(GetRequest(url, callback));
                }
            }
        }, AlertType.Single);

    }

    /// <summary>
    /// Example: GetMain "a" and GetSub "b" give "a-b"; with both empty the key is "-".
    /// </summary>
    public string key
    {
        get
        {
            return GetMain() + "-" + GetSub();
        }
    }

    public void Post(Dictionary<string, string> data, Action<string> receive, string url = null)
    {
        string jsonString = JsonConvert.SerializeObject(data);

        // A null url falls back to Config.API_URL, and the endpoint from GetMain is always
        // appended.
        this.url = url == null ? Config.API_URL : url;
        this.url += GetMain();
        this.data = jsonString;
        callback = receive;

        AppLog.Log("POST utl : " + url + GetMain() + " data : " + jsonString);
        app.StartCoroutine(PostRequest(this.url, this.data, this.callback));
    }
    public IEnumerator PostRequest(string url, string jsonString, Action<string> callback)
    {
        // The using block disposes the request when the coroutine ends, after the callback has
        // run.
        using (UnityWebRequest webRequest = new UnityWebRequest(url, "POST"))
        {
            byte[] jsonToSend = new System.Text.UTF8Encoding().GetBytes(jsonString);
            webRequest.uploadHandler = new UploadHandlerRaw(jsonToSend);
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            // Timeout in seconds.
            webRequest.timeout = 10;

            foreach (var i in requestHeader)
            {
                webRequest.SetRequestHeader(i.Key, i.Value);
            }

            yield return webRequest.SendWebRequest();
            // HTTP error codes and network failures both enter the retry path.
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                AppLog.Log(webRequest.error + "\n" + webRequest.downloadHandler.text + " repeatTimes : " + repeatTimes);
                if (repeatTimes > 0)
                {
                    repeatTimes--;
                    // Retries start a fresh coroutine with the stored url, body and callback, not
                    // this call's parameters.
                    app.StartCoroutine(PostRequest(this.url, this.data, this.callback));
                }
                else
                {
                    OnTimeOut();
                }
            }
            else
            {
                if (null != callback)
                {
                    callback(webRequest.downloadHandler.text);
                }
            }
        }
    }

    public void Get(Dictionary<string, string> data, Action<string> receive)
    {
        // Example: with no token and data {id: 5}, the query becomes "?type=" + OS_TYPE + "&gid="
        // + GAME_ID + "&id=5"; every pair is followed by "&" and the Substring below trims the
        // last one.
        string param = "?type=" + Config.OS_TYPE + "&gid=" + Config.GAME_ID + "&";

        if(!string.IsNullOrEmpty(app.appData.userInfo.token))
        {
            param += "token=" + app.appData.userInfo.token + "&";
        }

        foreach (var kv in data)
        {
            param += kv.Key + "=" + kv.Value + "&";
        }

        // At this point the string always ends with "&", so dropping the last character never cuts
        // a real parameter, even when data is empty.
        param = param.Substring(0, param.Length - 1);

        this.url = Config.API_URL + GetMain() + param;
        callback = receive;
        // Only the logged copy shows the token as "***"; the request URL keeps the real token.
        string logParam = param;
        if (!string.IsNullOrEmpty(app.appData.userInfo.token))
        {
            logParam = param.Replace("token=" + app.appData.userInfo.token, "token=***");
        }
        AppLog.Log("GET  url : " + Config.API_URL + GetMain() + logParam);
        app.StartCoroutine(GetRequest(this.url, this.callback));
    }
    public IEnumerator GetRequest(string url, Action<string> callback)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            foreach (var i in requestHeader)
            {
                webRequest.SetRequestHeader(i.Key, i.Value);
            }

            webRequest.timeout = 10;
            yield return webRequest.SendWebRequest();
            // Failures follow the same retry rules as PostRequest.
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                AppLog.Log(webRequest.error + "\n" + webRequest.downloadHandler.text + " repeatTimes : " + repeatTimes);
                if (repeatTimes > 0)
                {
                    repeatTimes--;
                    app.StartCoroutine(GetRequest(this.url, this.callback));
                }
                else
                {
                    OnTimeOut();
                }
            }
            else
            {
                if (null != callback)
                {
                    callback(webRequest.downloadHandler.text);
                }
            }
        }
    }
    public virtual void Receive(params object[] args) { }
    public abstract IPromise<object> Send(params object[] args);
    public virtual string GetMain() { return ""; }
    public virtual string GetSub() { return ""; }
}
