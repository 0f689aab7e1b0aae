// Stand-in for the AltBeacon binding AltBeaconOrg.BoundBeacon (no registry serves it): ranging and
// region monitoring over the beacons that the stand-in device puts in range (StandIn.Air), about once a
// second while the Bluetooth radio is on. The callbacks run on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AltBeaconOrg.BoundBeacon;
using Android.Bluetooth;
using Android.Content;
using Android.OS;

namespace StandIn
{
	/// <summary>The beacons in range of the stand-in device.</summary>
	public static class Air
	{
		static readonly List<Beacon> Beacons = new List<Beacon>();

		/// <summary>Puts a beacon in range, or moves the one with the same identifiers.</summary>
		public static void Put(string uuid, int major, int minor, double distance)
		{
			lock (Beacons)
			{
				Beacons.RemoveAll(b => b.Id1.Equals(Identifier.Parse(uuid)) && b.Id2.ToInt() == major && b.Id3.ToInt() == minor);
				Beacons.Add(new Beacon(Identifier.Parse(uuid), Identifier.FromInt(major), Identifier.FromInt(minor), distance));
			}
		}

		public static void Clear()
		{
			lock (Beacons)
				Beacons.Clear();
		}

		/// <summary>What the radio hears now: nothing while it is off.</summary>
		public static List<Beacon> InRange()
		{
			lock (Beacons)
				return BluetoothAdapter.DefaultAdapter.IsEnabled ? Beacons.ToList() : new List<Beacon>();
		}
	}
}

namespace AltBeaconOrg.BoundBeacon
{
	public class Identifier
	{
		readonly string _value;

		Identifier(string value)
		{
			_value = value;
		}

		public static Identifier Parse(string stringValue) => new Identifier(stringValue.ToLowerInvariant());

		public static Identifier FromInt(int intValue) => new Identifier(intValue.ToString());

		public int ToInt() => int.Parse(_value);

		public Guid ToUuid() => Guid.Parse(_value);

		public override bool Equals(object obj) => obj is Identifier other && other._value == _value;

		public override int GetHashCode() => _value.GetHashCode();

		public override string ToString() => _value;
	}

	public class Beacon
	{
		public Beacon(Identifier id1, Identifier id2, Identifier id3, double distance)
		{
			Id1 = id1;
			Id2 = id2;
			Id3 = id3;
			Distance = distance;
		}

		public Identifier Id1 { get; }
		public Identifier Id2 { get; }
		public Identifier Id3 { get; }
		public double Distance { get; }
	}

	public class Region
	{
		public Region(string uniqueId, Identifier id1, Identifier id2, Identifier id3)
		{
			UniqueId = uniqueId;
			Id1 = id1;
			Id2 = id2;
			Id3 = id3;
		}

		public string UniqueId { get; }
		public Identifier Id1 { get; }
		public Identifier Id2 { get; }
		public Identifier Id3 { get; }

		/// <summary>A beacon is in the region when it has each identifier the region names.</summary>
		public bool MatchesBeacon(Beacon beacon) =>
			(Id1 == null || Id1.Equals(beacon.Id1)) && (Id2 == null || Id2.Equals(beacon.Id2)) && (Id3 == null || Id3.Equals(beacon.Id3));

		public override string ToString() => "id1: " + Id1 + " id2: " + Id2 + " id3: " + Id3;
	}

	public class BeaconParser
	{
		public string Layout { get; private set; }

		public BeaconParser SetBeaconLayout(string beaconLayout)
		{
			Layout = beaconLayout;
			return this;
		}
	}

	public interface IBeaconConsumer
	{
		void OnBeaconServiceConnect();
	}

	public interface IRangeNotifier
	{
		void DidRangeBeaconsInRegion(ICollection<Beacon> p0, Region p1);
	}

	public interface IMonitorNotifier
	{
		void DidDetermineStateForRegion(int p0, Region p1);
		void DidEnterRegion(Region p0);
		void DidExitRegion(Region p0);
	}

	public class BeaconManager
	{
		static BeaconManager _instance;
		readonly List<IRangeNotifier> _rangeNotifiers = new List<IRangeNotifier>();
		readonly List<Region> _ranged = new List<Region>();
		readonly Dictionary<Region, IMonitorNotifier> _monitored = new Dictionary<Region, IMonitorNotifier>();
		readonly HashSet<Region> _inside = new HashSet<Region>();
		Timer _scan;

		public static BeaconManager GetInstanceForApplication(Context context) => _instance ?? (_instance = new BeaconManager());

		public IList<BeaconParser> BeaconParsers { get; } = new List<BeaconParser>();

		public ICollection<Region> RangedRegions
		{
			get { lock (_ranged) return _ranged.ToList(); }
		}

		public ICollection<Region> MonitoredRegions
		{
			get { lock (_monitored) return _monitored.Keys.ToList(); }
		}

		/// <summary>Starts the scan service; it connects to the consumer on the main thread.</summary>
		public void Bind(IBeaconConsumer consumer)
		{
			Looper.Post(consumer.OnBeaconServiceConnect);
			if (_scan == null)
				_scan = new Timer(_ => Looper.Post(Scan), null, 1000, 1000);
		}

		public void Unbind(IBeaconConsumer consumer)
		{
			_scan?.Dispose();
			_scan = null;
		}

		public void SetBackgroundMode(bool backgroundMode)
		{
		}

		public void AddRangeNotifier(IRangeNotifier notifier) => _rangeNotifiers.Add(notifier);

		public void StartRangingBeaconsInRegion(Region region)
		{
			lock (_ranged)
				_ranged.Add(region);
		}

		public void StopRangingBeaconsInRegion(Region region)
		{
			lock (_ranged)
				_ranged.Remove(region);
		}

		internal void StartMonitoring(Region region, IMonitorNotifier notifier)
		{
			lock (_monitored)
				_monitored[region] = notifier;
		}

		/// <summary>One scan: the ranged regions get the beacons they match (nearest first), and the
		/// monitored regions that a beacon entered or left are told so.</summary>
		void Scan()
		{
			var heard = StandIn.Air.InRange().OrderBy(b => b.Distance).ToList();
			foreach (var region in RangedRegions)
			{
				var found = heard.Where(region.MatchesBeacon).ToList();
				foreach (var notifier in _rangeNotifiers.ToList())
					notifier.DidRangeBeaconsInRegion(found, region);
			}
			List<KeyValuePair<Region, IMonitorNotifier>> monitored;
			lock (_monitored)
				monitored = _monitored.ToList();
			foreach (var pair in monitored)
			{
				var inside = heard.Any(pair.Key.MatchesBeacon);
				if (inside && _inside.Add(pair.Key))
					pair.Value.DidEnterRegion(pair.Key);
				else if (!inside && _inside.Remove(pair.Key))
					pair.Value.DidExitRegion(pair.Key);
			}
		}
	}
}

namespace AltBeaconOrg.BoundBeacon.Startup
{
	public interface IBootstrapNotifier : IMonitorNotifier
	{
	}

	/// <summary>Monitors the regions in the background for the application's notifier.</summary>
	public class RegionBootstrap
	{
		public RegionBootstrap(IBootstrapNotifier application, IList<Region> regions)
		{
			var manager = BeaconManager.GetInstanceForApplication(null);
			foreach (var region in regions)
				manager.StartMonitoring(region, application);
		}
	}
}

namespace AltBeaconOrg.BoundBeacon.Powersave
{
	public class BackgroundPowerSaver
	{
		public BackgroundPowerSaver(Context context)
		{
		}
	}
}
