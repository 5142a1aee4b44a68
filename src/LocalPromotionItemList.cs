/*
 * Holds the bundled promotion entries that PromotionManager loads from Resources at startup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地Promotion数据列表
/// </summary>
public class LocalPromotionItemList : MonoBehaviour
{
    public List<LocalPromotionInfo> messageItemList;
}
