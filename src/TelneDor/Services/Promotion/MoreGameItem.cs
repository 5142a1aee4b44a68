/*
 * One row of the more-games grid. Awake finds the icon, install button and name label by child
 * name, and UpdateMoreGameItem fills them from a common promotion record. Pressing install opens a
 * market URL with the record's package id, and Clear drops the record so a hidden row's button
 * does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelneDor.Services.Promotion {
	public class MoreGameItem : MonoBehaviour {

		private Image _iconImage;
		private Button _installBtn;
		private Text _gameNameTxt;

		CommonPromotionGameInfo _gameInfo;

		void Awake () {
			_iconImage = transform.Find("Image_Icon").GetComponent<Image>();

			_installBtn = transform.Find("Button_Install").GetComponent<Button>();

			_gameNameTxt = transform.Find("Text_GameName").GetComponent<Text>();
			_installBtn.onClick.AddListener(()=>{
				if(_gameInfo != null){
					Application.OpenURL("market://details?id="+ _gameInfo.commonGamePackageId);
				}
			});
		}


		public void UpdateMoreGameItem(CommonPromotionGameInfo gameInfo) {
			_gameInfo = gameInfo;
			// When the record has no texture, the icon keeps whatever sprite the row showed
			// before.
			if (gameInfo.commonGameIconTexture != null) {
				_iconImage.sprite = GameUtility.TextureToSprite (gameInfo.commonGameIconTexture);
			}
			_gameNameTxt.text = gameInfo.gameName;
		}

		public void Clear() {
			_gameInfo = null;
		}

		void Update () {
		}
	}
}
