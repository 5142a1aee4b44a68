// Stand-in for UnityEngine.WWW: a real fetch of file:// from disk or of http:// over the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    internal static class WebFetch
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// Fetches at once; the answer is the body and, on failure, an error text.
        /// </summary>
        internal static byte[] Fetch(string url, byte[] postData, Dictionary<string, string> headers, out string error)
        {
            error = null;
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = "/" + url.Substring(5).TrimStart('/');
                    if (!File.Exists(path))
                    {
                        error = "Couldn't open file " + path;
                        return new byte[0];
                    }
                    return File.ReadAllBytes(path);
                }
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (HttpResponseMessage response = client.SendAsync(request).GetAwaiter().GetResult())
                {
                    byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                    return body;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
                return new byte[0];
            }
        }
    }

    /// <summary>
    /// The fetch is made when the object is created, so it is done at once; a coroutine's yield on
    /// it goes on next frame, as every yield does.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        readonly byte[] data;
        readonly string fetchError;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            data = WebFetch.Fetch(url, postData, headers, out fetchError);
        }

        public string url { get; private set; }

        public bool isDone
        {
            // This is always true here, while Unity's WWW stays false until the download has
            // finished.
            get { return true; }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }

        public string error
        {
            get { return fetchError; }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
        }

        public AudioClip GetAudioClip()
        {
            // The clip gets only a name taken from the url, and the bytes are never decoded, while
            // Unity's WWW builds the clip from the downloaded audio.
            return new AudioClip { name = Path.GetFileNameWithoutExtension(url) };
        }

        public void Dispose()
        {
        }
    }
}
