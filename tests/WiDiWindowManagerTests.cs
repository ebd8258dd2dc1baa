/*
 * Drives the window manager through a CommunicationManager built from in-memory settings. The
 * tests check the transition events raised on display initialization, the adapter scan lifecycle,
 * a failed connect and the configured ignore rule. Asynchronous tests wait on TaskCompletionSource
 * tasks completed from event handlers. Each wait is bounded by a five-second timeout, so a missing
 * event fails the test instead of hanging it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Intel.LandGrab.UXAppServices;
using Intel.WiDi.WindowManager.Management;
using Intel.WiDi.WindowManager.Properties;
using Xunit;

namespace Intel.WiDi.WindowManager.Tests
{
    /// <summary>
    /// Runs the manager through the SDK stand-in, on one screen (Xvfb's).
    /// </summary>
    public class WiDiWindowManagerTests
    {
        /// <summary>
        /// Every manager gets the same adapter-answer and response settings; only WiDi.Supported
        /// and WiDi.Version vary between tests.
        /// </summary>
        private static WiDiWindowManager CreateManager(string supported, string version = "2.1")
        {
            var settings = new NameValueCollection
            {
                { "WiDi.Supported", supported },
                { "WiDi.AdapterAnswers", "false" },
                { "WiDi.Version", version },
                { "WiDi.ResponseMilliseconds", "100" }
            };
            return new WiDiWindowManager(new CommunicationManager(settings));
        }

        private static async Task Within(Task task)
        {
            // WhenAny returns whichever task finishes first; if the delay wins, Assert.Same fails
            // after five seconds.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(5000)));
        }

        [Theory]
        [InlineData("true", "2.1", "IdleWiDiNotConnected", "WiDiWindowManager_InitializeWiDiConnectionIntelWiDiNotConnected")]
        [InlineData("true", "2.0", "IdleWiDiNotConnected", "WiDiWindowManager_WiDiAvailableCheckVersionUpgradeTo21ForBestExperience", "WiDiWindowManager_InitializeWiDiConnectionIntelWiDiNotConnected")]
        [InlineData("false", "2.1", "IdleUnusable", "WiDiWindowManager_InitializeWiDiConnectionPlugInAdditionalMonitorForUse")]
        [InlineData("unreadable", "2.1", "IdleUnusable", "WiDiWindowManager_WiDiWindowManager_Failed_to_initialize_WiDi_connection_with_error_code___0_")]
        public void InitializeDisplayReportsStateAndMessage(string supported, string version, string state, params string[] messageNames)
        {
            WiDiWindowManager manager = CreateManager(supported, version);
            var transitions = new List<TransitionMessageEventArgs>();
            manager.Transition += (sender, e) => transitions.Add(e);

            manager.InitializeDisplay();

            // Each expected message must arrive as its own transition, in order, and all of them
            // carry the same state; for version 2.0 the upgrade hint comes before the
            // not-connected message.
            Assert.Equal(messageNames.Length, transitions.Count);
            for (int i = 0; i < messageNames.Length; i++)
            {
                Assert.Equal(state, transitions[i].Transition.ToString());
                // Every resource string is formatted with 87; string.Format ignores unused
                // arguments, so strings without a placeholder compare unchanged and one comparison
                // covers all rows.
                Assert.Equal(string.Format(Resources.ResourceManager.GetString(messageNames[i]), 87), transitions[i].Message);
            }
        }

        [Fact]
        public async Task ScanReportsScanningThenNotScanningAndRefusesASecondScan()
        {
            WiDiWindowManager manager = CreateManager("true");
            var states = new List<AdapterScanState>();
            var ended = new TaskCompletionSource<bool>();
            manager.AdapterScan += (sender, e) =>
            {
                states.Add(e.State);
                if (e.State == AdapterScanState.NotScanning)
                {
                    // TrySetResult tolerates a repeated NotScanning event without throwing.
                    ended.TrySetResult(true);
                }
            };

            Assert.True(manager.StartAdapterScan());
            // This second call is made before the first scan has been seen to end, so it must be
            // refused.
            Assert.False(manager.StartAdapterScan());
            await Within(ended.Task);

            Assert.Equal("Scanning NotScanning", string.Join(" ", states));
            Assert.Equal(AdapterScanState.NotScanning, manager.CurrentAdapterScanState);
            // A manager whose WiDi.Supported setting is false refuses to scan at all.
            Assert.False(CreateManager("false").StartAdapterScan());
        }

        [Fact]
        public async Task FailedConnectReportsItsMessage()
        {
            WiDiWindowManager manager = CreateManager("true");
            var transition = new TaskCompletionSource<TransitionMessageEventArgs>();
            // Only the first transition is kept, because TrySetResult ignores any later ones.
            manager.Transition += (sender, e) => transition.TrySetResult(e);

            manager.WiDiConnection.ConnectToDefault();
            await Within(transition.Task);
            // The task is already complete after Within, so this await only reads its result.
            TransitionMessageEventArgs failure = await transition.Task;

            Assert.Equal(Resources.WiDiWindowManager_WiDiConnectionConnectFailedToConnectToAdapter, failure.Message);
            Assert.Equal(WiDiManagerState.IdleWiDiNotConnected, failure.Transition);
            Assert.False(manager.WiDiConnection.IsConnected());
        }

        [Fact]
        public void IgnoreRuleKeepsWindowClassOutOfTheList()
        {
            // IsIgnored is static and reads the same configuration rules as ConfigurationTests, so
            // the class names used there and here must agree.
            Assert.True(WiDiWindowManager.IsIgnored("IgnoredClass"));
            Assert.False(WiDiWindowManager.IsIgnored("PlayerClass"));
            Assert.False(WiDiWindowManager.IsIgnored("UnknownClass"));
        }
    }
}
