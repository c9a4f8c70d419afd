// Plays iiko Front's part: sets the host's terminal and restaurant, loads the plug-in, unloads it on Enter.
using System;
using Resto.Front.Api;

if (args.Length >= 3) {
    PluginContext.Operations = new HostOperations(new Terminal(Guid.NewGuid(), args[0]), new Restaurant(args[1], args[2]));
}
var plugin = new Plugin.EntryPoint();
Console.ReadLine();
plugin.Dispose();
