// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: latitude, longitude,
// azimuth and elevation angles in decimal degrees.
using System;
using System.Globalization;

namespace GeoFramework
{
    public struct Latitude
    {
        public static readonly Latitude Empty = new Latitude(0);

        private readonly double decimalDegrees;

        public Latitude(double decimalDegrees)
        {
            this.decimalDegrees = decimalDegrees;
        }

        public double DecimalDegrees
        {
            get { return decimalDegrees; }
        }

        public static Latitude FromRadians(double radians)
        {
            return new Latitude(radians * 180 / Math.PI);
        }

        public double ToRadians()
        {
            return decimalDegrees * Math.PI / 180;
        }

        // Accepts "47.376890°", "47°22.613400'N", "47°22'36.80''N", "S 47 22 36.8", "-47.5" and so on.
        public static Latitude Parse(string text)
        {
            return new Latitude(AngleText.Parse(text, 'N', 'S'));
        }

        public override string ToString()
        {
            return AngleText.Format(decimalDegrees, 'N', 'S');
        }
    }

    public struct Longitude
    {
        public static readonly Longitude Empty = new Longitude(0);

        private readonly double decimalDegrees;

        public Longitude(double decimalDegrees)
        {
            this.decimalDegrees = decimalDegrees;
        }

        public double DecimalDegrees
        {
            get { return decimalDegrees; }
        }

        // Not wrapped into -180..180: the track view compares the raw results.
        public Longitude Add(double degrees)
        {
            return new Longitude(decimalDegrees + degrees);
        }

        public Longitude Subtract(double degrees)
        {
            return new Longitude(decimalDegrees - degrees);
        }

        public static bool operator <(Longitude a, Longitude b)
        {
            return a.decimalDegrees < b.decimalDegrees;
        }

        public static bool operator >(Longitude a, Longitude b)
        {
            return a.decimalDegrees > b.decimalDegrees;
        }

        public static Longitude Parse(string text)
        {
            return new Longitude(AngleText.Parse(text, 'E', 'W'));
        }

        public override string ToString()
        {
            return AngleText.Format(decimalDegrees, 'E', 'W');
        }
    }

    public struct Azimuth
    {
        private static readonly string[] CompassPoints =
        {
            "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE",
            "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW"
        };

        private readonly double decimalDegrees;

        public Azimuth(double decimalDegrees)
        {
            this.decimalDegrees = decimalDegrees;
        }

        public double DecimalDegrees
        {
            get { return decimalDegrees; }
        }

        public override string ToString()
        {
            return decimalDegrees.ToString("0.#", CultureInfo.CurrentCulture) + "°";
        }

        // "c" gives the 16-point compass direction (N, NNE, ... NNW); any other format formats the degrees.
        public string ToString(string format)
        {
            if (format != "c" && format != "C")
                return decimalDegrees.ToString(format, CultureInfo.CurrentCulture) + "°";
            if (double.IsNaN(decimalDegrees) || double.IsInfinity(decimalDegrees))
                return "";
            double normalized = (decimalDegrees % 360 + 360) % 360;
            return CompassPoints[(int)Math.Round(normalized / 22.5) % 16];
        }
    }

    public struct Elevation
    {
        private readonly double decimalDegrees;

        public Elevation(double decimalDegrees)
        {
            this.decimalDegrees = decimalDegrees;
        }

        public double DecimalDegrees
        {
            get { return decimalDegrees; }
        }
    }

    // Reading and writing of degree texts for Latitude and Longitude.
    internal static class AngleText
    {
        private static readonly char[] Separators = { '°', 'º', '\'', '"', '′', '″', ' ', ':' };

        // Degrees, optional minutes and seconds; a hemisphere letter at either end; the decimal
        // separator may be '.', ',' or the one of the current culture.
        public static double Parse(string text, char positive, char negative)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            string s = text.Trim().ToUpperInvariant();
            double sign = 1;
            if (s.Length > 0 && (s[s.Length - 1] == positive || s[s.Length - 1] == negative))
            {
                sign = s[s.Length - 1] == negative ? -1 : 1;
                s = s.Substring(0, s.Length - 1);
            }
            else if (s.Length > 0 && (s[0] == positive || s[0] == negative))
            {
                sign = s[0] == negative ? -1 : 1;
                s = s.Substring(1);
            }
            s = s.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".").Replace(',', '.');

            string[] parts = s.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts.Length > 3)
                throw new FormatException("Not an angle: " + text);
            double result = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                double number = double.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
                if (i == 0 && parts[0].StartsWith("-"))
                {
                    sign = -sign;
                    number = -number;
                }
                else if (number < 0 || (i > 0 && number >= 60))
                {
                    throw new FormatException("Not an angle: " + text);
                }
                result += number / Math.Pow(60, i);
            }
            return sign * result;
        }

        // Degrees, minutes and seconds with the hemisphere letter, for example 47°22'36.800"N.
        public static string Format(double decimalDegrees, char positive, char negative)
        {
            if (double.IsNaN(decimalDegrees) || double.IsInfinity(decimalDegrees))
                return decimalDegrees.ToString(CultureInfo.CurrentCulture);
            double totalSeconds = Math.Round(Math.Abs(decimalDegrees) * 3600, 3);
            double degrees = Math.Floor(totalSeconds / 3600);
            double minutes = Math.Floor((totalSeconds - degrees * 3600) / 60);
            double seconds = totalSeconds - degrees * 3600 - minutes * 60;
            return degrees + "°" + minutes + "'" + seconds.ToString("0.000", CultureInfo.CurrentCulture) + "\""
                + (decimalDegrees < 0 ? negative : positive);
        }
    }
}
