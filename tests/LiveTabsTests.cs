/*
 * Tests the live display side: the speed and altitude limit check of MeasurementsManager, the VDOP
 * limit on altitude, and the Clock, ProgressGraphic, Stopwatch and MainForm controls. The controls
 * are driven through reflection. The tests call their non-public paint, tick, click and
 * recalculation methods and read their private fields, so renaming those members breaks these
 * tests. Fixes come from TestSupport. Static settings a test changes are set back before it ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GeoFramework;
using GPSmeter_core;
using GPSmeter_core.Controls;
using GPSmeterPE_WM.Controls;
using Xunit;

namespace GPSmeter.Tests
{
    public class LiveTabsTests
    {
        public LiveTabsTests()
        {
            TestSupport.Start();
        }

        /// <summary>
        /// Feeds three seconds of a 3D fix, so that the averaged speed and altitude are the given ones.
        /// </summary>
        private static void FeedFix(double kmh, double altitude, double hdop)
        {
            // Fix takes the speed in knots, so kmh / 1.852 converts it; for example, 20 km/h
            // becomes 10.8 knots. Three fixes fill the average of the last three altitudes.
            for (int i = 0; i < 3; i++)
                TestSupport.Feed(TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, altitude, kmh / 1.852, 90, hdop));
        }

        [Fact]
        public void WarningCheckFiresAboveTopSpeedOrTopAltitudeOnly()
        {
            FeedFix(20, 430, 1.0);
            ConfigManager.limits_topspeed_activated = true;
            ConfigManager.limits_topspeed = 15;
            // 20 km/h against a top speed of 15 passes the limit; against 25 it does not.
            bool above = MeasurementsManager.TopValuesPassed;
            ConfigManager.limits_topspeed = 25;
            bool below = MeasurementsManager.TopValuesPassed;
            ConfigManager.limits_topspeed_activated = false;
            ConfigManager.limits_topaltitude_activated = true;
            ConfigManager.limits_topaltitude = 400;
            // Only the altitude limit is on now: 430 m is above 400 and below 500.
            bool aboveAltitude = MeasurementsManager.TopValuesPassed;
            ConfigManager.limits_topaltitude = 500;
            bool belowAltitude = MeasurementsManager.TopValuesPassed;
            ConfigManager.limits_topaltitude_activated = false;
            // The limits are switched off and zeroed before the asserts, so a failing assert
            // cannot leave them on for the other tests.
            ConfigManager.limits_topaltitude = 0;
            ConfigManager.limits_topspeed = 0;
            // at rest again, which clears the averaged speed for the other tests
            FeedFix(0, 430, 1.0);

            Assert.True(above);
            Assert.False(below);
            Assert.True(aboveAltitude);
            Assert.False(belowAltitude);
        }

        [Fact]
        public void AltitudeAboveMaximumVDOPIsIgnored()
        {
            FeedFix(0, 430, 2.0);
            GPSinterface.SetMaximumVDOP(2);
            // With the VDOP limit at 2, these fixes at 900 m must leave the altitude at the 430 m
            // it had before.
            FeedFix(0, 900, 2.0);
            double altitude = GPSinterface.Interpreter.Altitude.ToMeters().Value;
            // Read before the limit goes back to 8, to check that SetMaximumVDOP also stored it in
            // ConfigManager.maxvdop.
            int saved = ConfigManager.maxvdop;
            GPSinterface.SetMaximumVDOP(8);

            Assert.Equal(430, altitude, 3);
            Assert.Equal(2, saved);
        }

        [Fact]
        public void ClockPaintsWhenNarrowAndTakesItsFontsBackWhenWide()
        {
            using (Clock_CTRL clock = new Clock_CTRL())
            using (Bitmap screen = new Bitmap(200, 60))
            using (Graphics g = Graphics.FromImage(screen))
            {
                // OnPaint is protected, so it is reached through reflection and handed the
                // graphics of a 200 × 60 bitmap.
                MethodInfo paint = typeof(Clock_CTRL).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic);
                clock.MyMode = Clock_CTRL.Mode.Custom;
                clock.SetDateTime(new DateTime(2026, 9, 30, 23, 59, 59));
                // A 1-pixel-wide clock is painted first, then a 200-pixel one; after the wide
                // paint the time and date fonts must be 16 and 8 again.
                clock.Size = new Size(1, 60);
                paint.Invoke(clock, new object[] { new PaintEventArgs(g, clock.ClientRectangle) });
                clock.Size = new Size(200, 60);
                paint.Invoke(clock, new object[] { new PaintEventArgs(g, clock.ClientRectangle) });

                Assert.Equal(16f, (float)typeof(Clock_CTRL).GetField("timesize", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(clock));
                Assert.Equal(8f, (float)typeof(Clock_CTRL).GetField("datesize", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(clock));
            }
        }

        [Fact]
        public void ProgressGraphicDrawsAConstantSpeedInItsMiddle()
        {
            Measurement standing = new Measurement(false);
            // Ten points one second apart, at the same place and height, make a constant speed of
            // zero.
            for (int i = 0; i < 10; i++)
                standing.Add(new MeasurementPoint(new Position3D(new Latitude(47.5), new Longitude(8.25), new Distance(430, DistanceUnit.Meters)), new DateTime(2026, 6, 1, 10, 0, i, DateTimeKind.Utc)));
            int current = MeasurementsManager.CurrentMeasurementID;
            // The measurement added here is removed at index 0, and the current ID is set back, in
            // the finally block.
            MeasurementsManager.Add(standing);
            try
            {
                using (ProgressGraphic_CTRL graph = new ProgressGraphic_CTRL())
                {
                    graph.Size = new Size(200, 100);
                    typeof(ProgressGraphic_CTRL).GetMethod("RecalculateValues", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(graph, null);
                    Point[] points = (Point[])typeof(ProgressGraphic_CTRL).GetField("pointsToDraw", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(graph);

                    // One drawn point per measurement point, each at y = 50, the middle of the
                    // 100-pixel height.
                    Assert.Equal(10, points.Length);
                    foreach (Point point in points)
                        Assert.Equal(50, point.Y);
                }
            }
            finally
            {
                MeasurementsManager.RemoveAt(0);
                MeasurementsManager.CurrentMeasurementID = current;
            }
        }

        [Fact]
        public void StopwatchTimeStopsGrowingWhilePaused()
        {
            using (Stopwatch_CTRL stopwatch = new Stopwatch_CTRL())
            {
                // The timer tick is called by hand after each step, so the labels update without a
                // running timer.
                MethodInfo tick = typeof(Stopwatch_CTRL).GetMethod("myTimer_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
                ((Button)stopwatch.Controls["BTN_start"]).PerformClick();
                Thread.Sleep(30);
                tick.Invoke(stopwatch, new object[] { null, EventArgs.Empty });
                // Taken while the stopwatch runs, before the pause.
                string paused = stopwatch.Controls["LBL_T"].Text + stopwatch.Controls["LBL_MS"].Text;
                ((Button)stopwatch.Controls["BTN_pause"]).PerformClick();
                Thread.Sleep(30);
                tick.Invoke(stopwatch, new object[] { null, EventArgs.Empty });
                // After the pause and 30 ms more, the shown time must not have moved.
                string stillPaused = stopwatch.Controls["LBL_T"].Text + stopwatch.Controls["LBL_MS"].Text;
                string full = stopwatch.Controls["LBL_full"].Text;
                ((Button)stopwatch.Controls["BTN_start"]).PerformClick();
                tick.Invoke(stopwatch, new object[] { null, EventArgs.Empty });
                // After starting again, the shown time must differ from the time at the pause.
                string resumed = stopwatch.Controls["LBL_T"].Text + stopwatch.Controls["LBL_MS"].Text;
                ((Button)stopwatch.Controls["BTN_pause"]).PerformClick();
                Thread.Sleep(30);
                tick.Invoke(stopwatch, new object[] { null, EventArgs.Empty });
                ((Button)stopwatch.Controls["BTN_stop"]).PerformClick();
                Assert.NotEqual(resumed, stopwatch.Controls["LBL_T"].Text + stopwatch.Controls["LBL_MS"].Text); // stopped during a split: the stopped time

                Assert.Equal(paused, stillPaused);
                Assert.NotEqual("", full);
                Assert.NotEqual(paused, resumed);
            }
        }

        [Fact]
        public void MainFormCreatesTheOtherModules()
        {
            // The six module IDs are static settings, so they are saved here and restored in the
            // finally block.
            int[] saved = { ConfigManager.CustomControl1_ID, ConfigManager.CustomControl2_ID, ConfigManager.CustomControl3_ID,
                ConfigManager.CustomControl4_ID, ConfigManager.CustomControl5_ID, ConfigManager.CustomControl6_ID };
            // IDs 0, 7, 10, 11, 12 and 13 are expected to give, in this order, the six modules
            // listed in the assert at the end.
            ConfigManager.CustomControl1_ID = 0;
            ConfigManager.CustomControl2_ID = 7;
            ConfigManager.CustomControl3_ID = 10;
            ConfigManager.CustomControl4_ID = 11;
            ConfigManager.CustomControl5_ID = 12;
            ConfigManager.CustomControl6_ID = 13;
            List<string> modules = new List<string>();
            try
            {
                using (GPSmeterPE_WM.MainForm form = new GPSmeterPE_WM.MainForm())
                {
                    TabControl tabs = null;
                    foreach (Control control in form.Controls)
                        if (control is TabControl)
                            tabs = (TabControl)control;
                    // Tab page 10 holds the custom modules. A mode is read for the three control
                    // types that have one; the ProgressGraphic's comes from its private myMode
                    // field.
                    foreach (Control control in tabs.TabPages[10].Controls)
                    {
                        string mode = control is ProgressGraphic_CTRL ? typeof(ProgressGraphic_CTRL).GetField("myMode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control).ToString() :
                            control is Compass_CTRL ? ((Compass_CTRL)control).MyMode.ToString() :
                            control is Satellites ? ((Satellites)control).Mode.ToString() : "";
                        modules.Add(control.GetType().Name + " " + mode);
                    }
                }
            }
            finally
            {
                ConfigManager.CustomControl1_ID = saved[0];
                ConfigManager.CustomControl2_ID = saved[1];
                ConfigManager.CustomControl3_ID = saved[2];
                ConfigManager.CustomControl4_ID = saved[3];
                ConfigManager.CustomControl5_ID = saved[4];
                ConfigManager.CustomControl6_ID = saved[5];
            }

            // The Clock and Time controls have no mode, hence the trailing space.
            Assert.Equal(new string[] { "Clock_CTRL ", "Time_CTRL ", "ProgressGraphic_CTRL Speed", "ProgressGraphic_CTRL Altitude",
                "Compass_CTRL Live", "Satellites Bar" }, modules);
        }
    }
}
