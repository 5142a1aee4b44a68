// Stand-in for the Umeng analytics SDK: every call is logged.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng start " + channelId);
        }

        /// <summary>
        /// Ignores the flag here; Umeng's SDK toggles its debug logging.
        /// </summary>
        public static void SetLogEnabled(bool value)
        {
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
            Debug.Log("Umeng StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng FinishLevel " + level);
        }
    }
}
