/*
 * Checks the program's startup pieces through their public entry points. The main form must have
 * its tabs and default modules, closing it must write the config file, and values saved to the
 * config file must come back on load. Tests that change ConfigManager's static fields set them
 * back afterwards, because later tests share that state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GPSmeter_core;
using GPSmeter_core.Controls;
using Xunit;

namespace GPSmeter.Tests
{
    public class StartTests
    {
        public StartTests()
        {
            TestSupport.Start();
        }

        private static string ConfigFile
        {
            // Both config tests delete this file when they are done, so each run starts without
            // it.
            get { return Path.Combine(Core.Homepath, "GPSmeterPE.cfg"); }
        }

        [Fact]
        public void MainFormHasTheTabsAndTheDefaultModules()
        {
            using (GPSmeterPE_WM.MainForm form = new GPSmeterPE_WM.MainForm())
            {
                TabControl tabs = null;
                foreach (Control control in form.Controls)
                    if (control is TabControl)
                        tabs = (TabControl)control;

                // There are eleven pages, and the last one, index 10, holds the default modules in
                // the order listed below. tabs stays null if no direct child is a TabControl, and
                // then this line throws.
                Assert.Equal(11, tabs.TabPages.Count);
                List<string> modules = new List<string>();
                foreach (Control control in tabs.TabPages[10].Controls)
                {
                    // Each control is labelled by its type plus its MyMode, so controls of the
                    // same type are told apart by mode.
                    string mode = control is SpeedDistanceDisplay_CTRL ? ((SpeedDistanceDisplay_CTRL)control).MyMode.ToString() :
                        control is Tendency_CTRL ? ((Tendency_CTRL)control).MyMode.ToString() : "";
                    modules.Add(control.GetType().Name + " " + mode);
                }
                Assert.Equal(new string[] { "Tendency_CTRL Acelleration", "Tendency_CTRL VerticalSpeed", "SpeedDistanceDisplay_CTRL RouteLength",
                    "SpeedDistanceDisplay_CTRL Beeline", "SpeedDistanceDisplay_CTRL CurrentSpeed", "SpeedDistanceDisplay_CTRL CurrentAltitude" }, modules);
            }
        }

        [Fact]
        public void ClosingTheMainFormWritesTheConfig()
        {
            File.Delete(ConfigFile);
            ConfigManager.limits_battery = 42;
            GPSmeterPE_WM.MainForm form = new GPSmeterPE_WM.MainForm();
            // Reading Handle creates the window, so Close goes through the form's closing message
            // and is not just a dispose.
            IntPtr handle = form.Handle;
            form.Close();
            // MeasurementsManager is started again and the battery limit reset before the
            // assertion, so shared state is restored even if the assertion fails.
            MeasurementsManager.Start();
            ConfigManager.limits_battery = 0;

            Assert.Contains("<battery>42</battery>", File.ReadAllText(ConfigFile));
            File.Delete(ConfigFile);
        }

        [Fact]
        public void ConfigIsSavedAndLoaded()
        {
            ConfigManager.limits_topspeed = 130;
            ConfigManager.limits_topspeed_activated = true;
            ConfigManager.trackgraphic_trackcolor = Color.Red;
            ConfigManager.CoordinateSystem = ConfigManager.CoordinateSystems.UTM;
            ConfigManager.GPS_COM = "/tmp/gps0";
            ConfigManager.SaveConfigData();
            SetDefaults();

            // SetDefaults overwrote every value first, so passing asserts show each value came
            // from the file.
            ConfigManager.LoadConfigData();
            File.Delete(ConfigFile);

            Assert.Equal(130, ConfigManager.limits_topspeed);
            Assert.True(ConfigManager.limits_topspeed_activated);
            // Colours are compared as ARGB because Color equality also compares whether a colour
            // is a named one.
            Assert.Equal(Color.Red.ToArgb(), ConfigManager.trackgraphic_trackcolor.ToArgb());
            Assert.Equal(ConfigManager.CoordinateSystems.UTM, ConfigManager.CoordinateSystem);
            Assert.Equal("/tmp/gps0", ConfigManager.GPS_COM);
            // Resets the shared statics for the tests that follow.
            SetDefaults();
        }

        private static void SetDefaults()
        {
            ConfigManager.limits_topspeed = 0;
            ConfigManager.limits_topspeed_activated = false;
            ConfigManager.trackgraphic_trackcolor = Color.Black;
            ConfigManager.CoordinateSystem = ConfigManager.CoordinateSystems.DegreeMinuteSecond;
            ConfigManager.GPS_COM = "COM4:";
        }
    }
}
