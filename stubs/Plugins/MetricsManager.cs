// Stand-in for HockeySDK.Xamarin (no registry serves it): TrackEvent records each analytics event
// and prints it.
using System;
using System.Collections.Generic;

namespace HockeyApp
{
	public static class MetricsManager
	{
		public static readonly List<string> Events = new List<string>();

		public static void TrackEvent(string eventName, Dictionary<string, string> properties, Dictionary<string, double> measurements)
		{
			lock (Events)
				Events.Add(eventName);
			Console.WriteLine("[analytics] " + eventName);
		}
	}
}
