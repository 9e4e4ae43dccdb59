// Stand-in for the Flurry analytics service: an event is printed, not sent.
public static class Flurry
{
    public static void LogEvent(string eventName) { System.Console.WriteLine("Analytics event: " + eventName); }
}
