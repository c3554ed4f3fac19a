// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: dilution of precision and
// satellite signal-to-noise ratio with their ratings.
using System;
using System.Globalization;

namespace GeoFramework.Gps
{
    public enum DilutionOfPrecisionRating
    {
        Unknown,
        Ideal,
        Excellent,
        Good,
        Moderate,
        Fair,
        Poor
    }

    public struct DilutionOfPrecision
    {
        private readonly double value;

        public DilutionOfPrecision(double value)
        {
            this.value = value;
        }

        public double Value
        {
            get { return value; }
        }

        // Unknown for 0 (not reported); then up to 1, 2, 5, 10, 20 and above.
        public DilutionOfPrecisionRating Rating
        {
            get
            {
                if (!(value > 0))
                    return DilutionOfPrecisionRating.Unknown;
                if (value <= 1)
                    return DilutionOfPrecisionRating.Ideal;
                if (value <= 2)
                    return DilutionOfPrecisionRating.Excellent;
                if (value <= 5)
                    return DilutionOfPrecisionRating.Good;
                if (value <= 10)
                    return DilutionOfPrecisionRating.Moderate;
                if (value <= 20)
                    return DilutionOfPrecisionRating.Fair;
                return DilutionOfPrecisionRating.Poor;
            }
        }

        // The number is read with the current culture.
        public static DilutionOfPrecision Parse(string text)
        {
            return new DilutionOfPrecision(double.Parse(text, NumberStyles.Float, CultureInfo.CurrentCulture));
        }

        public static explicit operator DilutionOfPrecision(double value)
        {
            return new DilutionOfPrecision(value);
        }

        public static bool operator >(DilutionOfPrecision a, DilutionOfPrecision b)
        {
            return a.value > b.value;
        }

        public static bool operator <(DilutionOfPrecision a, DilutionOfPrecision b)
        {
            return a.value < b.value;
        }
    }

    public enum SignalToNoiseRatioRating
    {
        None,
        Poor,
        Moderate,
        Good,
        Excellent
    }

    public struct SignalToNoiseRatio
    {
        public static readonly SignalToNoiseRatio FullSignal = new SignalToNoiseRatio(50);

        private readonly int value;

        public SignalToNoiseRatio(int value)
        {
            this.value = value;
        }

        // In dB; 0 means the satellite is not tracked.
        public int Value
        {
            get { return value; }
        }

        public SignalToNoiseRatioRating Rating
        {
            get
            {
                if (value <= 0)
                    return SignalToNoiseRatioRating.None;
                if (value <= 15)
                    return SignalToNoiseRatioRating.Poor;
                if (value <= 30)
                    return SignalToNoiseRatioRating.Moderate;
                if (value <= 40)
                    return SignalToNoiseRatioRating.Good;
                return SignalToNoiseRatioRating.Excellent;
            }
        }
    }
}
