using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Security;
using System.Globalization;

using GeoFramework;

namespace GPSmeter_core
{
    /// <summary>
    /// A named location with altitude, description and an optional image.
    /// </summary>
    public class Waypoint
    {
        /// <summary>
        /// Formats a single waypoint can be exported to.
        /// </summary>
        public enum Exporters
        {
            KML,
            GPX,
            CSV
        }

        /// <summary>
        /// Stays null until Filename is first read, when a default path is built from Created.
        /// </summary>
        private string filename = null;

        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public Latitude Latitude { get; set; }
        public Longitude Longitude { get; set; }
        public Distance Altitude { get; set; } = Distance.Empty;
        public DateTime Created { get; set; }
        public Image Image { get; set; }

        public Waypoint()
        {
            Created = DateTime.Now;
        }

        /// <summary>
        /// Gets or sets the file the waypoint is stored in (by default named after its creation time).
        /// </summary>
        public string Filename
        {
            get
            {
                // The default path is fixed on first read, so changing Created afterwards does not
                // move the file.
                if (filename == null)
                    filename = Path.Combine(Core.WaypointsPath, Core.PrepareForSave(Created) + ".wyp");
                return filename;
            }
            set { filename = value; }
        }

        public Position Position
        {
            get { return new Position(Latitude, Longitude); }
        }

        public Position3D Position3D
        {
            get { return new Position3D(Latitude, Longitude, Altitude); }
        }

        /// <summary>
        /// Converts the waypoint to a KML placemark.
        /// </summary>
        public string ToKMLPlacemark()
        {
            // KML orders coordinates as longitude, latitude, then altitude in meters. Name and
            // Description are XML-escaped so markup characters cannot break the element.
            return "<Placemark><name>" + SecurityElement.Escape(Name) + "</name><description>" + SecurityElement.Escape(Description) +
                "</description><Point><coordinates>" + Core.PrepareForSave(Longitude.DecimalDegrees) + "," + Core.PrepareForSave(Latitude.DecimalDegrees) + "," +
                Core.PrepareForSave(Altitude.ToMeters().Value) + "</coordinates></Point></Placemark>";
        }

        /// <summary>
        /// Converts the waypoint to a GPX 1.0 waypoint.
        /// </summary>
        public string ToGPXWaypoint()
        {
            // GPX takes lat and lon as attributes. The time is converted to UTC and formatted with
            // the invariant culture so the output is the same on every locale.
            return "<wpt lat=\"" + Core.PrepareForSave(Latitude.DecimalDegrees) + "\" lon=\"" + Core.PrepareForSave(Longitude.DecimalDegrees) + "\"><ele>" +
                Core.PrepareForSave(Altitude.ToMeters().Value) + "</ele><time>" + Created.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture) +
                "</time><name>" + SecurityElement.Escape(Name) + "</name><desc>" + SecurityElement.Escape(Description) + "</desc></wpt>";
        }

        /// <summary>
        /// Converts the waypoint to a CSV line.
        /// </summary>
        public string ToCSVRaw()
        {
            // Fields are separated by semicolons. Double quotes inside Name and Description become
            // single quotes so the quoted fields stay delimited. Created.ToString() follows the
            // current culture.
            return "\"" + Name.Replace("\"", "'") + "\";\"" + Description.Replace("\"", "'") + "\";" + Core.PrepareForSave(Latitude.DecimalDegrees) + ";" +
                Core.PrepareForSave(Longitude.DecimalDegrees) + ";" + Core.PrepareForSave(Altitude.ToMeters().Value) + ";\"" + Created.ToString() + "\"";
        }

        /// <summary>
        /// Exports the waypoint to a file in the specified format.
        /// </summary>
        /// <returns>True on success, false when the file cannot be written.</returns>
        public bool ExportTo(string filename, Exporters format)
        {
            // CSV is the fallback, so any format other than KML or GPX produces a CSV line.
            string output = ToCSVRaw();
            if (format == Exporters.KML)
                output = @"<?xml version=""1.0"" encoding=""UTF-8""?><kml xmlns=""http://earth.google.com/kml/2.1""><Document>" + ToKMLPlacemark() + "</Document></kml>";
            if (format == Exporters.GPX)
                output = @"<?xml version=""1.0""?><gpx version=""1.0"" creator=""MASPware GPSmeterPE"" xmlns=""http://www.topografix.com/GPX/1/0"">" + ToGPXWaypoint() + "</gpx>";
            // Any write error is swallowed. The caller only sees false.
            try
            {
                File.WriteAllText(filename, output, Encoding.UTF8);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
