/*
 * Button behavior that opens the more-games screen: Awake hooks the Button on the same GameObject
 * to OnClickMoreGameBtn, which prefers UIMainController's HttpPush of UIType.MoreGame and
 * otherwise asks UIGameController to push it.
 */
using UnityEngine;
using UnityEngine.UI;
using TelneDor.Services.Promotion;

namespace TelneDor.Services.Promotion
{
    public class MoreGameBtn : MonoBehaviour
    {
        private Button _moreGameBtn;
        private Text _moreGameText;

        void Awake()
        {
            // Requires a Button on this GameObject; without one GetComponent returns null and
            // AddListener throws.
            _moreGameBtn = gameObject.GetComponent<Button>();
            _moreGameBtn.onClick.AddListener(OnClickMoreGameBtn);

        }

        void OnEnable()
        {

        }

        void OnDisable()
        {
        }

        private void CheckIsShowMoreGameBtnInOnEnable()
        {
        }

        /// <summary>
        /// 图片加载完成
        /// </summary>
        void OnIconDownLoad()
        {

        }

        void OnClickMoreGameBtn()
        {
            // When neither controller instance exists, the click does nothing.
            if(UIMainController.GetInstance())
            {
                UIMainController.GetInstance().HttpPush(UIType.MoreGame);
            }
            else if(UIGameController.GetInstance())
            {
                UIGameController.GetInstance().PushMoreGame();
            }
        }
        void Update()
        {
        }
    }
}
