/*
 * Keeps a process-wide list of detected beacons, matched by major and minor number. Scan results
 * go in through AddOrReplace, which updates a matching entry in place. RemovedNotDetect flags
 * entries unseen for longer than the configured timeout. GetAllBeacon and GetDistanceFromBeacon
 * read only unflagged entries, nearest first. A flagged beacon stays out of queries until
 * AddOrReplace receives it with isNotDetected false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UXDivers.Norvivo.Mirimex;

namespace com.weltalio.art.ibeacon
{
    public static class ManagerBeacon
    {

        public class cust_beacons
        {
            public string UUID { get; set; }
            public int Major { get; set; }
            public int Minor { get; set; }
            public double Distance { get; set; }
            public DateTime FirstDetect { get; set; }
            public DateTime LastDetect { get; set; }
            public bool isNotDetected { get; set; }
        }

        static List<cust_beacons> _listBeacon = new List<cust_beacons>();

        public static void AddOrReplace(cust_beacons beac)
        {
            if (_listBeacon == null)
            {
                _listBeacon = new List<cust_beacons>();
            }

            var ListBeaconExisting = _listBeacon
                .Where(p => p.Major == beac.Major && p.Minor == beac.Minor);

            if (ListBeaconExisting.Count() > 0)
            {
                // The entry keeps its UUID and FirstDetect, and only sighting time, distance and
                // flag change: a beacon first seen 30 s ago and reported again now keeps its old
                // FirstDetect.
                var beaconToReplace = ListBeaconExisting.First();
                beaconToReplace.LastDetect = beac.LastDetect;
                beaconToReplace.Distance = beac.Distance;
                beaconToReplace.isNotDetected = beac.isNotDetected;
            }
            else
            {
                _listBeacon.Add(beac);
            }
        }

        public static List<cust_beacons> GetAllBeacon()
        {
            // The list is new, but its elements are the objects stored in _listBeacon, so changes
            // made to them persist.
            return _listBeacon.Where(p => !p.isNotDetected).OrderBy(p => p.Distance).ToList();
        }

        public static double GetDistanceFromBeacon(string UDID, Int64 major, Int64 minor)
        {
            try
            {
                // Matches on major and minor alone; -1 means not found, flagged, or an exception.
                List<cust_beacons> lst = GetAllBeacon().Where(p => p.Major == major && p.Minor == minor).ToList();
                if (lst.Count() > 0) return lst.First().Distance;
                else return -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public static List<cust_beacons> RemovedNotDetect()
        {
            int TimeSecMax = CommonFunction.GetTimeSecMaxBeacon();

            List<cust_beacons> ListBeaconRetire = new List<cust_beacons>();
            try
            {
                // Only unflagged beacons are checked, so the result holds just those flagged by
                // this call.
                foreach (var beac in GetAllBeacon())
                {
                    // Strictly greater: with the default of 5, a beacon last seen 7 s ago is
                    // flagged, while one seen exactly 5 s ago is kept.
                    if ((DateTime.Now - beac.LastDetect).TotalSeconds > TimeSecMax)
                    {
                        beac.isNotDetected = true;
                        ListBeaconRetire.Add(beac);
                    }
                    else
                    {
                        beac.isNotDetected = false;
                    }
                }
            }
            catch (Exception)
            {
            }

            // If an exception stops the loop, the beacons flagged before it are still returned.
            return ListBeaconRetire;
        }

    }
}
