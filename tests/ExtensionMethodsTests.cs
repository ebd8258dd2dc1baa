/*
 * Tests the tracing extension methods by capturing what they send through Trace. A listener that
 * records only WriteLine calls is attached for the length of one action and then removed. Each
 * test matches the recorded lines against a pattern because every line starts with a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Intel.WiDi.WindowManager.Utility;
using Xunit;

namespace Intel.WiDi.WindowManager.Tests
{
    public class ExtensionMethodsTests
    {
        private class LineListener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();

            /// <summary>
            /// Write is dropped, so only complete lines are recorded and the line count equals the
            /// number of WriteLine calls.
            /// </summary>
            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                Lines.Add(message);
            }
        }

        private static List<string> Capture(Action write)
        {
            var listener = new LineListener();
            Trace.Listeners.Add(listener);
            try
            {
                write();
            }
            finally
            {
                // Removing the listener in finally keeps it out of the global Trace.Listeners
                // collection even when the action throws, so later tests don't capture into a
                // stale list.
                Trace.Listeners.Remove(listener);
            }
            return listener.Lines;
        }

        [Fact]
        public void OutWritesTimeObjectAndMessage()
        {
            List<string> lines = Capture(() =>
            {
                "first".Out("note");
                "second".Out();
            });

            Assert.Equal(2, lines.Count);
            // Fields are separated by four spaces; with no message argument, the trailing field
            // and its separator are absent.
            Assert.Matches(@"^\d\d:\d\d:\d\d\.\d{3}    first    note$", lines[0]);
            Assert.Matches(@"^\d\d:\d\d:\d\d\.\d{3}    second$", lines[1]);
        }

        [Fact]
        public void TimeItWritesElapsedTimeClassAndMethod()
        {
            Action action = () => { };

            List<string> lines = Capture(() =>
            {
                action.TimeIt("load");
                action.TimeIt();
            });

            // The expected caller is the enclosing test method, even though TimeIt is called from
            // inside a lambda.
            string method = typeof(ExtensionMethodsTests).FullName + "." + nameof(TimeItWritesElapsedTimeClassAndMethod);
            Assert.Equal(2, lines.Count);
            // Dots are escaped so they match literally; when a label is given, it precedes the
            // class and method name with a colon.
            Assert.Matches(@"    \[\d+ms\]    load:" + method.Replace(".", @"\.") + "$", lines[0]);
            Assert.Matches(@"    \[\d+ms\]    " + method.Replace(".", @"\.") + "$", lines[1]);
        }
    }
}
