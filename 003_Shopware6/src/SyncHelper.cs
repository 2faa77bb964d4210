using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Shopware_6
 {
  /// <summary>
  /// Blocking wrappers around HttpClient calls, each bounded by the shared Timeout in milliseconds.
  /// </summary>
  public class SyncHelper
   {
    public static int Timeout = 3000;

    /// <summary>
    /// Uses the cancellation token of the given Triade's Cts.
    /// </summary>
    public static (HttpResponseMessage?, object?) GetHelper(
     Base.Triade triade,
     HttpClient httpClient,
     string requestUri)
     => GetHelper(httpClient, requestUri, triade.Cts.Token);

    /// <summary>
    /// GetHelper: Als Wrapper gedacht um die schon vorhandenen Sync-Methoden (GetStringAsync, GetFileAsync...)
    /// des Httpclients 'abzulösen'. Bei einer fehlerhaften Anfrage, wird immer 'null' als JSON-Obj zurückgeliefert.
    /// </summary>
    /// <param name="client"></param>
    /// <param name="requestUri"></param>
    /// <param name="token"></param>
    /// <returns>null=Fehler! oder JSON-Obj</returns>
    public static (HttpResponseMessage?, object?) GetHelper(
     HttpClient client,
     string requestUri,
     CancellationToken token)
     {
      // The request is cancelled once Timeout expires; a cancelled or failed request leaves
      // response null.
      HttpResponseMessage? response = null;
      using (var cts = CancellationTokenSource.CreateLinkedTokenSource(token))
      using (var task = client.GetAsync(requestUri, cts.Token))
      {
       cts.CancelAfter(Timeout);
       try { response = task.Result; } catch (AggregateException) { }
      }
      // Any non-success status is replaced by a fresh 409 response, so the caller never sees the
      // real status or body.
      if (response != null && response.IsSuccessStatusCode)
       {
        var tcontent = response.Content.ReadAsStringAsync();
        tcontent.Wait();
        string content = tcontent.Result;
        // Untyped deserialization, so the object is a JObject, a JArray or a primitive depending
        // on the body.
        return (response, Newtonsoft.Json.JsonConvert.DeserializeObject(content));
       }
      return (new HttpResponseMessage(System.Net.HttpStatusCode.Conflict), null);
     }

    /// <summary>
    /// Returns null both on success and when reading the body takes longer than Timeout, so null
    /// alone does not mean success.
    /// </summary>
    public static string? DecodeHttpResponseMessage(HttpResponseMessage response)
    {
     // Der normale Erfolgsfall...
     if (response.IsSuccessStatusCode) return null;

     // Fehler über den Inhalt der Antwort
     var task = response.Content.ReadAsStringAsync();
     return task.Wait(Timeout) ? task.Result : null;
    }
   }

  /// <summary>
  /// Async counterparts; unlike SyncHelper, a failed request returns the real response with a null
  /// object.
  /// </summary>
  public class AsyncHelper
   {
    public static async Task<(HttpResponseMessage, object?)> GetHelperAsync(
     Base.Triade triade,
     HttpClient httpClient,
     string requestUri)
     => await GetHelperAsync(httpClient, requestUri, triade.Cts.Token);

    public static async Task<(HttpResponseMessage, object?)> GetHelperAsync(
     HttpClient client,
     string requestUri,
     CancellationToken token)
     {
      var response = await client.GetAsync(requestUri, token);
      if (response.IsSuccessStatusCode)
       {
        var content = await response.Content.ReadAsStringAsync();
        return (response, Newtonsoft.Json.JsonConvert.DeserializeObject(content));
       }
      return (response, null);
     }

    public static string? DecodeHttpResponseMessage(HttpResponseMessage response)
    {
     return SyncHelper.DecodeHttpResponseMessage(response);
    }
   }
 }
