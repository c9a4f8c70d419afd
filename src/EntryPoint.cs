/*
 * Hosts the plugin in the front-office application: the constructor configures Serilog,
 * initializes the plugin context and view session, then runs the plugin, which pushes its
 * disposables onto a shared stack. Dispose undoes this in reverse: it stops the plugin, releases
 * the stacked subscriptions, shuts down the view session and flushes the logger. Startup and
 * shutdown failures are written to the host log rather than thrown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Awesome.Iiko.ViewSession;
using Sentry.Serilog;
using Serilog;
using Plugin.Extension;

namespace Plugin {

    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin {
        /// <summary>
        /// A stack so that Dispose releases subscriptions in the reverse of the order they were
        /// registered.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint() {
            subscriptions = new Stack<IDisposable>();
            // The logger is set up first so later steps can log; if any step throws, the remaining
            // steps are skipped and the exception goes only to the host log.
            try {
                InitializeComponents();
                ViewSession.Initialize();
                Test.Plugin.Run(subscriptions);
                // Logged at Warning because the Sentry sink only sends events at Warning or above.
                Serilog.Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    "%plugin_project_name%", "0.1.80.1", "dev");
            }
            catch (Exception e) {
                PluginContext.Log.Error(e.Message, e);
            }
        }
        private void InitializeComponents() {
            InitializeLogger();
            Test.PluginContext.Initialize();
        }

        private static void InitializeLogger() {
            Serilog.Log.Logger = new Serilog.LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", "%plugin_project_name%")
                .Enrich.WithProperty("SourceName", "plugin")
                .Enrich.WithProperty("ReleaseVersion", "0.1.80.1")
                .Enrich.WithProperty("ReleaseType", "dev")
                .WriteTo.Sentry(item => {
                    item.Dsn = "https://00000000000000000000000000000000@sentry.example/41";
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 300;
                    item.Environment = "dev";
                    item.Release = "0.1.80.1";
                    // Information and Debug-free breadcrumbs start at Information, so such events
                    // are kept as context (up to 300) and attached to the next Warning-or-higher
                    // event.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    item.DefaultTags.Add("ProjectName", "%plugin_project_name%");
                    item.DefaultTags.Add("SourceName", "plugin");
                    item.DefaultTags.Add("ReleaseVersion", "0.1.80.1");
                    item.DefaultTags.Add("ReleaseType", "dev");
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Reads host terminal and restaurant while the logger is being built; an exception here
        /// aborts logger setup and lands in the constructor's catch.
        /// </summary>
        private static void AddIikoTags(SentrySerilogOptions item) {
            var host = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", host.Id.ToString());
            item.DefaultTags.Add("TerminalName", host.Name);
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        public void Dispose() {
            try {
                Test.Plugin.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException) {
                //ignored
            }
            catch (Exception e) {
                PluginContext.Log.Error(e.Message, e);
            }
            // Each Dispose gets its own try, so one failing subscription is logged and the loop
            // still empties the stack.
            while (subscriptions.Any()) {
                try {
                    subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException) {
                    //ignored
                }
                catch (Exception e) {
                    PluginContext.Log.Error(e.Message, e);
                }
            }
            try {
                ViewSession.Shutdown();
            }
            catch (Exception e) {
                PluginContext.Log.Error(e.Message, e);
            }
            // Flushed last so errors logged during shutdown are still delivered; the final message
            // goes straight to the host log.
            Serilog.Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
