// Stand-in for Unity (UnityEngine.Networking, WWW, WWWForm): real HTTP(S) through HttpClient, trusting what ServerTrust
// trusts; the reply is handed to the frame loop's thread, where the request's operation completes, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityStandIn;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public partial class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        static readonly HttpClient client = new HttpClient(ServerTrust.Handler()) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();

        public string url, method;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public int timeout;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        /// <summary>
        /// Only 0 before completion and 1 after, unlike Unity, which reports partial progress
        /// during the transfer.
        /// </summary>
        public float uploadProgress => isDone ? 1f : 0f;
        public float downloadProgress => isDone ? 1f : 0f;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string url, WWWForm form) =>
            new UnityWebRequest(url, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data) { contentType = form.contentType });

        public void SetRequestHeader(string name, string value) => headers[name] = value;
        public void Dispose() => cancel.Dispose();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation { webRequest = this, isDone = false };
            Task.Run(async () =>
            {
                long code = 0;
                byte[] body = new byte[0];
                string failure = null;
                try
                {
                    using HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
                    if (uploadHandler != null)
                    {
                        message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                        if (uploadHandler.contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                    }
                    foreach (KeyValuePair<string, string> h in headers)
                        if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                        {
                            message.Content.Headers.Remove(h.Key);
                            message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    using CancellationTokenSource limit = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token);
                    if (timeout > 0) limit.CancelAfter(TimeSpan.FromSeconds(timeout));
                    using HttpResponseMessage reply = await client.SendAsync(message, limit.Token);
                    code = (long)reply.StatusCode;
                    body = await reply.Content.ReadAsByteArrayAsync();
                }
                catch (OperationCanceledException) { failure = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout"; }
                catch (Exception e) { failure = "Cannot connect to destination host (" + e.Message + ")"; }
                Frame.Post(() =>
                {
                    responseCode = code;
                    downloadHandler?.Receive(body);
                    if (failure != null) { error = failure; result = Result.ConnectionError; }
                    else if (code >= 400) { error = "HTTP/1.1 " + code; result = Result.ProtocolError; }
                    else result = Result.Success;
                    isDone = true;
                    operation.Complete();
                });
            });
            return operation;
        }
    }

    public abstract partial class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType;
        public void Dispose() { }
    }

    public partial class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public abstract partial class DownloadHandler : IDisposable
    {
        public byte[] data { get; protected set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
        public bool isDone { get; private set; }
        internal virtual void Receive(byte[] bytes)
        {
            data = bytes;
            isDone = true;
        }
        public void Dispose() { }
    }

    public partial class DownloadHandlerBuffer : DownloadHandler { }

    public partial class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        public DownloadHandlerTexture() { }
        internal override void Receive(byte[] bytes)
        {
            base.Receive(bytes);
            Texture2D loaded = new Texture2D();
            texture = loaded.LoadImage(bytes) ? loaded : null;
        }
        public static Texture2D GetContent(UnityWebRequest request) => (request.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public static partial class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    /// <summary>Fields sent url-encoded.</summary>
    public partial class WWWForm
    {
        readonly List<(string name, string value)> fields = new List<(string, string)>();

        public void AddField(string fieldName, string value) => fields.Add((fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public string contentType => "application/x-www-form-urlencoded";
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(f.value))));
    }

    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;
        public WWW(string url, WWWForm form)
        {
            request = form == null ? UnityWebRequest.Get(url) : UnityWebRequest.Post(url, form);
            request.SendWebRequest();
        }
        public bool isDone => request.isDone;
        /// <summary>
        /// Jumps from 0 to 1 at completion, unlike Unity's WWW, which reports partial progress.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string text => isDone ? request.downloadHandler.text : "";
        public override bool keepWaiting => !isDone;
        public void Dispose() => request.Dispose();
    }
}
