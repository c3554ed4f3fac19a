/*
 * Tests waypoint storage, coordinate formatting and entry, GPX and KML export, and the compass
 * page. All of these run against the static WaypointsManager, ConfigManager and GPSinterface that
 * the program also uses. The constructor first waits for the manager's loading thread so the list
 * is stable. Tests that add waypoints or change settings save the old values and remove their
 * waypoints from index 0. They restore the selection and settings before asserting, so a failure
 * leaves the shared state as it was found. Several private members are reached through reflection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GeoFramework;
using GPSmeter_core;
using GPSmeterPE_WM.Controls;
using GPSmeterPE_WM.Tabs;
using Xunit;

namespace GPSmeter.Tests
{
    public class WaypointTests
    {
        public WaypointTests()
        {
            TestSupport.Start();
            // The waypoints load on a thread of their own at start: wait for it before touching the list.
            Thread loading = (Thread)typeof(WaypointsManager).GetField("myLoadingThread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Null means there is no loading thread to wait for.
            if (loading != null)
                loading.Join();
        }

        private static Waypoint NewWaypoint(string name, double lat, double lon)
        {
            Waypoint wpt = new Waypoint();
            wpt.Name = name;
            wpt.Description = name + " description";
            wpt.Latitude = new Latitude(lat);
            wpt.Longitude = new Longitude(lon);
            // Fixed altitude and a description built from the name, so round-trip tests can check
            // both.
            wpt.Altitude = new Distance(408, DistanceUnit.Meters);
            return wpt;
        }

        private static Control Find(Control parent, string name)
        {
            // Searches nested controls by Name; a missing name throws IndexOutOfRangeException.
            return parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void WaypointSavedToWypFileLoadsBack()
        {
            Waypoint wpt = NewWaypoint("Lake", 47.366667, 8.55);
            wpt.Image = new Bitmap(64, 48);
            wpt.Filename = Path.Combine(Path.GetTempPath(), "WaypointTests.wyp");

            // Writes the waypoint and its image to the .wyp path. File2Waypoint then reads it into
            // the manager's list, where the test expects it at index 0.
            Assert.True(WaypointsManager.Waypoint2File(wpt));
            Assert.True(WaypointsManager.File2Waypoint(wpt.Filename));
            Waypoint loaded = WaypointsManager.Get(0);
            WaypointsManager.RemoveAt(0);

            // A distinct object shows the values came from the file and not from the original.
            Assert.NotSame(wpt, loaded);
            Assert.Equal("Lake", loaded.Name);
            Assert.Equal("Lake description", loaded.Description);
            Assert.Equal(wpt.Created, loaded.Created);
            Assert.Equal(47.366667, loaded.Latitude.DecimalDegrees);
            Assert.Equal(8.55, loaded.Longitude.DecimalDegrees);
            Assert.Equal(408, loaded.Altitude.ToMeters().Value);
            Assert.Equal(new Size(64, 48), loaded.Image.Size);
            // The test expects the .wyp file to be gone after File2Waypoint and RemoveAt.
            Assert.False(File.Exists(wpt.Filename));
        }

        // The text each coordinate system shows is typed into CoordsEnterControl's fields and gives the position back.
        [Theory]
        [InlineData(ConfigManager.CoordinateSystems.DecimalDegree, 47.376887, 8.541694, 1e-6)]
        [InlineData(ConfigManager.CoordinateSystems.DegreeMinute, -33.856784, -70.651376, 1e-7)]
        [InlineData(ConfigManager.CoordinateSystems.DegreeMinuteSecond, 47.376887, 8.541694, 3e-6)]
        [InlineData(ConfigManager.CoordinateSystems.UTM, 47.376887, 8.541694, 1e-5)]
        [InlineData(ConfigManager.CoordinateSystems.UTM, -33.856784, 151.215297, 1e-5)]
        [InlineData(ConfigManager.CoordinateSystems.SwissGrid, 47.376887, 8.541694, 1e-5)]
        public void TypedCoordinateTextGivesPositionBack(ConfigManager.CoordinateSystems system, double lat, double lon, double precision)
        {
            ConfigManager.CoordinateSystems before = ConfigManager.CoordinateSystem;
            ConfigManager.CoordinateSystem = system;
            // Splitting on '|', ' ' and '/' puts each system's parts at fixed indexes. "17 T
            // 630084 4833439" gives zone, letter, easting and northing at 0 to 3, and "y/x
            // 600000/200000" gives y at 2 and x at 3.
            string[] text = MeasurementsManager.FormatPosition(new Position(new Latitude(lat), new Longitude(lon)), "|").Split('|', ' ', '/');
            ConfigManager.CoordinateSystem = before;

            CoordsEnterControl input = new CoordsEnterControl();
            switch (system)
            {
                // Tab index 1 takes UTM and index 2 takes Swiss grid; the default tab takes
                // latitude and longitude text.
                case ConfigManager.CoordinateSystems.UTM:
                    ((TabControl)Find(input, "tabControl1")).SelectedIndex = 1;
                    ((ComboBox)Find(input, "COB_utm_zone")).SelectedItem = text[0];
                    ((ComboBox)Find(input, "COB_utm_zoneletter")).SelectedItem = text[1];
                    Find(input, "TB_easting").Text = text[2];
                    Find(input, "TB_northing").Text = text[3];
                    break;
                case ConfigManager.CoordinateSystems.SwissGrid:
                    ((TabControl)Find(input, "tabControl1")).SelectedIndex = 2;
                    Find(input, "TB_y").Text = text[2];
                    Find(input, "TB_x").Text = text[3];
                    break;
                default:
                    Find(input, "TB_lat").Text = text[0];
                    Find(input, "TB_lon").Text = text[1];
                    break;
            }

            // The grid systems show whole metres, and one metre is about 9e-6 degrees of latitude,
            // hence their 1e-5 tolerance.
            Assert.Equal(lat, input.Position.Latitude.DecimalDegrees, precision);
            Assert.Equal(lon, input.Position.Longitude.DecimalDegrees, precision);
        }

        [Fact]
        public void CoordsEnterControlKeepsAPositionSetAndRefusesWrongText()
        {
            CoordsEnterControl input = new CoordsEnterControl();
            input.Position = new Position(new Latitude(47.5), new Longitude(8.6));
            Assert.Equal(47.5, input.Position.Latitude.DecimalDegrees);
            // An unreadable altitude makes Position3D null while latitude and longitude still hold
            // valid text.
            Find(input, "TB_alt").Text = "4x0";
            Assert.Null(input.Position3D);

            Find(input, "TB_lat").Text = "47x3";
            // Once the latitude text is unreadable, Position is null as well.
            Assert.Null(input.Position);
        }

        [Fact]
        public void KnownPointsInUTMSwissGridAndMaidenhead()
        {
            ConfigManager.CoordinateSystems before = ConfigManager.CoordinateSystem;
            ConfigManager.CoordinateSystem = ConfigManager.CoordinateSystems.UTM;
            // CN Tower, Toronto, and the Sydney Opera House
            string toronto = MeasurementsManager.FormatPosition(new Position(new Latitude(43 + 38 / 60.0 + 33.24 / 3600), new Longitude(-(79 + 23 / 60.0 + 13.7 / 3600))));
            string sydney = MeasurementsManager.FormatPosition(new Position(new Latitude(-33.856784), new Longitude(151.215297)));
            // The old observatory of Bern (origin of the grid) and Rigi (swisstopo's worked example), on the Bessel ellipsoid of CH1903
            ConfigManager.CoordinateSystem = ConfigManager.CoordinateSystems.SwissGrid;
            string bern = MeasurementsManager.FormatPosition(new Position(new Latitude(46 + 57 / 60.0 + 8.66 / 3600), new Longitude(7 + 26 / 60.0 + 22.5 / 3600)));
            double x = 0, y = 0;
            // LL2SwissGrid takes latitude then longitude and returns x (north) and y (east)
            // through its ref parameters.
            UTMSwiss.LL2SwissGrid(47 + 3 / 60.0 + 28.95659233 / 3600, 8 + 29 / 60.0 + 11.11127154 / 3600, ref x, ref y);
            ConfigManager.CoordinateSystem = before;

            Assert.Equal("17 T 630084 4833439", toronto);
            Assert.Equal("56 H 334900 6252291", sydney);
            // The grid origin formats as y 600000 and x 200000.
            Assert.Equal("y/x 600000/200000", bern);
            Assert.Equal(679520.05, y, 0.1);
            Assert.Equal(212273.44, x, 0.1);
            // Munich
            Assert.Equal("JN58TD", MeasurementsManager.LL2MH(11.60833, 48.14666));
        }

        [Fact]
        public void ExportedGPXOfAllWaypointsImportsBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "WaypointTests.gpx");
            int count = WaypointsManager.Count, current = WaypointsManager.CurrentWaypointID;
            // The ampersand and angle brackets test escaping in the exported XML.
            WaypointsManager.Add(NewWaypoint("First & <one>", 47.5, 8.6));
            WaypointsManager.Add(NewWaypoint("Second", -33.856784, 151.215297));
            WaypointsManager.ExportAllTo(file, Waypoint.Exporters.GPX);
            // The two waypoints are removed before the import, so only the import can bring them
            // back.
            WaypointsManager.RemoveAt(0);
            WaypointsManager.RemoveAt(0);

            ManualResetEvent done = new ManualResetEvent(false);
            // The handler sets the event so the test can wait up to 5 seconds for parseGPX to
            // signal completion. It is unsubscribed afterwards so later imports do not fire it.
            ImportManager.d_importDoneGPX handler = delegate { done.Set(); };
            ImportManager.ImportDoneGPX += handler;
            ImportManager.parseGPX(file);
            Assert.True(done.WaitOne(5000));
            ImportManager.ImportDoneGPX -= handler;

            Assert.Equal(count + 2, WaypointsManager.Count);
            // The imported pair is expected at the front of the list, first before second.
            Waypoint second = WaypointsManager.Get(1);
            Waypoint first = WaypointsManager.Get(0);
            // Cleanup comes before the assertions so a failure does not leave these waypoints in
            // the list.
            WaypointsManager.RemoveAt(0);
            WaypointsManager.RemoveAt(0);
            WaypointsManager.CurrentWaypointID = current;
            File.Delete(file);

            Assert.Equal("First & <one>", first.Name);
            Assert.Equal("First & <one> description", first.Description);
            Assert.Equal(47.5, first.Latitude.DecimalDegrees);
            Assert.Equal(8.6, first.Longitude.DecimalDegrees);
            Assert.Equal("Second", second.Name);
            Assert.Equal(-33.856784, second.Latitude.DecimalDegrees);
            Assert.Equal(151.215297, second.Longitude.DecimalDegrees);
        }

        [Fact]
        public void AddedWaypointLeavesTheSelectionOnTheSelectedOne()
        {
            int current = WaypointsManager.CurrentWaypointID;
            WaypointsManager.Add(NewWaypoint("Selected", 47.5, 8.6));
            // Index 0 is the waypoint just added, "Selected".
            WaypointsManager.CurrentWaypointID = 0;
            WaypointsManager.Add(NewWaypoint("Added", 47.6, 8.7));
            // After the second Add, the selection must still point at the same waypoint, whatever
            // now sits at index 0.
            Waypoint selected = WaypointsManager.CurrentWaypoint;
            WaypointsManager.RemoveAt(0);
            WaypointsManager.RemoveAt(0);
            WaypointsManager.CurrentWaypointID = current;

            Assert.Equal("Selected", selected.Name);
        }

        [Fact]
        public void ExportOfAllWaypointsTellsWhetherItWroteTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "WaypointTests-all.kml");
            FieldInfo list = typeof(WaypointsManager).GetField("myWaypoints", BindingFlags.NonPublic | BindingFlags.Static);
            object loaded = list.GetValue(null);
            // A null list stands for waypoints not yet loaded; ExportAllTo must still succeed and
            // write the file.
            list.SetValue(null, null);
            try
            {
                // before the waypoints are loaded
                Assert.True(WaypointsManager.ExportAllTo(file, Waypoint.Exporters.KML));
                Assert.True(File.Exists(file));
                // Cleared again so Exists also meets the unloaded state, whatever ExportAllTo left
                // in the field.
                list.SetValue(null, null);
                Assert.False(WaypointsManager.Exists(NewWaypoint("None", 0, 0)));
            }
            finally
            {
                // The saved list is put back even if an assertion failed.
                list.SetValue(null, loaded);
                File.Delete(file);
            }
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // A folder that does not exist makes both the list export and the single export return
            // false.
            Assert.False(WaypointsManager.ExportAllTo(Path.Combine(missing, "all.kml"), Waypoint.Exporters.KML));
            Assert.False(NewWaypoint("One", 0, 0).ExportTo(Path.Combine(missing, "one.kml"), Waypoint.Exporters.KML));
        }

        // On the equator one degree of longitude is 6378137 m * pi / 180 = 111319.49 m, due east.
        [Fact]
        public void CompassShowsBearingDistanceAndETAToSelectedWaypoint()
        {
            // Length unit and selection are saved so they can be restored before the asserts.
            ConfigManager.LenghtUnits unit = ConfigManager.LenghtUnit;
            int current = WaypointsManager.CurrentWaypointID;
            ConfigManager.LenghtUnit = ConfigManager.LenghtUnits.metric;
            GPSinterface.Init();
            // three seconds fill the speed average of GPSinterface
            for (int second = 0; second < 3; second++)
                TestSupport.Feed(TestSupport.Fix(DateTime.UtcNow, 0, 0, 100, 20, 90, 1.0));
            WaypointsManager.Add(NewWaypoint("East", 0, 1));
            // The target is the waypoint at 0° N 1° E, due east of the fix.
            WaypointsManager.CurrentWaypointID = 0;

            using (Waypoints_TAB tab = new Waypoints_TAB())
            {
                // the switch button shows the compass page
                typeof(Waypoints_TAB).GetMethod("BTN_switch_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, new object[] { null, EventArgs.Empty });
                // Paused is switched off and on again, and the labels read afterwards must show
                // the values for the fed fix and the selected waypoint.
                tab.Paused = false;
                tab.Paused = true;
                WaypointsManager.RemoveAt(0);
                WaypointsManager.CurrentWaypointID = current;
                ConfigManager.LenghtUnit = unit;

                // One degree on the equator is 111.31949 km, which rounds to 111.3 km.
                Assert.Equal(Math.Round(111.31949, 1) + " km", Find(tab, "LBL_distance").Text);
                Assert.Equal("90°", Find(tab, "LBL_bearing").Text);
                // 20 knots are 10.2889 m/s: 10819 s
                Assert.Equal("03:00:19s", Find(tab, "LBL_eta").Text);
                Assert.Equal("Waypoint East", Find(tab, "LBL_status").Text);
            }
        }
    }
}
