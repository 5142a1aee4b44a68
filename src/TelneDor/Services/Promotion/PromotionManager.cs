/*
 * Drives two promotion flows. One rotates textures from a PromotionContext among registered
 * observers on a random timer in Update. The other, started from Start, posts the saved version to
 * the promotion server, saves or reloads its JSON reply, then downloads each item's icon and
 * in-game image one at a time, filling moreGameIconList and inGameTextureList and notifying
 * listeners after each success. Awake must run first: it sets the cache folder, loads bundled
 * items and creates the SaveFile the sync uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using TelneDor.Core;
using UnityEngine;

namespace TelneDor.Services.Promotion
{
    public class PromotionManager : MonoBehaviour
	{
        private static PromotionManager _instance;
        /// <summary>
        /// Finds an existing PromotionManager in the scene or creates one on a new GameObject;
        /// AddComponent runs Awake right away, so a created instance is initialised before it is
        /// returned.
        /// </summary>
        public static PromotionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.FindObjectOfType<PromotionManager>();
                    if (_instance == null)
                    {
                        var go = new GameObject("PromotionManager");
                        _instance = go.AddComponent<PromotionManager>();
                    }
                }
                return _instance;
            }
        }

        [SerializeField] private string serverUrl = "https://promotion.example/api/v1.0/promotionconfig";
        [SerializeField] private PromotionContext _defaultContext;
        [SerializeField] private string configName;
        /// <summary>
        /// Sent Base64-encoded in the Basic Authorization header of the sync request.
        /// </summary>
        [SerializeField] private string clientIdAndSecret;

        private const string FileName = "AqqBaMJfITdyW.txt";
        private const string rootElement = "CrossPromotion";

        /// <summary>
        /// Set in Awake; IsWithinCache and every image cache path depend on it, so downloads must
        /// not start earlier.
        /// </summary>
        private string cachePath = string.Empty;

        /// <summary>
        /// Pending download queues, processed head first one item at a time; an item leaves its
        /// queue whether its download succeeds or fails.
        /// </summary>
        private List<AdsMessageItem> _needLoadIconTextureList = new List<AdsMessageItem>();
        private List<AdsMessageItem> _needLoadPromotionTextureList = new List<AdsMessageItem>();
        public List<AdsMessageItem> moreGameIconList = new List<AdsMessageItem>();
        public List<AdsMessageItem> inGameTextureList = new List<AdsMessageItem>();

        /// <summary>
        /// Last item-list version the server sent, kept in PlayerPrefs under "AdsVersion"; 0 before
        /// any successful sync.
        /// </summary>
        private int _version
        {
            get { return PlayerPrefs.GetInt("AdsVersion", 0); }
        }

        public List<AdsMessageItem> GetMoreGameIconListWithOutSelf()
        {
            // Filters by substring: any item whose url contains Application.identifier is left
            // out, so this list never offers the running app itself.
            List<AdsMessageItem> msgList = new List<AdsMessageItem>();
            var selfBunleId = Application.identifier;
            foreach (AdsMessageItem msg in moreGameIconList)
            {
                if (!msg.url.Contains(selfBunleId))
                {
                    msgList.Add(msg);
                }
            }
            return msgList;
        }

        private void LoadLocalMoreGameItemList()
        {
            LocalPromotionItemList localItemList = Resources.Load<LocalPromotionItemList>("LocalAdsList/LocalPromotionItemList");

            // Each bundled entry becomes an AdsMessageItem with icon, name and a store URL built
            // from adsId; its promotion texture stays unset.
            foreach (LocalPromotionInfo localMessage in localItemList.messageItemList)
            {
                AdsMessageItem msg = new AdsMessageItem();
                msg.iconTexture = localMessage.adsIcon;
                msg.name = localMessage.adsName;
                msg.url = "market://details?id=" + localMessage.adsId;
                moreGameIconList.Add(msg);
            }
        }

        /// <summary>
        /// Makes sure the bundled items are cleared only once, on the first downloaded icon, so
        /// later icons append to the downloaded ones.
        /// </summary>
        private bool isClearLocalInfo = false;
        private void OnFromHttpClearLocal()
        {
            if (!isClearLocalInfo)
            {
                isClearLocalInfo = true;
                moreGameIconList.Clear();
            }
        }

        protected string FilePath
        {
            get { return Application.persistentDataPath + "/"; }
        }

        protected PromotionConfig Config
        {
            get { return PromotionConfig.Default; }
        }

        protected int CurrentIndex
        {
            // Wraps the shared static Index into the context's range, e.g. with 3 items Index 5
            // reads as 2 and setting 3 stores 0; an empty context would divide by zero, so Update
            // checks Count first.
            get { return Index % Context.Count; }
            set { Index = value % Context.Count; }
        }

        public PromotionContext Context
        {
            get
            {
                // A custom context is used only when it holds at least one item; otherwise the
                // serialized default applies.
                if (_customContext == null || _customContext.Count <= 0)
                    return _defaultContext;
                else
                    return _customContext;
            }
        }

        public void Awake()
        {
            // Order matters: image downloads need cachePath and SyncServer needs saveFile, and
            // Start launches SyncServer only after Awake.
            cachePath = Application.persistentDataPath + "/Cache";

            DontDestroyOnLoad(gameObject);

            LoadLocalMoreGameItemList();

            saveFile = new SaveFile(FileName, FilePath);
        }

        protected void Start()
        {
            StartCoroutine(SyncServer());
        }

        protected void Update()
        {
            // An observer is due once real time passes its LastUpdateTime plus Interval. When its
            // callback accepts the current item's texture, the shown index is recorded, the timer
            // restarts with a fresh random interval of 10 to 20 seconds, and the shared Index
            // advances, so observers due in the same frame get successive items.
            for (int i = 0; i < _observes.Count; i++)
			{
                if (Time.realtimeSinceStartup > _observes[i].TimeToUpdate)
                {
                    Texture2D t = Context != null && Context.Count > 0 ? Context[CurrentIndex].Texture : null;
                    // Unity's object truth test skips null or destroyed textures.
                    if (t && _observes[i].CallBack != null && _observes[i].CallBack(t))
                    {
                        _observes[i].Index = CurrentIndex; // save the index so that it can be displayed in UI
                        _observes[i].LastUpdateTime = Time.realtimeSinceStartup;
                        _observes[i].Interval = Config.Interval;
                        CurrentIndex++;
                    }
                }
			}
        }

        /// <summary>
        /// A reply with items is saved, its version stored and its items queued for download; a
        /// reply without items makes the saved earlier reply the source instead; a network error is
        /// only logged, leaving the bundled items in place.
        /// </summary>
        IEnumerator SyncServer()
        {
            Dictionary<string, string> authDic = new Dictionary<string, string>();
            authDic.Add("Authorization", "Basic " + System.Convert.ToBase64String(Encoding.UTF8.GetBytes(clientIdAndSecret)));
            authDic.Add("HttpMethod", "POST");

            Dictionary<string, string> jsonDic = new Dictionary<string, string>();

            PromotionReqParams reqParam = new PromotionReqParams();
            reqParam.bundleid = Application.identifier;
            reqParam.configname = configName;
            reqParam.platform = "android";
            reqParam.version = _version;

            float time = Time.realtimeSinceStartup;

            // The request is a POST because a body is given: the JsonUtility form of
            // PromotionReqParams, with platform always set to android.
            WWW www = new WWW(serverUrl, Encoding.UTF8.GetBytes(JsonUtility.ToJson(reqParam)), authDic);
            yield return www;
            if (www.isDone)
            {
                Debug.Log("time SyncServer:" + (Time.realtimeSinceStartup - time));

                if (string.IsNullOrEmpty(www.error))
                {
                    AdJsonData jsonData = JsonMapper.ToObject<AdJsonData>(www.text);
                    if (jsonData.itemlist != null && jsonData.itemlist.Count > 0)
                    {
                        // Forces every image this session to be downloaded again rather than read
                        // from the image cache.
                        isVersionChanged = true;

                        if (saveFile.Exists)
                        {
                            saveFile.Delete();
                        }
                        saveFile.Write(www.text.Trim());
                        // The next request reports this version.
                        PlayerPrefs.SetInt("AdsVersion", jsonData.version);
                        Debug.Log(www.text);

                        // Separate copies let the icon and promotion queues shrink independently.
                        _needLoadIconTextureList = new List<AdsMessageItem>(jsonData.itemlist);
                        _needLoadPromotionTextureList = new List<AdsMessageItem>(jsonData.itemlist);

                        LoadIconTextureFromHttp();
                        LoadPromotionInGameFromHttp();
                    }
                    else
                    {
                        string localData = saveFile.Read();
                        Debug.Log("fromLocal\t" + localData);

                        if (localData != null)
                        {
                            jsonData = JsonMapper.ToObject<AdJsonData>(localData);
                            if (jsonData.itemlist != null && jsonData.itemlist.Count > 0)
                            {
                                // Cached items are queued the same way, but isVersionChanged stays
                                // false, so images already cached load from disk.
                                _needLoadIconTextureList = new List<AdsMessageItem>(jsonData.itemlist);
                                _needLoadPromotionTextureList = new List<AdsMessageItem>(jsonData.itemlist);

                                LoadIconTextureFromHttp();
                                LoadPromotionInGameFromHttp();
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("www error :" + www.error);
                }
            }
        }

        /// <summary>
        /// Static, so observers can register before any instance exists and all instances share one
        /// rotation position.
        /// </summary>
        static int Index = 0;
        private static List<PromotionObserve> _observes = new List<PromotionObserve>();

        public static void Register(GameObject go, PromotionDelegate evt)
        {
            // Interval 1 makes a new observer due about one second after registering; registering
            // the same GameObject twice adds two entries, and UnRegister removes only the first
            // match.
            PromotionObserve o = new PromotionObserve(go, evt, 1);
            _observes.Add(o);
        }

        public static void UnRegister(GameObject go)
        {
            int i = _observes.FindIndex(p => p.RegisteredObject == go);
            if (i >= 0)
            {
                _observes.RemoveAt(i);
            }
        }

        private PromotionContext _customContext;
        private bool isVersionChanged = false;
        private SaveFile saveFile;

        protected class PromotionConfig
        {
            public bool Enabled = true;
            public float MinInterval = 10;
            public float MaxInterval = 20;

            public float Interval
            {
                // Drawn anew on every read, so each use gets a different wait between MinInterval
                // and MaxInterval.
                get { return UnityEngine.Random.Range(MinInterval, MaxInterval); }
            }

            public static readonly PromotionConfig Default = new PromotionConfig();
        }


        private int adsIconIndex = 0; //ADS循环播放的下标

        public AdsMessageItem GetIconAdsMessageItem()
        {
            // Round-robin over the list without this app, rebuilt on every call: the index wraps
            // to 0 once it reaches the count, e.g. with 3 items and index 3 it returns item 0 and
            // leaves index at 1. Each call fires "ON_Promotion_Ads_On" with true when an item is
            // returned, or false with null when the list is empty.
            List<AdsMessageItem> tempMoreGameList = GetMoreGameIconListWithOutSelf();

            adsIconIndex = adsIconIndex >= tempMoreGameList.Count ? 0 : adsIconIndex;

            if (adsIconIndex > tempMoreGameList.Count || tempMoreGameList.Count == 0)
            {
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("ON_Promotion_Ads_On", false);
                return null;
            }

            AdsMessageItem msg = tempMoreGameList[adsIconIndex];
            ++adsIconIndex;

            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("ON_Promotion_Ads_On", true);
            return msg;
        }

        public float GetIconUpdateWaitTime()
        {
            return Config.Interval;
        }
        
        public delegate void AdsLoadCallEvent();
        public Dictionary<GameObject, AdsLoadCallEvent> adsIconLoadEventDic = new Dictionary<GameObject, AdsLoadCallEvent>();
        public delegate void PromotionIconLoadCallEvent();
        public Dictionary<GameObject, PromotionIconLoadCallEvent> promotionIconLoadEventDic = new Dictionary<GameObject, PromotionIconLoadCallEvent>();
        /// <summary>
        /// A handler returns true when it used the texture, which is what lets Update restart its
        /// timer and move on.
        /// </summary>
        public delegate bool PromotionDelegate(Texture2D texture);
       
        /// <summary>
        /// MoreGameUI 网络ADS拿到Icon时触发，用于初始化ADS icon信息
        /// </summary>
        public void RegisterAdsIconLoadSuccessfulEvent(GameObject go, AdsLoadCallEvent callBack)
        {
            // A second registration for the same GameObject is ignored and the first callback
            // stays.
            if (!adsIconLoadEventDic.ContainsKey(go))
            {
                adsIconLoadEventDic.Add(go, callBack);
            }
        }

        public void UnRegisterAdsIconLoadSuccessfulEvent(GameObject go)
        {
            if (adsIconLoadEventDic.ContainsKey(go))
            {
                adsIconLoadEventDic.Remove(go);
            }
        }

        private void TriggerAdsIconDownLoadEvent()
        {
            // Only keys whose GameObject is active itself are called; a callback that registers or
            // unregisters here changes the dictionary during enumeration, which throws
            // InvalidOperationException.
            foreach (var item in adsIconLoadEventDic)
            {
                if (item.Key.gameObject.activeSelf)
                {
                    item.Value();
                }
            }
        }

        public void RegisterPromotionIconLoadSuccessfulEvent(GameObject go, PromotionIconLoadCallEvent callBack)
        {
            if (!promotionIconLoadEventDic.ContainsKey(go))
            {
                promotionIconLoadEventDic.Add(go, callBack);
            }
        }

        public void UnRegisterPromotionIconLoadSuccessfulEvent(GameObject go)
        {
            if (promotionIconLoadEventDic.ContainsKey(go))
            {
                promotionIconLoadEventDic.Remove(go);
            }
        }

        private void TriggerAdsPromotionDownLoadEvent()
        {
            foreach (var item in promotionIconLoadEventDic)
            {
                if (item.Key.gameObject.activeSelf)
                {
                    item.Value();
                }
            }
        }

        private void LoadIconTextureFromHttp()
        {
            // Starts a download for the queue head only; the coroutine removes that item and calls
            // back here, chaining the whole queue one item at a time.
            if (_needLoadIconTextureList.Count > 0)
            {
                AdsMessageItem msg = _needLoadIconTextureList[0];
                Debug.Log(msg.iconurl);
                StartCoroutine(IE_LoadTextureFromHTTPOrLocal(msg.iconurl, msg, true));
            }
        }

        private void LoadPromotionInGameFromHttp()
        {
            if (_needLoadPromotionTextureList.Count > 0)
            {
                AdsMessageItem msg = _needLoadPromotionTextureList[0];

                StartCoroutine(IE_LoadTextureFromHTTPOrLocal(msg.promotionimageurl, msg, false));
            }
        }

        IEnumerator IE_LoadTextureFromHTTPOrLocal(string url, AdsMessageItem ads, bool isIcon)
        {
            bool isLoadFromLocalData = false;
            string targetUrl = url;

            // Drops any query or fragment before taking the extension, e.g. "a/b/icon.png?v=2"
            // gives "png"; a null url gives an empty suffix.
            string _suffix = url == null ? string.Empty : Path.GetExtension(url.Split('?', '#')[0]).TrimStart('.');
            string _name = "{0}." + _suffix;

            string cacheDir = Path.Combine(cachePath, _suffix);
            // Cache files are grouped by extension: cachePath/png/<name>.png for icons and
            // <name>_promotion.png for in-game images.
            string cacheFile = Path.Combine(cacheDir, string.Format(_name, isIcon ? ads.name : ads.name + "_promotion"));
            // A name that resolves outside the cache folder, such as one containing "../", is
            // neither read from nor written to the cache.
            bool isCacheable = IsWithinCache(cacheDir) && IsWithinCache(cacheFile);

            if (!isVersionChanged && (ads.name != null && isCacheable && File.Exists(cacheFile)))
            {
                Debug.Log("Local Has Imgae, Not Load From Server");
                string localFilePath = "file:///" + cacheFile;
                Debug.Log(localFilePath);
                targetUrl = localFilePath;
                isLoadFromLocalData = true;
            }

            WWW www = null;

            // A missing or very short URL skips the request and waits a frame; www stays null and
            // the item is treated as failed.
            if (!string.IsNullOrEmpty(targetUrl) && targetUrl.Length > 2)
            {
                www = new WWW(targetUrl);
                yield return www;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }

            if (www is WWW && string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;

                if (isIcon)
                {
                    // Order within a success: the first icon clears the bundled list, the item
                    // joins the visible list and leaves its queue, the next download starts, and
                    // only then are listeners called, so they already see the new item.
                    OnFromHttpClearLocal();
                    ads.iconTexture = texture;
                    moreGameIconList.Add(ads);
                    _needLoadIconTextureList.Remove(ads);
                    LoadIconTextureFromHttp();

                    TriggerAdsIconDownLoadEvent();
                }
                else
                {
                    ads.promotionTexture = texture;
                    inGameTextureList.Add(ads);
                    _needLoadPromotionTextureList.Remove(ads);
                    LoadPromotionInGameFromHttp();

                    TriggerAdsPromotionDownLoadEvent();
                }

                Debug.Log("Success  load");

                // Only fresh downloads are written, replacing any older cached file of the same
                // name.
                if (!isLoadFromLocalData && isCacheable)
                {
                    if (!Directory.Exists(cacheDir))
                    {
                        Directory.CreateDirectory(cacheDir);
                    }
                    File.WriteAllBytes(cacheFile, www.bytes);
                }
            }
            else
            {
                Debug.Log("Success  failed");
                // A failed item is dropped from its queue without retry, and the chain moves on to
                // the next one.
                if (isIcon)
                {
                    _needLoadIconTextureList.Remove(ads);
                    LoadIconTextureFromHttp();
                }
                else
                {
                    _needLoadPromotionTextureList.Remove(ads);
                    LoadPromotionInGameFromHttp();
                }
            }

            if (www != null)
            {
                www.Dispose();
            }
        }

        private bool IsWithinCache(string path)
        {
            // Compares full paths by ordinal prefix with a separator appended, e.g. with cachePath
            // "/d/Cache", "/d/Cache/png/a.png" passes, while "/d/CacheX/a.png" and
            // "/d/Cache/../x", which resolves to "/d/x", do not.
            string root = Path.GetFullPath(cachePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return full == root || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
        }

        public static Sprite ChangeTextureToSprite(Texture2D texture)
        {
            // Covers the whole texture with a centered pivot and builds a new Sprite on each call;
            // a null texture throws.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

    }
}
