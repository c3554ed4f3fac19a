using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;

using GeoFramework;

namespace GPSmeter_core
{
    /// <summary>
    /// The 'database storage' manager of waypoints.
    /// It manages the loading and storing of waypoints.
    /// </summary>
    public class WaypointsManager
    {
        /// <summary>
        /// The place where the waypoints are stored in memory.
        /// </summary>
        private static List<Waypoint> myWaypoints;
        /// <summary>
        /// Index of the currently selected waypoint.
        /// </summary>
        private static int currentWypID = -1;
        /// <summary>
        /// Handles runnign of the waypoints loading thread.
        /// </summary>
        private static Thread myLoadingThread;
        /// <summary>
        /// Indicates that the waypoints are currently loading.
        /// </summary>
        private static bool isloading = false;
        /// <summary>
        /// Handles running of the waypoints saving thread.
        /// </summary>
        private static Thread mySavingThread;
        /// <summary>
        /// Indicates that the waypoints are currently saving.
        /// </summary>
        private static bool issaving = false;


        /// <summary>
        /// Creates new waypoint in the collection.
        /// </summary>
        public static void Add()
        {
            // The list is created lazily, so Add works before any load has run.
            if(myWaypoints == null)
                myWaypoints = new List<Waypoint>();
            // New waypoints go to the front, so every existing index shifts up by one.
            myWaypoints.Insert(0, new Waypoint());

            // With nothing selected, the new waypoint at index 0 becomes current. Otherwise the
            // index is incremented so it still points at the same waypoint after the shift.
            if (CurrentWaypointID == -1)
                CurrentWaypointID = 0;
            else
                currentWypID++;
        }
        /// <summary>
        /// Adds a waypoint to the collection.
        /// </summary>
        /// <param name="wyp">Waypoint to be added to collection.</param>
        public static void Add(Waypoint wyp)
        {
            if(myWaypoints == null)
                myWaypoints = new List<Waypoint>();
            myWaypoints.Insert(0, wyp);

            if (CurrentWaypointID == -1)
                CurrentWaypointID = 0;
            else
                currentWypID++;
        }
        /// <summary>
        /// Gets the number of the waypoints stored in collection.
        /// </summary>
        public static int Count { get { if (myWaypoints == null) myWaypoints = new List<Waypoint>(); return myWaypoints.Count; } }
        /// <summary>
        /// Removes the waypoint stored in the collection at specified index.
        /// </summary>
        /// <param name="index">The position of the waypoint in the collection to be removed.</param>
        public static void RemoveAt(int index)
        {
            // The backing file is deleted before the list entry is removed. If deletion throws,
            // the list removal is skipped, so the waypoint stays in the collection and the error
            // is swallowed.
            if (IndexExists(index))
            {
                try
                {
                    if (System.IO.File.Exists(myWaypoints[index].Filename))
                        System.IO.File.Delete(myWaypoints[index].Filename);
                    myWaypoints.RemoveAt(index);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Gets the waypoint stored in the collection at specified index.
        /// </summary>
        /// <param name="index">The index of the waypoint to be returned.</param>
        /// <returns>Waypoint stored in the collection at the specified index or null if not set.</returns>
        public static Waypoint Get(int index)
        {
            // An out-of-range index, including any index on an empty collection, returns null
            // instead of throwing.
            if (IndexExists(index))
                return myWaypoints[index];
            else
                return null;
        }
        /// <summary>
        /// Replaces the waypoint at specified index with the waypoint given.
        /// </summary>
        /// <param name="index">The index indiating the position of the waypoint to be replaced</param>
        /// <param name="newwyp">The waypoint that will replace the one at the specified index.</param>
        public static void Replace(int index, Waypoint newwyp)
        {
            if (IndexExists(index))
            {
                // This goes through RemoveAt, so the old waypoint's file is also deleted from
                // disk. The new waypoint is not saved here.
                RemoveAt(index);
                myWaypoints.Insert(index, newwyp);
            }
        }
        /// <summary>
        /// Validates the existance of the waypoint at specified index.
        /// </summary>
        /// <param name="index">The index to be checked in the collection of stored waypoints.</param>
        /// <returns>True if the waypoint exists, false if not.</returns>
        private static bool IndexExists(int index)
        {
            // This also creates the list, so every caller that passes the check can index
            // myWaypoints directly.
            if(myWaypoints==null)
                myWaypoints = new List<Waypoint>();
            if (myWaypoints.Count > 0 && index >= 0 && index < myWaypoints.Count)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Gets the value indicating the waypoint that is currently selected in the collection.
        /// </summary>
        public static Waypoint CurrentWaypoint { get { if (currentWypID >= 0 && currentWypID < myWaypoints.Count) return myWaypoints[currentWypID]; else return null; } }
        /// <summary>
        /// Gets or sets the index that identifies the currently selected waypoint in the collection.
        /// </summary>
        public static int CurrentWaypointID { get { return currentWypID; } set { if (value >= 0 && value < myWaypoints.Count) currentWypID = value; else currentWypID = -1; } }

        /// <summary>
        /// Exports all waypoints to a file in the specified format.
        /// </summary>
        /// <param name="filename">The name of the new file where the waypoints will be exported.</param>
        /// <param name="format">The format to use while exporting the waypoints.</param>
        /// <returns>True on success, false on any failure.</returns>
        public static bool ExportAllTo(string filename, Waypoint.Exporters format)
        {
            // A single handler covers both building the text and writing the file. Any failure
            // returns false.
            try
            {
                StringBuilder output = new StringBuilder();
                switch (format)
                {
                    case Waypoint.Exporters.KML:
                        output.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?><kml xmlns=""http://earth.google.com/kml/2.1""><Document>");
                        for (int i = 0; i < Count; i++)
                        {
                            output.Append(Get(i).ToKMLPlacemark());
                        }
                        output.Append(@"</Document></kml>");
                        break;
                    case Waypoint.Exporters.GPX:
                        // Unlike the single-waypoint GPX export, this header also declares the
                        // schema location.
                        output.Append(@"<?xml version=""1.0""?><gpx version=""1.0"" creator=""MASPware GPSmeterPE"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://www.topografix.com/GPX/1/0"" xsi:schemaLocation=""http://www.topografix.com/GPX/1/0 http://www.topografix.com/GPX/1/0/gpx.xsd"">");
                        for (int i = 0; i < Count; i++)
                        {
                            output.Append(Get(i).ToGPXWaypoint());
                        }
                        output.Append("</gpx>");
                        break;
                    case Waypoint.Exporters.CSV:
                        // No header row is written. Each record ends with CRLF.
                        for (int i = 0; i < Count; i++)
                        {
                            output.Append(Get(i).ToCSVRaw());
                            output.Append("\r\n");
                        }
                        break;
                }
                // The file is overwritten, and Encoding.UTF8 writes a byte-order mark. WriteLine
                // adds one more line terminator after the content. An empty collection still
                // produces a file: an empty document for KML or GPX, and just a line break for
                // CSV.
                StreamWriter io = new StreamWriter(filename, false, Encoding.UTF8);
                io.WriteLine(output.ToString());
                io.Flush();
                io.Close();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Determines if the waypoint given already exists in the collection.
        /// </summary>
        /// <param name="wpt">The waypoint to check for existence.</param>
        /// <returns>True if exists, false if not</returns>
        public static bool Exists(Waypoint wpt)
        {
            // Waypoint does not override Equals. Only the same instance matches, not a copy with
            // equal values.
            bool found = false;
            for (int i = 0; i < Count;i++ )
            {
                if (Get(i).Equals(wpt))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }
        /// <summary>
        /// Gets a value indicating that the waypoints loading is currently in progress.
        /// </summary>
        public static bool IsLoading
        {
            get
            {
                return isloading;
            }
        }
        /// <summary>
        /// Loads the waypoint from a specified XML file.
        /// </summary>
        /// <param name="filename">The name of the file to read waypoint data from.</param>
        /// <returns>True on success, false on any failure.</returns>
        public static bool File2Waypoint(string filename)
        {
            try
            {
                Waypoint wpt = new Waypoint();
                // The source path is set before parsing so a later save writes back to the same
                // file, not to a path derived from Created.
                wpt.Filename = filename;
                XmlTextReader reader = new XmlTextReader(filename);
                // With no resolver, external DTDs and entities are not fetched while reading.
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // Text is assigned to the most recently opened element. Unknown elements are
                // ignored. An empty element yields no text node, so the property keeps its
                // default.
                string elem = "";
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        elem = reader.Name;
                    if (reader.NodeType == XmlNodeType.Text)
                    {
                        switch (elem)
                        {
                            case "created":
                                wpt.Created = Core.PrepareDateTimeFromLoad(reader.Value.Trim());
                                break;
                            case "name":
                                wpt.Name = reader.Value.Trim();
                                break;
                            case "description":
                                wpt.Description = reader.Value.Trim();
                                break;
                            case "latitude":
                                wpt.Latitude = new Latitude(Core.PrepareDoubleFromLoad(reader.Value.Trim()));
                                break;
                            case "longitude":
                                wpt.Longitude = new Longitude(Core.PrepareDoubleFromLoad(reader.Value.Trim()));
                                break;
                            case "altitude":
                                wpt.Altitude = new Distance(Core.PrepareDoubleFromLoad(reader.Value.Trim()), DistanceUnit.Meters);
                                break;
                        }
                    }
                    // The image is read only from a CDATA section, which is how Waypoint2File
                    // writes it.
                    if (reader.NodeType == XmlNodeType.CDATA)
                    {
                        switch (elem)
                        {
                            case "image":
                                Base64Decoder image = new Base64Decoder(reader.Value.Trim().ToCharArray());
                                wpt.Image = new System.Drawing.Bitmap(new System.IO.MemoryStream(image.GetDecoded()));
                                break;
                        }
                    }
                }
                reader.Close();
                // The waypoint is added only after the whole file parses. Add inserts it at the
                // front and shifts the current selection.
                Add(wpt);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Starts the waypoints loading thread.
        /// </summary>
        public static void LoadWaypoints()
        {
            // Each call starts a new thread. As a background thread, it does not keep the process
            // alive.
            myLoadingThread = new Thread(new ThreadStart(LoadingThread));
            myLoadingThread.Priority = ThreadPriority.BelowNormal;
            myLoadingThread.IsBackground = true;
            myLoadingThread.Start();
        }
        /// <summary>
        /// This thread method loads the waypoints from hard disc to memory.
        /// </summary>
        private static void LoadingThread()
        {
            isloading = true;
            if (Directory.Exists(Core.WaypointsPath))
            {
                // The whole list is replaced, so waypoints added earlier are dropped. If the
                // directory is missing, the list is left untouched.
                myWaypoints = new List<Waypoint>();
                // Each file is inserted at the front, so the final order is the reverse of the
                // order GetFiles returns.
                string[] files = System.IO.Directory.GetFiles(Core.WaypointsPath, "*.wyp");
                for (int i = 0; i < files.Length; i++)
                    File2Waypoint(files[i]);
            }
            isloading = false;
        }
        /// <summary>
        /// Gets a value indicating that the waypoints saving is currently in progress.
        /// </summary>
        public static bool IsSaving
        {
            get
            {
                return issaving;
            }
        }
        /// <summary>
        /// Converts a waypoint to a XML file.
        /// </summary>
        /// <param name="waypoint">The waypoint to be saved.</param>
        /// <returns>True on success, false on any failure.</returns>
        public static bool Waypoint2File(Waypoint waypoint)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode root = doc.CreateElement("waypoint");
                doc.AppendChild(root);

                XmlNode created = doc.CreateElement("created");
                // Numbers and dates go through Core.PrepareForSave, and File2Waypoint reads them
                // back with the matching Core.PrepareXFromLoad helpers.
                created.InnerText = Core.PrepareForSave(waypoint.Created);
                root.AppendChild(created);

                XmlNode name = doc.CreateElement("name");
                name.InnerText = waypoint.Name;
                root.AppendChild(name);

                XmlNode desc = doc.CreateElement("description");
                desc.InnerText = waypoint.Description;
                root.AppendChild(desc);

                XmlNode lat = doc.CreateElement("latitude");
                lat.InnerText = Core.PrepareForSave(waypoint.Latitude.DecimalDegrees);
                root.AppendChild(lat);

                XmlNode lon = doc.CreateElement("longitude");
                lon.InnerText = Core.PrepareForSave(waypoint.Longitude.DecimalDegrees);
                root.AppendChild(lon);

                XmlNode alt = doc.CreateElement("altitude");
                alt.InnerText = Core.PrepareForSave(waypoint.Altitude.ToMeters().Value);
                root.AppendChild(alt);

                if (waypoint.Image != null)
                {
                    // A failed image encode is swallowed, so the waypoint is still saved without
                    // an image element.
                    try
                    {
                        XmlNode image = doc.CreateElement("image");
                        System.IO.MemoryStream data = new MemoryStream();
                        waypoint.Image.Save(data, ImageFormat.Jpeg);
                        Base64Encoder enc = new Base64Encoder(data.ToArray());
                        // The JPEG bytes are stored Base64-encoded in CDATA, the only node type
                        // File2Waypoint reads an image from.
                        XmlCDataSection cdata = doc.CreateCDataSection(new string(enc.GetEncoded()));
                        image.AppendChild(cdata);
                        root.AppendChild(image);
                    }
                    catch (Exception)
                    {
                    }
                }
                // The file goes to Filename, which defaults to a path under Core.WaypointsPath
                // named after Created.
                doc.Save(waypoint.Filename);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Starts the waypoints saving thread.
        /// </summary>
        public static void SaveWaypoints()
        {
            mySavingThread = new Thread(new ThreadStart(SavingThread));
            mySavingThread.Priority = ThreadPriority.BelowNormal;
            // This is a foreground thread, so the process does not exit until the save loop
            // finishes.
            mySavingThread.IsBackground = false;
            mySavingThread.Start();
        }
        /// <summary>
        /// This thread method saves the waypoints from memory to hard disc.
        /// </summary>
        private static void SavingThread()
        {
            issaving = true;
            if (!System.IO.Directory.Exists(Core.WaypointsPath))
                System.IO.Directory.CreateDirectory(Core.WaypointsPath);
            if (System.IO.Directory.Exists(Core.WaypointsPath) && Count > 0)
            {
                // Per-file failures are ignored. Each Waypoint2File result is discarded and the
                // loop continues.
                for (int i = 0; i < Count; i++)
                    Waypoint2File(Get(i));
            }
            issaving = false;
        }
    }
}
