/*
 * Registers the MvvmCross BLE plugin's loader through an empty bootstrap action.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.BLE;

namespace UXDivers.Norvivo.Mirimex.Bootstrap
{
    public class BlePluginBootstrap
        : MvxPluginBootstrapAction<PluginLoader>
    {
    }
}
