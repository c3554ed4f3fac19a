/*
 * Exercises the GPS side of the program through GPSinterface and its Interpreter. NMEA sentences
 * built by TestSupport are fed in, either as one stream or sentence by sentence, and the tests
 * read back the fix, position, altitude, speed, bearing and satellite counts. The last test checks
 * how a Measurement records a moving receiver. GPSinterface and ConfigManager are static and
 * shared by all tests, so a test that changes a limit such as the maximum HDOP sets it back.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using GeoFramework;
using GPSmeter_core;
using Xunit;

namespace GPSmeter.Tests
{
    public class GpsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so TestSupport.Start and GPSinterface.Init
        /// run before every single test, not once per class.
        /// </summary>
        public GpsTests()
        {
            TestSupport.Start();
            GPSinterface.Init();
        }

        [Fact]
        public void StreamOfSentencesReachesGPSinterface()
        {
            StringBuilder data = new StringBuilder();
            // Each sentence gets a CRLF ending, the separator between NMEA sentences, and the
            // whole text goes in as one ASCII stream.
            foreach (string sentence in TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 10, 90, 1.0))
                data.Append(sentence + "\r\n");
            bool disconnected = false;
            GPSinterface.Interpreter.Disconnected += delegate { disconnected = true; };
            GPSinterface.Interpreter.Start(new MemoryStream(Encoding.ASCII.GetBytes(data.ToString())));
            // Polls for up to 50 × 100 ms = 5 s; Disconnected is expected once the interpreter
            // reaches the end of the memory stream.
            for (int i = 0; i < 50 && !disconnected; i++)
                Thread.Sleep(100);

            Assert.True(disconnected);
            Assert.True(GPSinterface.GotFix3D);
            Assert.Equal(47.5, GPSinterface.CurrentPosition.Latitude.DecimalDegrees, 5);
            Assert.Equal(8.25, GPSinterface.CurrentPosition.Longitude.DecimalDegrees, 5);
            Assert.Equal(430, GPSinterface.Interpreter.Altitude.ToMeters().Value, 3);
            // The sentences carry the speed in knots: 10 knots is 10 × 1.852 = 18.52 km/h.
            Assert.Equal(10 * 1.852, GPSinterface.Interpreter.Speed.ToKilometersPerHour().Value, 3);
            Assert.Equal(90, GPSinterface.Interpreter.Bearing.DecimalDegrees, 3);
            // The counts asserted here, 5 satellites used in the fix and 6 in view, are the ones
            // expected from the sentences TestSupport.Fix builds.
            Assert.Equal(5, GPSinterface.FixedSatellites);
            Assert.Equal(6, GPSinterface.Satellites.Count);
        }

        [Fact]
        public void StoppedReceiverHasNoFix()
        {
            int lost = 0;
            GPSinterface.Interpreter.FixLost += delegate { lost++; };
            TestSupport.Feed(TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 10, 90, 1.0));
            // A speed of 10 knots counts as moving, so the stop below has both a fix and a
            // movement to clear.
            Assert.True(GPSinterface.IsMoving);

            GPSinterface.Interpreter.Stop();
            Assert.False(GPSinterface.GotFix2D);
            Assert.False(GPSinterface.IsMoving);
            // FixLost is expected exactly once for the one stop.
            Assert.Equal(1, lost);
        }

        [Fact]
        public void ConnectingAfterTheDemoStopIsRefused()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 10, 90, 1.0));
            ManualResetEvent connected = new ManualResetEvent(false);
            GPSinterface.Interpreter.Connected += delegate { connected.Set(); };
            // While schon_gemessen is set, Connect must not connect; the flag is cleared right
            // after so the other tests can connect again.
            ConfigManager.schon_gemessen = true;
            GPSinterface.Connect(file);
            ConfigManager.schon_gemessen = false;

            // Waits 1 s for a Connected event that must not come.
            Assert.False(connected.WaitOne(1000));
            File.Delete(file);
        }

        [Fact]
        public void TwoDimensionalFixHasNoAltitude()
        {
            // In NMEA 0183, GSA mode 2 is a 2D fix, so the RMC position comes without an altitude.
            TestSupport.Feed(TestSupport.Sentence("GPGSA,A,2,01,02,03,,,,,,,,,,2.0,1.0,1.7"),
                TestSupport.Sentence("GPRMC,120000.00,A,4730.00000,N,00815.00000,E,0.0,0.0,111226,,"));

            Assert.True(GPSinterface.GotFix2D);
            Assert.False(GPSinterface.GotFix3D);
            Assert.Equal(Distance.Empty, GPSinterface.CurrentAltitude);
            Assert.Null(GPSinterface.CurrentPosition3D);
        }

        [Fact]
        public void BearingNorthAveragesAcrossZeroDegrees()
        {
            TestSupport.Feed(TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 10, 350, 1.0));
            // Averaged as plain numbers, 350° and 10° give 180°. The asserted range of 0 to 10°
            // needs an average that wraps across 0°, where the mean direction of the two is 0°.
            TestSupport.Feed(TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 10, 10, 1.0));

            Assert.InRange(GPSinterface.CurrentBearing, 0, 10);
        }

        [Fact]
        public void SentenceWithWrongChecksumIsIgnored()
        {
            // Index 2 of the fix is taken as the RMC sentence; its last two characters, the hex
            // checksum, become "00" so that they no longer match.
            string rmc = TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 0, 0, 1.0)[2];
            TestSupport.Feed(TestSupport.Sentence("GPGSA,A,3,01,02,03,04,,,,,,,,,2.0,1.0,1.7"), rmc.Substring(0, rmc.Length - 2) + "00");

            // The GSA sentence brings no coordinates and the RMC is dropped, so no position is
            // set.
            Assert.Null(GPSinterface.CurrentPosition);
        }

        [Fact]
        public void PositionAboveMaximumHDOPIsIgnored()
        {
            // The fix below has HDOP 6, above the limit of 4, so its position must be dropped,
            // while the second fix with HDOP 2 is taken.
            GPSinterface.SetMaximumHDOP(4);
            TestSupport.Feed(TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 0, 0, 6.0));

            Assert.Null(GPSinterface.CurrentPosition);
            Assert.Equal(4, ConfigManager.maxhdop);

            TestSupport.Feed(TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 0, 0, 2.0));
            Assert.NotNull(GPSinterface.CurrentPosition);
            GPSinterface.SetMaximumHDOP(8);
        }

        [Fact]
        public void RunningMeasurementRecordsMovingReceiver()
        {
            // 10 knots east: about 5.1 m a second, climbing 1 m a second
            DateTime utc = new DateTime(2026, 6, 1, 8, 0, 0, DateTimeKind.Utc);
            // 0.0000686° of longitude at 47.5° N is about 0.0000686 × 111 320 m × cos 47.5° ≈ 5.16
            // m, close to the 5.14 m that 10 knots covers in a second.
            double step = 0.0000686;
            Func<int, string[]> fix = second => TestSupport.Fix(utc.AddSeconds(second), 47.5, 8.25 + second * step, 430 + second, 10, 90, 1.0);
            // the interpreter averages the last five positions and the last three altitudes
            for (int second = -5; second <= 0; second++)
                TestSupport.Feed(fix(second));
            // After seconds −5 to 0, the averaged altitude is (428 + 429 + 430) / 3 = 429, the
            // minimum asserted below. The fixes of seconds 1 to 3 raise it to 430, 431 and 432,
            // the maximum.
            Measurement measurement = new Measurement(false);
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            measurement.Start();
            int taken = 0;
            // Each pass waits up to 60 × 50 ms = 3 s for one more point and only then feeds the
            // next second. Point n is therefore taken after the fix of second n − 1, and the
            // fourth pass feeds nothing.
            for (int second = 1; second <= 4; second++)
            {
                // the next position right after each point taken
                for (int i = 0; i < 60 && measurement.Count == taken; i++)
                    Thread.Sleep(50);
                taken = measurement.Count;
                if (second < 4)
                    TestSupport.Feed(fix(second));
            }
            // Stop is requested, then the status is polled for up to 30 × 100 ms = 3 s until it
            // reads Stopped.
            measurement.Stop(false);
            for (int i = 0; i < 30 && measurement.Status != Measurement.MeasurementStatus.Stopped; i++)
                Thread.Sleep(100);

            Assert.Equal(Measurement.MeasurementStatus.Stopped, measurement.Status);
            Assert.Equal(4, taken);
            double leg = MeasurementsManager.CalculateDistance2D(47.5, 8.25, 47.5, 8.25 + step);
            // Four points give three legs, each one step of longitude long.
            Assert.Equal(3 * leg, measurement.Distance2D.ToMeters().Value, 3);
            // One leg is covered each second, so its length in metres equals the top speed in m/s.
            Assert.Equal(leg, measurement.MaximumSpeed.ToMetersPerSecond().Value, 1);
            Assert.Equal(429, measurement.MinimumAltitude.ToMeters().Value, 6);
            Assert.Equal(432, measurement.MaximumAltitude.ToMeters().Value, 6);
            // MeteringTime must be at least 3.9 s and no more than the wall-clock time the
            // stopwatch measured from just before Start.
            Assert.InRange(measurement.MeteringTime, TimeSpan.FromSeconds(3.9), watch.Elapsed);
        }
    }
}
