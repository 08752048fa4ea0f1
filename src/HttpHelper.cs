/*
 * Runs a GET or a multipart-form POST through UnityWebRequest as a coroutine on the given
 * MonoBehaviour and hands the finished request to a callback. Network errors and HTTP error
 * statuses are logged and go to failed, if one is given. Any other result goes to success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/*  HTTP 请求工具
 *  
 *  1.支持GET、POST
 *  
 **/
public class HttpHelper
{
    public static void HttpGet(MonoBehaviour mono, string url, Action<UnityWebRequest> success, Action<UnityWebRequest> failed = null)
    {
        // The coroutine belongs to mono, so deactivating or destroying that object stops the
        // request, and no callback fires.
        mono.StartCoroutine(HttpRequestGet(url, success, failed));
    }
    private static IEnumerator HttpRequestGet(string url, Action<UnityWebRequest> success, Action<UnityWebRequest> failed = null)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogWarning("HTTP request Error!" + request.error);
            failed?.Invoke(request);
            yield break;
        }
       
        // success is required, because it is called without a null check.
        success(request);
    }
    public static void HttpPost(MonoBehaviour mono,string url, List<IMultipartFormSection> formData, Action<UnityWebRequest> success, Action<UnityWebRequest> failed = null)
    {
        mono.StartCoroutine(HttpRequestPost(url, formData, success, failed));
    }
    private static IEnumerator HttpRequestPost(string url,  List<IMultipartFormSection> formData, Action<UnityWebRequest> success, Action<UnityWebRequest> failed = null)
    {
        UnityWebRequest request = UnityWebRequest.Post(url, formData);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogWarning("HTTP request Error!" + request.error);
            failed?.Invoke(request);
            yield break;
        }

        success(request);
    }
}
