// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): nothing is sent, each call logs what it would report.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        protected static void Report(string what) { Debug.Log("Umeng: " + what); }

        public static void Start() { Report("Start"); }
        public static void SetLogEnabled(bool value) { Report("SetLogEnabled " + value); }
        public static void Event(string eventId, string label) { Report("Event " + eventId + " " + label); }
        public static void onPause() { Report("onPause"); }
        public static void onResume() { Report("onResume"); }
        public static void onKillProcess() { Report("onKillProcess"); }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) { Report("StartLevel " + level); }
        public static void FinishLevel(string level) { Report("FinishLevel " + level); }
        public static void FailLevel(string level) { Report("FailLevel " + level); }
        public static void SetUserLevel(int level) { Report("SetUserLevel " + level); }
        public static void Pay(double cash, int source, double coin) { Report("Pay " + cash + " source " + source + " coin " + coin); }
    }
}
