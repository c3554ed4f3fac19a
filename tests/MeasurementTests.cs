/*
 * Covers the life of a Measurement: recording from fed fixes, including the one-time measurement
 * and pausing; saving to and loading from .msr files; recalculating; the MeasurementsManager list;
 * the points tab MEdit_TAB; export to KML, GPX and CSV; and import through ImportManager. Loading,
 * saving, exporting and importing finish on other threads. Before asserting, the tests poll with
 * WaitFor, wait on the import-done events or join the import threads. Each test instance writes to
 * its own temporary folder. Measurements and waypoints added to the static managers are removed
 * again, and the current IDs are set back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GeoFramework;
using GPSmeter_core;
using GPSmeterPE_WM.Tabs;
using Xunit;

namespace GPSmeter.Tests
{
    public class MeasurementTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps the folders of different test instances apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "gpsmeter-measurements-" + Guid.NewGuid().ToString("N"));

        public MeasurementTests()
        {
            TestSupport.Start();
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // the receiver at rest again for the tests that follow
            TestSupport.Feed(TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 0, 0, 1.0));
            // Deletes the folder with every file the test wrote, including the .INVALID ones.
            Directory.Delete(folder, true);
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls up to 200 × 50 ms = 10 s and returns without failing; the test's own assert
            // afterwards decides.
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
        }

        private static string Written(string file)
        {
            try
            {
                // While an export is still writing, the file may be missing or locked. The
                // IOException then counts as "not written yet", and the poll goes on.
                return File.ReadAllText(file);
            }
            catch (IOException)
            {
                return "";
            }
        }

        /// <summary>
        /// Imports a file and waits until it is done.
        /// </summary>
        private static void Import(string file, bool gpx)
        {
            // Both done events are hooked so that one helper serves GPX and KML; both are unhooked
            // after the wait.
            ManualResetEvent done = new ManualResetEvent(false);
            ImportManager.d_importDoneGPX doneGPX = delegate { done.Set(); };
            ImportManager.d_importDoneKML doneKML = delegate { done.Set(); };
            ImportManager.ImportDoneGPX += doneGPX;
            ImportManager.ImportDoneKML += doneKML;
            if (gpx)
                ImportManager.parseGPX(file);
            else
                ImportManager.parseKML(file);
            // Allows up to 10 s for the import to report done.
            Assert.True(done.WaitOne(10000));
            ImportManager.ImportDoneGPX -= doneGPX;
            ImportManager.ImportDoneKML -= doneKML;
        }

        private static Measurement Walk()
        {
            // The name holds a ';' and quotes, and the description holds a line break and a ';'.
            // Saving, loading, export and import must carry these characters through.
            Measurement measurement = new Measurement("Walk; 'the river'", "first line\r\nsecond; line");
            DateTime utc = new DateTime(2026, 6, 1, 10, 0, 0, DateTimeKind.Utc);
            // Four points 30 s apart; the lowest altitude is 430 m and the highest 436 m.
            double[,] track = { { 47.5, 8.25, 430 }, { 47.5003, 8.2504, 432.5 }, { 47.5007, 8.2506, 431 }, { 47.5012, 8.2511, 436 } };
            for (int i = 0; i < track.GetLength(0); i++)
                measurement.Add(new MeasurementPoint(new Position3D(new Latitude(track[i, 0]), new Longitude(track[i, 1]), new Distance(track[i, 2], DistanceUnit.Meters)), utc.AddSeconds(30 * i)));
            // Set apart from the 90 s the timestamps span, so a test can tell a stored metering
            // time from one taken from the points.
            measurement.MeteringTime = TimeSpan.FromSeconds(95.5);
            measurement.NoMoveTime = TimeSpan.FromSeconds(5);
            measurement.Status = Measurement.MeasurementStatus.Stopped;
            return measurement;
        }

        /// <summary>
        /// Latitude and longitude must match to 9 decimals and altitude to 6; timestamps are
        /// compared only for formats that carry them.
        /// </summary>
        private static void AssertSamePoints(Measurement expected, Measurement actual, bool withTime)
        {
            Assert.Equal(expected.Count, actual.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.Equal(expected.Get(i).Latitude.DecimalDegrees, actual.Get(i).Latitude.DecimalDegrees, 9);
                Assert.Equal(expected.Get(i).Longitude.DecimalDegrees, actual.Get(i).Longitude.DecimalDegrees, 9);
                Assert.Equal(expected.Get(i).Altitude.ToMeters().Value, actual.Get(i).Altitude.ToMeters().Value, 6);
                if (withTime)
                    Assert.Equal(expected.Get(i).Timestamp, actual.Get(i).Timestamp);
            }
        }

        [Fact]
        public void PausedOneTimeMeasurementRecordsNoPoints()
        {
            DateTime utc = new DateTime(2026, 6, 1, 12, 0, 0, DateTimeKind.Utc);
            // The one-time measurement is a shared object of MeasurementsManager, so it is reset
            // before and after the test.
            MeasurementsManager.ResetOTM();
            Measurement otm = MeasurementsManager.OneTimeMeasurement;
            TestSupport.Feed(TestSupport.Fix(utc, 47.5, 8.25, 430, 10, 90, 1.0));
            Stopwatch watch = Stopwatch.StartNew();
            MeasurementsManager.StartOTM();
            // The first point comes from the fix at utc.
            WaitFor(() => otm.Count > 0);

            MeasurementsManager.PauseOTM();
            Assert.Equal(Measurement.MeasurementStatus.Paused, otm.Status);
            // While paused, the fixes of seconds 1 and 2 arrive about a second apart; neither may
            // become a point.
            for (int second = 1; second <= 2; second++)
            {
                TestSupport.Feed(TestSupport.Fix(utc.AddSeconds(second), 47.5, 8.25 + second * 0.0000686, 430, 10, 90, 1.0));
                Thread.Sleep(1000);
            }
            // The fix of second 3 is fed before resuming, so it is the only new fix to record
            // after the pause.
            TestSupport.Feed(TestSupport.Fix(utc.AddSeconds(3), 47.5, 8.25 + 3 * 0.0000686, 430, 10, 90, 1.0));
            int paused = otm.Count;
            MeasurementsManager.ResumeOTM();
            WaitFor(() => otm.Count > paused);
            MeasurementsManager.StopOTM();
            WaitFor(() => otm.Status == Measurement.MeasurementStatus.Stopped);

            Assert.Equal(Measurement.MeasurementStatus.Stopped, otm.Status);
            Assert.True(otm.Count > paused);
            for (int i = 0; i < otm.Count; i++)
                Assert.True(otm.Get(i).Timestamp == utc || otm.Get(i).Timestamp == utc.AddSeconds(3), otm.Get(i).Timestamp.ToString("o"));
            // About 2 s were spent paused, so the metering time must fall at least 1.5 s short of
            // the wall-clock time.
            Assert.True(otm.MeteringTime < watch.Elapsed - TimeSpan.FromSeconds(1.5), otm.MeteringTime + " of " + watch.Elapsed);
            MeasurementsManager.ResetOTM();
        }

        [Fact]
        public void MeasurementSavedAndLoadedBack()
        {
            Measurement walk = Walk();
            string file = Path.Combine(folder, "walk.msr");
            walk.Save(file, true, false, false);

            Measurement loaded = new Measurement();
            // After Load, the measurement is expected Unloaded with no points. Its name,
            // description, creation time, times, distances and MPStatusCounter of 4 already match
            // the saved walk.
            loaded.Load(file);
            WaitFor(() => loaded.Status == Measurement.MeasurementStatus.Unloaded);
            Assert.Equal(Measurement.MeasurementStatus.Unloaded, loaded.Status);
            Assert.Equal(0, loaded.Count);
            Assert.Equal(walk.Name, loaded.Name);
            Assert.Equal(walk.Description, loaded.Description);
            Assert.Equal(walk.Created, loaded.Created);
            Assert.Equal(walk.MeteringTime, loaded.MeteringTime);
            Assert.Equal(walk.NoMoveTime, loaded.NoMoveTime);
            Assert.Equal(walk.Distance3D.ToMeters().Value, loaded.Distance3D.ToMeters().Value, 9);
            Assert.Equal(walk.Distance2D.ToMeters().Value, loaded.Distance2D.ToMeters().Value, 9);
            Assert.Equal(4, loaded.MPStatusCounter);

            // LoadFull brings the points back and the status to Stopped; the maximum and minimum
            // altitude of 436 and 430 m are then asserted from them.
            loaded.LoadFull();
            WaitFor(() => loaded.Status == Measurement.MeasurementStatus.Stopped);
            Assert.Equal(Measurement.MeasurementStatus.Stopped, loaded.Status);
            AssertSamePoints(walk, loaded, true);
            Assert.Equal(walk.Distance3D.ToMeters().Value, loaded.Distance3D.ToMeters().Value, 9);
            Assert.Equal(walk.MaximumSpeed.ToMetersPerSecond().Value, loaded.MaximumSpeed.ToMetersPerSecond().Value, 9);
            Assert.Equal(436, loaded.MaximumAltitude.ToMeters().Value, 9);
            Assert.Equal(430, loaded.MinimumAltitude.ToMeters().Value, 9);
            Assert.Equal(walk.MeteringTime, loaded.MeteringTime);
        }

        [Fact]
        public void UnloadedMeasurementLoadsItsStatisticsAgain()
        {
            Measurement walk = Walk();
            string file = Path.Combine(folder, "walk.msr");
            walk.Save(file, true, true, false);
            // The name is emptied so that the poll below can see when Load has filled it again.
            walk.Name = "";
            walk.Load(file);
            WaitFor(() => walk.Name.Length > 0 && walk.Status == Measurement.MeasurementStatus.Unloaded);

            Assert.Equal(Measurement.MeasurementStatus.Unloaded, walk.Status);
            Assert.Equal(4, walk.MPStatusCounter);
            // Both beeline distances are expected to be zero after this load.
            Assert.Equal(0, walk.BeelineDistance2D.ToMeters().Value);
            Assert.Equal(0, walk.BeelineDistance3D.ToMeters().Value);
        }

        [Fact]
        public void FailedSaveKeepsThePointsForTheNextSave()
        {
            Measurement walk = Walk();
            // The folder "later" does not exist yet, so this first save cannot write the file.
            string file = Path.Combine(folder, "later", "walk.msr");
            walk.Save(file, true, true, false);
            // After the failed save, the measurement keeps its status and all four points.
            Assert.Equal(Measurement.MeasurementStatus.Stopped, walk.Status);
            Assert.Equal(4, walk.Count);

            // Once the folder exists, a second save of the same object writes the file.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            walk.Save(file, true, false, false);
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void RecalculationKeepsClimbAndDescent()
        {
            Measurement walk = Walk();
            walk.RecalculateValues(false, false);
            // From altitudes 430, 432.5, 431 and 436, the upward steps 2.5 and 5 sum to 7.5 m, and
            // the one downward step gives −1.5 m.
            Assert.Equal(7.5, walk.DistanceAltitudePOS.ToMeters().Value, 6);
            Assert.Equal(-1.5, walk.DistanceAltitudeNEG.ToMeters().Value, 6);
        }

        [Fact]
        public void VeryCloseFixesAddAFiniteLength()
        {
            Measurement close = new Measurement("Close", "");
            DateTime utc = new DateTime(2026, 6, 1, 18, 0, 0, DateTimeKind.Utc);
            close.Add(new MeasurementPoint(new Position3D(new Latitude(47.5007), new Longitude(8.25), new Distance(430, DistanceUnit.Meters)), utc));
            // 0.0000002° of latitude is about 0.022 m. The distance must be a finite number from 0
            // to 0.1 m; a NaN would fail the range check.
            close.Add(new MeasurementPoint(new Position3D(new Latitude(47.5007 + 0.0000002), new Longitude(8.25), new Distance(430, DistanceUnit.Meters)), utc.AddSeconds(1)));
            Assert.InRange(close.Distance2D.ToMeters().Value, 0, 0.1);
        }

        [Fact]
        public void StoppingUnloadedCurrentMeasurementKeepsItsPoints()
        {
            string file = Path.Combine(folder, "walk.msr");
            Walk().Save(file, true, false, false);
            Measurement unloaded = new Measurement();
            unloaded.Load(file);
            WaitFor(() => unloaded.Status == Measurement.MeasurementStatus.Unloaded);
            int current = MeasurementsManager.CurrentMeasurementID;
            // StopCurrent below is expected to act on this still unloaded measurement.
            MeasurementsManager.Add(unloaded);

            // as on closing the program
            MeasurementsManager.StopCurrent();
            // Stopping must neither load nor empty it: the status stays Unloaded, and the file
            // read back still holds 4 points.
            Assert.Equal(Measurement.MeasurementStatus.Unloaded, unloaded.Status);
            Measurement loaded = new Measurement();
            loaded.Load(file);
            WaitFor(() => loaded.Status == Measurement.MeasurementStatus.Unloaded);
            Assert.Equal(4, loaded.MPStatusCounter);

            MeasurementsManager.RemoveAt(0);
            MeasurementsManager.CurrentMeasurementID = current;
        }

        [Fact]
        public void ClosingKeepsTheFileOfAStoppedCurrentMeasurement()
        {
            Measurement track = new Measurement("Track", "");
            DateTime utc = new DateTime(2026, 6, 1, 16, 0, 0, DateTimeKind.Utc);
            // 3000 points are added without a recalculation each time, 0.0001° of latitude (about
            // 11 m) apart.
            for (int i = 0; i < 3000; i++)
                track.AddNoRecalculate(new MeasurementPoint(new Position3D(new Latitude(47.5 + i * 0.0001), new Longitude(8.25), new Distance(430, DistanceUnit.Meters)), utc.AddSeconds(i)));
            track.Status = Measurement.MeasurementStatus.Stopped;
            int current = MeasurementsManager.CurrentMeasurementID;
            MeasurementsManager.Add(track);
            try
            {
                // as on closing the program
                MeasurementsManager.StopCurrent();
                MeasurementsManager.SaveMeasurements();
                // Saving is expected to end with the track Unloaded; the poll waits for that
                // before its file is read back.
                WaitFor(() => track.Status == Measurement.MeasurementStatus.Unloaded);

                Measurement loaded = new Measurement();
                loaded.Load(track.DBFilename);
                WaitFor(() => loaded.Status == Measurement.MeasurementStatus.Unloaded);
                // All 3000 points must be in the saved file.
                Assert.Equal(3000, loaded.MPStatusCounter);
            }
            finally
            {
                MeasurementsManager.RemoveAt(0);
                MeasurementsManager.CurrentMeasurementID = current;
            }
        }

        [Fact]
        public void PointsTabShowsAShortMeasurementOnOnePage()
        {
            int current = MeasurementsManager.CurrentMeasurementID;
            Measurement longer = Walk();
            // Copies the first 36 points onto the end, giving 40. Each Get(i) already exists,
            // because the count grows as i does.
            for (int i = 0; i < 36; i++)
                longer.Add(longer.Get(i));
            MeasurementsManager.Add(longer);
            using (MEdit_TAB tab = new MEdit_TAB())
            {
                // a page further on in a longer measurement is not carried over to the short one
                typeof(MEdit_TAB).GetMethod("BTN_right_fast_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, new object[] { null, EventArgs.Empty });
                ((System.Threading.Thread)typeof(MEdit_TAB).GetField("refillerThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab)).Join();
                // This four-point walk is what UpdateGrid then shows: one page with points 1 to 4
                // of 4, with no page number carried over from the longer one.
                MeasurementsManager.Add(Walk());
                typeof(MEdit_TAB).GetMethod("UpdateGrid", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, null);
                Assert.Equal("1 - 4 [4]", ((Label)typeof(MEdit_TAB).GetField("LBL_info", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab)).Text);

                // no measurement selected: the paging buttons do nothing
                MeasurementsManager.RemoveAt(0);
                MeasurementsManager.RemoveAt(0);
                // With both measurements removed, the paging button must not throw; otherwise
                // Invoke throws here.
                typeof(MEdit_TAB).GetMethod("BTN_right_slow_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, new object[] { null, EventArgs.Empty });
            }
            MeasurementsManager.CurrentMeasurementID = current;
        }

        [Fact]
        public void PointsTabShowsTheLaterPointsOfALongMeasurementInAnyLanguage()
        {
            int current = MeasurementsManager.CurrentMeasurementID;
            LanguageManager language = ConfigManager.myLanguageManager;
            Measurement longer = Walk();
            // Fills to 32770 points. The start index 32768 set below lies beyond the Int16 range
            // of −32768 to 32767.
            while (longer.Count < 32770)
                longer.AddNoRecalculate(longer.Get(0));
            MeasurementsManager.Add(longer);
            ConfigManager.myLanguageManager = new LanguageManager("EN", "XX");
            // One tab-separated line maps the text "ID" to "Nr" for the XX language, so the tab
            // runs with a translated column heading.
            ConfigManager.myLanguageManager.AddTranslation("XX", new MemoryStream(System.Text.Encoding.UTF8.GetBytes("ID\tNr")));
            try
            {
                using (MEdit_TAB tab = new MEdit_TAB())
                {
                    typeof(MEdit_TAB).GetField("startIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tab, 32768);
                    typeof(MEdit_TAB).GetMethod("UpdateGrid", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, null);
                    // The info label counts from 1: start index 32768 shows as 32769, and the page
                    // holds the last two points.
                    Assert.Equal("32769 - 32770 [32770]", ((Label)typeof(MEdit_TAB).GetField("LBL_info", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab)).Text);
                }
            }
            finally
            {
                ConfigManager.myLanguageManager = language;
                MeasurementsManager.RemoveAt(0);
                MeasurementsManager.CurrentMeasurementID = current;
            }
        }

        [Fact]
        public void PointsTabShowsOnlyThePagePressedWhileFilling()
        {
            int current = MeasurementsManager.CurrentMeasurementID;
            Measurement longer = Walk();
            while (longer.Count < 40)
                longer.AddNoRecalculate(longer.Get(0));
            MeasurementsManager.Add(longer);
            try
            {
                using (MEdit_TAB tab = new MEdit_TAB())
                {
                    // Reading Handle creates the window handle, which BeginInvoke needs.
                    IntPtr handle = tab.Handle; // the refill reaches the grid through Invoke, as in the program
                    // The fast-right click runs as a queued message. The delegate pumps messages
                    // until the refiller thread ends, so the refiller's Invoke calls can reach the
                    // grid.
                    tab.BeginInvoke(new MethodInvoker(delegate
                    {
                        typeof(MEdit_TAB).GetMethod("BTN_right_fast_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, new object[] { null, EventArgs.Empty });
                        Thread refiller = (Thread)typeof(MEdit_TAB).GetField("refillerThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab);
                        while (refiller.IsAlive)
                            Application.DoEvents();
                    }));
                    typeof(MEdit_TAB).GetMethod("UpdateGrid", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, null);
                    System.Data.DataTable rows = (System.Data.DataTable)typeof(MEdit_TAB).GetField("dt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab);
                    // The grid must hold only the page pressed: 10 rows starting at point 11.
                    Assert.Equal(10, rows.Rows.Count);
                    Assert.Equal(11, Convert.ToInt32(rows.Rows[0][0]));
                }
            }
            finally
            {
                MeasurementsManager.RemoveAt(0);
                MeasurementsManager.CurrentMeasurementID = current;
            }
        }

        [Fact]
        public void SavingAllDuringRecordingKeepsTheRecording()
        {
            DateTime utc = new DateTime(2026, 6, 1, 14, 0, 0, DateTimeKind.Utc);
            Measurement measurement = new Measurement(false);
            TestSupport.Feed(TestSupport.Fix(utc, 47.5, 8.25, 430, 10, 90, 1.0));
            measurement.Start();
            WaitFor(() => measurement.Count > 0);

            // as MeasurementsManager.SaveMeasurements does after an import
            measurement.Save(Path.Combine(folder, "running.msr"), true, true, false);
            // Saving must not stop the recording: the status stays Running, and a later fix still
            // adds a point.
            Assert.Equal(Measurement.MeasurementStatus.Running, measurement.Status);
            int saved = measurement.Count;
            Assert.True(saved > 0);
            TestSupport.Feed(TestSupport.Fix(utc.AddSeconds(1), 47.5, 8.25 + 0.0000686, 430, 10, 90, 1.0));
            WaitFor(() => measurement.Count > saved);
            measurement.Stop(false);

            Assert.True(measurement.Count > saved);
        }

        [Fact]
        public void ExportedMeasurementIsReadBackByImport()
        {
            Measurement walk = Walk();
            string kml = Path.Combine(folder, "walk.kml"), gpx = Path.Combine(folder, "walk.gpx"), csv = Path.Combine(folder, "walk.csv");
            walk.ExportTo(kml, Measurement.Exporters.KML);
            // Each export is polled until its closing tag, or for CSV its last point line, is in
            // the file.
            WaitFor(() => Written(kml).Contains("</kml>"));
            walk.ExportTo(gpx, Measurement.Exporters.GPX);
            WaitFor(() => Written(gpx).Contains("</gpx>"));
            walk.ExportTo(csv, Measurement.Exporters.CSV);
            WaitFor(() => Written(csv).Contains(walk.Last.ToStringCSV()));
            // Waits for the walk to be back at Stopped before the files are read.
            WaitFor(() => walk.Status == Measurement.MeasurementStatus.Stopped);

            string[] lines = File.ReadAllLines(csv);
            // The CSV begins with the name in double quotes, with any double quote in it turned
            // into a single one.
            Assert.Equal("\"" + walk.Name.Replace("\"", "'") + "\"", lines[0]);
            Assert.Equal(walk.Last.ToStringCSV(), lines[lines.Length - 1]);
            // The text of the first coordinates element, split on spaces, must hold exactly the
            // four points.
            Assert.Equal(4, File.ReadAllText(kml).Split(new string[] { "<coordinates>" }, StringSplitOptions.None)[1].Split('<')[0].Trim().Split(' ').Length);

            int count = MeasurementsManager.Count, current = MeasurementsManager.CurrentMeasurementID;
            try
            {
                Import(gpx, true);
                Assert.Equal(count + 1, MeasurementsManager.Count);
                Measurement fromGpx = MeasurementsManager.CurrentMeasurement;
                Assert.Equal(walk.Name, fromGpx.Name);
                Assert.Equal(walk.Description, fromGpx.Description);
                Assert.Equal(Measurement.MeasurementStatus.Stopped, fromGpx.Status);
                AssertSamePoints(walk, fromGpx, true);
                Assert.Equal(walk.Distance3D.ToMeters().Value, fromGpx.Distance3D.ToMeters().Value, 4);
                // The imported metering time is the span of the timestamps, 3 × 30 s = 90 s, not
                // the 95.5 s set on the walk.
                Assert.Equal(TimeSpan.FromSeconds(90), fromGpx.MeteringTime);

                Import(kml, false);
                Assert.Equal(count + 2, MeasurementsManager.Count);
                Measurement fromKml = MeasurementsManager.CurrentMeasurement;
                // KML points are compared without timestamps.
                AssertSamePoints(walk, fromKml, false);
                Assert.Equal(walk.Distance3D.ToMeters().Value, fromKml.Distance3D.ToMeters().Value, 4);
            }
            finally
            {
                while (MeasurementsManager.Count > count)
                    MeasurementsManager.RemoveAt(0);
                MeasurementsManager.CurrentMeasurementID = current;
            }
        }

        [Fact]
        public void CompactFilesOfOtherToolsAreImportedWhole()
        {
            string gpx = Path.Combine(folder, "compact.gpx"), kml = Path.Combine(folder, "compact.kml");
            // A GPX with two waypoints and a two-point track, and a KML with two point placemarks,
            // written without this program's own layout.
            File.WriteAllText(gpx, "<?xml version=\"1.0\"?><gpx version=\"1.1\" creator=\"other\" xmlns=\"http://www.topografix.com/GPX/1/1\">" +
                "<wpt lat=\"47.1\" lon=\"8.1\"><name>Hut</name></wpt><wpt lat=\"47.2\" lon=\"8.2\"><name>Lake</name></wpt>" +
                "<trk><name>Ridge</name><trkseg><trkpt lat=\"47.5\" lon=\"8.25\"><ele>430.5</ele><time>2026-06-01T10:00:00Z</time></trkpt>" +
                "<trkpt lat=\"47.501\" lon=\"8.251\"><ele>440</ele><time>2026-06-01T10:01:00Z</time></trkpt></trkseg></trk></gpx>");
            File.WriteAllText(kml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://earth.google.com/kml/2.1\"><Document>" +
                "<Placemark><name>Bridge</name><description>Old bridge</description><Point><coordinates>8.3,47.3,410</coordinates></Point></Placemark>" +
                "<Placemark><name>Tower</name><description>View</description><Point><coordinates>8.4,47.4,420</coordinates></Point></Placemark></Document></kml>");

            int measurements = MeasurementsManager.Count, current = MeasurementsManager.CurrentMeasurementID;
            int waypoints = WaypointsManager.Count, currentWaypoint = WaypointsManager.CurrentWaypointID;
            try
            {
                Import(gpx, true);
                Import(kml, false);

                // Only the track becomes a measurement; the two waypoints and two placemarks
                // become four waypoints.
                Assert.Equal(measurements + 1, MeasurementsManager.Count);
                Measurement ridge = MeasurementsManager.CurrentMeasurement;
                Assert.Equal("Ridge", ridge.Name);
                Assert.Equal(2, ridge.Count);
                Assert.Equal(430.5, ridge.First.Altitude.ToMeters().Value, 6);
                Assert.Equal(440, ridge.Last.Altitude.ToMeters().Value, 6);
                Assert.Equal(waypoints + 4, WaypointsManager.Count);
                // Get(0) is the waypoint imported last, so the list reads backwards: Tower and
                // Bridge from the KML, then Lake and Hut from the GPX.
                Assert.Equal("Tower", WaypointsManager.Get(0).Name);
                Assert.Equal("View", WaypointsManager.Get(0).Description);
                Assert.Equal("Bridge", WaypointsManager.Get(1).Name);
                Assert.Equal("Old bridge", WaypointsManager.Get(1).Description);
                Assert.Equal(410, WaypointsManager.Get(1).Altitude.ToMeters().Value, 6);
                Assert.Equal("Lake", WaypointsManager.Get(2).Name);
                Assert.Equal("Hut", WaypointsManager.Get(3).Name);
            }
            finally
            {
                while (MeasurementsManager.Count > measurements)
                    MeasurementsManager.RemoveAt(0);
                MeasurementsManager.CurrentMeasurementID = current;
                while (WaypointsManager.Count > waypoints)
                    WaypointsManager.RemoveAt(0);
                WaypointsManager.CurrentWaypointID = currentWaypoint;
            }
        }

        /// <summary>
        /// ImportManager keeps its import threads in private static fields. Joining one waits until
        /// that import has ended, whether it reported done or not.
        /// </summary>
        private static void JoinImport(string thread)
        {
            ((Thread)typeof(ImportManager).GetField(thread, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Join();
        }

        [Fact]
        public void DamagedTrackIsNotImportedNorReportedDone()
        {
            string gpx = Path.Combine(folder, "damaged.gpx"), kml = Path.Combine(folder, "damaged.kml");
            // The second elevation "44o" ends in the letter o, so it is not a number.
            File.WriteAllText(gpx, "<gpx><trk><name>Ridge</name><trkseg><trkpt lat=\"47.5\" lon=\"8.25\"><ele>430</ele></trkpt>" +
                "<trkpt lat=\"47.501\" lon=\"8.251\"><ele>44o</ele></trkpt><trkpt lat=\"47.502\" lon=\"8.252\"><ele>445</ele></trkpt></trkseg></trk></gpx>");
            // The tessellate tag is never closed, so the KML is not well-formed XML.
            File.WriteAllText(kml, "<kml><Document><Placemark><name>Ridge</name><LineString><coordinates>8.25,47.5,430 8.251,47.501,440</coordinates>" +
                "<tessellate></LineString></Placemark></Document></kml>");
            int measurements = MeasurementsManager.Count, current = MeasurementsManager.CurrentMeasurementID, reported = 0;
            ImportManager.d_importDoneGPX doneGPX = delegate { reported++; };
            ImportManager.d_importDoneKML doneKML = delegate { reported++; };
            ImportManager.ImportDoneGPX += doneGPX;
            ImportManager.ImportDoneKML += doneKML;
            try
            {
                ImportManager.parseGPX(gpx);
                ImportManager.parseKML(kml);
                // Joins the threads instead of waiting on the events, which must not come.
                JoinImport("t_importGPX");
                JoinImport("t_importKML");

                // Neither file may be reported done or add a measurement.
                Assert.Equal(0, reported);
                Assert.Equal(measurements, MeasurementsManager.Count);
            }
            finally
            {
                ImportManager.ImportDoneGPX -= doneGPX;
                ImportManager.ImportDoneKML -= doneKML;
                while (MeasurementsManager.Count > measurements)
                    MeasurementsManager.RemoveAt(0);
                MeasurementsManager.CurrentMeasurementID = current;
            }
        }

        [Fact]
        public void ImportsStartedOneAfterAnotherReadEachFile()
        {
            string[] files = { Path.Combine(folder, "a.gpx"), Path.Combine(folder, "b.gpx"), Path.Combine(folder, "c.kml"), Path.Combine(folder, "d.kml") };
            // the first file of each pair is long: its import still runs when the second starts
            string padding = new string(' ', 1 << 24);
            File.WriteAllText(files[0], "<gpx>" + padding + "<wpt lat=\"47.1\" lon=\"8.1\"><name>A</name></wpt></gpx>");
            File.WriteAllText(files[1], "<gpx><wpt lat=\"47.2\" lon=\"8.2\"><name>B</name></wpt></gpx>");
            File.WriteAllText(files[2], "<kml>" + padding + "<Placemark><name>C</name><Point><coordinates>8.3,47.3</coordinates></Point></Placemark></kml>");
            File.WriteAllText(files[3], "<kml><Placemark><name>D</name><Point><coordinates>8.4,47.4</coordinates></Point></Placemark></kml>");
            int waypoints = WaypointsManager.Count, current = WaypointsManager.CurrentWaypointID;
            string reported = "", imported = "";
            ImportManager.d_importDoneGPX doneGPX = delegate(string file) { reported += Path.GetFileName(file); };
            ImportManager.d_importDoneKML doneKML = delegate(string file) { reported += Path.GetFileName(file); };
            ImportManager.ImportDoneGPX += doneGPX;
            ImportManager.ImportDoneKML += doneKML;
            try
            {
                // Each second parse starts right after the first. The reports must come in the
                // order started, and each file's waypoint must be imported.
                ImportManager.parseGPX(files[0]);
                ImportManager.parseGPX(files[1]);
                JoinImport("t_importGPX");
                ImportManager.parseKML(files[2]);
                ImportManager.parseKML(files[3]);
                JoinImport("t_importKML");
                // Reads the new waypoints from the highest index down to 0, which is the order
                // they were imported in.
                for (int i = WaypointsManager.Count - waypoints - 1; i >= 0; i--)
                    imported += WaypointsManager.Get(i).Name;

                Assert.Equal("a.gpxb.gpxc.kmld.kml", reported);
                Assert.Equal("ABCD", imported);
            }
            finally
            {
                ImportManager.ImportDoneGPX -= doneGPX;
                ImportManager.ImportDoneKML -= doneKML;
                while (WaypointsManager.Count > waypoints)
                    WaypointsManager.RemoveAt(0);
                WaypointsManager.CurrentWaypointID = current;
            }
        }

        [Fact]
        public void DamagedMeasurementFileIsSetAside()
        {
            string foreign = Path.Combine(folder, "foreign.msr"), empty = Path.Combine(folder, "empty.msr");
            // One file starts with a WAYPOINT record instead of a measurement, and the other is
            // empty; both are written in UTF-16, as Encoding.Unicode writes.
            File.WriteAllText(foreign, "'WAYPOINT'\r\n'name';'x'\r\n", System.Text.Encoding.Unicode);
            File.WriteAllText(empty, "", System.Text.Encoding.Unicode);

            Measurement fromForeign = new Measurement(), fromEmpty = new Measurement();
            fromForeign.Load(foreign);
            fromEmpty.Load(empty);
            // Waits first for both renames, then for both loads to leave Loading.
            WaitFor(() => File.Exists(foreign + ".INVALID") && File.Exists(empty + ".INVALID"));
            WaitFor(() => fromForeign.Status != Measurement.MeasurementStatus.Loading && fromEmpty.Status != Measurement.MeasurementStatus.Loading);

            // A file that cannot be loaded leaves its measurement in the New state.
            Assert.Equal(Measurement.MeasurementStatus.New, fromForeign.Status);
            Assert.Equal(Measurement.MeasurementStatus.New, fromEmpty.Status);

            // Each damaged file is renamed to its name plus ".INVALID", so the original path is
            // gone.
            Assert.True(File.Exists(foreign + ".INVALID"));
            Assert.False(File.Exists(foreign));
            Assert.True(File.Exists(empty + ".INVALID"));
            Assert.False(File.Exists(empty));
        }
    }
}
