/*
 * Get builds the request URL from the server base, the api name and the escaped arguments, then
 * starts a coroutine that waits for HttpClient on the main thread. The coroutine polls the task
 * once per frame, so onDone always runs inside Unity's update loop. All requests share one static
 * client with a ten-second timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 游戏服务器请求：GET 服务器地址/api?参数，完成后在主线程回调返回的文本，失败时回调null。
/// 服务器地址来自环境变量GAME_SERVER_URL。
/// </summary>
public class HttpTool : MonoSingletonBase<HttpTool>
{
    public const string ServerUrlKey = "GAME_SERVER_URL";
    public const string DefaultServerUrl = "http://127.0.0.1:8620/";

    private static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };

    public static string ServerUrl
    {
        get
        {
            string url = Environment.GetEnvironmentVariable(ServerUrlKey);
            // An unset or empty environment variable falls back to DefaultServerUrl.
            return string.IsNullOrEmpty(url) ? DefaultServerUrl : url;
        }
    }

    public override void Init()
    {
    }

    public void Get(string api, Dictionary<string, object> args, Action<string> onDone)
    {
        // Trimming the slash first yields exactly one slash whether or not the base ends in one:
        // api "rank" with id 5 and name "a b" gives base/rank?id=5&name=a%20b.
        StringBuilder url = new StringBuilder(ServerUrl.TrimEnd('/')).Append('/').Append(api);
        char separator = '?';
        foreach (var arg in args)
        {
            // Convert.ToString turns a null value into an empty string, so such an argument is
            // sent as "key=".
            url.Append(separator).Append(Uri.EscapeDataString(arg.Key)).Append('=').Append(Uri.EscapeDataString(Convert.ToString(arg.Value)));
            separator = '&';
        }
        StartCoroutine(IEGet(url.ToString(), onDone));
    }

    IEnumerator IEGet(string url, Action<string> onDone)
    {
        Task<string> task = client.GetStringAsync(url);
        while (!task.IsCompleted)
        {
            yield return null;
        }
        string result = null;
        // A faulted or cancelled task, such as one that timed out, leaves result null, which is
        // what onDone then receives.
        if (task.Status == TaskStatus.RanToCompletion)
        {
            result = task.Result;
        }
        else
        {
            Debug.LogWarning("Http Get " + url + " failed: " + task.Exception.GetBaseException().Message);
        }
        if (onDone != null)
        {
            onDone(result);
        }
    }
}
