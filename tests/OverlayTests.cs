/*
 * Tests the track view control and the two overlay image classes. The map must not block a view
 * move, and a calibration file written by the calibrator must read back the same in the calibrator
 * and in the core class. Also tested: a broken file, the calibrator's command line turning down
 * too few points, unzoom over a recorded track, and mouse dragging. Each test instance has its own
 * temporary folder. The core OverlayImage may still be loading when LoadFromFile returns, so tests
 * poll IsLoading through WaitFor before reading it. Shared static state such as the default proxy
 * and the measurement list is restored in finally blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GeoFramework;
using GPSmeter_core;
using GPSmeter_core.Controls;
using Xunit;

namespace GPSmeter.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so every test starts
    /// with its own empty folder.
    /// </summary>
    public class OverlayTests : IDisposable
    {
        /// <summary>
        /// A new Guid in "N" form (32 hex digits, no hyphens) keeps each instance's folder name
        /// unique.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "gpsmeter-overlays-" + Guid.NewGuid().ToString("N"));

        public OverlayTests()
        {
            TestSupport.Start();
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes files a test left behind.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The track view with its mouse handlers reachable.
        /// </summary>
        private class TrackView : TrackGraphic_CTRL
        {
            /// <summary>
            /// Lets tests call the protected OnMouseDown, OnMouseUp and OnMouseMove directly, with
            /// no window or real input; any text other than "down" or "up" counts as a move.
            /// </summary>
            public void Mouse(MouseButtons button, string what, int x, int y)
            {
                // One click and zero wheel delta; only the button and the position change between
                // calls.
                MouseEventArgs e = new MouseEventArgs(button, 1, x, y, 0);
                if (what == "down") OnMouseDown(e);
                else if (what == "up") OnMouseUp(e);
                else OnMouseMove(e);
            }

            public T Private<T>(string name)
            {
                // The property is looked up on TrackGraphic_CTRL, where it is declared non-public,
                // not on this subclass; a wrong name makes GetProperty return null and the call
                // throw NullReferenceException.
                return (T)typeof(TrackGraphic_CTRL).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this, null);
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Up to 100 tries 50 ms apart, about 5 seconds. A timeout returns quietly, so callers
            // assert on the state themselves afterwards.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
        }

        [Fact]
        public void MovingTheViewDoesNotWaitForTheRoadmapStillLoading()
        {
            // Saved so the finally block can put the process-wide default proxy back for later
            // tests.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // a map server that takes the request and does not answer yet
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system choose a free port. The listener is started but never
            // accepts, so a connection is queued in the backlog and a request sent to it gets no
            // answer.
            server.Start();
            TrackView view = new TrackView();
            try
            {
                // Every WebRequest that uses the default proxy now goes to the silent listener, so
                // no map request from the view can complete during the test.
                WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
                view.Size = new Size(473, 526);
                view.Center = new Position(new Latitude(47.3769), new Longitude(8.5417));
                view.ShowGoogleMaps = true;
                // the view is moved while the map is still loading
                Thread move = new Thread(delegate ()
                {
                    // delayCounter is private and is set to 0 by reflection before the move. The
                    // move runs on its own thread so that a hang shows up as a failed Join and
                    // does not stall the test run.
                    typeof(TrackGraphic_CTRL).GetField("delayCounter", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, 0);
                    view.Center = new Position(new Latitude(47.38), new Longitude(8.55));
                });
                move.Start();
                // Join returns false if setting Center has not finished within 5 seconds.
                Assert.True(move.Join(5000));
            }
            finally
            {
                // Map display is turned off and the view disposed, then the proxy is restored and
                // the listener stopped, so a failed assertion still leaves the process as it was.
                view.ShowGoogleMaps = false;
                view.Dispose();
                WebRequest.DefaultWebProxy = proxy;
                server.Stop();
            }
        }

        [Fact]
        public void CalibratedOverlayLoadsBackInCalibratorAndTrackView()
        {
            // 400x300 pixels over 47.3769..47.3557 N and 8.5417..8.5730 E
            string file = Path.Combine(folder, "map.ovl");
            // The corners set the scale: 0.0212 degrees of latitude over 300 rows and 0.0313 of
            // longitude over 400 columns. The third point (100,200) lies at 47.3769 -
            // 200/300*0.0212 = 47.3627667 and 8.5417 + 100/400*0.0313 = 8.549525, on the same
            // linear map.
            int[,] pixels = { { 0, 0 }, { 400, 300 }, { 100, 200 } };
            double[,] degrees = { { 47.3769, 8.5417 }, { 47.3557, 8.573 }, { 47.3627667, 8.549525 } };
            OverlayCalibrator.OverlayImage made = new OverlayCalibrator.OverlayImage();
            made.Image = new Bitmap(400, 300);
            made.Name = "Map";
            for (int i = 0; i < 3; i++)
                made.CalibrationPoint_Add(new OverlayCalibrator.CalibrationPoint(new Point(pixels[i, 0], pixels[i, 1]), degrees[i, 0], degrees[i, 1]));
            // The calibrator's class writes the file, and two different classes then read it: the
            // calibrator's and the core one.
            Assert.True(made.SaveToFile(file));

            OverlayCalibrator.OverlayImage calibrator = new OverlayCalibrator.OverlayImage();
            Assert.True(calibrator.LoadFromFile(file));
            GPSmeter_core.OverlayImage trackView = new GPSmeter_core.OverlayImage();
            trackView.LoadFromFile(file);
            WaitFor(() => !trackView.IsLoading);

            Assert.Equal("Map", calibrator.Name);
            Assert.Equal("Map", trackView.Name);
            Assert.Equal(3, calibrator.CalibrationPoint_Count);
            Assert.Equal(3, trackView.CalibrationPoint_Count);
            for (int i = 0; i < 3; i++)
            {
                // Points must come back in the order they were added, with exact pixel and degree
                // values.
                Assert.Equal(new Point(pixels[i, 0], pixels[i, 1]), calibrator.CalibrationPoint_Get(i).ImagePoint);
                Assert.Equal(degrees[i, 0], calibrator.CalibrationPoint_Get(i).Latitude);
                Assert.Equal(degrees[i, 1], calibrator.CalibrationPoint_Get(i).Longitude);
                Assert.Equal(new Point(pixels[i, 0], pixels[i, 1]), trackView.CalibrationPoint_Get(i).ImagePoint);
                Assert.Equal(degrees[i, 0], trackView.CalibrationPoint_Get(i).Latitude);
                Assert.Equal(degrees[i, 1], trackView.CalibrationPoint_Get(i).Longitude);
            }
            // The image centre lies halfway between the corners: (47.3769+47.3557)/2 = 47.3663 and
            // (8.5417+8.573)/2 = 8.55735.
            Position middle = calibrator.CalculatePosition(new Point(200, 150));
            Assert.Equal(47.3663, middle.Latitude.DecimalDegrees, 6);
            Assert.Equal(8.55735, middle.Longitude.DecimalDegrees, 6);
            middle = trackView.CalculatePosition(new Point(200, 150));
            // The core class's latitude is checked to 5 decimal places, one fewer than the
            // calibrator's.
            Assert.Equal(47.3663, middle.Latitude.DecimalDegrees, 5);
            Assert.Equal(8.55735, middle.Longitude.DecimalDegrees, 6);
        }

        [Fact]
        public void BrokenOverlayFileIsNoOverlay()
        {
            string file = Path.Combine(folder, "broken.ovl");
            // The XML stops inside the first calibration point, with no longitude and no closing
            // tags.
            File.WriteAllText(file, "<overlay><name>Broken</name><calibrationpoint><point>0,0</point><lat>47.3769</lat>");

            Assert.False(new OverlayCalibrator.OverlayImage().LoadFromFile(file));
            GPSmeter_core.OverlayImage trackView = new GPSmeter_core.OverlayImage();
            trackView.LoadFromFile(file);
            // The core loader returns nothing, so failure shows as loading having ended with no
            // calibration that can compute coordinates.
            WaitFor(() => !trackView.IsLoading);
            Assert.False(trackView.IsLoading);
            Assert.False(trackView.CanCalculateCoordinates);
        }

        [Fact]
        public void CalibratorRefusesTooFewPoints()
        {
            string image = Path.Combine(folder, "map.png");
            string file = Path.Combine(folder, "map.ovl");
            new Bitmap(40, 30).Save(image);

            // The arguments are image, output file, name, then one "x,y,lat,lon" per point. With a
            // single point the exit code must be nonzero and no output file written.
            Assert.NotEqual(0, OverlayCalibrator.Program.Main(new string[] { image, file, "Map", "0,0,47.3769,8.5417" }));
            Assert.False(File.Exists(file));
            // two points on one image row give no latitudes
            Assert.NotEqual(0, OverlayCalibrator.Program.Main(new string[] { image, file, "Map", "0,0,47.3769,8.5417", "40,0,47.3769,8.573" }));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void CornerPointsOnOneRowAndColumnCalibrate()
        {
            string file = Path.Combine(folder, "corners.ovl");
            OverlayCalibrator.OverlayImage made = new OverlayCalibrator.OverlayImage();
            made.Image = new Bitmap(400, 300);
            // (0,0) and (400,0) share a latitude and give the longitude scale; (0,0) and (0,300)
            // share a longitude and give the latitude scale. No point lies off both the first row
            // and the first column.
            made.CalibrationPoint_Add(new OverlayCalibrator.CalibrationPoint(new Point(0, 0), 47.3769, 8.5417));
            made.CalibrationPoint_Add(new OverlayCalibrator.CalibrationPoint(new Point(400, 0), 47.3769, 8.573));
            made.CalibrationPoint_Add(new OverlayCalibrator.CalibrationPoint(new Point(0, 300), 47.3557, 8.5417));
            Assert.True(made.SaveToFile(file));

            // loaded twice into the same calibrator: the second file replaces the first
            OverlayCalibrator.OverlayImage calibrator = new OverlayCalibrator.OverlayImage();
            Assert.True(calibrator.LoadFromFile(file));
            // A second load must replace the points, leaving 3, not 6.
            Assert.True(calibrator.LoadFromFile(file));
            Assert.Equal(3, calibrator.CalibrationPoint_Count);
            GPSmeter_core.OverlayImage trackView = new GPSmeter_core.OverlayImage();
            trackView.LoadFromFile(file);
            WaitFor(() => !trackView.IsLoading);

            // Same centre as in the previous test: 47.3663 and 8.55735.
            Position middle = calibrator.CalculatePosition(new Point(200, 150));
            Assert.Equal(47.3663, middle.Latitude.DecimalDegrees, 6);
            Assert.Equal(8.55735, middle.Longitude.DecimalDegrees, 6);
            middle = trackView.CalculatePosition(new Point(200, 150));
            Assert.Equal(47.3663, middle.Latitude.DecimalDegrees, 5);
            Assert.Equal(8.55735, middle.Longitude.DecimalDegrees, 6);
        }

        [Fact]
        public void UnzoomShowsTheWholeRecordedTrack()
        {
            Measurement walk = new Measurement(false);
            DateTime utc = new DateTime(2026, 6, 1, 10, 0, 0, DateTimeKind.Utc);
            // 30 points one second apart: latitude falls by 0.0002 and longitude rises by 0.0003
            // per point, ending at 47.3711 and 8.5504.
            for (int i = 0; i < 30; i++)
                walk.Add(new MeasurementPoint(new Position3D(new Latitude(47.3769 - i * 0.0002), new Longitude(8.5417 + i * 0.0003), new Distance(400, DistanceUnit.Meters)), utc.AddSeconds(i)));
            // Saved so finally can restore the current measurement once the walk is removed.
            int current = MeasurementsManager.CurrentMeasurementID;
            MeasurementsManager.Add(walk);
            TrackView view = new TrackView();
            try
            {
                view.Size = new Size(473, 526);
                // shown as the visible tab: the track is drawn in the background
                view.Paused = false;
                ((Thread)typeof(TrackGraphic_CTRL).GetField("trackThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).Join(5000);
                // The private track thread is joined for up to 5 seconds before Unzoom; the Join
                // result is not checked.
                view.Unzoom();
                // the view settles on its timer
                Func<bool> settled = () => view.Private<Position>("NorthwestVisible").Latitude.DecimalDegrees > walk.First.Latitude.DecimalDegrees;
                for (int i = 0; i < 100 && !settled(); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                Position northwest = view.Private<Position>("NorthwestVisible");
                Position southeast = view.Private<Position>("SoutheastVisible");
                for (int i = 0; i < walk.Count; i++)
                {
                    // Every point must lie inside the visible box: latitude between the south and
                    // north edges, longitude between the west and east edges.
                    Assert.InRange(walk.Get(i).Latitude.DecimalDegrees, southeast.Latitude.DecimalDegrees, northwest.Latitude.DecimalDegrees);
                    Assert.InRange(walk.Get(i).Longitude.DecimalDegrees, northwest.Longitude.DecimalDegrees, southeast.Longitude.DecimalDegrees);
                }
                // zoomed in on it
                Assert.True(southeast.Longitude.DecimalDegrees - northwest.Longitude.DecimalDegrees < 3 * 29 * 0.0003);
            }
            finally
            {
                view.Paused = true;
                view.Dispose();
                // Removes index 0, where the test expects Add to have put the walk.
                MeasurementsManager.RemoveAt(0);
                MeasurementsManager.CurrentMeasurementID = current;
            }
        }

        [Fact]
        public void DragInMoveModeShiftsTheViewAndHoverDoesNot()
        {
            TrackView view = new TrackView();
            try
            {
                view.Size = new Size(473, 526);
                view.Center = new Position(new Latitude(47.3769), new Longitude(8.5417));
                view.Paused = false;
                view.Mode = TrackGraphic_CTRL.Modes.custom;
                // Custom mode must start in the Move working mode that the drag relies on.
                Assert.Equal(TrackGraphic_CTRL.WorkingModes.Move, view.CurrentMode);

                // the mouse passes over the view, then drags it 50 pixels up and left
                view.Mouse(MouseButtons.None, "move", 300, 300);
                // The earlier hover at (300,300) has no button and must not move the view. Only
                // the left-button path from (200,200) to (150,150) counts, 50 pixels each way.
                view.Mouse(MouseButtons.Left, "down", 200, 200);
                view.Mouse(MouseButtons.Left, "move", 170, 170);
                view.Mouse(MouseButtons.Left, "move", 150, 150);
                view.Mouse(MouseButtons.Left, "up", 150, 150);

                // 360/2^zoom degrees of longitude over the 526 pixels of the square layer
                double pixel = 360 / Math.Pow(2, view.ZoomLevel) / 526;
                Assert.InRange(view.Center.Longitude.DecimalDegrees - 8.5417, 48.5 * pixel, 51.5 * pixel);
                // Dragging up and left moves the centre south as well as east.
                Assert.True(view.Center.Latitude.DecimalDegrees < 47.3769);
            }
            finally
            {
                view.Paused = true;
                view.Dispose();
            }
        }
    }
}
