using System;
using GeoFramework;

namespace GPSmeter_core
{
    /// <summary>
    /// This class represents a single (on location taken) measurement.
    /// </summary>
    public class MeasurementPoint
    {
        /// <summary>
        /// Time when the measurement was taken.
        /// </summary>
        private DateTime myTimestamp;
        /// <summary>
        /// The speed at which GPS reciever moved when this measurement was taken.
        /// </summary>
        private Speed mySpeed;
        /// <summary>
        /// The latitude of the point where this measurement was taken.
        /// </summary>
        private Latitude myLatitude;
        /// <summary>
        /// The longitude of the point where this measurement was taken.
        /// </summary>
        private Longitude myLongitude;
        /// <summary>
        /// The altitude of the point where this measurement was taken.
        /// </summary>
        private Distance myAltitude;
        /// <summary>
        /// The heading information about the GPS reciever when this measurement was taken.
        /// </summary>
        private double myHeading;
        /// <summary>
        /// The 2D distance to the previous point where the measurement was taken.
        /// </summary>
        private Distance distance2D = Distance.Empty;
        /// <summary>
        /// The 3D distance to the previous point where the measurement was taken.
        /// </summary>
        private Distance distance3D = Distance.Empty;

        /// <summary>
        /// The 2D distance to the previous point where the measurement was taken.
        /// </summary>
        public Distance Distance2D
        {
            set { distance2D = value; }
            get { return distance2D; }
        }
        /// <summary>
        /// The 3D distance to the previous point where the measurement was taken.
        /// </summary>
        public Distance Distance3D
        {
            set { distance3D = value; }
            get { return distance3D; }
        }
        /// <summary>
        /// The 2D or 3D distance to the previous point where the measurement was taken
        /// depending on the distance measurement configuration setting.
        /// </summary>
        public Distance Distance
        {
            get
            {
                // The setting is read on every access, so changing it switches which stored value
                // is returned without recalculating anything. A distance that was never assigned
                // returns Distance.Empty.
                if (ConfigManager.showgndroutes)
                    return Distance2D;
                else
                    return Distance3D;
            }
        }

        /// <summary>
        /// Constructs the measurement point to a specified position and timestamp given.
        /// </summary>
        /// <param name="position">The position where measurement is done.</param>
        /// <param name="timestamp">The timestamp of the measurement.</param>
        public MeasurementPoint(Position3D position,
                                DateTime timestamp)
        {
            myTimestamp = timestamp;
            // Speed and heading start empty and zero. Create and ParseDBString set them afterwards
            // where known.
            mySpeed = Speed.Empty;
            myLatitude = position.Latitude;
            myLongitude = position.Longitude;
            myAltitude = position.Altitude;
            myHeading = 0;
        }
        /// <summary>
        /// Makes a new measuremnt based on current GPS data.
        /// </summary>
        /// <returns>The measurement taken on current GPS coordinates.</returns>
        public static MeasurementPoint Create()
        {
            Position3D newpos = GPSinterface.CurrentPosition3D;
            // Returns null when the receiver has no current position, so callers must handle a
            // missing measurement.
            if (newpos != null)
            {
                // Stored in UTC so timestamps compare consistently. A value whose Kind is already
                // Utc is returned unchanged.
                return new MeasurementPoint(newpos, GPSinterface.UtcDateTime.ToUniversalTime());
            }
            else
                return null;
        }

        /// <summary>
        /// Calculates the distance between this and the point given.
        /// </summary>
        /// <param name="point">The point to measure the distance to.</param>
        /// <returns>The 2D or 3D distance between the points depending on the GPSme+.NET configuration.</returns>
        public Distance DistanceTo(MeasurementPoint point)
        {
            double passed = 0;
            // Uses the same setting as the Distance property, so a stored distance and a fresh
            // DistanceTo result agree only while the setting is unchanged.
            if (ConfigManager.showgndroutes)
                passed = MeasurementsManager.CalculateDistance2D(myLatitude.DecimalDegrees,
                                                                    myLongitude.DecimalDegrees,
                                                                    point.Latitude.DecimalDegrees,
                                                                    point.Longitude.DecimalDegrees);
            else
                passed = MeasurementsManager.CalculateDistance3D(myLatitude.DecimalDegrees,
                                                                    myLongitude.DecimalDegrees,
                                                                    myAltitude.ToMeters().Value,
                                                                    point.Latitude.DecimalDegrees,
                                                                    point.Longitude.DecimalDegrees,
                                                                    point.Altitude.ToMeters().Value);
            // The result is always in meters, whatever units the point's altitude was given in.
            return new Distance(passed, DistanceUnit.Meters);
        }
        /// <summary>
        /// Gets or sets the latitude of the measuremnet point.
        /// </summary>
        public Latitude Latitude
        {
            get { return myLatitude; }
            set { myLatitude = value; }
        }
        /// <summary>
        /// Gets or sets the longitude of the measurement point.
        /// </summary>
        public Longitude Longitude
        {
            get { return myLongitude; }
            set { myLongitude = value; }
        }
        /// <summary>
        /// Gets or sets the speed of the GPS reciever when the measurement was taken.
        /// </summary>
        public Speed Speed
        {
            get { return mySpeed; }
            set { mySpeed = value; }
        }
        /// <summary>
        /// Gets or sets the altitude of the measurement point.
        /// </summary>
        public Distance Altitude
        {
            get { return myAltitude; }
            set { myAltitude = value; }
        }
        /// <summary>
        /// Gets the timestamp of the measurement point.
        /// </summary>
        public DateTime Timestamp
        {
            // Read-only; the timestamp can only be fixed when the point is constructed.
            get { return myTimestamp; }
        }
        /// <summary>
        /// Gets or sets the heading information of the GPS reciever when the measurement was taken.
        /// </summary>
        public double Heading
        {
            get { return myHeading; }
            set { myHeading = value; }
        }
        /// <summary>
        /// Gets the position of the measurement point.
        /// </summary>
        public Position Position
        {
            // Builds a new object on each read, so changing the returned position does not change
            // this point.
            get { return new Position(Latitude, Longitude); }
        }
        /// <summary>
        /// Gets the 3D position of the measurement point.
        /// </summary>
        public Position3D Position3D
        {
            get { return new Position3D(Latitude, Longitude, Altitude); }
        }

        /// <summary>
        /// Parses a measurement point from a database (saved) string.
        /// </summary>
        /// <param name="s">String with saved data to be parsed.</param>
        /// <returns>A measurement point created from the string given.</returns>
        public static MeasurementPoint ParseDBString(string s)
        {
            try
            {
                string delimiter = ",";
                // Expects "lat,lon,alt,speed,heading,timestamp" or the five-field form without
                // heading. Fewer than five fields throws IndexOutOfRangeException, which is caught
                // and returned as null.
                string[] parsed = s.Trim().Split(delimiter.ToCharArray());
                Latitude lat = new Latitude(Core.PrepareDoubleFromLoad(parsed[0]));
                Longitude lon = new Longitude(Core.PrepareDoubleFromLoad(parsed[1]));
                Distance altitude = new Distance(Core.PrepareDoubleFromLoad(parsed[2]), DistanceUnit.Meters);
                Speed speed = new Speed(Core.PrepareDoubleFromLoad(parsed[3]), SpeedUnit.MetersPerSecond);
                DateTime timestamp;
                // -1 marks "no heading stored". The point then keeps the heading of 0 set by the
                // constructor.
                double direction = -1;
                // Six or more fields means the heading sits at index 4 and the timestamp moves to
                // index 5. Extra fields beyond six are ignored.
                if (!(parsed.Length < 6))
                {
                    direction = Core.PrepareDoubleFromLoad(parsed[4]);
                    timestamp = Core.PrepareDateTimeFromLoad(parsed[5]);
                }
                else
                {
                    timestamp = Core.PrepareDateTimeFromLoad(parsed[4]);
                }
                MeasurementPoint point = new MeasurementPoint(new Position3D(lat, lon, altitude), timestamp);
                point.Speed = speed;
                // A negative stored heading is treated like a missing one and also leaves the
                // heading at 0.
                if (direction >= 0)
                    point.Heading = direction;
                return point;
            }
            catch (Exception)
            {
                // Any malformed field gives null rather than an exception, so callers must check
                // the result before using it.
                return null;
            }
        }
        /// <summary>
        /// Converts a measurement point to a database (saved) string.
        /// </summary>
        /// <returns>The string with data in measurement point converted to save format.</returns>
        public string ToStringDB()
        {
            // Always writes six fields in the order ParseDBString reads them, so a saved point is
            // read back through the six-field branch. Reordering here requires the same change in
            // the parser.
            return Core.PrepareForSave(this.Latitude.DecimalDegrees) + "," +
                    Core.PrepareForSave(this.Longitude.DecimalDegrees) + "," +
                    Core.PrepareForSave(this.Altitude.ToMeters().Value) + "," +
                    Core.PrepareForSave(this.Speed.ToMetersPerSecond().Value) + "," +
                    Core.PrepareForSave(this.myHeading) + "," +
                    Core.PrepareForSave(this.Timestamp);
        }
        /// <summary>
        /// Converts a measurement point to a CSV string.
        /// </summary>
        /// <returns>A string of data in measurement point converted to CSV format.</returns>
        public string ToStringCSV()
        {
            // Values go through default number formatting, not PrepareForSave, so the decimal
            // separator follows the current culture. Fields use ";" so a decimal comma does not
            // split a value.
            return Latitude.DecimalDegrees + ";" +
                    Longitude.DecimalDegrees + ";" +
                    Altitude.ToMeters().Value + ";" +
                    Speed.ToMetersPerSecond().Value + ";" +
                    myHeading + ";\"" +
                    Timestamp.ToLongDateString() + " " + Timestamp.ToLongTimeString() + "\"";
        }
    }
}
