// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: a length with its unit.
using System;
using System.Globalization;

namespace GeoFramework
{
    public enum DistanceUnit
    {
        Meters = 0,
        Kilometers = 1,
        Feet = 2,
        NauticalMiles = 3,
        StatuteMiles = 4
    }

    public struct Distance : IFormattable
    {
        public static readonly Distance Empty = new Distance(0, DistanceUnit.Meters);
        public static readonly Distance Invalid = new Distance(double.NaN, DistanceUnit.Meters);

        private readonly double value;
        private readonly DistanceUnit units;

        public Distance(double value, DistanceUnit units)
        {
            this.value = value;
            this.units = units;
        }

        public double Value
        {
            get { return value; }
        }

        public DistanceUnit Units
        {
            get { return units; }
        }

        public Distance ToMeters()
        {
            return ToUnit(DistanceUnit.Meters);
        }

        public Distance ToKilometers()
        {
            return ToUnit(DistanceUnit.Kilometers);
        }

        public Distance ToFeet()
        {
            return ToUnit(DistanceUnit.Feet);
        }

        public Distance ToNauticalMiles()
        {
            return ToUnit(DistanceUnit.NauticalMiles);
        }

        public Distance ToStatuteMiles()
        {
            return ToUnit(DistanceUnit.StatuteMiles);
        }

        // Meters where the region uses the metric system, feet elsewhere.
        public Distance ToLocalUnitType()
        {
            return IsMetricRegion ? ToMeters() : ToFeet();
        }

        public Distance Multiply(double factor)
        {
            return new Distance(value * factor, units);
        }

        public Distance Divide(double divisor)
        {
            return new Distance(value / divisor, units);
        }

        public Distance Subtract(Distance other)
        {
            return this - other;
        }

        public static Distance operator +(Distance a, Distance b)
        {
            return new Distance(a.value + b.ToUnit(a.units).value, a.units);
        }

        public static Distance operator -(Distance a, Distance b)
        {
            return new Distance(a.value - b.ToUnit(a.units).value, a.units);
        }

        // Comparisons are made in meters, so the units do not matter; Invalid (NaN) equals Invalid.
        public static bool operator ==(Distance a, Distance b)
        {
            return a.ToMeters().value.Equals(b.ToMeters().value);
        }

        public static bool operator !=(Distance a, Distance b)
        {
            return !(a == b);
        }

        public static bool operator <(Distance a, Distance b)
        {
            return a.ToMeters().value < b.ToMeters().value;
        }

        public static bool operator >(Distance a, Distance b)
        {
            return a.ToMeters().value > b.ToMeters().value;
        }

        public static bool operator <=(Distance a, Distance b)
        {
            return a.ToMeters().value <= b.ToMeters().value;
        }

        public static bool operator >=(Distance a, Distance b)
        {
            return a.ToMeters().value >= b.ToMeters().value;
        }

        public override bool Equals(object obj)
        {
            return obj is Distance && this == (Distance)obj;
        }

        public override int GetHashCode()
        {
            return ToMeters().value.GetHashCode();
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
            return value.ToString(format, provider);
        }

        private Distance ToUnit(DistanceUnit target)
        {
            if (target == units)
                return this;
            return new Distance(value * MetersPerUnit(units) / MetersPerUnit(target), target);
        }

        private static double MetersPerUnit(DistanceUnit unit)
        {
            switch (unit)
            {
                case DistanceUnit.Kilometers: return 1000;
                case DistanceUnit.Feet: return 0.3048;
                case DistanceUnit.NauticalMiles: return 1852;
                case DistanceUnit.StatuteMiles: return 1609.344;
                default: return 1;
            }
        }

        private static string Abbreviation(DistanceUnit unit)
        {
            switch (unit)
            {
                case DistanceUnit.Kilometers: return "km";
                case DistanceUnit.Feet: return "ft";
                case DistanceUnit.NauticalMiles: return "NM";
                case DistanceUnit.StatuteMiles: return "mi";
                default: return "m";
            }
        }

        internal static bool IsMetricRegion
        {
            get
            {
                try
                {
                    return RegionInfo.CurrentRegion.IsMetric;
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }
    }
}
