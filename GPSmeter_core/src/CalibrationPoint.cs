/*
 * Holds one calibration pair: a pixel position on an image and the latitude and longitude, in
 * decimal degrees, that it stands for. A point made with the parameterless constructor keeps
 * Point.Empty and -1 for both coordinates until its properties are set.
 */
using GeoFramework;
using System.Drawing;

namespace GPSmeter_core
{
    public class CalibrationPoint
    {
        private Point imagePoint = Point.Empty;
        private double lat = -1;
        private double lon = -1;

        public CalibrationPoint() { }
        public CalibrationPoint(Point imagepoint, double latitude, double longitude)
        {
            imagePoint = imagepoint;
            lat = latitude;
            lon = longitude; 
        }
        /// <summary>
        /// Keeps only the decimal-degree numbers taken from pos, not the Position itself.
        /// </summary>
        public CalibrationPoint(Point imagepoint, Position pos)
        {
            imagePoint = imagepoint;
            lat = pos.Latitude.DecimalDegrees;
            lon = pos.Longitude.DecimalDegrees; 
        }

        public Point ImagePoint
        {
            get
            {
                return imagePoint;
            }
            set
            {
                imagePoint = value;
            }
        }

        public double Latitude
        {
            get
            {
                return lat;
            }
            set
            {
                lat = value;
            }
        }

        public double Longitude
        {
            get
            {
                return lon;
            }
            set
            {
                lon = value;
            }
        }
    }
}
