// Part of the Unity engine stand-in: UnityWebRequest with no network: every request ends at once with a network error.
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture()
        {
        }

        // Nothing was downloaded, so there is no texture.
        public Texture2D texture
        {
            get { return null; }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        private bool _sent;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }

        private void Complete()
        {
            if (_sent) return;
            _sent = true;
            StandIn.Log("Network", method + " " + url);
            isNetworkError = true;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Complete();
            return new UnityWebRequestAsyncOperation();
        }

        [Obsolete("Use SendWebRequest")]
        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture());
        }
    }
}
