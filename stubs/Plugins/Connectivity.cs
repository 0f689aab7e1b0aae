// Stand-in for Xam.Plugin.Connectivity (no registry serves it): IsConnected is the stand-in device's
// network state, which its `network on|off` command sets.
namespace Plugin.Connectivity
{
	public static class CrossConnectivity
	{
		public static Connectivity Current { get; } = new Connectivity();
	}

	public class Connectivity
	{
		public bool IsConnected { get; set; } = true;
	}
}
