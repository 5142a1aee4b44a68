/*
 * Shows PromotionManager's rotating textures in an Image. While enabled it is registered as an
 * observer, so the manager's Update hands it the current texture whenever its timer is due;
 * ChangeTextureHandler stores that texture and applies it at once only if the Image is inactive in
 * the hierarchy, otherwise it waits for OnTweenFinished.
 */
using TelneDor.Services.Promotion;
using UnityEngine;
using UnityEngine.UI;

namespace TelneDor.Services.Promotion.NGUI
{
    /// <summary>
    /// UI button that will controll the change of the texture
    /// </summary>
    [AddComponentMenu("TelneDor/Services/Promotion/Promotion Icon")]
    public class UIPromotionIcon : MonoBehaviour {

        [SerializeField]
        private Image _texture;

        [SerializeField]
        private UIPromotionOfferWallPopup _offwallPopup;

        private Texture2D _textureToShow;

        [SerializeField]
        private bool _directOpenOnClick = true;
                
        void Awake()
        {

        }

        void OnEnable()
        {
            PromotionManager.Register(gameObject, ChangeTextureHandler);
        }

        void OnDisable()
        {
            PromotionManager.UnRegister(gameObject);
        }
        
        protected void OnTweenFinished()
        {
            ChangeTexture();
        }

        /// <summary>
        /// Returning true tells PromotionManager to restart this observer's timer and advance the
        /// shared index; false leaves it due, so it is offered a texture again next frame.
        /// </summary>
        protected bool ChangeTextureHandler(Texture2D texture)
        {
            if (texture == null)
                return false;

            if (_texture == null)
                return false;

            _textureToShow = texture;

            if(!_texture.gameObject.activeInHierarchy)
                ChangeTexture();

            return true;
        }

        protected void ChangeTexture()
        {
            _texture.gameObject.SetActive(true); // 激活挂在_texture上的脚本
            if (_textureToShow != null)
                _texture.sprite = PromotionManager.ChangeTextureToSprite(_textureToShow);
        }

        public void OnClicked()
        {

        }
    }
}
