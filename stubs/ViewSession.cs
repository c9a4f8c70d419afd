// Stand-in for Awesome.Iiko.ViewSession, the session that shows the plug-in's views in iiko Front.
// Those views are WPF, which does not run here, so it only logs that it started and stopped.
namespace Awesome.Iiko.ViewSession {
    public static class ViewSession {
        public static void Initialize() {
            Serilog.Log.Information("View session started");
        }

        public static void Shutdown() {
            Serilog.Log.Information("View session stopped");
        }
    }
}
