/*
 * Sends analytics events to the log through DebugHelper; each helper builds a prefixed event name
 * and passes it to LogEvent.
 */
namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Game analytics events, written to the log.
    /// </summary>
    public static class Analytics
    {
        public static void LogEvent(string eventName)
        {
            DebugHelper.Log("Analytics: " + eventName);
        }

        public static void LogEventWithParam(string eventName, string paramName, int value)
        {
            // Example: ("Kills", "count", 3) logs "Analytics: Kills count=3".
            LogEvent(eventName + " " + paramName + "=" + value);
        }

        public static void LogScreenView(string screenName)
        {
            // The screen-view and click helpers differ only in the prefix placed before the name.
            LogEvent("ScreenView " + screenName);
        }

        public static void LogRespawnScreenItemClick(string itemName)
        {
            LogEvent("RespawnScreen " + itemName);
        }

        public static void LogDashboardScreenItemClick(string itemName)
        {
            LogEvent("Dashboard " + itemName);
        }

        public static void LogInGameItemClick(string itemName)
        {
            LogEvent("InGame " + itemName);
        }
    }
}
