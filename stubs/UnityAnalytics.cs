// Stand-in for Unity Analytics: prints the event it would send.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => System.Console.WriteLine("analytics: " + customEventName);
    }
}
