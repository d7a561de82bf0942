// Part of the Unity engine stand-in: UnityWebRequest with no network: every request ends at once with a network error,
// but for a file:// address that names an existing file, which a texture request loads (a PNG's size from its header).
using System;
using System.Buffers.Binary;
using System.IO;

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

        // Null until a file was loaded.
        public Texture2D texture { get; private set; }

        internal void Load(string path)
        {
            byte[] b = File.ReadAllBytes(path);
            bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
            texture = new Texture2D(png ? BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)) : 0, png ? BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20)) : 0);
            texture.name = Path.GetFileNameWithoutExtension(path);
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
        // No HTTP server answers here, so never true.
        public bool isHttpError { get; private set; }

        private void Complete()
        {
            if (_sent) return;
            _sent = true;
            StandIn.Log("Network", method + " " + url);
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : null;
            isNetworkError = path == null || !File.Exists(path);
            if (!isNetworkError)
                (downloadHandler as DownloadHandlerTexture)?.Load(path);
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
