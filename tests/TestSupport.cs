using System;
using System.Globalization;
using GPSmeter_core;

// The program keeps its state in static managers: the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GPSmeter.Tests
{
    /// <summary>
    /// Starts the program's managers once and feeds NMEA sentences to its interpreter.
    /// </summary>
    public static class TestSupport
    {
        /// <summary>
        /// Not locked, because the assembly attribute above keeps the tests from running in
        /// parallel.
        /// </summary>
        private static bool started = false;

        /// <summary>
        /// Loads the config and starts the managers as the program does.
        /// </summary>
        public static void Start()
        {
            if (!started)
            {
                started = true;
                GPSmeterPE_WM.Program.Init();
            }
        }

        /// <summary>
        /// A sentence with '$' and its checksum.
        /// </summary>
        public static string Sentence(string body)
        {
            // The NMEA checksum is the XOR of every character between '$' and '*', written as two
            // upper-case hex digits. The body "A" gives "$A*41".
            int sum = 0;
            foreach (char c in body)
                sum ^= c;
            return "$" + body + "*" + sum.ToString("X2");
        }

        /// <summary>
        /// The sentences of one second of a receiver with a 3D fix (five satellites used).
        /// </summary>
        public static string[] Fix(DateTime utc, double lat, double lon, double altitude, double knots, double course, double hdop)
        {
            string time = utc.ToString("HHmmss.ff", CultureInfo.InvariantCulture);
            string date = utc.ToString("ddMMyy", CultureInfo.InvariantCulture);
            // NMEA writes ddmm.mmmmm, with three degree digits for longitude. The sign goes into
            // the N/S and E/W letters.
            string pos = Angle(Math.Abs(lat), 2) + "," + (lat < 0 ? "S" : "N") + "," + Angle(Math.Abs(lon), 3) + "," + (lon < 0 ? "W" : "E");
            return new string[] {
                Sentence("GPGGA," + time + "," + pos + ",1,05," + Number(hdop) + "," + Number(altitude) + ",M,48.0,M,,"),
                Sentence("GPGSA,A,3,01,02,03,04,05,,,,,,,," + Number(hdop * 1.5) + "," + Number(hdop) + "," + Number(hdop * 1.2)),
                Sentence("GPRMC," + time + ",A," + pos + "," + Number(knots) + "," + Number(course) + "," + date + ",,"),
                Sentence("GPGSV,2,1,06,01,60,045,45,02,45,120,42,03,30,200,40,04,20,300,38"),
                Sentence("GPGSV,2,2,06,05,75,010,47,06,05,250,"),
                Sentence("GPVTG," + Number(course) + ",T,,M," + Number(knots) + ",N," + Number(knots * 1.852) + ",K")
            };
        }

        /// <summary>
        /// Feeds sentences to the interpreter of the program.
        /// </summary>
        public static void Feed(params string[] sentences)
        {
            foreach (string sentence in sentences)
                GPSinterface.Interpreter.Parse(sentence);
        }

        private static string Angle(double degrees, int digits)
        {
            int whole = (int)degrees;
            // 47.3769 gives "47" and 0.3769 * 60 = 22.614 minutes, so "4722.61400".
            return whole.ToString(new string('0', digits)) + ((degrees - whole) * 60).ToString("00.00000", CultureInfo.InvariantCulture);
        }

        private static string Number(double value)
        {
            // Writes one to three decimals: 20 gives "20.0" and 10.2889 gives "10.289".
            return value.ToString("0.0##", CultureInfo.InvariantCulture);
        }
    }
}
