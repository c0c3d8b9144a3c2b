// Stand-in for Firebase Analytics (Firebase.Analytics; the SDK is not available here): events are dropped.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, double parameterValue) { }
    }
}
