/*
 * Runs one JSON HTTP request as a coroutine that the caller must run to its end, for example by
 * yielding it inside its own coroutine, and only then read result. Post, Put and Get only choose
 * the method and pass it to RequestBase.Send; Get sends no body. Send sets the headers named by
 * GameCenter and fills result, replacing any earlier value on the same object.
 */
using System.Collections;
using System.Text;
using Dalsaza.system.Server;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace Dalsaza.Tool.Request
{
    /// <summary>
    /// One JSON request run as a nested coroutine. result holds the reply body, or
    /// {"status":"error","message":...} when no JSON reply came, so callers fail softly.
    /// </summary>
    public abstract class RequestBase
    {
        public string result;

        protected IEnumerator Send(string _url, string _method, string _json, string _authorization)
        {
            UnityWebRequest request = new UnityWebRequest(_url, _method);
            // With a null body no upload handler is set, which is how Get sends nothing.
            if (_json != null)
                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(_json));
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader(GameCenter.ContentType, GameCenter.ApplicationJson);
            if (!string.IsNullOrEmpty(_authorization))
                request.SetRequestHeader(GameCenter.AuthorizationUser, _authorization);
            yield return request.SendWebRequest();

            string text = request.downloadHandler.text;
            // The body passes only if the request connected and its text, after leading
            // whitespace, opens with a brace, so an HTTP 4xx/5xx reply with a JSON body still
            // passes. An empty body, an HTML page or a JSON array becomes the error object,
            // carrying request.error, which may be null.
            result = !request.isNetworkError && !string.IsNullOrEmpty(text) && text.TrimStart().StartsWith("{")
                ? text
                : JsonConvert.SerializeObject(new { status = "error", message = request.error });
            request.Dispose();
        }
    }

    public class Post : RequestBase
    {
        public IEnumerator Send(string _url, string _json, string _authorization) =>
            Send(_url, GameCenter.PostString, _json, _authorization);
    }

    public class Put : RequestBase
    {
        public IEnumerator Send(string _url, string _json, string _authorization) =>
            Send(_url, GameCenter.PutString, _json, _authorization);
    }

    public class Get : RequestBase
    {
        public IEnumerator Send(string _url, string _authorization) =>
            Send(_url, "GET", null, _authorization);
    }
}
