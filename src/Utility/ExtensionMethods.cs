/*
 * Offers two extension helpers. Out writes one line to the trace output: the time of day, the
 * object and, when a message is given, the message, separated by four spaces. TimeIt runs an
 * action synchronously, times it with a Stopwatch, and hands Out a line built from the elapsed
 * milliseconds, the target's class and the method name.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace Intel.WiDi.WindowManager.Utility
{
    internal static class ExtensionMethods
    {
        public static void Out(this object o)
        {
            o.Out(null);
        }

        public static void Out(this object o, string message)
        {
            var messageOutFormat = string.IsNullOrEmpty(message) ? ("{0}    {1}") : ("{0}    {1}    {2}");
            Trace.WriteLine(string.Format(messageOutFormat, DateTime.Now.ToString("HH:mm:ss.fff"), o, message));
        }

        public static void TimeIt(this Action action)
        {
            action.TimeIt(null);
        }

        public static void TimeIt(this Action action, string message)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            action();
            stopwatch.Stop();

            // Nested type names are joined with '+', so a target of type "Ns.Outer+Inner" gives
            // "Ns.Outer". A static method has no target and leaves the class name empty.
            string className = string.Empty;
            if (action.Target != null)
            {
                className = action.Target.ToString();
                var indexOfFirstPlus = className.IndexOf('+');
                if (indexOfFirstPlus > 0)
                {
                    className = className.Substring(0, indexOfFirstPlus);
                }
            }

            string methodName = action.Method.Name;
            // A name such as "<Run>b__0" is cut to "Run"; names without angle brackets stay as
            // they are.
            int indexOfOpen = methodName.IndexOf('<');
            int indexOfClose = methodName.IndexOf('>');
            if (indexOfOpen >= 0 && indexOfClose > indexOfOpen)
            {
                methodName = methodName.Substring(indexOfOpen + 1, indexOfClose - indexOfOpen - 1);
            }

            string streamLine;
            // With the message "load" this gives "[12ms]    load:Ns.Outer.Run".
            if (message != null)
            {
                streamLine = string.Format("[{0}ms]    {3}:{1}.{2}",
                    stopwatch.ElapsedMilliseconds,
                    className,
                    methodName,
                    message);
            }
            else
            {
                streamLine = string.Format("[{0}ms]    {1}.{2}",
                 stopwatch.ElapsedMilliseconds,
                 className,
                 methodName);
            }

            streamLine.Out();
        }
    }
}
