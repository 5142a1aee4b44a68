/*
 * Offer-wall popup holding serialized references to an item prefab and the grid Transform for
 * items; Start runs UpdateUI once, when the component first becomes active.
 */
using UnityEngine;
using TelneDor.Services.Promotion;

namespace TelneDor.Services.Promotion.NGUI
{
    public class UIPromotionOfferWallPopup : MonoBehaviour
    {
        [SerializeField]
        private GameObject _itemPrefab;
        [SerializeField]
        private Transform _grid;
                
        void Start()
        {
            UpdateUI();
        }
        private void UpdateUI()
        {
        }
    }
}
