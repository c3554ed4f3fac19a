/*
 * Checks ConfigManager's language switch and the unit formatting of MeasurementsManager. Setting
 * LangID changes what myLanguageManager.Translate returns. FormatSpeed and FormatLength are driven
 * through each unit setting with known values and expected texts. Each test puts the shared static
 * settings (language, unit, thread culture) back in a finally block.
 */
using System;
using System.Globalization;
using System.Threading;
using GeoFramework;
using GPSmeter_core;
using Xunit;

namespace GPSmeter.Tests
{
    public class LanguageAndUnitTests
    {
        public LanguageAndUnitTests()
        {
            TestSupport.Start();
        }

        [Fact]
        public void LangIDSwitchesTheTranslatedTexts()
        {
            try
            {
                ConfigManager.LangID = "DE";
                Assert.Equal("Geschwindigkeit", ConfigManager.myLanguageManager.Translate("Speed"));
                // A key with no German entry comes back unchanged.
                Assert.Equal("every 5 seconds", ConfigManager.myLanguageManager.Translate("every 5 seconds"));

                ConfigManager.LangID = "RU";
                Assert.Equal("Скорость", ConfigManager.myLanguageManager.Translate("Speed"));
                // For these three languages the test checks only that the text differs from the
                // English one.
                foreach (string lang in new string[] { "FR", "IT", "ES" })
                {
                    ConfigManager.LangID = lang;
                    Assert.NotEqual("Speed", ConfigManager.myLanguageManager.Translate("Speed"));
                }

                ConfigManager.LangID = "EN";
                Assert.Equal("Speed", ConfigManager.myLanguageManager.Translate("Speed"));
            }
            finally
            {
                // Set back even when an assert fails, so the following tests see English texts.
                ConfigManager.LangID = "EN";
            }
        }

        [Fact]
        public void FormatSpeedShowsEachSpeedUnit()
        {
            // 18.52 km/h is 10 knots, 16.09344 km/h is 10 mph and 3.048 m/s is 10 ft/s. For pace,
            // 11 km/h is 60 / 11 = 5.4545 min per km, or 5 min 27.3 s, shown as "05m27s/km". At
            // rest the pace would be endless, so "0 min/km" is expected.
            object[][] cases = {
                new object[] { ConfigManager.SpeedUnits.KilometersPerHour, new Speed(10, SpeedUnit.MetersPerSecond), "36.0 km/h" },
                new object[] { ConfigManager.SpeedUnits.KilometersPerSecond, new Speed(1500, SpeedUnit.MetersPerSecond), "1.5 km/s" },
                new object[] { ConfigManager.SpeedUnits.Knots, new Speed(18.52, SpeedUnit.KilometersPerHour), "10 kts" },
                new object[] { ConfigManager.SpeedUnits.StatuteMilesPerHour, new Speed(16.09344, SpeedUnit.KilometersPerHour), "10.0 mph" },
                new object[] { ConfigManager.SpeedUnits.FeetPerSecond, new Speed(3.048, SpeedUnit.MetersPerSecond), "10.0 ft/s" },
                new object[] { ConfigManager.SpeedUnits.MetersPerSecond, new Speed(36, SpeedUnit.KilometersPerHour), "10.0 m/s" },
                new object[] { ConfigManager.SpeedUnits.MinutesPerKilometer, new Speed(11, SpeedUnit.KilometersPerHour), "05m27s/km" },
                new object[] { ConfigManager.SpeedUnits.MinutesPerKilometer, Speed.AtRest, "0 min/km" },
                new object[] { ConfigManager.SpeedUnits.MinutesPerMile, new Speed(11, SpeedUnit.StatuteMilesPerHour), "05m27s/mi" }
            };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            ConfigManager.SpeedUnits speedunit = ConfigManager.SpeedUnit;
            try
            {
                // The invariant culture makes the decimal point ".", so the expected texts hold on
                // any machine.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                foreach (object[] c in cases)
                {
                    ConfigManager.SpeedUnit = (ConfigManager.SpeedUnits)c[0];
                    // Each case sets the unit first, since the output depends on
                    // ConfigManager.SpeedUnit and not on an argument.
                    Assert.Equal((string)c[2], MeasurementsManager.FormatSpeed((Speed)c[1]));
                }
            }
            finally
            {
                ConfigManager.SpeedUnit = speedunit;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FormatLengthShowsEachLengthUnit()
        {
            // 1000 m is 3280.84 ft, shown as "3281 ft", and 100 m is 328.08 ft, shown as "328 ft".
            // These short lengths are expected in feet under the statute and nautical settings. In
            // metric, 850.4 m stays "850 m" and 12.34 km becomes "12.3 km".
            object[][] cases = {
                new object[] { ConfigManager.LenghtUnits.metric, new Distance(12.34, DistanceUnit.Kilometers), "12.3 km" },
                new object[] { ConfigManager.LenghtUnits.metric, new Distance(850.4, DistanceUnit.Meters), "850 m" },
                new object[] { ConfigManager.LenghtUnits.statute, new Distance(2.5, DistanceUnit.StatuteMiles), "2.5 mi" },
                new object[] { ConfigManager.LenghtUnits.statute, new Distance(1000, DistanceUnit.Meters), "3281 ft" },
                new object[] { ConfigManager.LenghtUnits.nautical, new Distance(3.5, DistanceUnit.NauticalMiles), "3.5 NM" },
                new object[] { ConfigManager.LenghtUnits.nautical, new Distance(100, DistanceUnit.Meters), "328 ft" }
            };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            ConfigManager.LenghtUnits lenghtunit = ConfigManager.LenghtUnit;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                foreach (object[] c in cases)
                {
                    ConfigManager.LenghtUnit = (ConfigManager.LenghtUnits)c[0];
                    // The flags are true, false here. The asserts below show that true, true
                    // spells the unit out as "Nautical miles", and false, false gives the number
                    // alone.
                    Assert.Equal((string)c[2], MeasurementsManager.FormatLength((Distance)c[1], true, false));
                }
                Assert.Equal("3.5 Nautical miles", MeasurementsManager.FormatLength(new Distance(3.5, DistanceUnit.NauticalMiles), true, true));
                Assert.Equal("3.5", MeasurementsManager.FormatLength(new Distance(3.5, DistanceUnit.NauticalMiles), false, false));
            }
            finally
            {
                ConfigManager.LenghtUnit = lenghtunit;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
