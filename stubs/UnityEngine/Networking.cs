// Part of the Unity engine stand-in: UnityWebRequest with no network: every request ends at once with a network error.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        public virtual byte[] data
        {
            get { return new byte[0]; }
        }

        public virtual string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        public bool isDone
        {
            get { return true; }
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture()
        {
        }

        public DownloadHandlerTexture(bool readable)
        {
        }

        // Nothing was downloaded, so there is no texture.
        public Texture2D texture
        {
            get { return null; }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return null;
        }
    }

    public class UploadHandler : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private bool _sent;

        public UnityWebRequest()
        {
        }

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public bool chunkedTransfer { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public bool isDone
        {
            get { return _sent; }
        }

        public float downloadProgress
        {
            get { return _sent ? 1f : 0f; }
        }

        public Result result
        {
            get { return !_sent ? Result.InProgress : Result.ConnectionError; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), null);
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? "");
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s ?? "");
        }

        public void SetRequestHeader(string name, string value)
        {
            _headers[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            return _headers.TryGetValue(name, out string v) ? v : null;
        }

        public string GetResponseHeader(string name)
        {
            return null;
        }

        private void Complete()
        {
            if (_sent) return;
            _sent = true;
            StandIn.Log("Network", method + " " + url);
            isNetworkError = true;
            isHttpError = false;
            responseCode = 0;
            error = "Cannot resolve destination host (no network in the stand-in)";
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Complete();
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        [Obsolete("Use SendWebRequest")]
        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
        }

        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null);
        }

        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return GetTexture(uri);
        }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            _fields[fieldName] = value;
        }

        public void AddField(string fieldName, int i)
        {
            _fields[fieldName] = i.ToString();
        }
    }
}
