// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: satellites in view and the
// fix enumerations.
using System.Collections.Generic;

namespace GeoFramework.Gps
{
    public enum FixMethod
    {
        None,
        TwoDimensions,
        ThreeDimensions
    }

    // GSA field 1.
    public enum FixMode
    {
        Unknown,
        Automatic,
        Manual
    }

    // GGA field 6; the numbers are the NMEA values.
    public enum FixQuality
    {
        Unknown = -1,
        NoFix = 0,
        GpsFix = 1,
        DifferentialGpsFix = 2,
        PulsePerSecond = 3,
        FixedRealTimeKinematic = 4,
        FloatRealTimeKinematic = 5,
        Estimated = 6,
        ManualInput = 7,
        Simulated = 8
    }

    public class Satellite
    {
        internal Satellite(int pseudorandomNumber, Elevation elevation, Azimuth azimuth, SignalToNoiseRatio signalToNoiseRatio, bool isFixed)
        {
            PseudorandomNumber = pseudorandomNumber;
            Elevation = elevation;
            Azimuth = azimuth;
            SignalToNoiseRatio = signalToNoiseRatio;
            IsFixed = isFixed;
        }

        public int PseudorandomNumber { get; private set; }

        public Elevation Elevation { get; private set; }

        public Azimuth Azimuth { get; private set; }

        public SignalToNoiseRatio SignalToNoiseRatio { get; private set; }

        // Tracked: the receiver hears the satellite (SNR above 0).
        public bool IsTracked
        {
            get { return SignalToNoiseRatio.Value > 0; }
        }

        // Fixed: the satellite is used for the fix (listed in the last GSA sentence).
        public bool IsFixed { get; internal set; }
    }

    public class SatelliteCollection
    {
        private readonly List<Satellite> satellites;

        internal SatelliteCollection(List<Satellite> satellites)
        {
            this.satellites = satellites;
        }

        public int Count
        {
            get { return satellites.Count; }
        }

        public Satellite this[int index]
        {
            get { return satellites[index]; }
        }

        public SatelliteCollection TrackedSatellites
        {
            get { return new SatelliteCollection(satellites.FindAll(s => s.IsTracked)); }
        }

        public SatelliteCollection FixedSatellites
        {
            get { return new SatelliteCollection(satellites.FindAll(s => s.IsFixed)); }
        }

        // The sum of the signal-to-noise ratios of all satellites.
        public SignalToNoiseRatio TotalSignalStrength
        {
            get
            {
                int total = 0;
                foreach (Satellite satellite in satellites)
                    total += satellite.SignalToNoiseRatio.Value;
                return new SignalToNoiseRatio(total);
            }
        }
    }
}
