/*
 * Records a GPS track as a list of points sampled on a background thread, keeps running totals for
 * it (2D and 3D distance, climb and descent, metering and no-move time, speed and altitude
 * extremes), and stores it in a semicolon-separated Unicode text file or exports it as KML, GPX or
 * CSV. Start launches Runner, which takes at most one point per accumulated second from
 * GPSinterface and passes it to Add; Add updates the totals for that last leg through
 * RecalculateValues. Load, LoadFull, Save and the exporters each run on their own thread and
 * report progress through Status, the one-shot StatusChanged flag and MPStatusCounter. Changed is
 * set by the setters and by adding points or time, and SaveRunner writes only when it is true.
 * Unload saves and then drops the point list but keeps the header statistics, and LoadFull reads
 * the points back.
 */
using System;
using System.Collections.Generic;
using System.Text;

using GeoFramework;
using System.IO;

using System.Threading;
using System.Xml;

namespace GPSmeter_core
{
    public class Measurement
    {
        /// <summary>
        /// Saved to file as its integer value and read back with a cast in LoadRunner, so
        /// reordering or inserting members changes the meaning of existing files.
        /// </summary>
        public enum MeasurementStatus
        {
            New, 
            Running, 
            Paused,
            Stopped,
            Loading,
            Saving,
            Unloaded,
            Exporting,
            Importing,
            AutoSaving
        }

        /// <summary>
        /// Picks which exporter thread ExportTo starts.
        /// </summary>
        public enum Exporters
        {
            KML,
            CSV,
            GPX
        }

        /// <summary>
        /// SaveRunner skips writing while this is false and afterwards sets it to false, or leaves
        /// it true when the write threw; LoadRunner also sets it to false at its end, because its
        /// own assignments set it during loading.
        /// </summary>
        public bool Changed = false; // flag if object changed since last save

        ////////////////////////////////////
        // Persistent properties
        ////////////////////////////////////
        private DateTime myCreatingTime;
        private string myName = "";
        private string myDescription = "";
        /// <summary>
        /// Sleep period of each Runner loop pass, 1000 or 100 through UseMilisecondsInterval,
        /// though a loaded file can set any value; points are still sampled only once the sleeps
        /// add up to 1000 ms.
        /// </summary>
        private int delayTimeMS = 1000;

        /// <summary>
        /// Grown both by Runner through AddMeteringTime and AddNoMoveTime and by RecalculateValues
        /// when it is asked to recalculate times from timestamps.
        /// </summary>
        public System.TimeSpan MeteringTime = TimeSpan.Zero;
        public System.TimeSpan NoMoveTime = TimeSpan.Zero;
        /// <summary>
        /// Net altitude change from first to last point; for example, altitudes of 100, 120 and 110
        /// m give +10 m here, +20 m in the POS total and -10 m in the NEG total.
        /// </summary>
        public GeoFramework.Distance DistanceAltitude = GeoFramework.Distance.Empty;
        /// <summary>
        /// Sum of the upward altitude steps only.
        /// </summary>
        public GeoFramework.Distance DistanceAltitudePOS = GeoFramework.Distance.Empty;
        /// <summary>
        /// Sum of the downward altitude steps only, so its value is zero or negative.
        /// </summary>
        public GeoFramework.Distance DistanceAltitudeNEG = GeoFramework.Distance.Empty;
        public GeoFramework.Distance Distance3D = GeoFramework.Distance.Empty;
        public GeoFramework.Distance Distance2D = GeoFramework.Distance.Empty;

        /// <summary>
        /// RecalculateValues uses Speed.Infinity as its "not yet set" marker for both speed
        /// extremes, while Clear resets them to Empty.
        /// </summary>
        public GeoFramework.Speed MaximumSpeed = GeoFramework.Speed.Empty;
        public GeoFramework.Speed MinimumSpeed = GeoFramework.Speed.Empty;

        /// <summary>
        /// Empty means no altitude has been seen yet; RecalculateValues checks for Empty before it
        /// compares.
        /// </summary>
        public GeoFramework.Distance MaximumAltitude = Distance.Empty;
        public GeoFramework.Distance MinimumAltitude = Distance.Empty;

        private bool autoSaveingEnabled = true;
        private string dbFilename = "";

        /// <summary>
        /// The export and save threads assign this field directly so that Changed is not touched,
        /// while the private MyStatus setter also marks Changed.
        /// </summary>
        private Measurement.MeasurementStatus myStatus = Measurement.MeasurementStatus.New;
        /// <summary>
        /// One-shot flag set on each status change and reset by the StatusChanged getter.
        /// </summary>
        private bool statusChanged = false;
        /// <summary>
        /// Read by Runner after its loop ends to decide whether to save.
        /// </summary>
        private bool saveAfterStop = true;
        /// <summary>
        /// Loop condition of Runner; Start sets it and Stop clears it, which ends the loop after
        /// its current sleep.
        /// </summary>
        private bool isMeasuring = false;
        private Thread myThread;
        /// <summary>
        /// Set to null when a measurement is unloaded; Count and Clear create a new empty list when
        /// they find it null.
        /// </summary>
        private List<MeasurementPoint> myPoints = new List<MeasurementPoint>();

        ////////////////////////////////////
        // Status properties
        ////////////////////////////////////
        public int MPStatusCounter = 0; // used for loading, saving and exporting status

        /// <summary>
        /// Tells LoadRunner whether to read the points or stop after the header statistics.
        /// </summary>
        private bool loadFull = false;
        /// <summary>
        /// Passed from Save to SaveRunner through this field, since a ThreadStart delegate takes no
        /// arguments.
        /// </summary>
        private bool unloadAfterSave = false;

        /// <summary>
        /// Passed from Save to SaveRunner; selects the AutoSaving status and the auto-save
        /// bookkeeping.
        /// </summary>
        private bool autoSaving = false;
        private DateTime lastAutoSave = new DateTime(1977, 7, 27);
        /// <summary>
        /// Point count at the last successful auto-save; starting at -1 makes the first difference
        /// in AutoSave equal to Count + 1.
        /// </summary>
        private int lastAutoSaveCount = -1;

        /// <summary>
        /// Each format has its own thread and filename field, so exports to different formats can
        /// run at the same time.
        /// </summary>
        private Thread myExportThreadKML;
        /// <summary>
        /// Hands the target path to ToKML, because a ThreadStart delegate takes no arguments.
        /// </summary>
        private string exportFilenameKML = "";

        private Thread myExportThreadGPX;
        /// <summary>
        /// Hands the target path to ToGPX.
        /// </summary>
        private string exportFilenameGPX = "";

        private Thread myExportThreadCSV;
        /// <summary>
        /// Hands the target path to ToCSV.
        /// </summary>
        private string exportFilenameCSV = "";

        private Thread myLoadThread;
        private Thread mySaveThread;
        
        /// <summary>
        /// Setting the name marks Changed, so the constructors' own assignments already make a new
        /// measurement count as unsaved.
        /// </summary>
        public string Name
        {
            get
            {
                return myName;
            }
            set
            {
                myName = value;
                Changed = true;

            }
        }
        public string Description
        {
            get
            {
                return myDescription;
            }
            set
            {
                myDescription = value;
                Changed = true;
            }
        }

        /// <summary>
        /// True whenever the delay is below 1000 ms; setting it picks 100 or 1000 ms, and a running
        /// Runner applies the new value on its next sleep.
        /// </summary>
        public bool UseMilisecondsInterval
        {
            get
            {
                if (delayTimeMS < 1000) return true;
                else return false;
            }
            set
            {
                if (value) delayTimeMS = 100;
                else delayTimeMS = 1000;
            }
        }

        /// <summary>
        /// Current sleep period in milliseconds, read-only from outside.
        /// </summary>
        public int MeteringInterval
        {
            get
            {
                return delayTimeMS;
            }
        }

        /// <summary>
        /// Chooses ground distance or 3D distance by the ConfigManager.showgndroutes setting.
        /// </summary>
        public GeoFramework.Distance Distance
        {
            get
            {
                if (ConfigManager.showgndroutes) return Distance2D;
                else return Distance3D;
            }
        }

        /// <summary>
        /// Names the measurement after its creation time and, when GPSinterface has a current 3D
        /// position, describes it with that position; Clear then resets all totals.
        /// </summary>
        public Measurement()
        {
            myCreatingTime = System.DateTime.Now;
            Name = myCreatingTime.ToString();
            if (GPSinterface.CurrentPosition3D != null)
            {
                Description = GPSinterface.CurrentPosition3D.ToString();
            }
            Clear();
        }

        /// <summary>
        /// Same as the parameterless constructor, but also sets whether Runner calls AutoSave.
        /// </summary>
        public Measurement(bool autosaving)
        {
            autoSaveingEnabled = autosaving;
            myCreatingTime = System.DateTime.Now;
            Name = myCreatingTime.ToString();
            if (GPSinterface.CurrentPosition3D != null)
            {
                Description = GPSinterface.CurrentPosition3D.ToString();
            }
            Clear();
        }
        
        /// <summary>
        /// Uses the given texts and does not read the GPS position.
        /// </summary>
        public Measurement(string name, string description)
        {
            Name = name;
            Description = description;
            myCreatingTime = System.DateTime.Now;
            Clear();
        }

        public bool AutoSavingEnabled
        {
            get
            {
                return autoSaveingEnabled;
            }
            set
            {
                autoSaveingEnabled = value;
            }
        }

        /// <summary>
        /// Built lazily from Core.MeasurementsPath, the creation time prepared by
        /// Core.PrepareForSave, and ".msr", then kept in dbFilename, so a later change to Created
        /// does not change the path; Load(string) and Save(string, ...) overwrite it.
        /// </summary>
        public string DBFilename
        {
            get
            {
                if (dbFilename.Trim().Length == 0) dbFilename = Path.Combine(Core.MeasurementsPath, Core.PrepareForSave(Created) + ".msr");
                return dbFilename;
            }
        }

        /// <summary>
        /// Also marks Changed, so a status set through here makes the next save write the file.
        /// </summary>
        private Measurement.MeasurementStatus MyStatus
        {
            set
            {
                myStatus = value;
                Changed = true;
                statusChanged = true;
            }
        }

        /// <summary>
        /// Unlike MyStatus, this setter does not mark Changed.
        /// </summary>
        public Measurement.MeasurementStatus Status
        {
            set
            {
                myStatus = value;
                statusChanged = true;
            }

            get
            {
                return myStatus;
            }
        }

        /// <summary>
        /// Loading shows points read so far against the count taken from the file header, while
        /// Saving and Exporting show the index of the point in progress against the points held.
        /// </summary>
        public string StatusString
        {
            get
            {
                switch (Status)
                {
                    case Measurement.MeasurementStatus.New: return ConfigManager.myLanguageManager.Translate("New");
                    case Measurement.MeasurementStatus.Paused: return ConfigManager.myLanguageManager.Translate("Paused");
                    case Measurement.MeasurementStatus.Running: return ConfigManager.myLanguageManager.Translate("Running");
                    case Measurement.MeasurementStatus.Stopped: return ConfigManager.myLanguageManager.Translate("Stopped");
                    case Measurement.MeasurementStatus.Loading: return ConfigManager.myLanguageManager.Translate("Loading") + " " + Count + "/" + MPStatusCounter;
                    case Measurement.MeasurementStatus.Unloaded: return ConfigManager.myLanguageManager.Translate("Unloaded");
                    case Measurement.MeasurementStatus.Saving: return ConfigManager.myLanguageManager.Translate("Saving") + " " + MPStatusCounter + "/" + Count;
                    case Measurement.MeasurementStatus.Exporting: return ConfigManager.myLanguageManager.Translate("Exporting") + " " + MPStatusCounter + "/" + Count;
                    case Measurement.MeasurementStatus.Importing: return ConfigManager.myLanguageManager.Translate("Importing");
                    case Measurement.MeasurementStatus.AutoSaving: return ConfigManager.myLanguageManager.Translate("AutoSaving");
                    default: return ConfigManager.myLanguageManager.Translate("Status unknown!");
                }
            }
        }

        /// <summary>
        /// Read-and-reset: the first read after a change returns true and later reads return false
        /// until the status changes again, so only one reader sees each change.
        /// </summary>
        public bool StatusChanged
        {
            get
            {
                if (statusChanged)
                {
                    statusChanged = false;
                    return true;
                }
                else return false;
            }
        }

        public DateTime Created
        {
            get
            {
                return myCreatingTime;
            }
            set
            {
                myCreatingTime = value;
                Changed = true;
            }
        }

        /// <summary>
        /// The isMeasuring check stops repeated calls from starting a second thread; the thread is
        /// a background thread, so it does not keep the process alive.
        /// </summary>
        public void Start()
        {
            if (isMeasuring == false)
            {
                isMeasuring = true;
                myThread = new Thread(new ThreadStart(Runner));
                myThread.IsBackground = true;
                myThread.Name = "GPSmeter measurement thread";
                myThread.Start();
            }
        }

        /// <summary>
        /// When nothing is recording, Runner is called on the caller's thread: its loop is skipped
        /// at once, the status becomes Stopped and a save starts if requested. When recording,
        /// clearing isMeasuring lets the worker finish its current sleep, leave the loop and save.
        /// </summary>
        public void Stop(bool save)
        {
            saveAfterStop = save;
            if (isMeasuring==false && Status != MeasurementStatus.Unloaded) Runner(); // an unloaded one has no points to save
            else isMeasuring = false;
        }

        /// <summary>
        /// Runner keeps looping while paused but neither samples points nor adds time.
        /// </summary>
        public void Pause()
        {
            MyStatus = MeasurementStatus.Paused;
        }

        /// <summary>
        /// Restarts the worker when it has ended, otherwise only switches the status back to
        /// Running.
        /// </summary>
        public void Resume()
        {
            if (isMeasuring == false) Start();
            else MyStatus = MeasurementStatus.Running;
        }

        // Core routine, running thread
        private void Runner()
        {
            // Set through MyStatus, so the status change also marks the measurement for saving.
            MyStatus = MeasurementStatus.Running;
            // Last point created, whether or not it was added; Runner compares against it to find
            // where a stop starts and ends.
            MeasurementPoint lastAddedPoint = null;
            // Tick count at the start of each pass, so the time added later covers the sleep and
            // the sampling work of that pass.
            long dtLastTime = 0;
            // Adds up sleep time until a full second has passed; with a 100 ms interval, ten
            // passes reach 1000 and trigger one sample.
            int logicFreq = 0;
            // The loop ends when Stop clears isMeasuring or when ConfigManager.schon_gemessen
            // becomes true.
            while (ConfigManager.schon_gemessen == false && isMeasuring)
            {
                dtLastTime = System.Environment.TickCount;
                
                System.Threading.Thread.Sleep(delayTimeMS);
                logicFreq+=delayTimeMS;
                // Full second passed! Now decide what to do
                if (logicFreq >= 1000) 
                {
                    // Paused passes still reset logicFreq below, so a resume does not sample at
                    // once.
                    if (Status != MeasurementStatus.Paused)
                    {
                        if (GPSinterface.IsMoving)
                        {
                            // Additional logic - add also stop point
                            if (lastAddedPoint != null)
                            {
                                // A stop leaves a rest point in lastAddedPoint that was not yet
                                // added (only the first rest point of a stop is added); adding it
                                // before the new moving point records both ends of the stop. The
                                // Last check avoids adding the same point twice.
                                if (lastAddedPoint.Speed.Value == 0 && lastAddedPoint != Last)
                                {
                                    Add(lastAddedPoint);
                                }
                            }

                            // Create can return null, and then nothing is added for this second.
                            MeasurementPoint mp = MeasurementPoint.Create();
                            if (mp != null)
                            {
                                Add(mp);
                                lastAddedPoint = mp;
                            }
                        }
                        else
                        {
                            // Without a 2D fix no rest point is recorded at all.
                            if (GPSinterface.GotFix2D) // Check - maybe we are in tunnel, forrest, ... where GPS is not precise
                            {
                                MeasurementPoint mp = MeasurementPoint.Create();
                                if (mp != null)
                                {
                                    // Forced to zero so the stop checks in this loop see it as a
                                    // rest point.
                                    mp.Speed = GeoFramework.Speed.AtRest;
                                    // At the very start of a measurement lastAddedPoint is null,
                                    // so the first rest point is only remembered and gets added
                                    // when movement begins.
                                    if (lastAddedPoint != null)
                                    {
                                        if (lastAddedPoint.Speed.Value != 0)
                                        {
                                            Add(mp);
                                        }
                                    }
                                    lastAddedPoint = mp;
                                }
                            }
                        }
                        // Runs once per sampled second while not paused; AutoSave itself decides
                        // whether enough points have been added.
                        if (AutoSavingEnabled) AutoSave();
                    }
                    // Reset rather than reduced, which matches the 1000 and 100 ms intervals
                    // because both reach exactly 1000.
                    logicFreq = 0;
                }


                // Time is added on every pass, not only on sampled ones, so MeteringTime follows
                // wall-clock time while running.
                if (Status != MeasurementStatus.Paused)
                {
                    // The measured span includes the sleep and any sampling work of this pass.
                    AddMeteringTime(System.TimeSpan.FromMilliseconds(System.Environment.TickCount - dtLastTime));
                    // NoMoveTime counts the same span whenever GPSinterface does not report
                    // movement, so it can never grow faster than MeteringTime.
                    if (!GPSinterface.IsMoving) AddNoMoveTime(System.TimeSpan.FromMilliseconds(System.Environment.TickCount - dtLastTime));
                }          
            }
            // Reached after Stop or after the loop condition fails; the save is non-blocking and
            // keeps the points loaded.
            isMeasuring = false;
            MyStatus = MeasurementStatus.Stopped;
            if (saveAfterStop) Save(false, false);
        }

        /// <summary>
        /// Status, name, formatted metering time and the distance chosen by the Distance property.
        /// </summary>
        public override string ToString()
        {
            return "["+StatusString+"] "+Name + " " + MeasurementsManager.FormatTimespan(MeteringTime, UseMilisecondsInterval) + " " + MeasurementsManager.FormatLength(Distance, true, false);
        }

        /// <summary>
        /// Recalculates only the new last leg, so each sample costs a fixed amount of work, and the
        /// totals grow by that leg.
        /// </summary>
        public void Add(MeasurementPoint mp)
        {
            myPoints.Add(mp);
            RecalculateValues(true, false);
            Changed = true;
        }

        /// <summary>
        /// The totals stay unchanged; the caller must run RecalculateValues(false, ...) afterwards
        /// to make them match the points.
        /// </summary>
        public void AddNoRecalculate(MeasurementPoint mp)
        {
            myPoints.Add(mp);
            Changed = true;
        }

        // Very important procedure - calculates all debug data (distance, speed)
        public void RecalculateValues(bool lastOnly, bool recalculateTimes)
        {
            // With lastOnly false, every point is walked from index 0, where the totals are reset
            // and then rebuilt leg by leg; with lastOnly true, only the last point is processed
            // against its predecessor and its leg is added to the existing totals, so running it
            // twice for the same last point counts that leg twice. Times are rebuilt from
            // timestamps only when recalculateTimes is true, otherwise the values from Runner or
            // the file are kept.
            MeasurementPoint mp1, mp2;

            int offset = 0;
            
            // On an empty list Count - 1 is -1, which is clamped to 0, and the loop then does not
            // run.
            if (lastOnly) offset = myPoints.Count - 1;
            if (offset < 0) offset = 0;

            for (int i = offset; i < myPoints.Count; i++)
            {
                mp1 = myPoints[i];
                
                // First point calculation
                if (i == 0) // Nulled Data and avoid small errors
                {
                    // The first point has no predecessor, so its speed and heading are zero and it
                    // seeds the altitude extremes.
                    mp1.Speed = GeoFramework.Speed.AtRest;
                    mp1.Heading = 0;
                    if (recalculateTimes) 
                    {
                        MeteringTime = TimeSpan.Zero;
                        NoMoveTime = TimeSpan.Zero;
                    }
                    MinimumAltitude = MaximumAltitude = mp1.Altitude;

                    // Infinity marks both speed extremes as unset until the second point replaces
                    // them.
                    MinimumSpeed = MaximumSpeed = GeoFramework.Speed.Infinity;

                    DistanceAltitudePOS = DistanceAltitudeNEG = DistanceAltitude = Distance3D = Distance2D = GeoFramework.Distance.Empty;


                }
                else
                {
                    double newLegLength2D, newLegLength3D;
                    GeoFramework.Distance dDistance;
                    TimeSpan dTime;
                    // Every later point is measured against the point just before it.
                    mp2 = myPoints[i - 1];

                    // Distance 2D
                    newLegLength2D = MeasurementsManager.CalculateDistance2D(mp2.Latitude.DecimalDegrees, mp2.Longitude.DecimalDegrees, mp1.Latitude.DecimalDegrees, mp1.Longitude.DecimalDegrees);
                    // Leg lengths come back in meters and are summed into the running 2D total.
                    Distance2D += new GeoFramework.Distance(newLegLength2D, GeoFramework.DistanceUnit.Meters);

                    // Distance 3D
                    newLegLength3D = MeasurementsManager.CalculateDistance3D(mp2.Latitude.DecimalDegrees, mp2.Longitude.DecimalDegrees, mp2.Altitude.ToMeters().Value, mp1.Latitude.DecimalDegrees, mp1.Longitude.DecimalDegrees, mp1.Altitude.ToMeters().Value);
                    Distance3D += new GeoFramework.Distance(newLegLength3D, GeoFramework.DistanceUnit.Meters);

                    // Save results to Trackpoint
                    mp1.Distance2D = new GeoFramework.Distance(this.Distance2D.Value, this.Distance2D.Units);
                    // Each point stores the cumulative distances up to itself; for example, after
                    // legs of 5 m and 7 m the third point holds 12 m.
                    mp1.Distance3D = new GeoFramework.Distance(this.Distance3D.Value, this.Distance3D.Units);

                    // Calculate difference height
                    dDistance = mp1.Altitude - mp2.Altitude;
                    // A rise adds to the POS total and a drop to the NEG total, and an unchanged
                    // altitude adds to neither.
                    DistanceAltitude += dDistance;
                    if (dDistance.Value > 0)
                    {
                       DistanceAltitudePOS += dDistance;
                    }
                    if (dDistance.Value < 0)
                    {
                        DistanceAltitudeNEG += dDistance;
                    }

                    // Stays zero when two points share a timestamp, so no time is added for that
                    // leg.
                    dTime = TimeSpan.Zero;

                    // Speed
                    if (mp1.Timestamp != mp2.Timestamp)
                    {
                        // Speed is the leg distance divided by the timestamp gap, computed by
                        // Position.SpeedTo.
                        dTime = mp1.Timestamp - mp2.Timestamp;
                        mp1.Speed = mp2.Position.SpeedTo(mp1.Position, dTime);
                    }
                    else mp1.Speed = GeoFramework.Speed.AtRest; // Neues Datum = keine Bewegung!
                    
                    // MeteringTime becomes the sum of timestamp gaps, and NoMoveTime the sum of
                    // the gaps whose speed is at most 0.1 km/h.
                    if (recalculateTimes)
                    {
                        MeteringTime += dTime; // Berechnung der Bewegungszeit
                        // Berechung der Keine-Bewegungs-Zeit
                        if (mp1.Speed.ToKilometersPerHour().Value <= 0.1) NoMoveTime += dTime;
                    }

                    // Course
                    mp1.Heading = mp2.Position.BearingTo(mp1.Position).DecimalDegrees;


                    // Maximum Altitude calculation
                    if (mp1.Altitude.ToMeters().Value > MaximumAltitude.ToMeters().Value || MaximumAltitude == GeoFramework.Distance.Empty) MaximumAltitude = mp1.Altitude;

                    // Minimum Altitude calculation
                    if (mp1.Altitude.ToMeters().Value < MinimumAltitude.ToMeters().Value || MinimumAltitude == GeoFramework.Distance.Empty) MinimumAltitude = mp1.Altitude;

                    // Maximum & Minimum Speed Init
                    if (MaximumSpeed == GeoFramework.Speed.Infinity) MaximumSpeed = mp1.Speed;
                    // The second point's speed replaces the Infinity markers, so both extremes
                    // start from it before the comparisons below.
                    if (MinimumSpeed == GeoFramework.Speed.Infinity) MinimumSpeed = mp1.Speed;                    

                    // Maximum Speed calculation
                    if (mp1.Speed.ToMetersPerSecond().Value > MaximumSpeed.ToMetersPerSecond().Value) MaximumSpeed = mp1.Speed;

                    // Minimum Speed calculation
                    if (mp1.Speed.ToMetersPerSecond().Value < MinimumSpeed.ToMetersPerSecond().Value) MinimumSpeed = mp1.Speed;
                }
            }
        }

        /// <summary>
        /// Recreates the list when an unload has set it to null and reports 0 in that case.
        /// </summary>
        public int Count
        {
            get
            {
                if (myPoints == null)
                {
                    myPoints = new List<MeasurementPoint>();
                    return 0;
                }
                else return myPoints.Count;
            }
        }

        /// <summary>
        /// Resets the statistics to Empty and marks Changed; the creation time, name and
        /// description are kept.
        /// </summary>
        public void Clear()
        {
            if (myPoints == null) myPoints = new List<MeasurementPoint>();
            myPoints.Clear();

            DistanceAltitude = GeoFramework.Distance.Empty;
            DistanceAltitudeNEG = GeoFramework.Distance.Empty;
            DistanceAltitudePOS = GeoFramework.Distance.Empty;
            Distance3D = GeoFramework.Distance.Empty;
            Distance2D = GeoFramework.Distance.Empty;
            MeteringTime = TimeSpan.Zero;
            NoMoveTime = TimeSpan.Zero;

            MaximumSpeed = GeoFramework.Speed.Empty;
            MinimumSpeed = GeoFramework.Speed.Empty;
            MaximumAltitude = GeoFramework.Distance.Empty;
            MinimumAltitude = GeoFramework.Distance.Empty;

            Changed = true;
        }

        /// <summary>
        /// Returns null for an out-of-range index or an empty list instead of throwing.
        /// </summary>
        public MeasurementPoint Get(int index)
        {
            if ((Count > 0) && (index >= 0) && (index < Count)) return myPoints[index];
            else return null;
        }


        /// <summary>
        /// Null when there are no points.
        /// </summary>
        public MeasurementPoint First
        {
            get
            {
                if (Count > 0)
                {
                    return Get(0);
                }
                else return null;
            }
        }

        /// <summary>
        /// Null when there are no points; Runner uses it to check whether a rest point was already
        /// added.
        /// </summary>
        public MeasurementPoint Last
        {
            get
            {
                if (Count > 0)
                {
                    return Get(Count -1);
                }
                else return null;
            }
        }

        // Export routine to a format
        public void ExportTo(string filename, Exporters exporter)
        {
                // Exports run on foreground threads, so the process waits for an export in
                // progress, and at below-normal priority; any other enum value starts nothing.
                switch (exporter)
                {
                    case Measurement.Exporters.KML:
                        exportFilenameKML = filename;
                        myExportThreadKML = new Thread(new ThreadStart(ToKML));
                        myExportThreadKML.IsBackground = false;
                        myExportThreadKML.Priority = ThreadPriority.BelowNormal;
                        myExportThreadKML.Start();
                        break;

                    case Measurement.Exporters.GPX:
                        exportFilenameGPX = filename;
                        myExportThreadGPX = new Thread(new ThreadStart(ToGPX));
                        myExportThreadGPX.IsBackground = false;
                        myExportThreadGPX.Priority = ThreadPriority.BelowNormal;
                        myExportThreadGPX.Start();
                        break;

                    case Measurement.Exporters.CSV:
                        exportFilenameCSV = filename;
                        myExportThreadCSV = new Thread(new ThreadStart(ToCSV));
                        myExportThreadCSV.IsBackground = false;
                        myExportThreadCSV.Priority = ThreadPriority.BelowNormal;
                        myExportThreadCSV.Start();
                        break;
                }
        }

        // Routine for csv exporter thread
        private void ToCSV()
        {
            // Remembered so the status can be restored afterwards; myStatus is assigned directly,
            // so exporting does not mark the data as changed.
            MeasurementStatus oldStatus = Status;
            try
            {
                myStatus = Measurement.MeasurementStatus.Exporting;
                statusChanged = true;
                MPStatusCounter = 0;

                // Written in the platform's default encoding, overwriting any existing file.
                StreamWriter sw = new StreamWriter(exportFilenameCSV, false, Encoding.Default);
                
                // Header
                sw.WriteLine("\""+Name.Replace("\"","'")+"\"");
                // Double quotes in the name and description become single quotes so they cannot
                // end the quoted field early.
                sw.WriteLine("\"" +Description.Replace("\"", "'") + "\"");
                // Column header, separated by semicolons like the data rows, in the format that
                // MeasurementPoint.ToStringCSV gives each row.
                sw.WriteLine("\"" + ConfigManager.myLanguageManager.Translate("Latitude") + "\";\"" + ConfigManager.myLanguageManager.Translate("Longitude") + "\";\"" + ConfigManager.myLanguageManager.Translate("Altitude") + " [m]\";\"" + ConfigManager.myLanguageManager.Translate("Speed") + " [m/s]\";\"" + ConfigManager.myLanguageManager.Translate("Bearing") + "\";\"" + ConfigManager.myLanguageManager.Translate("Timestamp") + "\"");


                // MPStatusCounter holds the index of the row being written, which StatusString
                // shows.
                for (int i = 0; i < Count; i++)
                {
                    MPStatusCounter = i;
                    sw.WriteLine(Get(i).ToStringCSV());
                }
                
                sw.Flush();
                sw.Close();
            }
            catch (Exception e)
            {
            }

            // Back to older status if not cancelled
            if (oldStatus != MeasurementStatus.Exporting)
            {
                // When this export began while another was running, oldStatus is Exporting and the
                // status is left as it is.
                myStatus = oldStatus;
                statusChanged = true;
            }

        }

        // Routine for gpx exporter thread
        private void ToGPX()
        {
            // Uses the same status handling as ToCSV.
            MeasurementStatus oldStatus = Status;
            try
            {
                myStatus = Measurement.MeasurementStatus.Exporting;
                statusChanged = true;
                MPStatusCounter = 0;

                System.Xml.XmlTextWriter xw;
                // UTF-8 XML, overwriting any existing file.
                xw = new System.Xml.XmlTextWriter(exportFilenameGPX, System.Text.Encoding.UTF8);

                xw.Formatting = Formatting.Indented;
                xw.WriteStartElement("gpx");
                xw.WriteAttributeString("version", "1.1");
                xw.WriteAttributeString("creator", "Northwind GPSmeter Professional Edition");
                // Metadata text made of a fixed program label, ConfigManager.LongVersionString and
                // the website from LanguageManager.
                xw.WriteElementString("metadata", "Northwind GPSmeter Professional Edition " + ConfigManager.LongVersionString + " - " + LanguageManager.GetWebsite());

                xw.WriteStartElement("trk");
                xw.WriteElementString("name", Name);
                xw.WriteStartElement("desc");
                // Written as CDATA so the description text is not escaped.
                xw.WriteCData(Description);
                xw.WriteEndElement();
                xw.WriteElementString("number", "0");

                xw.WriteStartElement("trkseg");
                for (int i = 0; i < Count; i++)
                {
                    MPStatusCounter = i;

                    xw.WriteStartElement("trkpt");
                    // Numbers are formatted in the current culture and commas are then turned into
                    // periods, so "48,137" from a decimal-comma locale becomes "48.137".
                    xw.WriteAttributeString("lon", Get(i).Longitude.DecimalDegrees.ToString().Replace(",", "."));
                    xw.WriteAttributeString("lat", Get(i).Latitude.DecimalDegrees.ToString().Replace(",", "."));
                    // Local timestamps are converted to UTC and written in the sortable "s" format
                    // with a trailing Z.
                    xw.WriteElementString("time", Get(i).Timestamp.ToUniversalTime().ToString("s") + "Z");
                    xw.WriteElementString("ele", Get(i).Altitude.ToMeters().Value.ToString().Replace(",", "."));
                    xw.WriteEndElement();

                }
                // The three closing calls end trkseg, trk and gpx in that order.
                xw.WriteEndElement();

                xw.WriteEndElement();

                xw.WriteEndElement();
                xw.Flush();
                xw.Close();
            }
            catch (Exception e)
            {
            }

            // Back to older status if not cancelled
            if (oldStatus != MeasurementStatus.Exporting)
            {
                myStatus = oldStatus;
                statusChanged = true;
            }

        }

        // Routine for kml exporter thread
        private void ToKML()
        {
            // Uses the same status handling as ToCSV.
            MeasurementStatus oldStatus = Status;
            try
            {
                myStatus = Measurement.MeasurementStatus.Exporting;
                statusChanged = true;
                MPStatusCounter = 0;
                
                // Header start
                XmlTextWriter xw;
                xw = new XmlTextWriter(exportFilenameKML, System.Text.Encoding.UTF8);

                xw.Formatting = Formatting.Indented;
                xw.WriteStartElement("kml");
                xw.WriteAttributeString("xmlns", "http://earth.google.com/kml/2.1");
                xw.WriteStartElement("Folder");
                xw.WriteElementString("name", Name);
                xw.WriteStartElement("description");
                xw.WriteCData(Description);
                xw.WriteEndElement();
                xw.WriteStartElement("Placemark");
                xw.WriteElementString("name", ConfigManager.myLanguageManager.Translate("Route"));

                xw.WriteStartElement("LookAt");
                // The view is centred on the first point of the track.
                xw.WriteElementString("longitude", Get(0).Longitude.DecimalDegrees.ToString());
                xw.WriteElementString("latitude", Get(0).Latitude.DecimalDegrees.ToString());
                xw.WriteElementString("altitude", Get(0).Altitude.ToMeters().Value.ToString());
                // The view range is the first point's altitude plus 300 m.
                xw.WriteElementString("range", (Get(0).Altitude.ToMeters().Value+300.0).ToString());
                xw.WriteEndElement();

                xw.WriteStartElement("Style");
                xw.WriteStartElement("IconStyle");
                xw.WriteStartElement("Icon");
                xw.WriteElementString("href","root://icons/palette-4.png");
                xw.WriteElementString("x", "32");
                xw.WriteElementString("y", "160");
                xw.WriteElementString("w", "32");
                xw.WriteElementString("h", "32");
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteStartElement("LineStyle");
                xw.WriteElementString("color", "ffe1e1c8");
                xw.WriteElementString("width", "2");
                xw.WriteEndElement();
                xw.WriteEndElement();

                xw.WriteStartElement("LineString");

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < Count; i++)
                {
                    MPStatusCounter = i;
                    // KML coordinates are longitude,latitude,altitude triples separated by spaces;
                    // the trailing space is removed by Trim below.
                    sb.Append(Get(i).Longitude.DecimalDegrees.ToString().Replace(',', '.') + "," + Get(i).Latitude.DecimalDegrees.ToString().Replace(',', '.') + "," + Get(i).Altitude.ToMeters().Value.ToString().Replace(',', '.') + " ");
                }

                xw.WriteElementString("coordinates", sb.ToString().Trim());

                xw.WriteEndElement();

                // The three closing calls end Placemark, Folder and kml.
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.Flush();
                xw.Close();
            }
            catch (Exception e)
            {
            }

            // Back to older status if not cancelled
            if (oldStatus != MeasurementStatus.Exporting)
            {
                myStatus = oldStatus;
                statusChanged = true;
            }
        }

        /// <summary>
        /// Reads from DBFilename, which is derived from the creation time unless a path was set
        /// earlier.
        /// </summary>
        public void Load()
        {
            Load(DBFilename);
        }

        // Lade einen Datensatz
        public void Load(string filename)
        {
            // A load is not started while a load or a save is in progress.
            if ((Status != MeasurementStatus.Loading) && 
                (Status != MeasurementStatus.Saving))
            {
                // Reads only the header statistics; LoadFull reads the points.
                loadFull = false;
                // From here on DBFilename returns this path, so later saves go to the same file.
                dbFilename = filename;
                myLoadThread = new Thread(new ThreadStart(LoadRunner));
                myLoadThread.Priority = ThreadPriority.Normal;
                myLoadThread.IsBackground = true;
                myLoadThread.Start();
            }
        }

        // Entlade Datensatz & Speicherverbrauch sinkt
        public void Unload()
        {
            // Saves with unload set; SaveRunner then drops the points even when nothing changed
            // and no file was written, unless the measurement is running or paused.
            Save(false, true);
        }

        // Lade Statistikdaten und Routen
        public void LoadFull()
        {
            // Only an unloaded measurement is reloaded in full, from its DBFilename.
            if (Status == Measurement.MeasurementStatus.Unloaded)
            {
                loadFull = true;
                myLoadThread = new Thread(new ThreadStart(LoadRunner));
                myLoadThread.Priority = ThreadPriority.Normal;
                myLoadThread.IsBackground = true;
                myLoadThread.Start();
            }
        }

        // Code for loading thread
        private void LoadRunner()
        {
            // Restored when the file turns out to be invalid.
            MeasurementStatus oldStatus = Status;
            MyStatus = MeasurementStatus.Loading;
            MeasurementStatus loadedStatus = MeasurementStatus.New;
            try
            {
                if (File.Exists(DBFilename))
                {
                    string divider = ";";
                    string[] parts = null;
                    
                    
                    
                    // The file holds one "'key';'value'" line per field, in UTF-16 as written by
                    // SaveRunner.
                    StreamReader sw = new StreamReader(DBFilename, System.Text.Encoding.Unicode);

                    string line = sw.ReadLine();
                    if (line != null)
                    {
                        parts = line.Split(divider.ToCharArray());
                        // A first line that is not 'MEASUREMENT' makes the file invalid; renaming
                        // it to .INVALID stops it from being read again.
                        if (parts[0].Trim(new char[] { '\'' }).CompareTo("MEASUREMENT")!=0)
                        {
                            // File doesnt match ...
                            sw.Close();
                            File.Move(DBFilename, DBFilename + ".INVALID");
                            Status = oldStatus;
                            Changed = false;
                            return;
                        }
                    }
                    else
                    {
                        // file is empty
                        sw.Close();
                        File.Move(DBFilename, DBFilename + ".INVALID");
                        Status = oldStatus;
                        Changed = false;
                        return;
                    }
                    // A full load clears the statistics too, because the header sets them again
                    // and Add then rebuilds the distances from the points; a header-only load
                    // keeps the points empty.
                    if (loadFull) Clear();
                    else if (myPoints != null) myPoints.Clear();
                    
                    bool finish = false;
                    
                    while (!finish && (line = sw.ReadLine()) != null)
                    {
                        
                        // Re-checked on every line, so the priority follows changes of
                        // MeasurementsManager.CurrentMeasurement during a long load: normal for
                        // the current measurement, below normal for the others.
                        if (this == MeasurementsManager.CurrentMeasurement)
                        {
                            
                            if (myLoadThread.Priority != ThreadPriority.Normal) myLoadThread.Priority = ThreadPriority.Normal;
                        }
                        if (this != MeasurementsManager.CurrentMeasurement)
                        {
                            if (myLoadThread.Priority != ThreadPriority.BelowNormal) myLoadThread.Priority = ThreadPriority.BelowNormal;
                        }
                        // A line that fails to parse is skipped and loading goes on with the next
                        // one.
                        try
                        {
                          
                            parts = line.Split(divider.ToCharArray());

                            switch (parts[0].Trim(new char[] { '\'' }))
                            {

                                case "name": Name = Core.PrepareStringFromLoad(parts[1].Trim(new char[] { '\'' })); break;
                                case "description": Description = Core.PrepareStringFromLoad(parts[1].Trim(new char[] { '\'' })); break;
                                case "created": Created = Core.PrepareDateTimeFromLoad(parts[1].Trim(new char[] { '\'' })); break;
                                // The stored integer is cast back to the enum, so it depends on
                                // the enum's member order.
                                case "status":  loadedStatus = (MeasurementStatus)(int.Parse(parts[1].Trim(new char[] { '\'' }))); break;
                                case "nomoveduration": NoMoveTime = Core.PrepareTimeSpanFromLoad(parts[1].Trim(new char[] { '\'' })); break;
                                case "duration": MeteringTime = Core.PrepareTimeSpanFromLoad(parts[1].Trim(new char[] { '\'' })); break;
                                case "distance3D": Distance3D = new Distance(Core.PrepareDoubleFromLoad(parts[1].Trim(new char[] { '\'' })), DistanceUnit.Meters); break;
                                case "distance2D": Distance2D = new Distance(Core.PrepareDoubleFromLoad(parts[1].Trim(new char[] { '\'' })), DistanceUnit.Meters); break;
                                case "delayTimeMS": delayTimeMS = Core.PrepareIntegerFromLoad(parts[1].Trim(new char[] { '\'' })); break;
                                // SaveRunner writes count before points, so a header-only load can
                                // stop here without reading the point line; a full load resets
                                // both distances so that Add rebuilds them from the points.
                                case "count":
                                    MPStatusCounter = Core.PrepareIntegerFromLoad(parts[1].Trim(new char[] { '\'' }));
                                    if (!loadFull)
                                    {
                                        finish = true; // Statistics only, skip points
                                    }
                                    else
                                    {
                                        Distance2D = GeoFramework.Distance.Empty;
                                        Distance3D = GeoFramework.Distance.Empty;
                                    }
                                    break;
                                case "points":
                                    string sep = " ";
                                    // All points are on one line, separated by single spaces;
                                    // points that ParseDBString cannot read come back null and are
                                    // skipped.
                                    string[] pointarray = parts[1].Trim(new char[] { '\'' }).Trim().Split(sep.ToCharArray());
                                    for (int i = 0; i < pointarray.Length; i++)
                                    {
                                       
                                        MeasurementPoint mp = MeasurementPoint.ParseDBString(pointarray[i].Trim());
                                        if (mp != null) Add(mp);
                                    }
                                    break;

                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    sw.Close();
                    // Entire Measurement loaded
                    if (loadFull)
                    {
                        // Temporary states become Stopped, so a reloaded measurement never appears
                        // as still running, saving or loading.
                        switch (loadedStatus)
                        {
                            case MeasurementStatus.Exporting: loadedStatus = MeasurementStatus.Stopped; break;
                            case MeasurementStatus.Importing: loadedStatus = MeasurementStatus.Stopped; break;
                            case MeasurementStatus.Loading: loadedStatus = MeasurementStatus.Stopped; break;
                            case MeasurementStatus.Saving: loadedStatus = MeasurementStatus.Stopped; break;
                            case MeasurementStatus.Running: loadedStatus = MeasurementStatus.Stopped; break;
                            case MeasurementStatus.AutoSaving: loadedStatus = MeasurementStatus.Stopped; break;
                        }
                        // Assigned directly so the status does not mark Changed, which is cleared
                        // below anyway.
                        myStatus = loadedStatus;
                        statusChanged = true;
                    }
                    else
                    {
                        // Statistics loaded, no point data
                        if (loadedStatus == MeasurementStatus.New) MyStatus = MeasurementStatus.New;
                        else MyStatus = MeasurementStatus.Unloaded;
                    }
                }
            }
            catch (Exception e)
            {
                // After a failure the points are dropped and the measurement is left unloaded.
                if (myPoints != null) myPoints.Clear();
                MyStatus = MeasurementStatus.Unloaded;
            }
            // The setters used while reading set Changed, but the data now matches the file.
            Changed = false;
        }

        /// <summary>
        /// Saves only while running, once 10% of the current points are new since the last
        /// auto-save and that 10% is at least 10, that is from 100 points on. Example: the first
        /// save comes at 100 points (100 - (-1) = 101 ≥ 10); at 110 points 10 &lt; 11, and at 111
        /// points 11 ≥ 11 triggers the next save.
        /// </summary>
        public void AutoSave()
        {
            if (Status== MeasurementStatus.Running)
            {
                int autoSaveCountThreshold = (int)(Count * 0.1); // 10% of previous points
                if (autoSaveCountThreshold >= 10 && (Count - lastAutoSaveCount) >= autoSaveCountThreshold)
                {
                    if (!Directory.Exists(Core.MeasurementsPath)) Directory.CreateDirectory(Core.MeasurementsPath);
                    // Called from the Runner thread, where Save first waits for any earlier save
                    // thread, so sampling pauses until that save has finished.
                    Save(DBFilename, false, false, true);
                }
            }
        }

        /// <summary>
        /// Makes sure the measurements directory exists and saves to DBFilename as a normal save,
        /// not an auto-save.
        /// </summary>
        public void Save(bool block, bool unload)
        {
            if (!Directory.Exists(Core.MeasurementsPath)) Directory.CreateDirectory(Core.MeasurementsPath);
            Save(DBFilename, block, unload, false);
        }

        // Save rows; a second save of this measurement waits for the first one
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void Save(string filename, bool block, bool unload, bool autosave)
        {
            // The Synchronized attribute locks this instance, and waiting for the previous save
            // thread keeps its unloadAfterSave and autoSaving values from being overwritten while
            // it still reads them.
            if (mySaveThread != null) mySaveThread.Join();
            // Not started while loading or when unloaded, because an unloaded measurement has no
            // points to write.
            if ((Status != MeasurementStatus.Loading) &&
                (Status != MeasurementStatus.Unloaded))
            {
                dbFilename = filename;
                unloadAfterSave = unload;
                autoSaving = autosave;
                mySaveThread = new Thread(new ThreadStart(SaveRunner));
                mySaveThread.Priority = ThreadPriority.Normal;
                // Foreground thread, so the process does not exit before the file is written.
                mySaveThread.IsBackground = false;
                mySaveThread.Start();
                // When block is true the caller waits until the file has been written.
                if (block) mySaveThread.Join();
            }
        }

        // Thread routine
        private void SaveRunner()
        {
            // Taken before the status switches to Saving; it is restored afterwards and decides
            // which status is written to the file.
            MeasurementStatus oldStatus = Status;
            bool failed = false;
            if (Changed)  // Save only on change
            {
            
                // Snapshot of the point count, so the count line and the point line agree even if
                // Runner adds points during the write.
                int savecount = Count;
                try
                {
                    MPStatusCounter = 0;
                    if (autoSaving) MyStatus = MeasurementStatus.AutoSaving;
                    else MyStatus = MeasurementStatus.Saving;

                    // Same format that LoadRunner reads: UTF-16, a MEASUREMENT marker line, then
                    // quoted key and value pairs.
                    StreamWriter sw = new StreamWriter(DBFilename, false, System.Text.Encoding.Unicode);
                    sw.WriteLine("\'MEASUREMENT\'");
                    sw.WriteLine("\'name\';\'" + Core.PrepareForSave(Name)+"\'");
                    sw.WriteLine("\'description\';\'" + Core.PrepareForSave(Description) + "\'");
                    sw.WriteLine("\'created\';\'" + Core.PrepareForSave(Created) + "\'");
                    // Temporary states are saved as Stopped, the same mapping LoadRunner applies
                    // when reading.
                    MeasurementStatus newStatus = oldStatus;
                    switch (oldStatus)
                    {
                        case MeasurementStatus.Exporting: newStatus = MeasurementStatus.Stopped; break;
                        case MeasurementStatus.Importing: newStatus = MeasurementStatus.Stopped; break;
                        case MeasurementStatus.Loading: newStatus = MeasurementStatus.Stopped; break;
                        case MeasurementStatus.Saving: newStatus = MeasurementStatus.Stopped; break;
                        case MeasurementStatus.Running: newStatus = MeasurementStatus.Stopped; break;
                        case MeasurementStatus.AutoSaving: newStatus = MeasurementStatus.Stopped; break;
                        default: newStatus = oldStatus; break; // Empty excess cases, but explicit code more comprehensive
                    }
                    sw.WriteLine("\'status\';\'" + ((int)newStatus) + "\'");
                    sw.WriteLine("\'nomoveduration\';\'" + Core.PrepareForSave(NoMoveTime) + "\'");
                    sw.WriteLine("\'duration\';\'" + Core.PrepareForSave(MeteringTime) + "\'");
                    sw.WriteLine("\'distance3D\';\'" + Core.PrepareForSave(Distance3D.ToMeters().Value) + "\'");
                    sw.WriteLine("\'distance2D\';\'" + Core.PrepareForSave(Distance2D.ToMeters().Value) + "\'");
                    sw.WriteLine("\'delayTimeMS\';\'" + Core.PrepareForSave(delayTimeMS) + "\'");
                    // Written before the points so that a header-only load can stop at this line.
                    sw.WriteLine("\'count\';\'" + Core.PrepareForSave(savecount) + "\'");

                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < savecount; i++)
                    {
                        // Counts from 1, so StatusString shows n/n when the last point has been
                        // written.
                        MPStatusCounter = i+1;
                        sb.Append(Get(i).ToStringDB() + " ");
                    }
                    sw.WriteLine("\'points\';\'" + sb.ToString().Trim() + "\'");

                    sw.Flush();
                    sw.Close();

                    // The auto-save bookkeeping changes only after a successful write.
                    if (autoSaving)
                    {
                        lastAutoSave = DateTime.Now;
                        lastAutoSaveCount = savecount;
                    }
                }
                catch (Exception e)
                {
                    failed = true; // the file lacks these points: keep them and save again later
                }

            }
            // Unload, but never a measurement still recording or not saved
            if (!failed && !autoSaving && unloadAfterSave && oldStatus != MeasurementStatus.Running && oldStatus != MeasurementStatus.Paused)
            {
                if (myPoints != null) myPoints.Clear(); // a save running beside this one may have unloaded it already
                myPoints = null;
                // myStatus is assigned directly so that unloading does not mark Changed.
                myStatus = MeasurementStatus.Unloaded;
            }
            else myStatus = oldStatus;
            // Changed stays true only when the write threw, so the next save writes the file
            // again.
            statusChanged = true;
            Changed = failed;
        }

        // Durchschnittsgeschwindigkeit
        public GeoFramework.Speed AverageSpeedOverall
        {
            // Ground distance divided by total metering time, whatever the showgndroutes setting;
            // 3000 m over 600 s gives 5 m/s, and zero time or fewer than two points give AtRest.
            get
            {
                if (Count > 1)
                {

                    // Ticks are 100 ns units, so dividing by 10,000,000 gives seconds.
                    double secondsTotal = MeteringTime.Ticks / 10000000.0;
                    if (secondsTotal == 0) return GeoFramework.Speed.AtRest;

                    double distance = Distance2D.ToMeters().Value;// Speicher die gefahrene Strecke in Metern!;
                    return new Speed(distance / secondsTotal, SpeedUnit.MetersPerSecond);

                }
                else return GeoFramework.Speed.AtRest;
            }
        }

        // Durchschnittsgeschwindigkeit auf Strecke (also nur von Sekunden der Bewegung)
        public GeoFramework.Speed AverageSpeedMotion
        {
            // Like the overall average, but the no-move time is taken off first: 3000 m with 600 s
            // metering and 100 s still time gives 3000 / 500 = 6 m/s.
            get
            {
                if (Count > 1)
                {
                    double secondsTotal = MeteringTime.Subtract(NoMoveTime).Ticks / 10000000.0;
                    if (secondsTotal == 0) return GeoFramework.Speed.AtRest;

                    double distance = Distance2D.ToMeters().Value;// Speicher die gefahrene Strecke in Metern!;
                    return new Speed(distance / secondsTotal, SpeedUnit.MetersPerSecond);
                }
                else return GeoFramework.Speed.AtRest;
            }
        }

        /// <summary>
        /// Chosen by the same setting as Distance.
        /// </summary>
        public Distance BeelineDistance
        {
            get
            {
                if (ConfigManager.showgndroutes) return BeelineDistance2D;
                else return BeelineDistance3D;
            }
        }

        /// <summary>
        /// Straight ground line from the first to the last point, ignoring the path in between; 0 m
        /// with fewer than two points.
        /// </summary>
        public Distance BeelineDistance2D
        {
            get
            {
                if (Count > 1)
                {
                    MeasurementPoint first = Get(0);
                    MeasurementPoint last = Get(Count - 1);

                    // Entfernung 2D
                    double newLegLength2D = MeasurementsManager.CalculateDistance2D(first.Latitude.DecimalDegrees, first.Longitude.DecimalDegrees, last.Latitude.DecimalDegrees, last.Longitude.DecimalDegrees);
                    return new GeoFramework.Distance(newLegLength2D, GeoFramework.DistanceUnit.Meters);
                }
                else return new Distance(0, DistanceUnit.Meters);
            }
        }

        /// <summary>
        /// Straight line from the first to the last point including the altitude difference; 0 m
        /// with fewer than two points.
        /// </summary>
        public Distance BeelineDistance3D
        {
            get
            {
                if (Count > 1)
                {
                    MeasurementPoint first = Get(0);
                    MeasurementPoint last = Get(Count - 1);

                    // Entfernung 3D
                    double newLegLength3D = MeasurementsManager.CalculateDistance3D(
                        first.Latitude.DecimalDegrees,
                        first.Longitude.DecimalDegrees,
                        first.Altitude.ToMeters().Value,
                        last.Latitude.DecimalDegrees,
                        last.Longitude.DecimalDegrees,
                        last.Altitude.ToMeters().Value);
                    return new GeoFramework.Distance(newLegLength3D, GeoFramework.DistanceUnit.Meters);
                }
                else return new Distance(0, DistanceUnit.Meters);
            }
        }

        
        /// <summary>
        /// Marks Changed, so elapsed time alone is enough to make the next save write the file.
        /// </summary>
        public void AddMeteringTime(TimeSpan ts)
        {
            MeteringTime += ts;
            Changed = true;
        }
        /// <summary>
        /// Marks Changed, like AddMeteringTime.
        /// </summary>
        public void AddNoMoveTime(TimeSpan ts)
        {
            NoMoveTime += ts;
            Changed = true;
        }

    }
}
