/*
 * Request body for the promotion sync; PromotionManager fills these fields and sends them as JSON
 * produced by JsonUtility.
 */
namespace TelneDor.Services.Promotion
{
    /// <summary>
    /// 更新Ads数据 请求参数
    /// </summary>
    public class PromotionReqParams
    {
        public string platform;
        public int version;
        public string bundleid;
        public string configname;
    }
}
