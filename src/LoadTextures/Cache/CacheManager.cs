/*
 * Loads textures, sprites or audio clips from a URL and keeps the raw bytes on disk as
 * Cache/<extension>/<id>.<extension> under persistentDataPath; later requests with the same id and
 * extension read that file instead. GetCache creates a single instance on a new GameObject. Each
 * DownLoad overload puts its callback in a static field and starts Load. Load picks the remote URL
 * or the cached file. DownLoadByUnityWebRequest takes the pending callbacks, decodes the response
 * for them and hands back the bytes for writing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using System.IO;
using UnityEngine.Networking;

namespace LoadTextures.Cache
{
    public class CacheManager : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake, which AddComponent in GetCache runs at once, so the path is ready before
        /// any DownLoad call.
        /// </summary>
        private string cachePath = string.Empty;
        void Awake()
        {
            cachePath = Application.persistentDataPath + "/Cache";

        }

        public static CacheManager GetCache()
        {
            if (cache == null)
            {
                var go = new GameObject("CacheManager");
                cache = go.AddComponent<CacheManager>();
            }
            return cache;
        }

        private static CacheManager cache = null;

        private static UnityAction<Texture2D> textureCacheEvent;
        private static UnityAction<Sprite> spriteCacheEvent;
        private static UnityAction<AudioClip> clipCacheEvent;

        /// <summary>
        /// Callbacks are kept in static fields, one per kind; each overload sets the field for its
        /// own kind, and the request that starts next takes the fields and clears them.
        /// </summary>
        public void DownLoad(string url, string identifyId, UnityAction<Texture2D> callback)
        {
            textureCacheEvent = callback;
            StartCoroutine(Load(url, identifyId));
        }

        public void DownLoad(string url, string identifyId, UnityAction<Sprite> callback)
        {
            spriteCacheEvent = callback;
            StartCoroutine(Load(url, identifyId));
        }

        public void DownLoad(string url, string identifyId, UnityAction<AudioClip> callback)
        {
            clipCacheEvent = callback;
            StartCoroutine(Load(url, identifyId));
        }

        /// <summary>
        /// A null or empty url ends the coroutine without invoking any callback.
        /// </summary>
        IEnumerator Load(string url, string identifyId)
        {
            if (!string.IsNullOrEmpty(url))
            {
                Debug.LogError(url);
                // The extension is that of the url's path, e.g. ".../b.png?v=2" gives "png" and
                // the file Cache/png/<id>.png.
                var _suffix = Path.GetExtension(url.Split('?', '#')[0]).TrimStart('.');
                Debug.LogError(_suffix);

                string _name = "{0}." + _suffix;
                Debug.LogError(_name);

                // The file is named by identifyId, not by the url, so two urls with the same id
                // and extension share one cache file.
                var cacheFile = Path.Combine(Path.Combine(cachePath, _suffix), string.Format(_name, identifyId));
                // On a miss the url is fetched and its bytes written; on a hit the file is read
                // through the same decoder, so the callback receives the same type either way.
                if (!File.Exists(cacheFile))
                {
                    // new Uri throws UriFormatException for a relative or malformed url.
                    yield return DownLoadByUnityWebRequest(new System.Uri(url).AbsoluteUri, (data) =>
                    {
                        Debug.LogError(Path.Combine(cachePath, _suffix));
                        if (!Directory.Exists(Path.Combine(cachePath, _suffix)))
                        {
                            // CreateDirectory also creates the missing Cache folder above it.
                            Directory.CreateDirectory(Path.Combine(cachePath, _suffix));
                        }
                        File.WriteAllBytes(Path.Combine(Path.Combine(cachePath, _suffix), string.Format(_name, identifyId)), data);
                    });
                }
                else
                {
                    string filePath = "file:///" + Path.Combine(Path.Combine(cachePath, _suffix), string.Format(_name, identifyId));
                    Debug.LogError(filePath);
                    // No byte callback is passed here, so the cached file is not rewritten.
                    yield return DownLoadByUnityWebRequest(filePath);
                }
            }
        }



        /// <summary>
        /// Decodes the response for every kind whose callback is set, then passes the current
        /// handler's raw bytes to callback if the request succeeded.
        /// </summary>
        IEnumerator DownLoadByUnityWebRequest(string url, Action<byte[]> callback = null)
        {
            // The callbacks are moved into locals and the fields cleared, so each stored callback
            // is used by one request only.
            UnityAction<Texture2D> textureEvent = textureCacheEvent;
            UnityAction<Sprite> spriteEvent = spriteCacheEvent;
            UnityAction<AudioClip> clipEvent = clipCacheEvent;
            textureCacheEvent = null;
            spriteCacheEvent = null;
            clipCacheEvent = null;
            UnityWebRequest uwr = new UnityWebRequest(url);
            if (textureEvent != null)
            {
                // Passing true keeps the decoded texture readable on the CPU.
                DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
                uwr.downloadHandler = downloadTexture;
                yield return uwr.Send();
                Texture2D texture = null;
                // Only network errors leave the result null; an HTTP error response still goes to
                // the decoder.
                if (!uwr.isNetworkError)
                {
                    texture = downloadTexture.texture;
                }
                textureEvent(texture);
            }
            if (spriteEvent != null)
            {
                DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
                uwr.downloadHandler = downloadTexture;
                yield return uwr.Send();
                Texture2D texture = null;
                if (!uwr.isNetworkError)
                {
                    texture = downloadTexture.texture;
                }
                // The sprite covers the whole texture with its pivot at the centre.
                Sprite sp = texture == null ? null : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f);
                spriteEvent(sp);
            }
            if (clipEvent != null)
            {
                // The clip is always decoded as WAV, whatever the file extension.
                DownloadHandlerAudioClip downloadAudioClip = new DownloadHandlerAudioClip(url, AudioType.WAV);
                uwr.downloadHandler = downloadAudioClip;
                yield return uwr.Send();
                AudioClip audioClip = null;
                if (!uwr.isNetworkError)
                {
                    audioClip = downloadAudioClip.audioClip;
                }
                clipEvent(audioClip);
            }
            // uwr.error is set for HTTP errors as well, so an error response is never written to
            // the cache.
            if (callback != null && string.IsNullOrEmpty(uwr.error))
            {
                // These are the bytes of the last handler assigned above.
                callback(uwr.downloadHandler.data);
            }
            uwr.Dispose();
        }

        /// <summary>
        /// Unlike the UnityWebRequest path, this reads the static callback fields directly and
        /// leaves them set.
        /// </summary>
        IEnumerator DownLoadByWWW(string url, Action<byte[]> callback = null)
        {
            WWW www = new WWW(url);
            yield return www;
            if (textureCacheEvent != null)
            {
                textureCacheEvent(www.texture);
            }
            if (spriteCacheEvent != null)
            {
                Sprite sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.one * 0.5f);
                spriteCacheEvent(sp);
            }
            if (clipCacheEvent != null)
            {
                clipCacheEvent(www.GetAudioClip());
            }
            if (callback != null)
            {
                callback(www.bytes);
            }
        }
    }
}
