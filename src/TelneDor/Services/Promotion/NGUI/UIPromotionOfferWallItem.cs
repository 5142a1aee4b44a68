/*
 * One offer-wall entry: SetItem stores a PromotionItemIcon and at once copies its Name and its
 * texture, converted to a Sprite, into the serialized Text and Image.
 */
using TelneDor.Services.Promotion;
using UnityEngine;
using UnityEngine.UI;

namespace TelneDor.Services.Promotion.NGUI
{
    [AddComponentMenu("TelneDor/Services/Promotion/Offerwall Item")]
    public class UIPromotionOfferWallItem : MonoBehaviour
    {
        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Text _name;

        private PromotionItemIcon _item;

        public void SetItem(PromotionItemIcon item)
        {
            _item = item;
            UpdateUI();
        }

        private void UpdateUI()
        {
            if (_item != null)
            {
                // Reading Texture may decode base64 into a new texture each time; a null texture
                // makes ChangeTextureToSprite throw.
                _icon.sprite = PromotionManager.ChangeTextureToSprite(_item.Texture);
                _name.text = _item.Name;
            }
        }

        public void OnClicked()
        {
            if (_item != null)
            {
                
            }
        }
    }
}
