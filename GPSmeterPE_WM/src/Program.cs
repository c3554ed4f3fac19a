using System;
using System.IO;
using System.Windows.Forms;

using GPSmeter_core;

namespace GPSmeterPE_WM
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Init must finish first, because the MainForm constructor already reads ConfigManager
            // settings.
            Init();
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Loads the configuration and the stored data and starts the managers.
        /// </summary>
        public static void Init()
        {
            // CreateDirectory does nothing for existing folders, so the storage folders are always
            // present before any loading.
            Directory.CreateDirectory(Core.MeasurementsPath);
            Directory.CreateDirectory(Core.WaypointsPath);
            Directory.CreateDirectory(Core.OverlaysPath);
            // The config is loaded before the managers start and before the network flag below is
            // read.
            ConfigManager.LoadConfigData();
            GPSinterface.Init();
            MeasurementsManager.Start();
            MeasurementsManager.LoadMeasurements();
            WaypointsManager.LoadWaypoints();
            if (ConfigManager.enablenetworkinterface)
                NetworkManager.Start();
        }
    }
}
