// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: reads NMEA 0183 sentences
// (RMC, GGA, GSA, GSV, VTG, GLL) into the current GPS state and raises the data events.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GeoFramework.Gps.Nmea
{
    public class NmeaInterpreter : Interpreter
    {
        // Number of recent positions PositionAveraged is the mean of.
        private const int AveragedPositions = 5;
        // Typical range error of a receiver in meters; HorizontalPositionError = HDOP * this.
        private const double RangeError = 5;
        private static readonly Position NoPosition = new Position(new Latitude(double.NaN), new Longitude(double.NaN));

        private readonly List<Position> recentPositions = new List<Position>();
        private readonly List<Satellite> incomingSatellites = new List<Satellite>();
        private readonly List<int> fixedPrns = new List<int>();
        private bool gsaReceived;
        private System.DateTime utcDate = System.DateTime.MinValue;

        public event PositionEventHandler PositionReceived;
        public event DistanceEventHandler AltitudeReceived;
        public event SpeedEventHandler SpeedReceived;
        public event AzimuthEventHandler BearingReceived;
        public event EventHandler FixObtained;
        public event EventHandler FixLost;
        public event NmeaSentenceEventHandler SentenceReceived;

        public NmeaInterpreter()
        {
            Position = NoPosition;
            PositionAveraged = NoPosition;
            Satellites = new SatelliteCollection(new List<Satellite>());
            FixQuality = FixQuality.Unknown;
            UtcDateTime = new System.DateTime(0, DateTimeKind.Utc);
            MaximumHorizontalDilutionOfPrecision = new DilutionOfPrecision(50);
            MaximumVerticalDilutionOfPrecision = new DilutionOfPrecision(50);
        }

        // When true, position, altitude, speed and bearing are only taken (and their events raised)
        // while there is a fix.
        public bool IsFixRequired { get; set; }

        // Positions reported with a higher HDOP are ignored.
        public DilutionOfPrecision MaximumHorizontalDilutionOfPrecision { get; set; }

        // Altitudes reported with a higher VDOP are ignored.
        public DilutionOfPrecision MaximumVerticalDilutionOfPrecision { get; set; }

        public DilutionOfPrecision HorizontalDilutionOfPrecision { get; private set; }

        public DilutionOfPrecision VerticalDilutionOfPrecision { get; private set; }

        // The position dilution of precision (PDOP).
        public DilutionOfPrecision MeanDilutionOfPrecision { get; private set; }

        public Distance HorizontalPositionError
        {
            get { return new Distance(HorizontalDilutionOfPrecision.Value * RangeError, DistanceUnit.Meters); }
        }

        public FixMethod FixMethod { get; private set; }

        public FixMode FixMode { get; private set; }

        public FixQuality FixQuality { get; private set; }

        // Never null; a NaN latitude means that no position has been received yet.
        public Position Position { get; private set; }

        // The mean of the last few positions; never null, NaN latitude as above.
        public Position PositionAveraged { get; private set; }

        public Distance Altitude { get; private set; }

        public Speed Speed { get; private set; }

        public Azimuth Bearing { get; private set; }

        public System.DateTime UtcDateTime { get; private set; }

        // The same moment as UtcDateTime (DateTimeKind.Utc); callers convert it to local time.
        public System.DateTime DateTime
        {
            get { return UtcDateTime; }
        }

        public SatelliteCollection Satellites { get; private set; }

        // A stopped receiver has no fix: stopping clears it, raising FixLost as losing it does.
        public override void Stop()
        {
            base.Stop();
            SetFixMethod(FixMethod.None);
        }

        // Checks the sentence (leading '$', checksum when present), raises SentenceReceived and reads
        // the sentence types this interpreter knows. Invalid sentences are ignored.
        public override void Parse(string sentence)
        {
            if (sentence == null)
                return;
            string text = sentence.Trim();
            if (!text.StartsWith("$"))
                return;
            int star = text.IndexOf('*');
            string body = star < 0 ? text.Substring(1) : text.Substring(1, star - 1);
            if (star >= 0 && !IsChecksumValid(body, text.Substring(star + 1)))
                return;

            NmeaSentenceEventHandler received = SentenceReceived;
            if (received != null)
                received(this, new NmeaSentenceEventArgs(new NmeaSentence(text)));

            string[] fields = body.Split(',');
            if (fields[0].Length != 5)
                return;
            switch (fields[0].Substring(2))
            {
                case "RMC": ParseRmc(fields); break;
                case "GGA": ParseGga(fields); break;
                case "GSA": ParseGsa(fields); break;
                case "GSV": ParseGsv(fields); break;
                case "VTG": ParseVtg(fields); break;
                case "GLL": ParseGll(fields); break;
            }
        }

        // $GPRMC,time,status,lat,N/S,lon,E/W,knots,course,ddmmyy,...
        private void ParseRmc(string[] f)
        {
            SetTime(Field(f, 1), Field(f, 9));
            ReportFix(Field(f, 2) == "A", FixMethod.TwoDimensions);
            if (!IsDataAccepted)
                return;
            SetPosition(Field(f, 3), Field(f, 4), Field(f, 5), Field(f, 6));
            double number;
            if (TryNumber(Field(f, 7), out number))
                SetSpeed(new Speed(number, SpeedUnit.Knots));
            if (TryNumber(Field(f, 8), out number))
                SetBearing(new Azimuth(number));
        }

        // $GPGGA,time,lat,N/S,lon,E/W,quality,satellites,hdop,altitude,M,...
        private void ParseGga(string[] f)
        {
            SetTime(Field(f, 1), null);
            int quality;
            if (!int.TryParse(Field(f, 6), NumberStyles.Integer, CultureInfo.InvariantCulture, out quality))
                quality = 0;
            FixQuality = quality >= 0 && quality <= 8 ? (FixQuality)quality : FixQuality.Unknown;
            double number;
            if (TryNumber(Field(f, 8), out number))
                HorizontalDilutionOfPrecision = new DilutionOfPrecision(number);
            ReportFix(quality > 0, Field(f, 9).Length > 0 ? FixMethod.ThreeDimensions : FixMethod.TwoDimensions);
            if (!IsDataAccepted)
                return;
            SetPosition(Field(f, 2), Field(f, 3), Field(f, 4), Field(f, 5));
            if (TryNumber(Field(f, 9), out number))
                SetAltitude(new Distance(number, DistanceUnit.Meters));
        }

        // $GPGSA,mode,fix type,12 PRNs,pdop,hdop,vdop
        private void ParseGsa(string[] f)
        {
            string mode = Field(f, 1);
            FixMode = mode == "A" ? FixMode.Automatic : mode == "M" ? FixMode.Manual : FixMode.Unknown;
            fixedPrns.Clear();
            for (int i = 3; i <= 14; i++)
            {
                int prn;
                if (int.TryParse(Field(f, i), NumberStyles.Integer, CultureInfo.InvariantCulture, out prn))
                    fixedPrns.Add(prn);
            }
            SatelliteCollection satellites = Satellites;
            for (int i = 0; i < satellites.Count; i++)
                satellites[i].IsFixed = fixedPrns.Contains(satellites[i].PseudorandomNumber);

            double number;
            if (TryNumber(Field(f, 15), out number))
                MeanDilutionOfPrecision = new DilutionOfPrecision(number);
            if (TryNumber(Field(f, 16), out number))
                HorizontalDilutionOfPrecision = new DilutionOfPrecision(number);
            if (TryNumber(Field(f, 17), out number))
                VerticalDilutionOfPrecision = new DilutionOfPrecision(number);

            gsaReceived = true;
            string type = Field(f, 2);
            SetFixMethod(type == "3" ? FixMethod.ThreeDimensions : type == "2" ? FixMethod.TwoDimensions : FixMethod.None);
        }

        // $GPGSV,messages,message number,in view,{PRN,elevation,azimuth,SNR} x 1..4
        // The collection is replaced when the last message of a group has arrived.
        private void ParseGsv(string[] f)
        {
            int count, number;
            if (!int.TryParse(Field(f, 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out count)
                || !int.TryParse(Field(f, 2), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return;
            if (number == 1)
                incomingSatellites.Clear();
            for (int i = 4; i + 3 < f.Length; i += 4)
            {
                int prn, snr;
                double elevation, azimuth;
                if (!int.TryParse(f[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out prn))
                    continue;
                if (!TryNumber(f[i + 1], out elevation))
                    elevation = double.NaN;
                if (!TryNumber(f[i + 2], out azimuth))
                    azimuth = double.NaN;
                if (!int.TryParse(f[i + 3], NumberStyles.Integer, CultureInfo.InvariantCulture, out snr))
                    snr = 0;
                incomingSatellites.Add(new Satellite(prn, new Elevation(elevation), new Azimuth(azimuth),
                    new SignalToNoiseRatio(snr), fixedPrns.Contains(prn)));
            }
            if (number == count)
                Satellites = new SatelliteCollection(new List<Satellite>(incomingSatellites));
        }

        // $GPVTG,true course,T,magnetic course,M,knots,N,km/h,K[,mode]
        private void ParseVtg(string[] f)
        {
            if (!IsDataAccepted || Field(f, 9) == "N")
                return;
            double number;
            if (TryNumber(Field(f, 1), out number))
                SetBearing(new Azimuth(number));
            if (TryNumber(Field(f, 7), out number))
                SetSpeed(new Speed(number, SpeedUnit.KilometersPerHour));
            else if (TryNumber(Field(f, 5), out number))
                SetSpeed(new Speed(number, SpeedUnit.Knots));
        }

        // $GPGLL,lat,N/S,lon,E/W,time,status (the status is missing before NMEA 2.0)
        private void ParseGll(string[] f)
        {
            SetTime(Field(f, 5), null);
            ReportFix(f.Length <= 6 || Field(f, 6) == "A", FixMethod.TwoDimensions);
            if (!IsDataAccepted)
                return;
            SetPosition(Field(f, 1), Field(f, 2), Field(f, 3), Field(f, 4));
        }

        private bool IsDataAccepted
        {
            get { return !IsFixRequired || FixMethod != FixMethod.None; }
        }

        // A sentence reporting a fix sets the given fix method when there is none yet (or, while no GSA
        // has told the real one, when it is better); a sentence reporting no fix clears it.
        private void ReportFix(bool valid, FixMethod method)
        {
            if (!valid)
                SetFixMethod(FixMethod.None);
            else if (FixMethod == FixMethod.None || (!gsaReceived && method > FixMethod))
                SetFixMethod(method);
        }

        private void SetFixMethod(FixMethod method)
        {
            bool hadFix = FixMethod != FixMethod.None;
            FixMethod = method;
            EventHandler handler = null;
            if (!hadFix && method != FixMethod.None)
            {
                handler = FixObtained;
            }
            else if (hadFix && method == FixMethod.None)
            {
                recentPositions.Clear();
                handler = FixLost;
            }
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void SetPosition(string latitude, string north, string longitude, string east)
        {
            double lat, lon;
            if (!TryCoordinate(latitude, north, "N", "S", out lat) || !TryCoordinate(longitude, east, "E", "W", out lon))
                return;
            if (HorizontalDilutionOfPrecision > MaximumHorizontalDilutionOfPrecision)
                return;
            Position position = new Position(new Latitude(lat), new Longitude(lon));
            Position = position;
            UpdateAverage(position);
            PositionEventHandler handler = PositionReceived;
            if (handler != null)
                handler(this, new PositionEventArgs(position));
        }

        // Keeps the last few different positions; longitudes are averaged around the newest one so that
        // positions on both sides of 180° average correctly.
        private void UpdateAverage(Position position)
        {
            if (recentPositions.Count > 0)
            {
                Position last = recentPositions[recentPositions.Count - 1];
                if (last.Latitude.DecimalDegrees == position.Latitude.DecimalDegrees
                    && last.Longitude.DecimalDegrees == position.Longitude.DecimalDegrees)
                    return;
            }
            recentPositions.Add(position);
            if (recentPositions.Count > AveragedPositions)
                recentPositions.RemoveAt(0);
            double lat = 0, lonOffset = 0;
            double lon0 = position.Longitude.DecimalDegrees;
            foreach (Position p in recentPositions)
            {
                lat += p.Latitude.DecimalDegrees;
                lonOffset += Math.IEEERemainder(p.Longitude.DecimalDegrees - lon0, 360);
            }
            double lon = Math.IEEERemainder(lon0 + lonOffset / recentPositions.Count, 360);
            PositionAveraged = new Position(new Latitude(lat / recentPositions.Count), new Longitude(lon));
        }

        private void SetAltitude(Distance altitude)
        {
            if (VerticalDilutionOfPrecision > MaximumVerticalDilutionOfPrecision)
                return;
            Altitude = altitude;
            DistanceEventHandler handler = AltitudeReceived;
            if (handler != null)
                handler(this, new DistanceEventArgs(altitude));
        }

        private void SetSpeed(Speed speed)
        {
            Speed = speed;
            SpeedEventHandler handler = SpeedReceived;
            if (handler != null)
                handler(this, new SpeedEventArgs(speed));
        }

        private void SetBearing(Azimuth bearing)
        {
            Bearing = bearing;
            AzimuthEventHandler handler = BearingReceived;
            if (handler != null)
                handler(this, new AzimuthEventArgs(bearing));
        }

        // time is hhmmss[.sss]; date is ddmmyy (RMC) or null, then the last date received (or today) is used.
        private void SetTime(string time, string date)
        {
            int hours, minutes;
            double seconds;
            if (time.Length < 6
                || !int.TryParse(time.Substring(0, 2), NumberStyles.None, CultureInfo.InvariantCulture, out hours)
                || !int.TryParse(time.Substring(2, 2), NumberStyles.None, CultureInfo.InvariantCulture, out minutes)
                || !TryNumber(time.Substring(4), out seconds)
                || hours > 23 || minutes > 59 || seconds < 0 || seconds >= 61)
                return;
            if (date != null)
            {
                System.DateTime day;
                if (!System.DateTime.TryParseExact(date, "ddMMyy", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out day))
                    return;
                utcDate = day;
            }
            System.DateTime baseDate = utcDate != System.DateTime.MinValue ? utcDate : System.DateTime.UtcNow.Date;
            UtcDateTime = System.DateTime.SpecifyKind(baseDate.AddHours(hours).AddMinutes(minutes)
                .AddMilliseconds(Math.Round(seconds * 1000)), DateTimeKind.Utc);
        }

        private static bool IsChecksumValid(string body, string checksum)
        {
            int expected;
            if (!int.TryParse(checksum.Trim(), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out expected))
                return false;
            int actual = 0;
            foreach (char c in body)
                actual ^= c;
            return actual == expected;
        }

        // ddmm.mmmm (latitude) or dddmm.mmmm (longitude) with its hemisphere letter.
        private static bool TryCoordinate(string value, string hemisphere, string positive, string negative, out double degrees)
        {
            double number;
            degrees = double.NaN;
            if (!TryNumber(value, out number) || (hemisphere != positive && hemisphere != negative))
                return false;
            double whole = Math.Floor(number / 100);
            degrees = whole + (number - whole * 100) / 60;
            if (hemisphere == negative)
                degrees = -degrees;
            return true;
        }

        private static bool TryNumber(string text, out double number)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        private static string Field(string[] fields, int index)
        {
            return index < fields.Length ? fields[index] : "";
        }
    }
}
