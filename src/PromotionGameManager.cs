/*
 * Builds the common and highly promoted-game lists from JSON cached under
 * persistentDataPath/Cache/JsonData, and seeds that cache from a Resources text asset the first
 * time. Each JSON entry becomes an info record. Its icon comes from a bundled Resources texture,
 * or else from a cached file under Cache/Texture; failing both, the record is queued for download.
 * Queued records are fetched one at a time: DonwLoad…Infos hands the head of a queue to
 * PlayFabManager, and DowloadImageFromUrl caches the image, adds the current record and requests
 * the next one. ApplyJsonData replaces the cached JSON and reruns the load, and events tell
 * listeners when a list changes.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using System.Text;


using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;


public class PromotionGameManager : MonoBehaviour {
	public static PromotionGameManager instance = null;

	/// <summary>
	/// Set by the DonwLoad…Infos methods to the record whose icon was last requested.
	/// DowloadImageFromUrl writes the downloaded texture into this record, and requests are chained
	/// one after another so it matches the image being fetched.
	/// </summary>
	CommonPromotionGameInfo _currentUpdateCommonPromotionInfo;
	HighlyPromotionGameInfo _currentUpdateHighlyPromotionInfo;

	/// <summary>
	/// Set true when ApplyJsonData's delayed reload runs for that list.
	/// </summary>
	bool _isHighlyPromotionDataDownLoad;
	bool _isCommonPromotionDataDownLoad;


	/// <summary>
	/// Icons bundled in Resources. They are refilled on every load and matched by name without
	/// extension in LocalTextureIndex.
	/// </summary>
	private List<Texture2D> _commonLocalTexture2d = new List<Texture2D>();
	private List<Texture2D> _highlyLocalTexture2d = new List<Texture2D>();


	private List<CommonPromotionGameInfo> _commonPromotionGameList = new List<CommonPromotionGameInfo> ();
	private List<HighlyPromotionGameInfo> _highlyPromotionGameList = new List<HighlyPromotionGameInfo> ();

	private string _cachePath = string.Empty;

	/// <summary>
	/// Records whose icon was found neither in Resources nor in the cache folder. The
	/// DonwLoad…Infos methods take them from the front.
	/// </summary>
	private List<CommonPromotionGameInfo> needUpdateCommonPromotionInfo = new List<CommonPromotionGameInfo> ();
	private List<HighlyPromotionGameInfo> needUpdateHighlyPromotionInfo = new List<HighlyPromotionGameInfo> ();


	/// <summary>
	/// Used as cache file names and, with ".txt" removed, as the Resources asset names that seed
	/// the cache.
	/// </summary>
	private string _highlyJsonTxtName = "HighlyPromotionLocalJson.txt";
	private string _commonJsonTxtName = "CommmonPromotionLocalJson.txt";

	public List<CommonPromotionGameInfo> CommonPromotionGameInfoList{
		get{
			return _commonPromotionGameList;
		}
	}

	public List<HighlyPromotionGameInfo> HighlyPromotionGameInfoList{
		get{
			return _highlyPromotionGameList;
		}
	}


	/// <summary>
	/// Shared by the load and apply paths, and set to CachePath/JsonData before each use.
	/// </summary>
	string targetFilePath = string.Empty;


	private string CachePath {
		get
		{
			return Application.persistentDataPath + "/Cache";
		}
	}
		
	void Awake () {
		instance = this;

	}
		
	/// <summary>
	/// Keeps the manager and its lists alive across scene loads.
	/// </summary>
	void Start () {
		DontDestroyOnLoad (gameObject);
	}

	void OnEnable () {
	}

	void OnDisable () {
	}

	void Update () {
	}

	/// <summary>
	/// Loads only the common list, because the parameter defaults to false.
	/// </summary>
	public void LocalLoadJsonData(){
		LoadAndCheckLocalJsonTxt ();
	}

	/// <summary>
	/// 查看本地是否有JsonData
	/// </summary>
	void LoadAndCheckLocalJsonTxt(bool isHighlyPromotion = false) {

		_commonLocalTexture2d = new List<Texture2D> (Resources.LoadAll<Texture2D> ("CommonPromotionIcon/"));
		_highlyLocalTexture2d = new List<Texture2D> (Resources.LoadAll<Texture2D> ("HighlyPromotionIcon/"));

		string promotionTxtName = isHighlyPromotion ? _highlyJsonTxtName : _commonJsonTxtName; 
		string localJsonTxtMessage = string.Empty;
		targetFilePath = CachePath + "/JsonData";

		bool isHaveLocalTxt = false;

		string jsonFilePath = Path.Combine(targetFilePath,promotionTxtName);

		// Only the queue of the list being loaded is cleared, so the other list's pending
		// downloads remain.
		if (!isHighlyPromotion) {
			needUpdateCommonPromotionInfo.Clear ();

		}else{
			needUpdateHighlyPromotionInfo.Clear ();
		}
		if(!Directory.Exists(targetFilePath)){
			Debug.Log ("not dictionary   "+targetFilePath);
			Directory.CreateDirectory(targetFilePath);
		}
		if(File.Exists(targetFilePath+"/"+promotionTxtName)){
			isHaveLocalTxt = true;
		}

		// On the first run, the bundled Resources asset is read and written into the cache folder,
		// so later loads read the cached copy instead.
		if (!isHaveLocalTxt) {
			Debug.Log(" not saved");

			// Drops the 4-character ".txt". For example, "HighlyPromotionLocalJson.txt" (28
			// characters) becomes "HighlyPromotionLocalJson".
			string subStr = promotionTxtName.Substring(0,promotionTxtName.Length-4);
			Debug.Log(subStr);
			TextAsset textAsset = Resources.Load(subStr) as TextAsset;
			Debug.Log (textAsset.text);

			localJsonTxtMessage = textAsset.text;

			Byte[] buffer = Encoding.UTF8.GetBytes(localJsonTxtMessage.ToCharArray());
			Debug.Log (jsonFilePath);
			File.WriteAllBytes(jsonFilePath, buffer);
		} else{
			string url = "file:///"+targetFilePath + "/"+promotionTxtName;
			Debug.Log("Already Had");
			//加载网络资源到本地，限制死只能加载本地资源。
			WWW w = new WWW(url);

			// This busy-waits on the main thread until the file read finishes, then keeps the text
			// if no error is reported.
			while (!w.isDone){
			}
			// On an error the text stays empty and the list is not rebuilt.
			if(w != null && string.IsNullOrEmpty(w.error)){

				localJsonTxtMessage = w.text;
			}else{
				Debug.Log(w.error); 
			}
		}

		// With empty text nothing is parsed, and the list keeps its previous entries.
		if (localJsonTxtMessage != string.Empty) {
			DealPromotionMessages(localJsonTxtMessage,isHighlyPromotion);
		}
	}

	/// <summary>
	/// Clears the target list, then rebuilds it. It expects an object whose "AdContent" array holds
	/// entries with GameName, GameTextureName, GamePackageId and, for the highly list,
	/// DisplayWeight.
	/// </summary>
	void DealPromotionMessages(string message , bool isHighlyPromotion){
		if (isHighlyPromotion) {
			_highlyPromotionGameList.Clear ();
		}else{
			_commonPromotionGameList.Clear ();
		}

		JsonObject jsonObject = PlayFabSimpleJson.DeserializeObject<JsonObject>(message);
		JsonArray jsonArray = (JsonArray)jsonObject["AdContent"];


		int i = 0;
		foreach (var item in jsonArray)
		{
			// Each array element is turned back into a string and parsed again as a JsonObject so
			// that its fields can be read by key.
			JsonObject jo = PlayFabSimpleJson.DeserializeObject<JsonObject>(item.ToString());
			string gameName = jo["GameName"].ToString();
			string textureName = jo["GameTextureName"].ToString();
			string packageId = jo["GamePackageId"].ToString();
			// Highly entries take their weight from DisplayWeight. Common entries take their
			// position among common entries, since i only advances in the common branch, so the
			// third common entry gets weight 2.
			int initShowWeight = isHighlyPromotion? int.Parse(jo["DisplayWeight"].ToString()):i;

			if(isHighlyPromotion){

				HighlyPromotionGameInfo highlyInfo = new HighlyPromotionGameInfo ();

				highlyInfo.textureName = textureName;
				highlyInfo.highlyGamePackageId = packageId;
				highlyInfo.gameName = gameName;
				highlyInfo.showWeight = initShowWeight;

				// The icon is looked up in this order: bundled texture, then cached file under
				// Cache/Texture/Highly, otherwise the record is queued.
				int localIndex = LocalTextureIndex(_highlyLocalTexture2d,textureName);
				if (localIndex > -1) {
					Texture2D texture2D =_highlyLocalTexture2d[localIndex];

					highlyInfo.highlyGameIconTexture = texture2D;

					//防止游戏直接跳转到游戏本身
					if( highlyInfo.highlyGamePackageId != Application.identifier){
						_highlyPromotionGameList.Add (highlyInfo);
					}

					Debug.Log ("local highly Textrue download success");
					// The event fires once per entry that gets an icon, not once per list.
					EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_HighlyRecommentedData_DownLoad");

				}else if(File.Exists(CachePath+"/Texture/Highly/"+textureName)){
					string highlyImagepath = "file:///" + CachePath + "/Texture/Highly/" + textureName;
					Debug.Log(highlyImagepath);

					WWW w = new WWW(highlyImagepath);


					while (!w.isDone){
					}
					if(w != null && string.IsNullOrEmpty(w.error)){

						// A new RGB24 texture without mipmaps is created at the loaded image's
						// size, and the image is loaded into it.
						Texture2D texture2D = new Texture2D(w.texture.width,w.texture.height,TextureFormat.RGB24,false);
						w.LoadImageIntoTexture(texture2D);
						highlyInfo.highlyGameIconTexture = texture2D;

						if( highlyInfo.highlyGamePackageId != Application.identifier){
							_highlyPromotionGameList.Add (highlyInfo);
						}

						Debug.Log ("out local highly Textrue download success");
						EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_HighlyRecommentedData_DownLoad");
					}else{
						Debug.Log(w.error); 
					}

				}else{
					Debug.Log("Image Not Load");
					// A queued record is not in the list yet. It joins only after its download,
					// through AddHighlyPromotionItem.
					needUpdateHighlyPromotionInfo.Add (highlyInfo);
				}
			}else{
				CommonPromotionGameInfo commonInfo = new CommonPromotionGameInfo ();

				commonInfo.textureName = textureName;
				commonInfo.commonGamePackageId = packageId;
				commonInfo.gameName = gameName;
				commonInfo.showWeight = initShowWeight;


				int localIndex = LocalTextureIndex(_commonLocalTexture2d,textureName);
				if (localIndex > -1) {
					Texture2D texture2D =_commonLocalTexture2d[localIndex];
					commonInfo.commonGameIconTexture = texture2D;
					// Unlike the highly branch, the current app's own entry is kept here.
					// GetMoreGameIconListWithOutSelf filters it out when the list is read.
					_commonPromotionGameList.Add (commonInfo);

					Debug.Log ("local common Textrue download success");
					EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Common_Recommented_Icon_Chanegd");

				}
				else if(File.Exists(CachePath+ "/Texture/Common/" + textureName)){
					string commonImagepath = "file:///" + CachePath + "/Texture/Common/" + textureName;
					Debug.Log(commonImagepath);
					//加载网络资源到本地，限制死只能加载本地资源。
					WWW w = new WWW(commonImagepath);

					while (!w.isDone){
					}
					if(w != null && string.IsNullOrEmpty(w.error)){

						Texture2D texture2D = new Texture2D(w.texture.width,w.texture.height,TextureFormat.RGB24,false);
						w.LoadImageIntoTexture(texture2D);

						commonInfo.commonGameIconTexture = texture2D;
						_commonPromotionGameList.Add (commonInfo);

						Debug.Log ("out local common Textrue download success");
						EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Common_Recommented_Icon_Chanegd");

					}else{
						Debug.Log(w.error); 
					}
				}
				else{
					Debug.Log("Image Not Load");
					// Waits in the common queue until DowloadImageFromUrl adds it through
					// AddCommonPromotionItem.
					needUpdateCommonPromotionInfo.Add(commonInfo);
				}
				i++;
			}

		}

		// Starts the download chain for this list's queue, and does nothing if the queue is empty.
		if (isHighlyPromotion) {
			DonwLoadHighlyPromotionInfos ();
		}else{
			DonwLoadCommonPromotionInfos ();
		}
	}

	/// <summary>
	/// Removes the last four characters of textureName (the extension, e.g. "icon_a.png" becomes
	/// "icon_a"), compares the result with asset names, and returns the first matching index or -1.
	/// textureName needs at least four characters.
	/// </summary>
	int LocalTextureIndex(List<Texture2D> list,string textureName){
		int localIndex = -1;
		string localTxtTrimedName = textureName.Substring(0,textureName.Length-4);

		for(int i = 0 ; i < list.Count ; i ++){
			if(localTxtTrimedName == list[i].name){
				localIndex = i;
				break;
			}
		}
		return localIndex;
	}



	/// <summary>
	/// Saves newly received JSON to the cache, then reloads from the cache after 0.2 seconds.
	/// </summary>
	public void ApplyJsonData(bool isHighlyPromotion,string contentMessage) {
		// Overwrites the cached JSON file for the chosen list and creates the folder if it is
		// missing.
		string fileName = isHighlyPromotion ? _highlyJsonTxtName : _commonJsonTxtName;

		targetFilePath = CachePath + "/JsonData";
		string jsonFilePath = Path.Combine(targetFilePath,fileName);

		if(!Directory.Exists(targetFilePath)){
			Debug.Log (targetFilePath);
			Directory.CreateDirectory(targetFilePath);
		}

		Byte[] buffer = Encoding.UTF8.GetBytes(contentMessage.ToCharArray());
		File.WriteAllBytes(jsonFilePath, buffer);

		// The reload runs 0.2 seconds later on a coroutine, so until then the lists still hold the
		// old data.
		StartCoroutine(DelayTimeCallBack (0.2f,()=>{
			if(isHighlyPromotion){
				_isHighlyPromotionDataDownLoad = true;
			}else{
				_isCommonPromotionDataDownLoad = true;
			}
			//当JsonData文件加载好后，根据这个文件加载Icon
			LoadAndCheckLocalJsonTxt(isHighlyPromotion);

		}));	
	}
		

	/// <summary>
	/// Takes the front of the common queue, makes it the current record and requests its image by
	/// texture name. Without a PlayFabManager instance the record is still removed but nothing is
	/// requested, so the chain stops.
	/// </summary>
	public void DonwLoadCommonPromotionInfos () {
		Debug.Log (needUpdateCommonPromotionInfo.Count);
		if (needUpdateCommonPromotionInfo.Count > 0) {
			CommonPromotionGameInfo itemInfo = needUpdateCommonPromotionInfo [0];
			_currentUpdateCommonPromotionInfo = itemInfo;
			needUpdateCommonPromotionInfo.RemoveAt (0);

			if (PlayFabManager.instance) {
				PlayFabManager.instance.DownLoadCommonPromotionImageFromFileManagement (itemInfo.textureName);
			}
		}

		Debug.Log (needUpdateCommonPromotionInfo.Count);
	}

	public void DonwLoadHighlyPromotionInfos () {
		if (needUpdateHighlyPromotionInfo.Count > 0) {
			HighlyPromotionGameInfo itemInfo = needUpdateHighlyPromotionInfo [0];

			_currentUpdateHighlyPromotionInfo = itemInfo;
			needUpdateHighlyPromotionInfo.RemoveAt (0);

			if (PlayFabManager.instance) {
				PlayFabManager.instance.DownLoadHighlyPromotionImageFromFileManagement (itemInfo.textureName);
			}
		}


	}





	/// <summary>
	/// Adds a record only if no existing one has the same package id. A second record with an id
	/// already present is dropped.
	/// </summary>
	public void AddCommonPromotionItem(CommonPromotionGameInfo newInfo) {
		int commonInofCount = _commonPromotionGameList.Count;
		bool isAdd = true;
		for (int i = 0;i < commonInofCount;i++){
			if (newInfo.commonGamePackageId == _commonPromotionGameList [i].commonGamePackageId) {
				isAdd = false;
				break;
			}
		}
		Debug.Log (isAdd + " isAdd "+ commonInofCount);
		if (isAdd) {
			_commonPromotionGameList.Add (newInfo);
		}
		Debug.Log (isAdd + " isAdd "+ _commonPromotionGameList.Count);
	}

	/// <summary>
	/// Scans from the end; any match blocks the add.
	/// </summary>
	public void AddHighlyPromotionItem(HighlyPromotionGameInfo newInfo) {
		bool isAdd = true;

		Debug.Log (isAdd + " AddHighlyPromotionItem isAdd "+ _highlyPromotionGameList.Count);

		for (int i = _highlyPromotionGameList.Count -1; i >= 0; i--) {
			if (newInfo.highlyGamePackageId == _highlyPromotionGameList [i].highlyGamePackageId) {
				isAdd = false;
				continue;
			}
		}

		if (isAdd) {
			_highlyPromotionGameList.Add (newInfo);
		}
	}


	/// <summary>
	/// Round-robin cursor into the filtered common list.
	/// </summary>
	int adsIconIndex = 0;

	/// <summary>
	/// Returns the next game in turn and wraps to 0 when the cursor reaches the count, so with 3
	/// games the calls return items 0, 1, 2, 0. It raises ON_Promotion_Ads_On with true, or with
	/// false plus a null result when the list is empty. BlingGif uses that event to show or hide
	/// its animation.
	/// </summary>
	public CommonPromotionGameInfo GetIconAdsMessageItem(){
		List<CommonPromotionGameInfo> _commonList = GetMoreGameIconListWithOutSelf ();
		adsIconIndex = adsIconIndex>=_commonList.Count?0:adsIconIndex;
		if (adsIconIndex > _commonList.Count || _commonList.Count == 0) {
			EventDispatcher.GetInstance ().GetEventManagerInstance.TriggerEvent<bool> ("ON_Promotion_Ads_On",false);
			return null;
		}

		CommonPromotionGameInfo gameInfo = _commonList [adsIconIndex];
		adsIconIndex++;
		EventDispatcher.GetInstance ().GetEventManagerInstance.TriggerEvent<bool> ("ON_Promotion_Ads_On",true);
		return gameInfo;
	}

	/// <summary>
	/// Builds a new list on each call, so callers can sort the result without reordering the
	/// manager's list.
	/// </summary>
	public List<CommonPromotionGameInfo> GetMoreGameIconListWithOutSelf() {
		List<CommonPromotionGameInfo> iconList = new List<CommonPromotionGameInfo> ();
		string _currentPackageId = Application.identifier;

		foreach (var item in CommonPromotionGameInfoList) {
			if (item.commonGamePackageId != _currentPackageId) {
				iconList.Add (item);
			}
		}

		return iconList;
	}



	/// <summary>
	/// Dowloads the image from URL.
	/// </summary>
	/// <returns>The image from URL.</returns>
	/// <param name="URL">URL.</param>
	/// <param name="savedTextureName">Saved texture name.</param>
	/// <param name="type">Type.</param>
	public IEnumerator DowloadImageFromUrl(string URL, string savedTextureName, PromotionType type) {
		// These are the same Cache/Texture/Common and Cache/Texture/Highly folders that
		// DealPromotionMessages checks for cached icons.
		string saveFilePath = CachePath + "/Texture/" + (type == PromotionType.Common ? "Common" : "Highly");
		Texture2D texture = null;
		bool isDownloadSuccess = false;
		WWW www = new WWW(URL);
		// Yielding the WWW suspends the coroutine until the download ends, without blocking the
		// frame.
		yield return www;
		if (www != null && string.IsNullOrEmpty(www.error))
		{
			isDownloadSuccess = true;
			Debug.Log("DownLoadSuccess");
			texture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.RGB24, false);
			www.LoadImageIntoTexture(texture);

			Debug.Log(savedTextureName);

			// The suffix is the part after the last dot, e.g. "png" for "icon.png".
			// CreateDirectory builds saveFilePath with any missing parents and does nothing if it
			// already exists.
			string suffix = savedTextureName.Split('.')[savedTextureName.Split('.').Length - 1];
			if (!Directory.Exists(Path.Combine(saveFilePath, suffix)))
				Directory.CreateDirectory(saveFilePath);

			try
			{
				// Saving the raw bytes lets the next load find the icon on disk and skip the
				// download. A write failure is logged and rethrown, which ends the coroutine
				// before the next queued download is requested.
				File.WriteAllBytes(Path.Combine(saveFilePath, savedTextureName), www.bytes);
			}
			catch (Exception e)
			{
				Debug.Log(e);
				throw;
			}

			string loadPath = "file:///" + Path.Combine(saveFilePath, savedTextureName);
			Debug.Log(loadPath);
		}else
		{
			Debug.Log(www.error);
		}
		Debug.Log("type    "+type);
		// Whether or not the download succeeded, the next queued image is requested, so one
		// failure does not stop the chain. The failed record was already dequeued and waits until
		// the next load.
		if(type == PromotionType.Common){

			if(isDownloadSuccess && texture != null && _currentUpdateCommonPromotionInfo != null){
				_currentUpdateCommonPromotionInfo.textureName = savedTextureName;
				_currentUpdateCommonPromotionInfo.commonGameIconTexture = texture;
				// Marks the icon as coming from the download path rather than from the bundled or
				// cached files.
				_currentUpdateCommonPromotionInfo.iconTexturefrom = PromotionTextureFrom.Playfab;

				AddCommonPromotionItem (_currentUpdateCommonPromotionInfo);

			}

			DonwLoadCommonPromotionInfos();

			EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Common_Recommented_Icon_Chanegd");
		}else if (type == PromotionType.Highly) {
			if(isDownloadSuccess && texture != null && _currentUpdateHighlyPromotionInfo != null ){
				_currentUpdateHighlyPromotionInfo.textureName = savedTextureName;
				_currentUpdateHighlyPromotionInfo.highlyGameIconTexture = texture;
				_currentUpdateHighlyPromotionInfo.iconTexturefrom = PromotionTextureFrom.Playfab;

				AddHighlyPromotionItem (_currentUpdateHighlyPromotionInfo);

			}

			Debug.Log ("OnHighlyRecommentedDataDownloadOnHighlyRecommentedDataDownloadOnHighlyRecommentedDataDownloadOnHighlyRecommentedDataDownloadOnHighlyRecommentedDataDownloadOnHighlyRecommentedDataDownloadOnHighlyRecommentedDataDownloadOnHighlyRecommentedDataDownload");
			EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_HighlyRecommentedData_DownLoad");
			DonwLoadHighlyPromotionInfos();
		}

	}

	/// <summary>
	/// Waits the given seconds on a coroutine, then runs the callback. ApplyJsonData uses it for
	/// its delayed reload.
	/// </summary>
	IEnumerator DelayTimeCallBack(float time,Action callBack)
	{
		yield return new WaitForSeconds(time);
		callBack();

	}

}
