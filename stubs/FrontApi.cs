// Stand-in for Resto.Front.Api, iiko Front's plug-in API. iiko Front is the host and is not rebuilt:
// its log writes one console line each, level first, and whoever plays the host sets Operations.
using System;

namespace Resto.Front.Api {
    public interface IFrontPlugin : IDisposable {
    }

    public sealed record Terminal(Guid Id, string Name);

    public sealed record Restaurant(string Name, string DepartmentCode);

    public sealed record HostOperations(Terminal Terminal, Restaurant Restaurant) {
        public Terminal GetHostTerminal() {
            return Terminal;
        }

        public Restaurant GetHostRestaurant() {
            return Restaurant;
        }
    }

    public sealed class HostLog {
        public void Info(string message) {
            Console.WriteLine("INFO " + message);
        }

        public void Warn(string message) {
            Console.WriteLine("WARN " + message);
        }

        public void Error(string message, Exception exception) {
            Console.WriteLine("ERROR " + message + " " + exception);
        }
    }

    public static class PluginContext {
        public static HostLog Log { get; } = new HostLog();
        public static HostOperations Operations { get; set; }
    }
}

namespace Resto.Front.Api.Attributes {
    public sealed class PluginLicenseModuleIdAttribute : Attribute {
        public PluginLicenseModuleIdAttribute(int moduleId) {
        }
    }
}

namespace Resto.Front.Api.Attributes.JetBrains {
    public sealed class UsedImplicitlyAttribute : Attribute {
    }
}
