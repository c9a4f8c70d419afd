/*
 * Plays a module that logs its life cycle through the static Serilog logger: Run pushes a
 * subscription onto the caller's stack and Stop only logs.
 */
using System;
using System.Collections.Generic;

namespace Plugin.Test {
    public static class PluginContext {
        public static void Initialize() {
            Serilog.Log.Information("Module context initialized");
        }
    }

    public static class Plugin {
        public static void Run(Stack<IDisposable> subscriptions) {
            // The caller owns the pushed subscription and must dispose it to log its release.
            subscriptions.Push(new Subscription());
            Serilog.Log.Information("Module started");
        }

        public static void Stop() {
            Serilog.Log.Information("Module stopped");
        }

        private sealed class Subscription : IDisposable {
            public void Dispose() {
                Serilog.Log.Information("Module subscription released");
            }
        }
    }
}
