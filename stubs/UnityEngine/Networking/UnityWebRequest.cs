// Stand-in for UnityEngine.Networking.UnityWebRequest and its download handlers: a real fetch of file:// or loopback http://.
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] received = new byte[0];

        public byte[] data
        {
            get { return received; }
        }

        internal virtual void Receive(byte[] body, string url)
        {
            received = body;
        }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture(bool readable)
        {
        }

        public Texture2D texture { get; private set; }

        internal override void Receive(byte[] body, string url)
        {
            base.Receive(body, url);
            texture = new Texture2D(2, 2);
            texture.LoadImage(body);
        }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
        }

        public AudioClip audioClip { get; private set; }

        internal override void Receive(byte[] body, string url)
        {
            base.Receive(body, url);
            // The clip gets only a name taken from the url, and the body is never decoded, while
            // Unity's handler builds the clip from the downloaded audio data.
            audioClip = new AudioClip { name = Path.GetFileNameWithoutExtension(url) };
        }
    }

    public class UnityWebRequest
    {
        readonly string url;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// Fetches into the download handler; the operation is done, and a yield on it goes on next
        /// frame.
        /// </summary>
        public AsyncOperation Send()
        {
            string fetchError;
            byte[] body = WebFetch.Fetch(url, null, null, out fetchError);
            error = fetchError;
            isNetworkError = fetchError != null;
            if (downloadHandler == null)
            {
                downloadHandler = new DownloadHandler();
            }
            downloadHandler.Receive(body, url);
            return new AsyncOperation { isDone = true, progress = 1f };
        }

        public void Dispose()
        {
        }
    }
}
