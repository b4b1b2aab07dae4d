// Stand-in for the ReflectionStudio.Core.Events library, which no registry serves: status events
// are written to standard output, traced errors to standard error.
using System;

namespace ReflectionStudio.Core.Events
{
    public enum StatusEventType { Debug }

    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public void RaiseStatus(string message, StatusEventType type)
        {
            Console.WriteLine(type + ": " + message);
        }
    }

    public static class Tracer
    {
        public static void Error(string text, Exception ex)
        {
            Console.Error.WriteLine(ex.Message + Environment.NewLine + text);
        }
    }
}
