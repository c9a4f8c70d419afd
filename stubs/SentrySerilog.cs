// Replacement for Sentry.Serilog, which no registry serves here: a Serilog sink over the Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog {
    public class SentrySerilogOptions : SentryOptions {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        /// <summary>
        /// If left unset, both levels are Verbose in this stub, so every event is captured as a
        /// Sentry event and none becomes a breadcrumb; Sentry.Serilog defaults them to Information
        /// and Error.
        /// </summary>
        public LogEventLevel MinimumEventLevel { get; set; }
    }

    public static class SentrySinkExtensions {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration writeTo, Action<SentrySerilogOptions> configure) {
            var options = new SentrySerilogOptions();
            configure(options);
            return writeTo.Sink(new SentrySink(options, SentrySdk.Init(options)));
        }
    }

    public sealed class SentrySink(SentrySerilogOptions options, IDisposable sdk) : ILogEventSink, IDisposable {
        public void Emit(LogEvent logEvent) {
            var level = logEvent.Level switch {
                LogEventLevel.Fatal => SentryLevel.Fatal,
                LogEventLevel.Error => SentryLevel.Error,
                LogEventLevel.Warning => SentryLevel.Warning,
                LogEventLevel.Information => SentryLevel.Info,
                _ => SentryLevel.Debug
            };
            if (logEvent.Level >= options.MinimumEventLevel) {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = logEvent.RenderMessage(), Level = level });
            }
            else if (logEvent.Level >= options.MinimumBreadcrumbLevel) {
                SentrySdk.AddBreadcrumb(logEvent.RenderMessage(), level: Enum.Parse<BreadcrumbLevel>(level.ToString()));
            }
        }

        public void Dispose() {
            // Disposing the SDK flushes what it still holds.
            sdk.Dispose();
        }
    }
}
