/*
 * Forwards Serilog events to the host's log. The IikoSink extension adds the sink to a logger
 * configuration, and Emit renders each event's message and picks the host call by the event's
 * level.
 */
using Resto.Front.Api;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extension {
    public static class IikoSinkExtensions {
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration writeTo) {
            return writeTo.Sink(new IikoSink());
        }
    }

    public sealed class IikoSink : ILogEventSink {
        public void Emit(LogEvent logEvent) {
            var message = logEvent.RenderMessage();
            // Error and Fatal go to Error with the event's exception, Warning goes to Warn, and
            // every lower level goes to Info, which drops any exception.
            if (logEvent.Level >= LogEventLevel.Error) {
                PluginContext.Log.Error(message, logEvent.Exception);
            }
            else if (logEvent.Level == LogEventLevel.Warning) {
                PluginContext.Log.Warn(message);
            }
            else {
                PluginContext.Log.Info(message);
            }
        }
    }
}
