// Stand-in for the Umeng analytics SDK. The real SDK and its server are not here: nothing is sent.
// Each call is logged while logging is on.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        static bool logEnabled;

        protected static void Log(string call)
        {
            if (logEnabled)
                Debug.Log("Umeng " + call);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Log("start " + appKey + " " + channelId); }
        public static void SetLogEnabled(bool value) { logEnabled = value; }
        public static void onPause() { Log("onPause"); }
        public static void onResume() { Log("onResume"); }
        public static void onKillProcess() { Log("onKillProcess"); }
        public static void Event(string eventId, string label) { Log("event " + eventId + " " + label); }
    }

    public class GA : Analytics
    {
        public static void FinishLevel(string level) { Log("finish level " + level); }
    }
}
