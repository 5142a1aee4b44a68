/*
 * Timer record PromotionManager keeps for each registered observer: the GameObject used to
 * unregister it, the callback that receives textures, and its timing on the
 * Time.realtimeSinceStartup clock. The constructor stamps the current time, so an observer first
 * becomes due one Interval after creation.
 */
using UnityEngine;

namespace TelneDor.Services.Promotion
{
    public class PromotionObserve
    {

        public PromotionObserve(GameObject go, PromotionManager.PromotionDelegate callBack, int interval)
        {
            _registeredObject = go;
            _callBack = callBack;
            _interval = interval;
            _lastUpdateTime = Time.realtimeSinceStartup;
        }

        public GameObject RegisteredObject
        {
            get { return _registeredObject; }
        }

        public PromotionManager.PromotionDelegate CallBack
        {
            get { return _callBack; }
        }

        public float Interval
        {//时间间隔
            get { return _interval; }
            set { _interval = value; }
        }

        public int Index
        {//当前的index
            get { return _index; }
            // Set by PromotionManager to the context index of the texture the callback last
            // accepted.
            set { _index = value; }
        }

        public float LastUpdateTime
        {//上次更新时间
            get { return _lastUpdateTime; }
            set { _lastUpdateTime = value; }
        }

        public float TimeToUpdate
        {//下次更新时间
            // E.g. a last update at 100 s with an interval of 15 s makes the observer due once
            // real time passes 115 s.
            get { return _lastUpdateTime + _interval; }
        }


        private GameObject _registeredObject;
        private PromotionManager.PromotionDelegate _callBack;
        private float _interval;
        private float _lastUpdateTime;
        private int _index;
    }
}
