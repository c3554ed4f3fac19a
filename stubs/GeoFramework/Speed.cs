// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: a speed with its unit.
using System;
using System.Globalization;

namespace GeoFramework
{
    public enum SpeedUnit
    {
        MetersPerSecond = 0,
        KilometersPerHour = 1,
        KilometersPerSecond = 2,
        FeetPerSecond = 3,
        Knots = 4,
        StatuteMilesPerHour = 5
    }

    public struct Speed : IFormattable
    {
        public static readonly Speed Empty = new Speed(0, SpeedUnit.MetersPerSecond);
        public static readonly Speed AtRest = new Speed(0, SpeedUnit.MetersPerSecond);
        public static readonly Speed Infinity = new Speed(double.PositiveInfinity, SpeedUnit.MetersPerSecond);

        private readonly double value;
        private readonly SpeedUnit units;

        public Speed(double value, SpeedUnit units)
        {
            this.value = value;
            this.units = units;
        }

        public double Value
        {
            get { return value; }
        }

        public Speed ToMetersPerSecond()
        {
            return ToUnit(SpeedUnit.MetersPerSecond);
        }

        public Speed ToKilometersPerHour()
        {
            return ToUnit(SpeedUnit.KilometersPerHour);
        }

        public Speed ToKilometersPerSecond()
        {
            return ToUnit(SpeedUnit.KilometersPerSecond);
        }

        public Speed ToFeetPerSecond()
        {
            return ToUnit(SpeedUnit.FeetPerSecond);
        }

        public Speed ToKnots()
        {
            return ToUnit(SpeedUnit.Knots);
        }

        public Speed ToStatuteMilesPerHour()
        {
            return ToUnit(SpeedUnit.StatuteMilesPerHour);
        }

        public Speed ToMetricUnitType()
        {
            return ToKilometersPerHour();
        }

        // Kilometers per hour where the region uses the metric system, miles per hour elsewhere.
        public Speed ToLocalUnitType()
        {
            return Distance.IsMetricRegion ? ToKilometersPerHour() : ToStatuteMilesPerHour();
        }

        // Compared in meters per second, so the units do not matter.
        public static bool operator ==(Speed a, Speed b)
        {
            return a.ToMetersPerSecond().value.Equals(b.ToMetersPerSecond().value);
        }

        public static bool operator !=(Speed a, Speed b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Speed && this == (Speed)obj;
        }

        public override int GetHashCode()
        {
            return ToMetersPerSecond().value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString("0.##", CultureInfo.CurrentCulture) + " " + Abbreviation(units);
        }

        // A format such as "F1" formats the number only.
        public string ToString(string format, IFormatProvider provider)
        {
            if (string.IsNullOrEmpty(format))
                return ToString();
            // Here the format goes straight to double.ToString, unlike GeoFramework, whose speed
            // formats can also place the unit (for example with "u" codes beside the "v" value
            // codes).
            return value.ToString(format, provider);
        }

        private Speed ToUnit(SpeedUnit target)
        {
            if (target == units)
                return this;
            return new Speed(value * MetersPerSecondPerUnit(units) / MetersPerSecondPerUnit(target), target);
        }

        private static double MetersPerSecondPerUnit(SpeedUnit unit)
        {
            switch (unit)
            {
                case SpeedUnit.KilometersPerHour: return 1 / 3.6;
                case SpeedUnit.KilometersPerSecond: return 1000;
                case SpeedUnit.FeetPerSecond: return 0.3048;
                case SpeedUnit.Knots: return 1852 / 3600.0;
                case SpeedUnit.StatuteMilesPerHour: return 1609.344 / 3600;
                default: return 1;
            }
        }

        private static string Abbreviation(SpeedUnit unit)
        {
            switch (unit)
            {
                case SpeedUnit.KilometersPerHour: return "km/h";
                case SpeedUnit.KilometersPerSecond: return "km/s";
                case SpeedUnit.FeetPerSecond: return "ft/s";
                case SpeedUnit.Knots: return "kn";
                case SpeedUnit.StatuteMilesPerHour: return "mph";
                default: return "m/s";
            }
        }
    }
}
