/*
 * Imports GPX and KML files into the program's measurements and waypoints, each format on its own
 * background thread at below-normal priority. parseGPX and parseKML store the file name in a
 * static field and start a runner; each first waits for its previous runner to end, so imports of
 * one format run one after another. The runners read the XML as a stream. Tracks and line strings
 * become Measurements that are added to MeasurementsManager at once with status Importing, get
 * their points without recalculation, and are recalculated and set to Stopped at their closing
 * tag. Waypoints and KML points go to WaypointsManager. The ImportingGPX and ImportingKML flags
 * show that an import is running, and the ImportDone events report the file name when a runner
 * ends without an exception.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;
using GeoFramework;

namespace GPSmeter_core
{
    public class ImportManager
    {
        /// <summary>
        /// True from the start of fromGPX_RUNNER until it returns, on both the normal and the
        /// failing path.
        /// </summary>
        private static bool importingGPX = false;
        private static Thread t_importGPX = null;
        /// <summary>
        /// Passes the file name to the runner thread; only parseGPX writes it, after the previous
        /// runner has ended.
        /// </summary>
        private static string s_importFilenameGPX = "";

        public delegate void d_importDoneGPX(string fromFile);
        /// <summary>
        /// Raised on the import thread, not the caller's, with the name of the file that was read.
        /// </summary>
        public static event d_importDoneGPX ImportDoneGPX;

        public static bool ImportingGPX
        {
            get
            {
                return importingGPX;
            }
        }

        /// <summary>
        /// Blocks the caller until an earlier GPX import has finished, so its file name isn't
        /// overwritten while it still reads; then it starts a fresh runner. It returns before the
        /// new import has done anything.
        /// </summary>
        public static void parseGPX(string filename)
        {
            if (t_importGPX != null)
                t_importGPX.Join();
            s_importFilenameGPX = filename;
            t_importGPX = new Thread(new ThreadStart(fromGPX_RUNNER));
            t_importGPX.IsBackground = true;
            t_importGPX.Priority = ThreadPriority.BelowNormal;
            t_importGPX.Start();
        }

        private static void fromGPX_RUNNER()
        {
            // A missing file skips parsing but still falls through to ImportDoneGPX, so the event
            // fires even for a file that doesn't exist.
            importingGPX = true;
            if (File.Exists(s_importFilenameGPX))
            {
                XmlTextReader reader = null;
                Measurement mea = null;
                try
                {
                    reader = new XmlTextReader(s_importFilenameGPX);
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    reader.XmlResolver = null;

                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                // A trk element starts a new track. Its Measurement is added
                                // before any point is read, so other code can see it in Importing
                                // state while the import runs.
                                if (reader.Name.Equals("trk"))
                                {
                                    mea = new Measurement();
                                    mea.Status = Measurement.MeasurementStatus.Importing;
                                    MeasurementsManager.Add(mea);
                                    bool trk_done = false;
                                    while (!trk_done && reader.Read())
                                    {
                                        switch (reader.NodeType)
                                        {
                                            case XmlNodeType.Element:
                                                if (reader.Name.Equals("name"))
                                                {
                                                    // Read moves to the text node inside name, whose
                                                    // Value is the track name. After it reader.Name is
                                                    // empty, so the checks below don't match on the same
                                                    // pass.
                                                    reader.Read();
                                                    mea.Name = reader.Value;
                                                }
                                                if (reader.Name.Equals("desc"))
                                                {
                                                    reader.Read();
                                                    mea.Description = reader.Value;
                                                }
                                                // lat and lon come from attributes of trkpt and go
                                                // through Core.parseDoubleValue. ele and time are
                                                // read from child elements up to </trkpt>, so a
                                                // point without them keeps height 0 and the current
                                                // time.
                                                if (reader.Name.Equals("trkpt"))
                                                {
                                                    double lat = Core.parseDoubleValue(reader.GetAttribute("lat"));
                                                    double lon = Core.parseDoubleValue(reader.GetAttribute("lon"));
                                                    DateTime time = DateTime.Now;
                                                    double height = 0;
                                                    while (reader.Read())
                                                    {
                                                        if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("ele"))
                                                        {
                                                            reader.Read();
                                                            // The period is swapped for
                                                            // Core.GetFloatPointCharacter() before double.Parse,
                                                            // which reads with the current culture; so "412.5"
                                                            // is read as 412.5 even where the culture uses a
                                                            // comma.
                                                            height = double.Parse(reader.Value.Replace(".", Core.GetFloatPointCharacter()));
                                                        }
                                                        if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("time"))
                                                        {
                                                            reader.Read();
                                                            // The parsed time, like the default of now, is
                                                            // turned to UTC by ToUniversalTime when the point is
                                                            // added.
                                                            time = DateTime.Parse(reader.Value);
                                                        }
                                                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("trkpt"))
                                                            break;
                                                    }
                                                    // Points are appended without recalculation; the
                                                    // totals are worked out once at </trk>.
                                                    mea.AddNoRecalculate(new MeasurementPoint(new Position3D(new Latitude(lat), new Longitude(lon), new Distance(height, DistanceUnit.Meters)), time.ToUniversalTime()));
                                                }
                                                break;

                                            case XmlNodeType.EndElement:
                                                if (reader.Name.Equals("trk"))
                                                {
                                                    // One recalculation over all points of the track.
                                                    // The status changes to Stopped only after it, so a
                                                    // track still marked Importing hasn't been finished.
                                                    mea.RecalculateValues(false, true);
                                                    mea.Status = Measurement.MeasurementStatus.Stopped;
                                                    trk_done = true;
                                                }
                                                break;
                                        }
                                    }
                                }
                                // Checked after the trk branch. When that branch ran, the reader
                                // stands on </trk>, whose name isn't wpt, so one element never
                                // enters both.
                                if (reader.Name.Equals("wpt"))
                                {
                                    // Of a GPX waypoint only lat, lon, time, name and desc are
                                    // taken. It is handed to WaypointsManager at </wpt>, so a file
                                    // cut off inside a wpt adds nothing for it.
                                    Waypoint wpt = new Waypoint();
                                    wpt.Latitude = new Latitude(Core.parseDoubleValue(reader.GetAttribute("lat")));
                                    wpt.Longitude = new Longitude(Core.parseDoubleValue(reader.GetAttribute("lon")));
                                    bool wpt_done = false;
                                    while (!wpt_done && reader.Read())
                                    {
                                        switch (reader.NodeType)
                                        {
                                            case XmlNodeType.Element:
                                                if (reader.Name.Equals("time"))
                                                {
                                                    reader.Read();
                                                    wpt.Created = DateTime.Parse(reader.Value);
                                                }
                                                if (reader.Name.Equals("name"))
                                                {
                                                    reader.Read();
                                                    wpt.Name = reader.Value;
                                                }
                                                if (reader.Name.Equals("desc"))
                                                {
                                                    reader.Read();
                                                    wpt.Description = reader.Value;
                                                }
                                                break;
                                            case XmlNodeType.EndElement:
                                                if (reader.Name.Equals("wpt"))
                                                {
                                                    WaypointsManager.Add(wpt);
                                                    wpt_done = true;
                                                }
                                                break;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    reader.Close();
                }
                catch (Exception)
                {
                    // a damaged file: the track read so far is dropped and the import is not reported done
                    if (reader != null)
                        reader.Close();
                    // Walks backwards so RemoveAt doesn't shift entries not yet checked. Only the
                    // current track, and only while it is still Importing, is removed; finished
                    // tracks and waypoints already added stay.
                    for (int i = MeasurementsManager.Count - 1; i >= 0; i--)
                        if (mea != null && mea.Status == Measurement.MeasurementStatus.Importing && MeasurementsManager.Get(i) == mea)
                            MeasurementsManager.RemoveAt(i);
                    // The flag is cleared here because this path returns before the end of the
                    // method.
                    importingGPX = false;
                    return;
                }
            }
            // Handlers run on this import thread, after the reader has been closed.
            if (ImportDoneGPX != null)
                ImportDoneGPX(s_importFilenameGPX);
            importingGPX = false;
        }



        /// <summary>
        /// The KML side mirrors the GPX fields: the thread is joined by the next parseKML, and the
        /// file name is handed over through a static field.
        /// </summary>
        private static Thread t_importKML = null;
        private static string s_importFilenameKML = "";

        public delegate void d_importDoneKML(string fromFile);
        public static event d_importDoneKML ImportDoneKML;

        /// <summary>
        /// Like parseGPX: waits for an earlier KML import, then starts a new runner and returns at
        /// once.
        /// </summary>
        public static void parseKML(string filename)
        {
            if (t_importKML != null)
                t_importKML.Join();
            s_importFilenameKML = filename;
            t_importKML = new Thread(new ThreadStart(fromKML_RUNNER));
            t_importKML.IsBackground = true;
            t_importKML.Priority = ThreadPriority.BelowNormal;
            t_importKML.Start();
        }

        private static bool importingKML = false;
        public static bool ImportingKML
        {
            get
            {
                return importingKML;
            }
        }

        private static void fromKML_RUNNER()
        {
            importingKML = true;
            if (File.Exists(s_importFilenameKML))
            {
                XmlTextReader reader = null;
                Measurement mea = null;
                try
                {
                    reader = new XmlTextReader(s_importFilenameKML);
                    // As for GPX, no external resources named in the file are fetched.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (reader.Name.Equals("Placemark"))
                                {
                                    // The placemark name defaults to Core.Timestamp and the
                                    // description to empty. They are copied into a Point or
                                    // LineString when that child begins, so a name or description
                                    // after it has no effect on it.
                                    string name = Core.Timestamp;
                                    string desc = "";
                                    bool placemark_done = false;
                                    while (!placemark_done && reader.Read())
                                    {
                                        switch (reader.NodeType)
                                        {
                                            case XmlNodeType.EndElement:
                                                if (reader.Name.Equals("Placemark"))
                                                    placemark_done = true;
                                                break;
                                            case XmlNodeType.Element:
                                                if (reader.Name.Equals("name"))
                                                {
                                                    reader.Read();
                                                    name = reader.Value;
                                                }
                                                if (reader.Name.Equals("description"))
                                                {
                                                    reader.Read();
                                                    desc = reader.Value;
                                                }
                                                // A Point becomes a Waypoint. It is added at
                                                // </Point> whether or not a coordinates element was
                                                // found; without one, its position is never set.
                                                if (reader.Name.Equals("Point"))
                                                {
                                                    Waypoint wpt = new Waypoint();
                                                    wpt.Name = name;
                                                    wpt.Description = desc;
                                                    while (reader.Read())
                                                    {
                                                        if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("coordinates"))
                                                        {
                                                            reader.Read();
                                                            string value = reader.Value;
                                                            try
                                                            {
                                                                double lat = 0, lon = 0, alt = 0;
                                                                // KML orders a tuple as lon,lat[,alt]:
                                                                // "8.5,47.3,410" gives lon 8.5, lat 47.3, alt 410,
                                                                // and "8.5,47.3" leaves alt at 0. A value without a
                                                                // comma makes Substring throw, and the rethrow ends
                                                                // the whole import in the outer catch.
                                                                lon = Core.parseDoubleValue(value.Substring(0, value.IndexOf(",")));
                                                                value = value.Substring(value.IndexOf(",") + 1);
                                                                if (value.IndexOf(",") < 0)
                                                                    lat = Core.parseDoubleValue(value);
                                                                else
                                                                {
                                                                    lat = Core.parseDoubleValue(value.Substring(0, value.IndexOf(",")));
                                                                    value = value.Substring(value.IndexOf(",") + 1);
                                                                    alt = Core.parseDoubleValue(value);
                                                                }
                                                                wpt.Latitude = new Latitude(lat);
                                                                wpt.Longitude = new Longitude(lon);
                                                                wpt.Altitude = new Distance(alt, DistanceUnit.Meters);
                                                            }
                                                            catch (Exception)
                                                            {
                                                                // Passes the exception on unchanged to the outer
                                                                // catch, which aborts the import.
                                                                throw;
                                                            }
                                                        }
                                                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("Point"))
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    WaypointsManager.Add(wpt);
                                                }
                                                // A LineString becomes a Measurement named after its
                                                // Placemark, added at once in Importing state like a
                                                // GPX track.
                                                if (reader.Name.Equals("LineString"))
                                                {
                                                    mea = new Measurement();
                                                    mea.Name = name;
                                                    mea.Description = desc;
                                                    mea.Status = Measurement.MeasurementStatus.Importing;
                                                    MeasurementsManager.Add(mea);
                                                    string  value;
                                                    while (reader.Read())
                                                    {
                                                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("LineString"))
                                                        {
                                                            break;
                                                        }
                                                        if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("coordinates"))
                                                        {
                                                            reader.Read();
                                                            try
                                                            {
                                                                // Line breaks become spaces so tuples can be split
                                                                // on spaces. The Trim after each cut drops extra
                                                                // spaces, and empty pieces are skipped by the length
                                                                // test below.
                                                                string coors = reader.Value.Replace("\r"," ").Replace("\n"," ").Trim();
                                                                // Taken once per coordinates element, so every point
                                                                // of the line gets the same local time, unlike the
                                                                // UTC times of GPX points.
                                                                DateTime dt = DateTime.Now;
                                                                // Cuts one tuple off the front per pass:
                                                                // "8.5,47.3,410 8.6,47.4" gives "8.5,47.3,410" and
                                                                // then "8.6,47.4", the last piece being taken when
                                                                // no space is left.
                                                                while (coors.Length>0)
                                                                {
                                                                    if (coors.IndexOf(" ")<0)
                                                                    {
                                                                        value = coors.Trim();
                                                                        coors = "";
                                                                    }
                                                                    else
                                                                    {
                                                                        value = coors.Substring(0, coors.IndexOf(" ")).Trim();
                                                                        coors = coors.Substring(coors.IndexOf(" ") + 1).Trim();
                                                                    }
                                                                    if (value.Trim().Length>0)
                                                                    {
                                                                        double lat = 0, lon = 0, alt = 0;
                                                                        lon = Core.parseDoubleValue(value.Substring(0, value.IndexOf(",")));
                                                                        value = value.Substring(value.IndexOf(",") + 1);
                                                                        if (value.IndexOf(",") < 0)
                                                                            lat = Core.parseDoubleValue(value);
                                                                        else
                                                                        {
                                                                            lat = Core.parseDoubleValue(value.Substring(0, value.IndexOf(",")));
                                                                            value = value.Substring(value.IndexOf(",") + 1);
                                                                            alt = Core.parseDoubleValue(value);
                                                                        }
                                                                        mea.AddNoRecalculate(new MeasurementPoint(new Position3D(new Latitude(lat), new Longitude(lon), new Distance(alt, DistanceUnit.Meters)), dt));
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception)
                                                            {
                                                                throw;
                                                            }
                                                        }
                                                    }
                                                    // Recalculated once after </LineString>, with false
                                                    // as the second flag where the GPX path passes true;
                                                    // then marked Stopped.
                                                    mea.RecalculateValues(false, false);
                                                    mea.Status = Measurement.MeasurementStatus.Stopped;
                                                }
                                                break;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    reader.Close();
                }
                catch (Exception)
                {
                    // a damaged file: the track read so far is dropped and the import is not reported done
                    if (reader != null)
                        reader.Close();
                    // Same cleanup as for GPX: only the line string still in Importing state is
                    // removed, searching from the end, while waypoints from Points already read
                    // stay.
                    for (int i = MeasurementsManager.Count - 1; i >= 0; i--)
                        if (mea != null && mea.Status == Measurement.MeasurementStatus.Importing && MeasurementsManager.Get(i) == mea)
                            MeasurementsManager.RemoveAt(i);
                    importingKML = false;
                    return;
                }
            }
            // Reached also when the file doesn't exist; handlers run on this import thread.
            if (ImportDoneKML != null)
                ImportDoneKML(s_importFilenameKML);
            importingKML = false;
        }
    }
}
