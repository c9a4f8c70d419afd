/*
 * Tests the plug-in's EntryPoint by loading and unloading it against the stubbed host, whose log
 * writes to the console, and then checking the captured console lines. Run sets the console output
 * and the static Operations before construction, so each test sees the lines of its own load and
 * unload.
 */
using System;
using System.IO;
using System.Linq;
using Resto.Front.Api;
using Xunit;

namespace Plugin.Tests {
    // One class, so that tests sharing the console and the static logger run one at a time.
    public sealed class EntryPointTests {
        private static string[] Run(HostOperations operations, Action whileLoaded) {
            var log = new StringWriter();
            // The console is redirected before the plug-in is constructed, so lines logged while
            // it starts are captured too.
            Console.SetOut(log);
            PluginContext.Operations = operations;
            var plugin = new EntryPoint();
            whileLoaded();
            plugin.Dispose();
            // Splitting on newlines and dropping empty entries gives one array entry per console
            // line.
            return log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        private static readonly HostOperations Host = new HostOperations(new Terminal(Guid.NewGuid(), "Bar 1"), new Restaurant("Cafe", "C1"));

        [Fact]
        public void StartWithHostNotReadyIsLoggedAndPluginStillUnloads() {
            // With null Operations the start fails. The first line must be that error and the last
            // the stop message, which shows Dispose still runs.
            var log = Run(null, () => { });
            Assert.StartsWith("ERROR ", log[0]);
            Assert.Equal("INFO Plugin stopped.", log.Last());
        }

        [Fact]
        public void SerilogEventsReachHostLogAndSentry() {
            var log = Run(Host, () => {
                // This runs while the plug-in is loaded, so it checks that something already
                // reached Sentry during start-up.
                Assert.NotEqual(Sentry.SentryId.Empty, Sentry.SentrySdk.LastEventId);
                Serilog.Log.Error(new InvalidOperationException("boom"), "Order failed");
            });
            Assert.Contains(log, line => line.StartsWith("WARN Start project:"));
            Assert.Contains(log, line => line.StartsWith("ERROR Order failed System.InvalidOperationException: boom"));
        }

        [Fact]
        public void StopReleasesModuleSubscriptionsAndViewSessionInOrder() {
            var log = Run(Host, () => { });
            // Only the tail from the module's stop message is compared, so start-up lines do not
            // affect this test.
            var stop = Array.IndexOf(log, "INFO Module stopped");
            Assert.Equal(new[] { "INFO Module stopped", "INFO Module subscription released", "INFO View session stopped", "INFO Plugin stopped." }, log.Skip(stop));
        }
    }
}
