// Stand-in for Unity's UnityEngine.Networking web requests: real HTTP through HttpClient, awaited inside SendWebRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        /// <summary>
        /// A request fails after 5 s of connecting or 30 s in all, whereas Unity's UnityWebRequest
        /// has no time limit unless its timeout is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(5) }) { Timeout = TimeSpan.FromSeconds(30) };

        readonly string url, method;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task task;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public Result result { get; private set; }
        public string error { get; private set; }
        public bool isDone => task != null && task.IsCompleted;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // The reply is awaited here: the host's frames run in game time, faster than a network round trip.
            task ??= Task.Run(Run);
            task.Wait();
            return new UnityWebRequestAsyncOperation(this);
        }

        void Run()
        {
            try
            {
                using var msg = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler?.data != null)
                {
                    msg.Content = new ByteArrayContent(uploadHandler.data);
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
                }
                foreach (var h in headers)
                {
                    if (msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                    msg.Content ??= new ByteArrayContent(Array.Empty<byte>());
                    msg.Content.Headers.Remove(h.Key);
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using var resp = client.Send(msg);
                var body = new MemoryStream();
                resp.Content.ReadAsStream().CopyTo(body);
                if (downloadHandler != null) downloadHandler.data = body.ToArray();
                int code = (int)resp.StatusCode;
                if (code >= 400) { error = $"HTTP/1.1 {code} {resp.ReasonPhrase}"; result = Result.ProtocolError; }
                else result = Result.Success;
            }
            catch (Exception e)
            {
                error = e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host";
                result = Result.ConnectionError;
            }
        }

        /// <summary>
        /// This does nothing, whereas Unity's Dispose frees the request's native memory and, by
        /// default, its handlers.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;
        public UnityWebRequestAsyncOperation(UnityWebRequest request) { this.request = request; }
        public override bool isDone => request.isDone;
    }

    public abstract class DownloadHandler
    {
        internal byte[] data;
        public string text => Encoding.UTF8.GetString(data ?? Array.Empty<byte>());
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public abstract class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
