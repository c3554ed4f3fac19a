/*
 * Keeps one static list of Measurement objects with a selected index, and also a separate
 * measurement that exists from startup. It starts, pauses, resumes and stops both, and it loads
 * and saves the list on background threads. Every new or loaded measurement is inserted at index 0
 * and selected, so index 0 holds the most recently added entry. Reset starts a once-per-second
 * loop that plays a warning sound while ConfigManager's altitude or speed limits are exceeded. The
 * other static helpers turn positions, speeds, distances and time spans into strings using
 * ConfigManager's unit and coordinate settings, and compute sphere-based 2D and 3D distances.
 */
using System;
using System.Collections.Generic;
using GeoFramework;
using GeoFramework.Gps;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using OpenNETCF.WindowsCE;

namespace GPSmeter_core
{
    public class MeasurementsManager
    {

        #region attributes / static

        /// <summary>
        /// hilfsvariable for current measurement
        /// </summary>
        private static int currentmeasurementid = -1;

        /// <summary>
        /// Messungs-Thread für Compatibility-Mode
        /// </summary>
        private static Thread myThread = null;

        /// <summary>
        /// Aktuelle Messungen
        /// </summary>
        private static List<Measurement> myMeasurements = null;

        /// <summary>
        /// Expliziter Thread zum Laden von Messungen
        /// </summary>
        private static Thread myLoadingThread = null;

        /// <summary>
        /// Expliziter Thread zum Speichern von Messungen
        /// </summary>
        private static Thread mySavingThread = null;

        /// <summary>
        /// Die aktuell ausgewählte Messung
        /// </summary>
        public static int CurrentMeasurementID
        {
            get
            {
                // Returns the stored index only if it lies in [0, Count). For example, with three
                // measurements and a stored 5, the result is -1.
                if ((MeasurementsManager.Count>0)&&(currentmeasurementid>=0)&&(currentmeasurementid<MeasurementsManager.Count))
                    return currentmeasurementid;
                else
                    return -1;
            }
            set
            {
                // Any out-of-range value, including any value at all while the list is empty, is
                // stored as -1. Setting 0 on an empty list therefore leaves no selection.
                if ((MeasurementsManager.Count > 0) && (value >= 0) && (value < MeasurementsManager.Count))
                {
                        currentmeasurementid = value;
                }
                else
                    currentmeasurementid = -1;
                
            }
        }
        
        /// <summary>
        /// Das aktuell ausgewählte Measurement
        /// </summary>
        public static Measurement CurrentMeasurement
        {
            get
            {
                // Resolves through Get, so callers get null whenever there is no valid selection.
                if (CurrentMeasurementID >= 0)
                    return MeasurementsManager.Get(CurrentMeasurementID);
                else
                    return null;
            }
        }

       
        /// <summary>
        /// Eine Messung, die nach dem Start der Software immer vorhanden ist, und immer aufgezeichnet wird.
        /// </summary>
        private static Measurement oneTimeMeasurement = new Measurement(false);

        /// <summary>
        /// OneTime-Measurement
        /// </summary>
        public static Measurement OneTimeMeasurement
        {
            get { return oneTimeMeasurement; }
        }

        /// <summary>
        /// Setzt die OneTimeMeasurement zurück
        /// </summary>
        public static void ResetOTM()
        {
            if (OneTimeMeasurement == null)
            {
                oneTimeMeasurement = new Measurement(false);
                oneTimeMeasurement.UseMilisecondsInterval = true;
            }
            else
                OneTimeMeasurement.Clear();
            OneTimeMeasurement.UseMilisecondsInterval = true;
        }

        /// <summary>
        /// Pausiert die OneTimeMeasurement
        /// </summary>
        public static void PauseOTM()
        {
            // Each OTM control method first ensures an instance exists, so the following null
            // check always finds one and the call always reaches the measurement.
            if (OneTimeMeasurement == null)
            {
                oneTimeMeasurement = new Measurement(false);
                oneTimeMeasurement.UseMilisecondsInterval = true;
            }
            if (OneTimeMeasurement != null)
                OneTimeMeasurement.Pause();
        }

        /// <summary>
        /// Setzt die OneTimeMeasurement fort
        /// </summary>
        public static void ResumeOTM()
        {
            if (OneTimeMeasurement == null)
            {
                oneTimeMeasurement = new Measurement(false);
                oneTimeMeasurement.UseMilisecondsInterval = true;
            }
            if (OneTimeMeasurement != null)
                OneTimeMeasurement.Resume();
        }

        /// <summary>
        /// Startet die OneTimeMeasurement
        /// </summary>
        public static void StartOTM()
        {
            if (OneTimeMeasurement == null)
            {
                oneTimeMeasurement = new Measurement(false);
                oneTimeMeasurement.UseMilisecondsInterval = true;
            }
            if (OneTimeMeasurement != null)
                OneTimeMeasurement.Start();
        }

        /// <summary>
        /// Stopt die OneTimeMeasurement
        /// </summary>
        public static void StopOTM()
        {
            if (OneTimeMeasurement == null)
            {
                oneTimeMeasurement = new Measurement(false);
                oneTimeMeasurement.UseMilisecondsInterval = true;
            }
            // This passes false to Stop, while StopCurrent passes true for list measurements.
            if (OneTimeMeasurement != null)
                OneTimeMeasurement.Stop(false);
        }


        #endregion

        #region List-Manipulating

        /// <summary>
        /// Anzahl Messungen
        /// </summary>
        public static int Count
        {
            get
            {
                // Creating the list here means Count never fails before loading or adding, and
                // reports 0 in that case.
                if (myMeasurements == null)
                    myMeasurements = new List<Measurement>();
                return myMeasurements.Count;
            }
        }

        /// <summary>
        /// Holt die Messung mit dem gegebenen Index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static Measurement Get(int index)
        {
            if (myMeasurements == null)
                myMeasurements = new List<Measurement>();
            // Out-of-range indexes, including the -1 used for "no selection", return null instead
            // of throwing.
            if ((index>=0) && (index < myMeasurements.Count))
                return myMeasurements[index];
            else
                return null;
        }

        /// <summary>
        /// Fügt eine Messung hinzu, und wählt sie automatisch aus.
        /// </summary>
        public static void Add()
        {
            //Neue Messung hinzufügen und diese ausgewählt lassen
            if (myMeasurements == null)
                myMeasurements = new List<Measurement>();
            // Inserting at 0 shifts every existing entry up by one index. Selecting 0 afterwards
            // points the selection at the new entry, not at the one that was selected before.
            myMeasurements.Insert(0, new Measurement());
            MeasurementsManager.CurrentMeasurementID = 0;
        }

        /// <summary>
        /// Fügt eine Messung hinzu, und wählt sie automatisch aus.
        /// </summary>
        public static void Add(Measurement measurement)
        {
            //Neue Messung hinzufügen und diese ausgewählt lassen
            if (myMeasurements == null)
                myMeasurements = new List<Measurement>();
            // The passed object is inserted as given, without a null check, and becomes the
            // selection.
            myMeasurements.Insert(0, measurement);
            MeasurementsManager.CurrentMeasurementID = 0;

        }

        /// <summary>
        /// Fügt eine Messung hinzu, wählt sie aus und beginnt die Messung
        /// </summary>
        public static void AddAndStart()
        {
            if (myMeasurements == null)
                myMeasurements = new List<Measurement>();
            Measurement neuemessung = new Measurement();
            myMeasurements.Insert(0, neuemessung);
            MeasurementsManager.CurrentMeasurementID = 0;
            CurrentMeasurement.Start();
        }

        /// <summary>
        ///Entfernt die Messung an der gegebenen Stelle und löscht ihre Datei
        /// </summary>
        /// <param name="index"></param>
        public static void RemoveAt(int index)
        {
            
            if ((MeasurementsManager.Count>0) && (index >= 0) && (index < MeasurementsManager.Count))
            {
                try
                {
                    // The file is deleted before the entry is removed. If File.Exists or Delete
                    // throws, the empty catch leaves the measurement in the list and the selection
                    // unchanged.
                    if (File.Exists(Get(index).DBFilename))
                        File.Delete(Get(index).DBFilename);
                    myMeasurements.RemoveAt(index);
                    // A successful removal always clears the selection, even when a different
                    // entry than the selected one was removed.
                    MeasurementsManager.CurrentMeasurementID = -1;
                }
                catch (Exception e)
                {
                    
                }
            
            }
        }
        #endregion

        #region Messung kontrollieren

        /// <summary>
        /// Pausiert die aktuelle Messung
        /// </summary>
        public static void PauseCurrent()
        {
            // CurrentMeasurement is read twice and is resolved from the ID again each time. The
            // control methods do nothing when there is no selection.
            if (MeasurementsManager.CurrentMeasurement!=null)
                MeasurementsManager.CurrentMeasurement.Pause();
        }

        /// <summary>
        /// Setzt die aktuelle Messung fort
        /// </summary>
        public static void ResumeCurrent()
        {
            if (MeasurementsManager.CurrentMeasurement != null)
                MeasurementsManager.CurrentMeasurement.Resume();
        }
        /// <summary>
        /// Startet die aktuelle Messung
        /// </summary>
        public static void StartCurrent()
        {
            if (MeasurementsManager.CurrentMeasurement != null)
                MeasurementsManager.CurrentMeasurement.Start();
        }

        /// <summary>
        /// Stoppt die aktuelle Messung
        /// </summary>
        public static void StopCurrent()
        {
            if (MeasurementsManager.CurrentMeasurement != null)
                MeasurementsManager.CurrentMeasurement.Stop(true);
        }


        /// <summary>
        /// Setzt die Messungen zurück und startet den Messungs-Thread, falls er noch nicht läuft
        /// </summary>
        public static void Reset()
        {
            // Discards all listed measurements without saving them. The selection field is not
            // changed, but it reads -1 afterwards because Count is 0.
            myMeasurements = new List<Measurement>();
            // Guarding on isMeasuring keeps repeated Reset or Start calls from starting a second
            // Runner while one is still looping.
            if (!isMeasuring)
            {                
                isMeasuring = true;
                myThread = new Thread(new ThreadStart(Runner));
                myThread.IsBackground = true;
                myThread.Name = "GPSmeter measuring thread";
                myThread.Start();
            }
        }

        /// <summary>
        /// Setzt die Messungen zurück und startet den Messungs-Thread
        /// </summary>
        public static void Start()
        {
            // Same as Reset, including clearing the list.
            Reset();
        }

        /// <summary>
        /// In Kompatibilitätsmode: Stoppt Messung
        /// </summary>
        public static void Stop()
        {
            // Only clears the flag. Runner notices it at its next loop check, after the current
            // one-second sleep, so up to about a second later.
            isMeasuring = false;
        }


        /// <summary>
        /// Shared by Reset, Stop and Runner. Runner sets it back to false when it exits, which lets
        /// a later Reset start a new loop.
        /// </summary>
        private static bool isMeasuring = false;
               
        /// <summary>
        /// Handling-Thread für Compatibility- und Demo-Mode
        /// </summary>
        private static void Runner()
        {
            // Per-run counters. seccounter counts ticks only while unregistered, soundcounter
            // paces repeated warnings, and topvalues remembers whether the limits are currently
            // exceeded.
            int seccounter = 0;
            int soundcounter = 0;
            bool topvalues = false;

            // The loop ends when ConfigManager.schon_gemessen becomes true or when Stop clears
            // isMeasuring.
            while ((!ConfigManager.schon_gemessen) && (isMeasuring))
            {
                Thread.Sleep(1000);
                // Resetting the system idle timer every tick keeps the device's idle timeout from
                // running out while the loop runs.
                PowerManagement.ResetSystemIdleTimer();
                if (ConfigManager.IsRegistered == false)
                {
                    seccounter++;
                    // An equality test, so this fires once, on the tick where the count reaches
                    // ConfigManager.seccounter. It stops the GPS interpreter, shows the message
                    // box and sets schon_gemessen, which ends the loop.
                    if (ConfigManager.seccounter == seccounter)
                    {
                        ((GeoFramework.Gps.Interpreter)GPSmeter_core.GPSinterface.Interpreter).Stop();
                        ConfigManager.ShowUnregRestrictionMessageBox();
                        ConfigManager.schon_gemessen = true;
                    }

                }
                // The warning logic runs only with a 2D fix. Without one, both counters keep their
                // values until the fix returns.
                if (GPSinterface.GotFix2D)
                {
                    // Dropping back under the limits resets soundcounter. The next time a limit is
                    // crossed, the sound plays on the first tick.
                    if (TopValuesPassed)
                        topvalues = true;
                    else
                    {
                        topvalues = false;
                        soundcounter = 0;
                    }

                    if (((soundcounter == 0) && topvalues))
                    {
                        // With warning sounds turned off the counter still advances, so only the
                        // sound is skipped and the timing is unchanged.
                        if (ConfigManager.warningsounds == true) ConfigManager.PlaySound("Warning");
                        soundcounter = 1;
                    }
                    if (soundcounter > 0) soundcounter++;
                    if (soundcounter >= 10)
                    {
                        soundcounter = 0;
                    }
                }

            }

            // Cleared on every exit path, including the exit after the one-time message, so Reset
            // can start the loop again.
            isMeasuring = false;
        }

        /// <summary>
        /// Liegen Höhe (m) oder Geschwindigkeit (km/h) über den aktivierten Grenzwerten der Warnungen?
        /// </summary>
        public static bool TopValuesPassed
        {
            // True if either activated limit is exceeded, using strict greater-than. Speed is
            // converted to km/h first, but altitude is compared using the raw Value of
            // CurrentAltitude with no conversion.
            get { return (ConfigManager.limits_topaltitude_activated && GPSinterface.CurrentAltitude.Value > ConfigManager.limits_topaltitude) || (ConfigManager.limits_topspeed_activated && GPSinterface.CurrentSpeed.ToKilometersPerHour().Value > ConfigManager.limits_topspeed); }
        }
        #endregion

        #region Save/Load


        /// <summary>
        /// True only while LoadingThread runs. The UI can poll it through IsLoading.
        /// </summary>
        private static bool isloading = false;
        /// <summary>
        /// Ist die Messung gerade am laden?
        /// </summary>
        public static bool IsLoading
        {
            get { return MeasurementsManager.isloading; }
        }

        //Hilfsvariable für gegebenen Lade-Pfad
        private static string pathToLoad = "";

        /// <summary>
        /// Lädt alle Messungen aus dem Default-Measurements-Pfad
        /// </summary>
        public static void LoadMeasurements()
        {
            // Uses Core.MeasurementsPath and returns right away, because the loading happens on a
            // thread.
            LoadMeasurements(GPSmeter_core.Core.MeasurementsPath);
            
        }

        /// <summary>
        /// Lädt alle Messungen aus dem angegebenen Verzeichnis
        /// </summary>
        public static void LoadMeasurements(string PathToFolder)
        {
            // ThreadStart takes no arguments, so the path is passed through this static field. A
            // second call made before the first thread reads it changes the folder that thread
            // loads.
            pathToLoad = PathToFolder;
            myLoadingThread = new Thread(new ThreadStart(LoadingThread));
            // Below-normal priority keeps loading from competing with the UI. As a background
            // thread it does not keep the process alive when the application exits.
            myLoadingThread.Priority = ThreadPriority.BelowNormal;
            myLoadingThread.IsBackground = true;
            myLoadingThread.Start();
        }

        /// <summary>
        /// Der Thread, der die Messungen lädt
        /// </summary>
        private static void LoadingThread()
        {
            // If the folder does not exist, the existing list is left as it is and only the flag
            // changes.
            isloading = true;
            if (Directory.Exists(pathToLoad))
            {
                // The list is replaced before any file is read, so other threads see Count growing
                // while the files load.
                myMeasurements = new List<Measurement>();
                // Only files with the .msr extension directly in this folder are picked up, not
                // files in subfolders.
                string[] msrfiles = System.IO.Directory.GetFiles(pathToLoad, "*.msr");
                for (int i = 0; i < msrfiles.Length; i++)
                {
                    Measurement measurement = new Measurement();
                    measurement.Load(msrfiles[i]);
                    // Add inserts at 0 and selects the entry, so the order is reversed. For files
                    // a, b and c returned in that order, the list becomes c, b, a, with c
                    // selected.
                    Add(measurement);
                }             
            }
            isloading = false;
        }


        /// <summary>
        /// True only while SavingThread is working through the list. The flag is exposed through
        /// IsSaving.
        /// </summary>
        private static bool issaving = false;
        /// <summary>
        /// Gibt an, ob gerade Messungen gespeichert werden
        /// </summary>
        public static bool IsSaving
        {
            get{return issaving;}
        }
        /// <summary>
        /// Speichert alle nicht gespeicherten Messungen
        /// </summary>
        public static void SaveMeasurements()
        {
            mySavingThread = new Thread(new ThreadStart(SavingThread));
            mySavingThread.Priority= ThreadPriority.BelowNormal;
            // A foreground thread, unlike the loading thread, so the process does not end until
            // the save loop finishes.
            mySavingThread.IsBackground = false;
            mySavingThread.Start();
        }

        /// <summary>
        /// Der Thread, der alle Messungen abspeichert
        /// </summary>
        private static void SavingThread()
        {
            issaving = true;
            // Count is read again on every pass, and Save(true, true) is called on each entry.
            // Whether an entry actually writes anything is decided inside Save.
            for (int i = 0; i < Count; i++)
                Get(i).Save(true,true);
            issaving = false;
        }
        #endregion


        #region Einheitenumrechnungen

        /// <summary>
        /// Decimal degrees give a fixed nine-character number plus a degree sign. Every other
        /// setting, including the grid systems, falls back to degrees-minutes-seconds with N/S.
        /// </summary>
        public static string FormatLatitude(double coord)
        {
            string s = "";
            switch (ConfigManager.CoordinateSystem)
            {
                case ConfigManager.CoordinateSystems.DecimalDegree: s = ConvertToEightLength(coord) + "°"; break;
                case ConfigManager.CoordinateSystems.DegreeMinute: s = Latitude2DM(coord); break;
                default: s = Latitude2DMS(coord); break;

            }
            return s;
        }

        /// <summary>
        /// Same choice as FormatLatitude, but with E/W hemisphere letters.
        /// </summary>
        public static string FormatLongitude(double coord)
        {
            string s = "";
            switch (ConfigManager.CoordinateSystem)
            {
                case ConfigManager.CoordinateSystems.DecimalDegree: s = ConvertToEightLength(coord) + "°"; break;
                case ConfigManager.CoordinateSystems.DegreeMinute: s = Longitude2DM(coord); break;
                default: s = Longitude2DMS(coord); break;
            }
            return s;
        }

        /// <summary>
        /// A null position gives an empty string. The grid formats produce one combined string, and
        /// the lat/lon formats join latitude and longitude with the given separator. The grid
        /// helpers take longitude first.
        /// </summary>
        public static string FormatPosition(Position pos, string separator)
        {
            string s = "";
            if (pos != null)
            {
                switch (ConfigManager.CoordinateSystem)
                {
                    case ConfigManager.CoordinateSystems.UTM: s = LL2UTM(pos.Longitude.DecimalDegrees, pos.Latitude.DecimalDegrees); break;
                    case ConfigManager.CoordinateSystems.Maidenhead: s = LL2MH(pos.Longitude.DecimalDegrees, pos.Latitude.DecimalDegrees); break;
                    case ConfigManager.CoordinateSystems.SwissGrid: s = ToSwissGrid(pos.Longitude.DecimalDegrees, pos.Latitude.DecimalDegrees); break;
                    default: s = MeasurementsManager.FormatLatitude(pos.Latitude.DecimalDegrees) + separator + MeasurementsManager.FormatLongitude(pos.Longitude.DecimalDegrees); break;
                }      
            }
            return s;
        }

        /// <summary>
        /// Same as the overload above, but the separator is fixed to a single space.
        /// </summary>
        public static string FormatPosition(Position pos)
        {
            string s = "";
            if (pos != null)
            {
                switch (ConfigManager.CoordinateSystem)
                {
                    case ConfigManager.CoordinateSystems.UTM: s = LL2UTM(pos.Longitude.DecimalDegrees, pos.Latitude.DecimalDegrees); break;
                    case ConfigManager.CoordinateSystems.Maidenhead: s = LL2MH(pos.Longitude.DecimalDegrees, pos.Latitude.DecimalDegrees); break;
                    case ConfigManager.CoordinateSystems.SwissGrid: s = ToSwissGrid(pos.Longitude.DecimalDegrees, pos.Latitude.DecimalDegrees); break;
                    default: s = MeasurementsManager.FormatLatitude(pos.Latitude.DecimalDegrees) + " " + MeasurementsManager.FormatLongitude(pos.Longitude.DecimalDegrees); break;
                }
            }
            return s;
        }

        /// <summary>
        /// In the metric setting the speed is first converted with ToMetricUnitType. The chosen
        /// SpeedUnit then decides the output: one decimal for most units, whole numbers for knots,
        /// and pace formats for the minutes-per units.
        /// </summary>
        public static string FormatSpeed(Speed spd)
        {
            if (ConfigManager.LenghtUnit == ConfigManager.LenghtUnits.metric)
                spd = spd.ToMetricUnitType();


            switch (ConfigManager.SpeedUnit)
            {
                case ConfigManager.SpeedUnits.FeetPerSecond:  
                    return String.Format("{0:F1}", spd.ToFeetPerSecond().Value) + " ft/s";
                    
                case ConfigManager.SpeedUnits.KilometersPerHour:
                    return String.Format("{0:F1}", spd.ToKilometersPerHour().Value) + " km/h";
                    
                case ConfigManager.SpeedUnits.KilometersPerSecond:
                    return String.Format("{0:F1}", spd.ToKilometersPerSecond().Value) + " km/s";
                    
                case ConfigManager.SpeedUnits.Knots:
                    return System.Math.Round(spd.ToKnots().Value, 0) + " kts";
                    
                case ConfigManager.SpeedUnits.MetersPerSecond:
                    return String.Format("{0:F1}", spd.ToMetersPerSecond().Value) + " m/s";
                    
                case ConfigManager.SpeedUnits.StatuteMilesPerHour:
                    return String.Format("{0:F1}", spd.ToStatuteMilesPerHour().Value) + " mph";
                    
                case ConfigManager.SpeedUnits.MinutesPerKilometer:
                    {
                        // Zero or negative speed returns a fixed text instead of dividing by zero.
                        if (spd.Value > 0)
                        {
                            // Turns km/s into km per minute and inverts it to get minutes per km.
                            // For example, 12 km/h is 1/300 km/s, which is 0.2 km/min, or 5
                            // minutes per km, shown as 05m00s/km.
                            double dbl = 1 / (spd.ToKilometersPerSecond().Value * 60);
                            string result = ((int)dbl).ToString();
                            // Padding applies only below 10, so slow paces print more digits. For
                            // example, 0.5 km/h gives 120m00s/km.
                            if (dbl < 10) result = "0" + result;
                            // Both minutes and seconds are cut off with (int) rather than rounded.
                            // A result a hair below a whole minute therefore shows as 59 seconds
                            // of the previous minute.
                            double sec = ((dbl - System.Math.Floor(dbl)) * 60);
                            string resultsec = ((int)sec).ToString();
                            if (sec < 10) resultsec = "0" + resultsec;
                            return result + "m" + resultsec + "s/km";
                        }
                        else
                            return "0 min/km";
                    }

                case ConfigManager.SpeedUnits.MinutesPerMile:
                    {
                        if (spd.Value > 0)
                        {
                            // Minutes per mile is 60 divided by mph. For example, 7.5 mph gives 8,
                            // shown as 08m00s/mi, and 6 mph gives 10m00s/mi.
                            double dbl = 60 / spd.ToStatuteMilesPerHour().Value;
                            string result = ((int)dbl).ToString();
                            if (dbl < 10) result = "0" + result;
                            double sec = (dbl - System.Math.Floor(dbl)) * 60;
                            string resultsec = ((int)sec).ToString();
                            if (sec < 10) resultsec = "0" + resultsec;
                            return result + "m" + resultsec + "s/mi";
                        }
                        else
                            return "0 min/mi";
                    }
                default:
                    return String.Format("{0:F1}", spd.ToStatuteMilesPerHour().Value) + " mph";
                    

            }
        }
        /// <summary>
        /// Uses the same conversions and pace arithmetic as FormatSpeed, but with no unit suffix.
        /// The pace formats still end in "s", and the zero case reads "0 min".
        /// </summary>
        public static string FormatSpeed_nounit(Speed spd)
        {
            if (ConfigManager.LenghtUnit == ConfigManager.LenghtUnits.metric)
                spd = spd.ToMetricUnitType();


            switch (ConfigManager.SpeedUnit)
            {
                case ConfigManager.SpeedUnits.FeetPerSecond:
                    return String.Format("{0:F1}", spd.ToFeetPerSecond().Value);

                case ConfigManager.SpeedUnits.KilometersPerHour:
                    return String.Format("{0:F1}", spd.ToKilometersPerHour().Value);

                case ConfigManager.SpeedUnits.KilometersPerSecond:
                    return String.Format("{0:F1}", spd.ToKilometersPerSecond().Value);

                case ConfigManager.SpeedUnits.Knots:
                    return System.Math.Round(spd.ToKnots().Value, 0) + "";

                case ConfigManager.SpeedUnits.MetersPerSecond:
                    return String.Format("{0:F1}", spd.ToMetersPerSecond().Value);

                case ConfigManager.SpeedUnits.StatuteMilesPerHour:
                    return String.Format("{0:F1}", spd.ToStatuteMilesPerHour().Value);

                case ConfigManager.SpeedUnits.MinutesPerKilometer:
                    {
                        if (spd.Value > 0)
                        {
                            double dbl = 1/(spd.ToKilometersPerSecond().Value*60);
                            string result = ((int)dbl).ToString();
                            if (dbl < 10) result="0" + result;
                            double sec = ((dbl - System.Math.Floor(dbl)) * 60);
                            string resultsec = ((int)sec).ToString();
                            if (sec < 10) resultsec = "0" + resultsec;
                            return result + "m" + resultsec + "s";
                        }
                        else
                            return "0 min";
                    }

                case ConfigManager.SpeedUnits.MinutesPerMile:
                    {
                        if (spd.Value > 0)
                        {
                            double dbl = 60 / spd.ToStatuteMilesPerHour().Value;
                            string result = ((int)dbl).ToString();
                            if (dbl < 10) result = "0" + result;
                            double sec = (dbl - System.Math.Floor(dbl))*60;
                            string resultsec = ((int)sec).ToString();
                            if (sec < 10) resultsec = "0" + resultsec;
                            return result + "m" + resultsec + "s";
                        }
                        else
                            return "0 min";
                    }
                default:
                    return String.Format("{0:F1}", spd.ToStatuteMilesPerHour().Value);


            }
        }

        /// <summary>
        /// longunit returns the translated full name, and otherwise a fixed abbreviation. Unknown
        /// settings return "mph" whatever longunit is.
        /// </summary>
        public static string GetSpeedUnit(bool longunit)
        {
            switch (ConfigManager.SpeedUnit)
            {
                case ConfigManager.SpeedUnits.FeetPerSecond:
                    if (longunit)
                        return ConfigManager.myLanguageManager.Translate("Feets per second");
                    else
                        return "ft/s";
                    
                case ConfigManager.SpeedUnits.KilometersPerHour:
                    if (longunit)
                        return ConfigManager.myLanguageManager.Translate("Kilometers per hour");
                    else
                        return "km/h";
                    
                case ConfigManager.SpeedUnits.KilometersPerSecond:
                    if (longunit)
                        return ConfigManager.myLanguageManager.Translate("Kilometers per second");
                    else
                        return "km/s";
                    
                case ConfigManager.SpeedUnits.Knots:
                    if (longunit)
                        return ConfigManager.myLanguageManager.Translate("Knots");
                    else
                        return "kts";
                    
                case ConfigManager.SpeedUnits.MetersPerSecond:
                    if (longunit)
                        return ConfigManager.myLanguageManager.Translate("Meters per second");
                    else
                        return "m/s";
                    
                case ConfigManager.SpeedUnits.StatuteMilesPerHour:
                    if (longunit)
                        return ConfigManager.myLanguageManager.Translate("Statute miles per hour");
                    else
                        return "mph";
                    
                case ConfigManager.SpeedUnits.MinutesPerKilometer:
                    if (longunit)
                        return ConfigManager.myLanguageManager.Translate("Minutes per kilometer");
                    else
                        return "min/km";
                    
                case ConfigManager.SpeedUnits.MinutesPerMile:
                    if (longunit)
                        return ConfigManager.myLanguageManager.Translate("Minutes per mile");
                    else
                        return "min/mi";
                    
                default:
                    return "mph";
            }
            
            
        }

        /// <summary>
        /// The unit strings stay empty unless inclunits is set. When set, each one carries its own
        /// leading space, and longunits swaps in the translated full name.
        /// </summary>
        public static string FormatLength(Distance dist, bool inclunits, bool longunits)
        {
            string kmunit = "";
            string miunit = "";
            string munit = "";
            string ydunit = "";
            string ftunit = "";
            string nmunit = "";

            if (inclunits)
            {
                kmunit = " km";
                if (longunits)
                    kmunit = " " + ConfigManager.myLanguageManager.Translate("Kilometers");

                miunit = " mi";
                if (longunits)
                    miunit = " " + ConfigManager.myLanguageManager.Translate("Miles"); 
             
                munit = " m";
                if (longunits)
                    munit = " " + ConfigManager.myLanguageManager.Translate("Meters");
              
                ydunit = " yd";
                if (longunits)
                    ydunit = " " + ConfigManager.myLanguageManager.Translate("Yards");
               
                ftunit = " ft";
                if (longunits)
                    ftunit = " " + ConfigManager.myLanguageManager.Translate("Feet");
          
                 nmunit = " NM";
                if (longunits)
                    nmunit = " " + ConfigManager.myLanguageManager.Translate("Nautical miles");
            }
            switch (ConfigManager.LenghtUnit)
            {
                case ConfigManager.LenghtUnits.metric:
                    // Above 10000 m, the length is shown in km with one decimal, so 12345 m gives
                    // 12.3 km. Exactly 10000 m stays in metres. Whole results print without a
                    // decimal (20000 m gives 20 km), and the number uses the current culture's
                    // decimal separator.
                    if (dist.ToMeters().Value > 10000)
                    {
                        return System.Math.Round(dist.ToMeters().Value / 1000,1) + kmunit;

                    }
                    else
                    {
                        return System.Math.Round(dist.ToMeters().Value) + munit;
                    }
                case ConfigManager.LenghtUnits.nautical:
                    // Nautical and statute lengths both switch at 10000 feet. For example, 12000
                    // ft in the statute setting gives 12000/5280, rounded to 2.3 mi. Below the
                    // threshold, both show whole feet.
                    if (dist.ToFeet().Value > 10000)
                    {
                        return System.Math.Round(dist.ToNauticalMiles().Value, 1) + nmunit;
                    }
                    else
                    {
                        return System.Math.Round(dist.ToFeet().Value) + ftunit;
                    }

                case ConfigManager.LenghtUnits.statute:
                    if (dist.ToFeet().Value > 10000)
                    {
                        return System.Math.Round(dist.ToStatuteMiles().Value, 1) + miunit;
                    }
                    else
                    {
                        return System.Math.Round(dist.ToFeet().Value) + ftunit;
                    }
                // A length setting outside the three handled cases yields an empty string.
                default: return "";
            }

        }

        /// <summary>
        /// Gibt die aktuelle Einheit des Längenmaßes aus
        /// </summary>
        /// <param name="dist"></param>
        /// <param name="longunits">ausführlicher String?</param>
        /// <returns></returns>
        public static string FormatLength_unitonly(Distance dist, bool longunits)
        {
            
            // The thresholds match FormatLength, so the unit returned here matches the number
            // FormatLength would print for the same distance. No leading space is added.
            string kmunit = "km";
            if (longunits)
                kmunit = ConfigManager.myLanguageManager.Translate("Kilometers");
            string miunit = "mi";
            if (longunits)
                miunit = ConfigManager.myLanguageManager.Translate("Miles");
            string munit = "m";
            if (longunits)
                munit = ConfigManager.myLanguageManager.Translate("Meters");
            string ydunit = "yd";
            if (longunits)
                ydunit = ConfigManager.myLanguageManager.Translate("Yards");
            string ftunit = "ft";
            if (longunits)
                ftunit = ConfigManager.myLanguageManager.Translate("Feet");
            string nmunit = "NM";
            if (longunits)
                nmunit = ConfigManager.myLanguageManager.Translate("Nautical miles");

            switch (ConfigManager.LenghtUnit)
            {
                case ConfigManager.LenghtUnits.metric:
                    if (dist.ToMeters().Value > 10000)
                    {
                        return kmunit;
                    }
                    else
                    {
                        return munit;
                    }
                case ConfigManager.LenghtUnits.nautical:
                    if (dist.ToFeet().Value > 10000)
                    {
                        return nmunit;
                    }
                    else
                    {
                        return ftunit;
                    }
                case ConfigManager.LenghtUnits.statute:
                    if (dist.ToFeet().Value > 10000)
                    {
                        return miunit;
                    }
                    else
                    {
                        return ftunit;
                    }
                default: return "";
            }

        }

        /// <summary>
        /// Gibt eine Zeitspanne im Format 00:00:00.0 (bzw. .00) zurück
        /// </summary>
        /// <param name="dt">Zeitspanne</param>
        /// <param name="withMS">Inklusive Millisekunden?</param>
        /// <returns></returns>
        public static string FormatTimespan(TimeSpan dt, bool withMS)
        {
            // Uses the Hours, Minutes and Seconds parts, not totals, so whole days are dropped.
            // For example, 1 day 2 hours prints as 02:00:00s.
            string result = "";
            if (dt.Hours < 10) result = "0" + dt.Hours + ":"; else result = dt.Hours + ":";
            if (dt.Minutes < 10) result = result + "0" + dt.Minutes + ":"; else result = result + dt.Minutes + ":";
            if (withMS)
            {
                if (dt.Seconds < 10) result = result + "0" + dt.Seconds + "."; else result = result + dt.Seconds + ".";
                // Integer division keeps only tenths of a second. For example, 3 min 7.456 s gives
                // 00:03:07.4 with withMS, and 00:03:07s without it.
                result = result + (dt.Milliseconds / 100);
            }
            else
            {
                if (dt.Seconds < 10) result = result + "0" + dt.Seconds + "s"; else result = result + dt.Seconds + "s";

            }
            return result;


        }







        /// <summary>
        /// Gibt im Swiss Grid zurück
        /// </summary>
        /// <param name="lon">Longitude</param>
        /// <param name="lat">Latitutde</param>
        /// <returns>Ausgabe im Format y/x</returns>
        public static string ToSwissGrid(double lon, double lat)
        {
            // The converter takes latitude first and fills E and N by reference. The output lists
            // N before E after the "y/x" label, both rounded to whole units.
            double E = 0;
            double N = 0;
            UTMSwiss.LL2SwissGrid(lat, lon, ref E, ref N);
            return "y/x " + System.Math.Round(N, 0) + "/" + System.Math.Round(E, 0);
        }


        /// <summary>
        /// Gibt die angegeben etwas genauere UTM-Koordinaten an.
        /// </summary>
        /// <param name="lon">Longitude</param>
        /// <param name="lat">Latitutde</param>
        /// <returns>Ausgabe im Format 00 A y x wobei 00 für UTM-Zone, A für den Buchstaben und y/x Koordinaten</returns>
        public static string LL2UTM(double lon, double lat)
        {
            // The zone and band letter start as 0 and 'Z' and are overwritten by the converter.
            // The result lists zone, letter, northing and easting, the last two rounded to whole
            // units.
            double E = 0;
            double N = 0;
            int z = 0;
            char c = 'Z';
            UTMSwiss.LL2UTM(lat, lon, ref E, ref N, ref z, ref c);
            return z + " " + c + " " + System.Math.Round(N, 0) + " " + System.Math.Round(E, 0);
        }



        /// <summary>
        /// Computes the Maidenhead-Locator-Notation from longitude/latitude coordinates
        /// </summary>
        /// <param name="lo">The longitude</param>
        /// <param name="la">The latitude</param>
        /// <returns></returns>
        public static string LL2MH(double lo, double la)
        {
            // Shifts longitude to 0–360 and latitude to 0–180, then divides into 20°×10° fields.
            // The fractions are then split into 2°×1° squares and 24ths of those. Trace for lon
            // 8.6, lat 47.4: 9.43 and 13.74 give J and N, the fractions 4.3 and 7.4 give 4 and 7,
            // and 0.3×24 and 0.4×24 give H and J, so the result is JN47HJ.
            lo = (lo + 180) / 20;
            la = (la + 90) / 10;

            int A20 = (int)lo;
            int B10 = (int)la;

            lo = (lo - A20) * 10;
            la = (la - B10) * 10;

            int C2 = (int)lo;
            int D1 = (int)la;

            // The fields are offset from 'A' and the squares from '0'. Each index is cut off with
            // (int), so points on a boundary fall into the higher cell.
            string abcd = "" + (char)(A20 + 'A') + (char)(B10 + 'A') + (char)(C2 + '0') + (char)(D1 + '0');

            // The subsquare letters are uppercase here as well, built from the leftover fractions
            // of the square.
            string efg = "" + (char)((int)((lo - C2) * 24) + 'A') + (char)((int)((la - D1) * 24) + 'A');

            return abcd + efg;


        }

        /// <summary>
        /// Longitude als DMS
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string Longitude2DMS(double val)
        {
            // Takes the sign as the hemisphere letter, then splits the absolute value into whole
            // degrees, whole minutes and remaining seconds. For example, 8.5125 gives 8, 30 and
            // 45, printed as 08°30'45.00''E.
            string result = "";
            string himmelsrichtung;
            if (val < 0) himmelsrichtung = "W"; else himmelsrichtung = "E";
            val = System.Math.Abs(val);
            double d = System.Math.Floor(val);
            val = (val - d) * 60;
            double m = System.Math.Floor(val);
            double s = (val - m) * 60;
            result = ConvertToTwoLength(d) + "°" + ConvertToTwoLength(m) + "'" + ConvertToFourLength(s) + "''" + himmelsrichtung;
            // Replacing commas with dots gives a dot-separated result even under cultures that use
            // a comma decimal separator.
            return result.Replace(",",".");
        }

        /// <summary>
        /// Longitude als DM-Angabe
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string Longitude2DM(double val)
        {
            // Like the DMS form, but the minutes keep their fraction. For example, 8.5125 gives
            // 08°30.750000'E.
            string result = "";
            string himmelsrichtung;
            if (val < 0) himmelsrichtung = "W"; else himmelsrichtung = "E";
            val = System.Math.Abs(val);
            double d = System.Math.Floor(val);
            val = (val - d) * 60;
            double m = val;

            result = ConvertToTwoLength(d) + "°" + ConvertToEightLength(m) + "'" + himmelsrichtung;
            return result.Replace(",", ".");
        }

        /// <summary>
        /// Latitude als DMS
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string Latitude2DMS(double val)
        {
            // Same breakdown as Longitude2DMS, but with N/S hemisphere letters.
            string result = "";
            string himmelsrichtung;
            if (val < 0) himmelsrichtung = "S"; else himmelsrichtung = "N";
            val = System.Math.Abs(val);
            double d = System.Math.Floor(val);
            val = (val - d) * 60;
            double m = System.Math.Floor(val);
            double s = (val - m) * 60;
            result = ConvertToTwoLength(d) + "°" + ConvertToTwoLength(m) + "'" + ConvertToFourLength(s) + "''" +himmelsrichtung;
            return result.Replace(",", ".");
        }


        /// <summary>
        /// Latitude als DM-Angabe
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string Latitude2DM(double val)
        {
            // Same as Longitude2DM, but with N/S hemisphere letters.
            string result = "";
            string himmelsrichtung;
            if (val < 0) himmelsrichtung = "S"; else himmelsrichtung = "N";
            val = System.Math.Abs(val);
            double d = System.Math.Floor(val);
            val = (val - d) * 60;
            double m = val;
            result = ConvertToTwoLength(d) + "°" + ConvertToEightLength(m) + "'" + himmelsrichtung;
            return result.Replace(",", ".");
        }


        /// <summary>
        /// Fügt einer Zahl eine führende 0 hinzu, falls sie einstellig ist, ansonsten bleibt sie unverändert
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private static string ConvertToTwoLength(double val)
        {
            // Adds only one leading zero, so values of 100 or more, such as 120 degrees of
            // longitude, print unchanged. Any fractional part is kept as it is.
            if (val < 10)
                return "0" + val;
            else
                return "" + val;
        }

        /// <summary>
        /// Fügt einer Zahl hinter dem Komma eine führende 0 hinzu, falls sie einstellig ist, ansonsten bleibt sie unverändert. 4 Stellen hinter dem Komma.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private static string ConvertToFourLength(double val)
        {
            // Rounds to two decimals, adds "00" in front and zeros after, then takes two
            // characters before the separator plus five in total. For example, 5.3 becomes
            // 005.30000000000, and the result is 05.30.
            val = System.Math.Round(val, 2);
            string s = "00" + val + "0000000000";
            s = s.Replace(",", ".");
            // Whole numbers have no separator, so the string is rebuilt with ".0000000000" to give
            // Substring a dot to find.
            if (s.IndexOf('.') == -1)
                s = "00" + val + ".0000000000";
            // Only the last two integer digits are kept, which matches seconds values below 60.
            s = s.Substring(s.IndexOf('.') - 2, 5);
            return s;
        }


        /// <summary>
        /// Fügt einer Zahl hinter dem Komma eine führende 0 hinter dem Komma hinzu, falls nötig. 6 Stellen hinter dem Komma.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private static string ConvertToEightLength(double val)
        {
            // Rounds to six decimals, adds trailing zeros and keeps the first nine characters, so
            // the width is fixed rather than the number of decimals. For example, 47.123456 stays
            // 47.123456, 8.5 becomes 8.5000000, and 120.123456 is cut to 120.12345.
            val = System.Math.Round(val, 6);
            string s = val + "0000000000";
            s = s.Replace(",", ".");
            if (s.IndexOf('.') == -1)
                s = val + ".0000000000";
            s = s.Substring(0, 9);
            return s;
        }



        /// <summary>
        /// Errechnet die zweidimensionale Distanz zwischen zwei WGS84-Koordinaten
        /// </summary>
        /// <param name="lat1">Breitengrad des 1. Punktes</param>
        /// <param name="long1">Längengrad des 1. Punktes</param>
        /// <param name="lat2">Breitengrad des 2. Punktes</param>
        /// <param name="long2">Längengrad des 2. Punktes</param>
        /// <returns>Entfernung zwischen den beiden Punkten</returns>
        public static double CalculateDistance2D(double lat1, double long1, double lat2, double long2)
        {

            try
            {

                // Identical points return 0 directly instead of going through Acos.
                if (lat1 == lat2 && long1 == long2)
                {
                    return 0;
                }

                lat1 = lat1 * (System.Math.PI / 180);
                lat2 = lat2 * (System.Math.PI / 180);
                long1 = long1 * (System.Math.PI / 180);
                long2 = long2 * (System.Math.PI / 180);

                double a = 6378388;
                // The sum is the dot product of the two points as unit vectors, which is the
                // cosine of the central angle. Min(1, …) stops rounding just above 1 from making
                // Acos return NaN. The angle times a gives the arc length, so one degree along a
                // meridian gives about 111,324.
                double d = System.Math.Acos(System.Math.Min(1, System.Math.Cos(lat1) * System.Math.Cos(long1) * System.Math.Cos(lat2) * System.Math.Cos(long2) + System.Math.Cos(lat1) * System.Math.Sin(long1) * System.Math.Cos(lat2) * System.Math.Sin(long2) + System.Math.Sin(lat1) * System.Math.Sin(lat2))) * a;
                return d;
            }
            catch (Exception e)
            {
                // Any exception is reported as zero distance.
                return 0;
            }
        }

        /// <summary>
        /// Errechnet die dreidimensionale Distanz zwischen zwei WGS84-Koordinaten, wenn Höhe vorhanden ist
        /// </summary>
        /// <param name="lat1">Breitengrad des 1. Punktes</param>
        /// <param name="long1">Längengrad des 1. Punktes</param>
        /// <param name="alt1">Höhe des 1. Punktes</param>
        /// <param name="lat2">Breitengrad des 2. Punktes</param>
        /// <param name="long2">Längengrad des 2. Punktes</param>
        /// <param name="alt2">Höhe des 2. Punktes</param>
        /// <returns>Entfernung zwischen den beiden Punkten</returns>
        public static double CalculateDistance3D(double lat1, double long1, double alt1, double lat2, double long2, double alt2)
        {
            try
            {

                double heightdifference = System.Math.Abs(alt1 - alt2);
                // Height difference is combined with the 2D distance as a right triangle. For
                // example, 300 horizontal and 400 vertical give 500.
                double twoddistance = CalculateDistance2D(lat1, long1, lat2, long2);

                // Pythagoras: c= Sqrt(a*a + b*b)
                double threedistance = System.Math.Sqrt(twoddistance * twoddistance + heightdifference * heightdifference);

                return threedistance;
            }
            catch (Exception e)
            {
                // Any exception is reported as zero distance, the same as in the 2D method.
                return 0;
            }
        }


        #endregion








    }
}
