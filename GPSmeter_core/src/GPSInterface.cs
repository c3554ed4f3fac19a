/*
 * Wraps one GeoFramework NMEA interpreter in static state: Init creates it and wires its events,
 * Connect feeds it a stream from a device or file, and the properties read fix, precision and
 * satellite data from it. The event handlers keep short histories of the last three speed,
 * altitude and bearing readings, with their arrival times. The properties turn these into averaged
 * speed, altitude and bearing, and into acceleration and vertical speed. Fix changes and
 * disconnects are announced with sounds through ConfigManager, and every raw NMEA sentence is
 * passed on to NetworkManager. Init has to run before Connect or any property, since all of them
 * use the interpreter it creates.
 */
using System;
using System.IO;
using System.Threading;
using GeoFramework;
using GeoFramework.Gps;
using GeoFramework.Gps.Nmea;

namespace GPSmeter_core
{
    public static class GPSinterface
    {
        /// <summary>
        /// Null until Init runs; every member below dereferences it.
        /// </summary>
        private static NmeaInterpreter myinterpreter;
        /// <summary>
        /// Set and cleared only by the Connected and Disconnected handlers, so it follows the
        /// interpreter's own connection events.
        /// </summary>
        private static bool connected = false;
        
        public static void Init()
        {
            myinterpreter = new NmeaInterpreter();
            myinterpreter.IsFixRequired = true;
            myinterpreter.AltitudeReceived += new DistanceEventHandler(myinterpreter_AltitudeReceived);
            myinterpreter.BearingReceived += new AzimuthEventHandler(myinterpreter_BearingReceived);
            myinterpreter.PositionReceived += new PositionEventHandler(myinterpreter_PositionReceived);
            myinterpreter.SpeedReceived += new SpeedEventHandler(myinterpreter_SpeedReceived);
            myinterpreter.Connected += new EventHandler(myinterpreter_Connected);
            myinterpreter.Disconnected += new EventHandler(myinterpreter_Disconnected);
            myinterpreter.FixLost += new EventHandler(myinterpreter_FixLost);
            myinterpreter.FixObtained += new EventHandler(myinterpreter_FixObtained);
            // The DOP limits start from the values kept in ConfigManager; SetMaximumHDOP and
            // SetMaximumVDOP change them later and write them back.
            myinterpreter.MaximumHorizontalDilutionOfPrecision = new GeoFramework.Gps.DilutionOfPrecision(ConfigManager.maxhdop);
            myinterpreter.MaximumVerticalDilutionOfPrecision = new GeoFramework.Gps.DilutionOfPrecision(ConfigManager.maxvdop);

            // Every sentence the interpreter parses is forwarded as text, with no check on whether
            // it carries a fix.
            myinterpreter.SentenceReceived += new NmeaSentenceEventHandler(myinterpreter_SentenceReceived);

        }

        /// <summary>
        /// Connects to the GPS receiver at the given port (device or file) and starts the interpreter.
        /// The port is opened in the background, since a device may wait for its receiver.
        /// </summary>
        public static void Connect(string port)
        {
            if (ConfigManager.schon_gemessen) return; // the demo has stopped the GPS for good
            Thread opener = new Thread(delegate()
            {
                FileStream stream = null;
                try
                {
                    // Read-only access with FileShare.ReadWrite lets other programs keep the port
                    // or file open for writing while it is read here.
                    stream = File.Open(port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    myinterpreter.Start(stream);
                }
                catch (Exception)
                {
                    // Failures are not passed on to the caller: the stream is closed if it was
                    // opened, and the FixLost sound is the only sign that connecting failed.
                    if (stream != null) stream.Close();
                    ConfigManager.PlaySound("FixLost");
                }
            });
            // As a background thread it doesn't keep the process alive if the open call is still
            // waiting when the program ends.
            opener.IsBackground = true;
            opener.Start();
        }

        public static NmeaInterpreter Interpreter
        {
            get
            {
                return myinterpreter;
            }
        }

        /// <summary>
        /// Turns the number into text and lets DilutionOfPrecision.Parse read it back, only to get
        /// the name of its Rating.
        /// </summary>
        public static string GetDOPRating(double dopval)
        {
            return GeoFramework.Gps.DilutionOfPrecision.Parse("" + dopval).Rating.ToString();
        }

        public static DateTime UtcDateTime
        {
            get
            {
                return myinterpreter.UtcDateTime;
            }
        }

        public static string SatelliteSignalStrengthRating
        {
            get
            {
                // Gives the total signal strength and its rating as one string: the value followed
                // by the rating in brackets.
                return myinterpreter.Satellites.TotalSignalStrength.Value + " (" +
                    myinterpreter.Satellites.TotalSignalStrength.Rating.ToString() + ")";
            }
        }

        public static GeoFramework.Gps.SatelliteCollection Satellites
        {
            get
            {
                return myinterpreter.Satellites;
            }
        }



        /// <summary>
        /// Ring of the last three speeds, oldest at index 0, with the local time each arrived in
        /// lastSpeedTS.
        /// </summary>
        private static Speed[] lastSpeed = new Speed[3];
        private static DateTime[] lastSpeedTS = new DateTime[3];
        private static void myinterpreter_SpeedReceived(object sender, SpeedEventArgs e)
        {
            Speed ss = e.Speed;
            ss = ss.ToKilometersPerHour();
            // Below 1 km/h all three slots are cleared and stamped with the current time, so a
            // stop wipes the history instead of pulling the average down. The km/h copy is used
            // only for this test; the stored value keeps the unit of e.Speed.
            if (ss.Value < 1)
            {
                lastSpeed[0] = lastSpeed[1] = lastSpeed[2] = Speed.Empty;
                lastSpeedTS[0] = lastSpeedTS[1] = lastSpeedTS[2] = DateTime.Now;
            }
            else
            {
                // Shift left and append, dropping the oldest reading.
                lastSpeed[0] = lastSpeed[1];
                lastSpeed[1] = lastSpeed[2];
                lastSpeed[2] = e.Speed;
                lastSpeedTS[0] = lastSpeedTS[1];
                lastSpeedTS[1] = lastSpeedTS[2];
                lastSpeedTS[2] = DateTime.Now;
            }
        }

        /// <summary>
        /// Averages only slots with a positive value, each turned to m/s first, so readings in
        /// different units mix correctly. For 36 and 54 km/h and one cleared slot it gives (10 +
        /// 15) / 2 = 12.5 m/s. With no valid slot it returns Speed.AtRest.
        /// </summary>
        private static Speed SpeedAveraged
        {
            get
            {
                int validones = 0;
                double sum = 0;
                for (int i = 0; i < lastSpeed.Length; i++)
                {
                    if (lastSpeed[i].Value > 0)
                    {
                        sum += lastSpeed[i].ToMetersPerSecond().Value;
                        validones++;
                    }
                }
                if (validones != 0)
                    return new Speed(sum / validones, SpeedUnit.MetersPerSecond);
                else return Speed.AtRest;
            }
        }
        /// <summary>
        /// Time of the oldest slot with a positive speed, found by scanning from index 0.
        /// CurrentAcceleration measures its interval from this point; with no valid slot it falls
        /// back to now.
        /// </summary>
        private static DateTime SpeedAveragedDT
        {
            get
            {
                for (int i = 0; i < lastSpeed.Length; i++)
                {
                    if (lastSpeed[i].Value > 0)
                        return lastSpeedTS[i];
                }
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Same three-slot history for altitude, but every reading is kept, with no threshold and
        /// no reset.
        /// </summary>
        private static Distance[] lastAltitude = new Distance[3];
        private static DateTime[] lastAltitudeTS = new DateTime[3];
        private static void myinterpreter_AltitudeReceived(object sender, DistanceEventArgs e)
        {
            lastAltitude[0] = lastAltitude[1];
            lastAltitude[1] = lastAltitude[2];
            lastAltitude[2] = e.Distance;

            lastAltitudeTS[0] = lastAltitudeTS[1];
            lastAltitudeTS[1] = lastAltitudeTS[2];
            lastAltitudeTS[2] = DateTime.Now;
        }
        /// <summary>
        /// A slot counts as filled once its timestamp is no longer DateTime.MinValue, so before
        /// three readings have arrived only the ones received are averaged; with none it returns
        /// Distance.Empty.
        /// </summary>
        private static Distance AltitudeAveraged
        {
            get
            {
                double alt = 0;
                int validones = 0;
                for (int i = 0; i < lastAltitude.Length; i++)
                {
                    if (lastAltitudeTS[i] != DateTime.MinValue)
                    {
                        alt += lastAltitude[i].ToMeters().Value;
                        validones++;
                    }
                }
                if (validones != 0)
                    return new Distance(alt / validones, DistanceUnit.Meters);
                return Distance.Empty;
            }
        }
        /// <summary>
        /// Arrival time of the oldest of the three altitude slots, which CurrentVerticalSpeed uses
        /// as the start of its interval.
        /// </summary>
        private static DateTime AltitudeAveragedDT
        {
            get
            {
                return lastAltitudeTS[0];
            }
        }
        
        /// <summary>
        /// -1 marks a slot that has never been filled, since stored bearings lie between 0 and 360
        /// degrees.
        /// </summary>
        private static double[] lastBearing = new double[] { -1, -1, -1 };
        private static void myinterpreter_BearingReceived(object sender, AzimuthEventArgs e)
        {
            // Headings are recorded only while IsMoving reports at least 1 km/h and only inside 0
            // to 360 degrees; at rest the last three moving bearings stay as they are.
            if (IsMoving &&
                e.Azimuth.DecimalDegrees >= 0 &&
                e.Azimuth.DecimalDegrees <= 360)
            {
                lastBearing[0] = lastBearing[1];
                lastBearing[1] = lastBearing[2];
                lastBearing[2] = e.Azimuth.DecimalDegrees;
            }
        }

        private static void myinterpreter_FixLost(object sender, EventArgs e)
        {
            ConfigManager.PlaySound("FixLost");
        }
        
        private static void myinterpreter_FixObtained(object sender, EventArgs e)
        {
            ConfigManager.PlaySound("FixObtained");
        }
        
        private static void myinterpreter_Connected(object sender, EventArgs e)
        {
            connected = true;
        }

        private static void myinterpreter_Disconnected(object sender, EventArgs e)
        {
            connected = false;
            ConfigManager.PlaySound("FixLost");
        }

        /// <summary>
        /// Plays a sound for each position only when ConfigManager.positionsound is on.
        /// </summary>
        private static void myinterpreter_PositionReceived(object sender, PositionEventArgs e)
        {
            if (ConfigManager.positionsound)
                ConfigManager.PlaySound("PositionReceived");
        }

        private static void myinterpreter_SentenceReceived(object sender, NmeaSentenceEventArgs e)
        {
            NetworkManager.Send(e.Sentence.Value);
        }

        public static Distance CurrentHorizontalPositionError
        {
            get
            {
                return myinterpreter.HorizontalPositionError;
            }
        }

        /// <summary>
        /// Goes through CurrentSpeed, so it is false without a 2D fix, when the interpreter's
        /// current speed is 0, or when the averaged speed is under 1 km/h.
        /// </summary>
        public static bool IsMoving
        {
            get
            {
                Speed sp = CurrentSpeed;
                sp = sp.ToKilometersPerHour();
                if (sp.Value >= 1)
                    return true;
                return false;
            }
        }

        public static int FixedSatellites
        {
            get
            {
                return myinterpreter.Satellites.FixedSatellites.Count;
            }
        }

        public static bool IsConnected
        {
            get
            {
                return connected;
            }
        }

        public static DilutionOfPrecision CurrentHDOP
        {
            get
            {
                return myinterpreter.HorizontalDilutionOfPrecision;
            }
        }

        public static DilutionOfPrecision CurrentVDOP
        {
            get
            {
                return myinterpreter.VerticalDilutionOfPrecision;
            }
        }

        /// <summary>
        /// True for any fix method but None, so a 3D fix also counts as 2D.
        /// </summary>
        public static bool GotFix2D
        {
            get
            {
                if (myinterpreter.FixMethod == FixMethod.None)
                    return false;
                return true;
            }
        }

        public static bool GotFix3D
        {
            get
            {
                if (myinterpreter.FixMethod == FixMethod.ThreeDimensions)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Needs both a fix and a positive current speed from the interpreter; only then does it
        /// return the three-sample average rather than the latest reading.
        /// </summary>
        public static Speed CurrentSpeed
        {
            get
            {
                if (GotFix2D && myinterpreter.Speed.Value > 0)
                    return SpeedAveraged;
                return Speed.AtRest;
            }
        }

        /// <summary>
        /// Sums the unit vectors of the filled slots and takes the angle of the sum: for 90 and 180
        /// degrees, sin sums to 1 and cos to -1, and Atan2 gives 135. Adding 360 before the modulo
        /// turns Atan2's negative results into 0 to 360, so a lone 270 gives -90 + 360 = 270.
        /// Returns -1 when no slot has been filled.
        /// </summary>
        public static double CurrentBearing
        {
            get
            {
                double validones = 0;
                double sumsin = 0;
                double sumcos = 0;
                for (int i = 0; i < lastBearing.Length; i++)
                {
                    if (lastBearing[i] != -1)
                    {
                        // averaged as directions, so that 350 and 10 give 0, not 180
                        sumsin += Math.Sin(lastBearing[i] * Math.PI / 180);
                        sumcos += Math.Cos(lastBearing[i] * Math.PI / 180);
                        validones++;
                    }
                }
                if (validones != 0)
                    return (Math.Atan2(sumsin, sumcos) * 180 / Math.PI + 360) % 360;
                return -1;
            }
        }

        /// <summary>
        /// Null unless there is an averaged position and a 3D-fix altitude; CurrentAltitude is read
        /// twice, once for the test and once for the value.
        /// </summary>
        public static Position3D CurrentPosition3D
        {
            get
            {
                Position pos = CurrentPosition;
                if (pos != null &&
                    CurrentAltitude != Distance.Empty)
                    return new Position3D(pos.Latitude, pos.Longitude, CurrentAltitude);
                return null;
            }
        }

        /// <summary>
        /// A NaN latitude in the interpreter's averaged position is taken as no position yet and
        /// gives null.
        /// </summary>
        public static Position CurrentPosition
        {
            get
            {
                if (!double.IsNaN(myinterpreter.PositionAveraged.Latitude.DecimalDegrees))
                    return myinterpreter.PositionAveraged;
                return null;
            }
        }

        public static Distance CurrentAltitude
        {
            get
            {
                if (GotFix3D)
                    return AltitudeAveraged;
                return Distance.Empty;
            }
        }

        /// <summary>
        /// Change of speed per second: the interpreter's latest speed minus the three-sample
        /// average, divided by the seconds since the oldest valid sample. For 12 m/s now, an
        /// average of 10 m/s and a sample 2 s old, the result is 1, returned as a Speed in m/s.
        /// Ticks are 100 ns, so dividing by 10,000,000 gives seconds.
        /// </summary>
        public static Speed CurrentAcceleration
        {
            get
            {
                if (IsMoving)
                {
                    long ticks = DateTime.Now.Ticks - SpeedAveragedDT.Ticks;
                    double seconds = ticks / 10000000.0;

                    double dif = myinterpreter.Speed.ToMetersPerSecond().Value - SpeedAveraged.ToMetersPerSecond().Value;

                    if (seconds != 0)
                        return new Speed(dif / seconds, SpeedUnit.MetersPerSecond);
                    return Speed.AtRest;
                }
                else return Speed.AtRest;
            }
        }

        /// <summary>
        /// Same method for altitude: the latest altitude minus the averaged one, over the seconds
        /// since the oldest altitude slot. For example, 106 m now against 100 m averaged, with the
        /// oldest slot 3 s old, gives 2 m/s. It reports AtRest whenever IsMoving is false, even if
        /// the height changes.
        /// </summary>
        public static Speed CurrentVerticalSpeed
        {
            get
            {
                if (IsMoving)
                {
                    long ticks = DateTime.Now.Ticks - AltitudeAveragedDT.Ticks;
                    double seconds = ticks / 10000000.0;

                    double dif = myinterpreter.Altitude.ToMeters().Value - AltitudeAveraged.ToMeters().Value;

                    if (seconds != 0)
                        return new Speed(dif / seconds, SpeedUnit.MetersPerSecond);
                    return Speed.AtRest;
                }
                else return Speed.AtRest;
            }
        }

        public static string CurrentHDOPRating
        {
            get
            {
                return myinterpreter.HorizontalDilutionOfPrecision.Rating.ToString();
            }
        }

        public static string CurrentVDOPRating
        {
            get
            {
                return myinterpreter.VerticalDilutionOfPrecision.Rating.ToString();
            }
        }

        public static double CurrentMaximumHDOP
        {
            get
            {
                return myinterpreter.MaximumHorizontalDilutionOfPrecision.Value;
            }
        }

        public static double CurrentMaximumVDOP
        {
            get
            {
                return myinterpreter.MaximumVerticalDilutionOfPrecision.Value;
            }
        }

        public static DilutionOfPrecision CurrentMDOP
        {
            get
            {
                return myinterpreter.MeanDilutionOfPrecision;
            }
        }

        public static string CurrentMDOPRating
        {
            get
            {
                return myinterpreter.MeanDilutionOfPrecision.Rating.ToString();
            }
        }

        /// <summary>
        /// The interpreter keeps the exact value but ConfigManager stores it cut to an int, so 4.7
        /// takes effect now yet is kept as 4 for the next Init.
        /// </summary>
        public static void SetMaximumHDOP(double val)
        {
            myinterpreter.MaximumHorizontalDilutionOfPrecision = new GeoFramework.Gps.DilutionOfPrecision(val);
            ConfigManager.maxhdop = (int)val;
        }

        public static void SetMaximumVDOP(double val)
        {
            myinterpreter.MaximumVerticalDilutionOfPrecision = new GeoFramework.Gps.DilutionOfPrecision(val);
            ConfigManager.maxvdop = (int)val;
        }
    }
}
