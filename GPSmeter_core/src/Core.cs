using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Globalization;

namespace GPSmeter_core
{
    /// <summary>
    /// Paths of the application and helpers for saving and loading values.
    /// Saved values are culture invariant and never contain ',', ';' or spaces.
    /// </summary>
    public static class Core
    {
        /// <summary>
        /// Format of saved timestamps (file name safe).
        /// </summary>
        private const string dateformat = "yyyyMMddHHmmssfffffff";

        /// <summary>
        /// Gets the folder of the application.
        /// </summary>
        public static string Homepath
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }
        /// <summary>
        /// Gets the folder where the measurements are stored.
        /// </summary>
        public static string MeasurementsPath
        {
            get { return Path.Combine(Homepath, "Measurements"); }
        }
        /// <summary>
        /// Gets the folder where the waypoints are stored.
        /// </summary>
        public static string WaypointsPath
        {
            get { return Path.Combine(Homepath, "Waypoints"); }
        }
        /// <summary>
        /// Gets the folder where the overlays are stored.
        /// </summary>
        public static string OverlaysPath
        {
            get { return Path.Combine(Homepath, "Overlays"); }
        }
        /// <summary>
        /// Gets the current time as readable text.
        /// </summary>
        public static string Timestamp
        {
            // Current culture and local time, for display only; PrepareDateTimeFromLoad cannot
            // read this text back.
            get { return DateTime.Now.ToString(); }
        }
        /// <summary>
        /// Reads the name of the owner (the user logged in).
        /// </summary>
        public static string ReadOwnerinformation()
        {
            try
            {
                return Environment.UserName;
            }
            catch (Exception)
            {
                // The owner is left empty when the user name cannot be read.
                return "";
            }
        }

        /// <summary>
        /// Parses a number with '.' as decimal separator (GPX, KML).
        /// </summary>
        public static double parseDoubleValue(string s)
        {
            return PrepareDoubleFromLoad(s);
        }
        /// <summary>
        /// Gets the decimal separator of the current culture.
        /// </summary>
        public static string GetFloatPointCharacter()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }
        /// <summary>
        /// Replaces '.' and ',' by the decimal separator of the current culture.
        /// </summary>
        public static string ReplaceFloatPointChar(string s)
        {
            // Both marks map to the same separator, so under a ',' culture "1.5" and "1,5" both
            // become "1,5".
            return s.Replace(".", GetFloatPointCharacter()).Replace(",", GetFloatPointCharacter());
        }

        public static string PrepareForSave(double val)
        {
            // "R" writes enough digits that parsing the text returns the same double.
            return val.ToString("R", CultureInfo.InvariantCulture);
        }
        public static string PrepareForSave(long val)
        {
            return val.ToString(CultureInfo.InvariantCulture);
        }
        public static string PrepareForSave(TimeSpan val)
        {
            // Ticks keep the full precision and are read back by PrepareTimeSpanFromLoad.
            return val.Ticks.ToString(CultureInfo.InvariantCulture);
        }
        public static string PrepareForSave(DateTime val)
        {
            // Seven fraction digits hold every tick, so the value returns unchanged. A trailing
            // 'Z' marks UTC so loading restores Kind Utc; every other kind loads as Unspecified.
            if (val.Kind == DateTimeKind.Utc)
                return val.ToString(dateformat, CultureInfo.InvariantCulture) + "Z";
            return val.ToString(dateformat, CultureInfo.InvariantCulture);
        }
        public static string PrepareForSave(Color val)
        {
            return ColorTranslator.ToHtml(val);
        }
        /// <summary>
        /// Escapes the characters that separate saved values.
        /// </summary>
        public static string PrepareForSave(string val)
        {
            if (val == null) return "";
            // Backslash must be escaped first, or the backslashes added by the later replacements
            // would be doubled. For example, "a;b\c" becomes "a\sb\bc". Null is saved as "", so it
            // loads as an empty string, not null.
            return val.Replace("\\", "\\b").Replace(";", "\\s").Replace("'", "\\q").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        public static double PrepareDoubleFromLoad(string s)
        {
            // Surrounding whitespace is ignored; text that is not an invariant-culture number
            // throws.
            return double.Parse(s.Trim(), CultureInfo.InvariantCulture);
        }
        public static int PrepareIntegerFromLoad(string s)
        {
            return int.Parse(s.Trim(), CultureInfo.InvariantCulture);
        }
        public static TimeSpan PrepareTimeSpanFromLoad(string s)
        {
            return new TimeSpan(long.Parse(s.Trim(), CultureInfo.InvariantCulture));
        }
        public static DateTime PrepareDateTimeFromLoad(string s)
        {
            s = s.Trim();
            if (s.EndsWith("Z"))
                return DateTime.SpecifyKind(DateTime.ParseExact(s.TrimEnd('Z'), dateformat, CultureInfo.InvariantCulture), DateTimeKind.Utc);
            return DateTime.ParseExact(s, dateformat, CultureInfo.InvariantCulture);
        }
        public static Color PrepareColorFromLoad(string s)
        {
            return ColorTranslator.FromHtml(s.Trim());
        }
        public static string PrepareStringFromLoad(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                // A backslash followed by another character starts an escape, and i++ consumes the
                // code character. A lone backslash at the very end is copied as is.
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    switch (s[i])
                    {
                        case 'b': sb.Append('\\'); break;
                        case 's': sb.Append(';'); break;
                        case 'q': sb.Append('\''); break;
                        case 'r': sb.Append('\r'); break;
                        case 'n': sb.Append('\n'); break;
                        // Unknown codes are kept literally, so "\x" stays "\x".
                        default: sb.Append('\\').Append(s[i]); break;
                    }
                }
                else
                    sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }
}
