/*
 * A window that lists common promoted games, other than the running app, as a grid of MoreGameItem
 * rows cloned from a hidden template child. On enable it subscribes to the common icon event. It
 * then either fills the grid at once or asks PromotionGameManager to load the JSON, which raises
 * that event for each icon loaded, and every event rebuilds the grid. The close button pops the
 * window through whichever controller exists, or otherwise just hides it.
 */
using UnityEngine;
using TelneDor.Services.Promotion;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TelneDor.Services.Promotion {
	public class MoreGamePlane : UIBaseWindow {

		public static MoreGamePlane Insatance;

		private readonly List<MoreGameItem> _moreGameItemList = new List<MoreGameItem>();
		private GameObject _moreGameItemPrefab;
		Image _loadingTips;
		Button _closeBtn;
		GridLayoutGroup _layOut;
		//左右两个从上往下背景，可以自适应尺寸修改大小
		Image bgLeft;
		Image bgRight;

	void Awake () {
			Insatance = this;

			_moreGameItemPrefab = transform.Find("MoreGameItem").gameObject;
			_closeBtn = transform.Find ("Button_Close").gameObject.GetComponent<Button> ();
			_loadingTips = transform.Find ("Image_Loading").gameObject.GetComponent<Image> ();
			bgRight = transform.Find ("Image_BG_Right").gameObject.GetComponent<Image> ();
			bgLeft = transform.Find ("Image_BG_Left").gameObject.GetComponent<Image> ();

			_layOut = transform.Find ("Scrollect/viewPoint/AdsGridLayOut").gameObject.GetComponent<GridLayoutGroup> ();
			// The template stays hidden, so only its clones appear in the grid.
			_moreGameItemPrefab.gameObject.SetActive(false);
			_closeBtn.onClick.AddListener (()=>{
				//if保证更多游戏独立存在时使用
				if(UIMainController.GetInstance()){
					UIMainController.GetInstance().HttpPop();
				}
				else if(UIGameController.GetInstance()){
					UIGameController.GetInstance().PopMoreGame();
				}
				else{
					gameObject.SetActive(false);
				}
			});
		}

		//传入图片的WidthHeight
		public void UpdateMoreGameBgSize(float width,float height){
			bgLeft.rectTransform.sizeDelta = new Vector2 (width/2,height);
			bgRight.rectTransform.sizeDelta = new Vector2 (width/2,height);
		}


		void OnEnable () {
			EventDispatcher.GetInstance ().GetEventManagerInstance.AddEventListener ("On_Common_Recommented_Icon_Chanegd", UpdateMoreGameItems);
			// The loading tip stays visible until the first UpdateMoreGameItems call hides it.
			_loadingTips.enabled = true;
			if(PromotionGameManager.instance && PromotionGameManager.instance.CommonPromotionGameInfoList.Count>0){
				UpdateMoreGameItems();
			}else if(PromotionGameManager.instance)
			{
				PromotionGameManager.instance.LocalLoadJsonData ();
			}
			if(LoadingOnces.Instance && LoadingOnces.Instance.screenWidth!=0){
				UpdateMoreGameBgSize (LoadingOnces.Instance.screenWidth,LoadingOnces.Instance.screenHeight);
			}
		}

		void OnDisable () {
			EventDispatcher.GetInstance ().GetEventManagerInstance.RemoveEventListener ("On_Common_Recommented_Icon_Chanegd", UpdateMoreGameItems);
		}
			

		void UpdateMoreGameItems() {
			_loadingTips.enabled = false;
			List<CommonPromotionGameInfo> gameInfos = PromotionGameManager.instance.GetMoreGameIconListWithOutSelf();
			// Ascending showWeight. For common games that weight is their JSON order.
			gameInfos.Sort ((CommonPromotionGameInfo c1, CommonPromotionGameInfo c2) => {
				return c1.showWeight.CompareTo (c2.showWeight);
			});

			// With no games, the existing rows stay as they were.
			if (gameInfos.Count > 0){
				// Rows are reused: all are hidden and cleared, then the first N are filled. With 5
				// rows and 3 games, rows 3 and 4 stay hidden.
				foreach (var item in _moreGameItemList) {
					item.gameObject.SetActive (false);
					item.Clear ();
				}
				
				for (int i = 0; i < gameInfos.Count; i++) {
					if (i >= _moreGameItemList.Count) {
						// A new row is cloned only when the games outnumber the existing rows. It
						// is parented under the grid with its scale and position reset.
						GameObject item = Instantiate (_moreGameItemPrefab);
						item.gameObject.SetActive (true);
						item.transform.parent = _layOut.transform;
						item.transform.localScale = Vector3.one;
						item.transform.localPosition = Vector3.zero;
						MoreGameItem itemScript = item.GetComponent<MoreGameItem> ();
						_moreGameItemList.Add (itemScript);
					}
					_moreGameItemList [i].gameObject.SetActive (true);
					_moreGameItemList [i].UpdateMoreGameItem (gameInfos [i]);
				}
			}
		}
		void Update () {
		}
	}
}
