/*
 * Keeps the application's settings, display units, language and registration state in static
 * fields that other code reads and changes directly. LoadConfigData fills those fields from an XML
 * file under Core.Homepath and then builds the shared LanguageManager. SaveConfigData writes every
 * field back, and SetLanguage and ShowAboutScreen call it after changing a value.
 * LongVersionString, ShowUnregRestrictionMessageBox and ShowAboutScreen translate through
 * myLanguageManager, so LoadConfigData must run first or they throw on the null manager.
 * IsRegistered compares the stored code with one computed from the owner name and a formula
 * string.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Text;
using MASPware;
using System.Reflection;
using System.Windows.Forms;
using MASPware.Windows.Forms;

namespace GPSmeter_core
{
	public static class ConfigManager
	{
		/// <summary>
		/// Coordinate systems
		/// </summary>
		public enum CoordinateSystems {
	 		/// <summary>
	 		/// Saved by member name and matched by name on load, so renaming a member makes an
	 		/// existing file's value be ignored and the current setting kept.
	 		/// </summary>
	 		DecimalDegree,
	 		DegreeMinute,
	 		DegreeMinuteSecond,
			UTM,
	 		Maidenhead,
	 		SwissGrid
	 	}
		 /// <summary>
		 /// Length units for measuring
		 /// </summary>
		public enum LenghtUnits {	 		
	 		/// <summary>
	 		/// Saved as the member's integer value and cast back on load, so reordering or
	 		/// inserting members changes what existing files mean; metric is 0, statute 1, nautical
	 		/// 2.
	 		/// </summary>
	 		metric,
	 		statute,
	 		nautical				
	 	}
		/// <summary>
		/// Speed units for measuring
		/// </summary>
		public enum SpeedUnits {	 		
	 		/// <summary>
	 		/// Also saved as an integer, from 0 for KilometersPerHour to 7 for MinutesPerMile; the
	 		/// load casts whatever number is stored.
	 		/// </summary>
	 		KilometersPerHour,
	 		KilometersPerSecond,
	 		Knots,
	 		StatuteMilesPerHour,
	 		FeetPerSecond,
	 		MetersPerSecond,
	 		MinutesPerKilometer,
	 		MinutesPerMile
	 	}

		//UNREGISTERED RESTRICTIONS
		public const string prodid_PL = "31008";

		public static int seccounter = 300;
		public static bool schon_gemessen = false;

		/// <summary>
		/// Stays true only when LoadConfigData finds no config file; it turns false as soon as the
		/// file exists, even if reading it then fails.
		/// </summary>
		public static bool firststart = true; //first application start

		/// <summary>
		/// major, minor and patch make up both version strings; prodid replaces every P in the
		/// registration formula.
		/// </summary>
		public const string major = "4";
		public const string minor = "16";
		public const string patch = "2";
		public const string prodid = "1404";

		//language settings
		private static string lang = "EN";

		/// <summary>
		/// Saved and loaded as trimmed text; nothing in this class reads them otherwise.
		/// </summary>
		public static string quid = "";
		public static string tid = "";

		//custom version
		private static string version_custom = "";

		/// <summary>
		/// LangIDs returns this longer list for the PL custom version; translations for all six ids
		/// are loaded in either case.
		/// </summary>
		private static string[] langIDs_PL = {"EN", "DE", "RU", "FR", "IT", "ES"};
		private static string[] langIDs = {"EN", "DE", "RU"};

		//config manager
		public static string regcode = "";
		public static string ownername = "";
		/// <summary>
		/// Joined with Core.Homepath by both SaveConfigData and LoadConfigData, so both use the
		/// same path.
		/// </summary>
		private static string dbfile = "GPSmeterPE.cfg";

		public static bool enablenetworkinterface = false;
		public static bool systemsounds = true;
		public static bool positionsound = false;
		public static bool warningsounds = true;
		public static bool showgndroutes = true;
		public static bool gpsautoconnect = false;
		public static bool autoupdate = true;
		public static bool startmaximized = true;
		public static bool showbuttonbar = true;
		
		//trackgraphics
		public static bool trackgraphic_showwaypoints = true;
		/// <summary>
		/// Written through Core.PrepareForSave and read back through Core.PrepareColorFromLoad,
		/// which together decide the stored text form.
		/// </summary>
		public static Color trackgraphic_trackcolor = Color.Black;
		public static bool trackgraphic_showinfo = true;
		public static bool main_showmodules = true;
		/// <summary>
		/// The three limits are saved as integers; a non-numeric stored value makes int.Parse throw
		/// during load.
		/// </summary>
		public static int maxhdop = 8;
		public static int maxvdop = 8;
		public static int maxmdop = 8;

		//config alarm settings
		public static int limits_topspeed = 0;
		public static bool limits_topspeed_activated = false;
		public static int limits_lowspeed = 0;
		public static bool limits_lowspeed_activated = false;
		public static int limits_topaltitude = 0;
		public static bool limits_topaltitude_activated = false;
		public static int limits_lowaltitude = 0;
		public static bool limits_lowaltitude_activated = false;
		public static int limits_battery = 0;
		public static bool limits_battery_activated = false;

		//backlight config
		public static int backlight = 10;
		public static int backlightAC = 10;

		public static bool usecustom = false;
		public static string GPS_COM = "COM4:";
		/// <summary>
		/// Saved as customctrl1 to customctrl6 and parsed back with int.Parse; the ids are not
		/// range-checked in this class.
		/// </summary>
		public static int CustomControl1_ID = 9;
		public static int CustomControl2_ID = 8;
		public static int CustomControl3_ID = 5;
		public static int CustomControl4_ID = 6;
		public static int CustomControl5_ID = 1;
		public static int CustomControl6_ID = 2;


		/// <summary>
		/// Null until LoadConfigData creates it; LangID only forwards a new id to it once it
		/// exists.
		/// </summary>
		public static LanguageManager myLanguageManager;
		public static ConfigManager.CoordinateSystems CoordinateSystem = ConfigManager.CoordinateSystems.DegreeMinuteSecond; 
		 public static ConfigManager.LenghtUnits LenghtUnit = ConfigManager.LenghtUnits.metric;
		 public static ConfigManager.SpeedUnits SpeedUnit = ConfigManager.SpeedUnits.KilometersPerHour;

		 public static string LangID
		 {
			 get
			 {
				 return lang;
			 }
			 set
			 {
				// Stores the id even while no manager exists; LoadConfigData later builds the
				// manager from lang, after its own read of the file may have replaced it.
				lang = value;
				if (myLanguageManager != null)
					myLanguageManager.SetTargetID(lang);
			 }
		 }
		 public static string VersionCustom
		 {
			 get
			 {
				return version_custom;
			 }
			set
			{
				// Only PL, HDG, M2D and PG are kept; any other string becomes empty, and a null
				// value throws because Equals is called on it.
				if (value.Equals("PL"))
					version_custom = "PL";
				else if (value.Equals("HDG"))
					version_custom = "HDG";
				else if (value.Equals("M2D"))
					version_custom = "M2D";
				else if (value.Equals("PG"))
					version_custom = "PG";
				else version_custom = "";
			}
		 }
		 public static string[] LangIDs
		 {
			 get
			 {
				 if (VersionCustom.Equals("PL") || VersionCustom.Equals("PL_OTA"))
					return langIDs_PL;
				 return langIDs;
			 }
		 }
		 public static bool IsVGA
		 {
			get
			{
				// True when either side of the primary screen exceeds 320 pixels: 240 by 320 gives
				// false, 480 by 640 gives true.
				if (Screen.PrimaryScreen.Bounds.Width > 320 || Screen.PrimaryScreen.Bounds.Height > 320)
					return true;
				return false;
			}
		 }
		 ///<summary>
		 ///Play sound (if systemsounds is activated)
		 ///</summary>
		 ///<param name="filename">Soundfilename without extension</param>
		 public static void PlaySound(string filename)
		 {
			 // Nothing plays while systemsounds is false; a name x loads the embedded resource
			 // GPSmeter_core._sounds.x.wav.
			 if (systemsounds)
             {
				Sound s = new Sound(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._sounds." + filename + ".wav"));				
				s.Play();
			 }
		 }
		public static string ShortVersionString
		{
			get
			{
				// With the constants above and version_custom PL this gives "V4.16.2 [PL]"; with
				// no custom version it gives "V4.16.2".
				if(version_custom.Length > 0)
					return "V" + major + "." + minor + "." + patch + " [" + version_custom + "]";
				return "V" + major + "." + minor + "." + patch;
			}
		}
		public static string LongVersionString
		{
			get
			{
				// Same layout as ShortVersionString but with the translated word for Version, so
				// it needs myLanguageManager to exist.
				if(version_custom.Length > 0)
					return myLanguageManager.Translate("Version") + " " + major + "." + minor + "." + patch + " [" + version_custom + "]";
				return myLanguageManager.Translate("Version") + " " + major + "." + minor + "." + patch;
			}
		}
		public static void ShowUnregRestrictionMessageBox()
		{			
			// Shown only when the stored code does not match; custom versions get the message text
			// without the web address.
			if (!IsRegistered)
			{
				if(version_custom.Length > 0)
					MessageBox.Show(myLanguageManager.Translate("Your are using the unregistered demoversion. GPS connection and metering will stop after 300 seconds. To activate this version, please get an unlock key!"), myLanguageManager.Translate("Hint"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				else
					MessageBox.Show(myLanguageManager.Translate("Your are using the unregistered demoversion. GPS connection and metering will stop after 300 seconds. To activate this version, please get an unlock key at www.maspware.com!"), myLanguageManager.Translate("Hint"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
		}

		public static bool IsRegistered
		{
			get
			{
				// Any exception while computing the code counts as unregistered rather than
				// propagating.
				try
				{
					if (version_custom.CompareTo("PL_OTA") == 0)
						return true;
					// The expected code depends on ownername, which LoadConfigData takes from
					// Core.ReadOwnerinformation, so a different owner name yields a different
					// expected code; regcode must match it exactly.
					string code = RPNCodeEvaluator.CalculateCode(ownername, RPN);
					if (regcode == code)
						return true;
					return false;
				}
				catch(Exception)
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Substitutes literally: every M becomes 4 and every P becomes prodid, so "P P *" turns
		/// into "1404 1404 *"; lowercase tokens pass through unchanged.
		/// </summary>
		private static string RPN{get{return RPNstring.Replace("M", "4").Replace("P", prodid);}}
		
		private static string RPNstring = "M M * M M c * * + c c * + i key * + P P * + M P M * * + M M * +";
        /// <summary>
        /// Sets the registration code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns></returns>
		private static bool SetRegistrationCode(string code)
		{
			try
			{
				// The code is kept in memory even when it is wrong, and it is not saved here; the
				// return value tells whether it matches.
				regcode = code;
				return IsRegistered;
			}
			catch(Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Shows the about screen.
		/// </summary>
		public static void ShowAboutScreen(Image IconImage)
		{
			AboutForm af;
			// A registered copy passes a fixed id and no formula to AboutForm; an unregistered one
			// passes prodid_PL and the formula RPN.
			if(IsRegistered)
			 	af = new AboutForm("GPSmeterPE", LongVersionString, IconImage, ConfigManager.VersionCustom, "121212", null, ConfigManager.LangID, ConfigManager.ownername);
			else
				af = new AboutForm("GPSmeterPE", LongVersionString, IconImage, ConfigManager.VersionCustom, prodid_PL, RPN, ConfigManager.LangID, ConfigManager.ownername);
			af.ShowDialog();
			// Any non-empty code the dialog returns replaces regcode and is saved at once, without
			// being checked against IsRegistered here.
			if (af.RegCode.Length > 0)
			{
				regcode = af.RegCode;
				SaveConfigData();
			}
		}
		/// <summary>
		/// Sets the language.
		/// </summary>
		/// <param name="lang">The lang.</param>
		public static void SetLanguage(string lang)
		{
			// Goes through the LangID property so an existing LanguageManager switches
			// immediately, then saves every setting, not only the language.
			LangID = lang;
			
			SaveConfigData();
		}
		/// <summary>
		/// Saves the config data.
		/// </summary>
		public static void SaveConfigData()
		{
			string cfgpath = Path.Combine(Core.Homepath, dbfile);
			XmlTextWriter wr = null;
			try
			{
				// The writer creates or overwrites the file when constructed, so a failure while
				// writing leaves only what was written so far.
				wr = new XmlTextWriter(cfgpath, Encoding.ASCII);

				wr.WriteStartElement("MASPWARE_GPSmeter_PE_Config");

				wr.WriteElementString("regcode", regcode);
				wr.WriteElementString("lang", lang);
				wr.WriteElementString("quid", quid);
				wr.WriteElementString("tid", tid);
				wr.WriteElementString("hdop", maxhdop.ToString());
				wr.WriteElementString("vdop", maxvdop.ToString());
				wr.WriteElementString("mdop", maxmdop.ToString());
				
				wr.WriteElementString("customctrl1", CustomControl1_ID.ToString());
				wr.WriteElementString("customctrl2", CustomControl2_ID.ToString());
				wr.WriteElementString("customctrl3", CustomControl3_ID.ToString());
				wr.WriteElementString("customctrl4", CustomControl4_ID.ToString());
				wr.WriteElementString("customctrl5", CustomControl5_ID.ToString());
				wr.WriteElementString("customctrl6", CustomControl6_ID.ToString());

				// Written by member name, whereas length and speed units below are written as
				// integers; LoadConfigData reads each in the matching form.
				wr.WriteElementString("coordinatesystem", CoordinateSystem.ToString());				
				wr.WriteElementString("lenghtunit", ((int)LenghtUnit).ToString());
				wr.WriteElementString("speedunit", ((int)SpeedUnit).ToString());

				// Flags are written as 1 or 0; LoadConfigData treats only an exact 1, after
				// trimming, as true.
				if(warningsounds)
					wr.WriteElementString("warningsounds", "1");
				else
					wr.WriteElementString("warningsounds", "0");
				if(systemsounds)
					wr.WriteElementString("systemsounds", "1");
				else
					wr.WriteElementString("systemsounds", "0");
				if(showgndroutes)
					wr.WriteElementString("showgndroutes", "1");
				else
					wr.WriteElementString("showgndroutes", "0");
				if(positionsound)
					wr.WriteElementString("positionsound", "1");
				else
					wr.WriteElementString("positionsound", "0");
				if(gpsautoconnect)
					wr.WriteElementString("gpsautoconnect", "1");
				else
					wr.WriteElementString("gpsautoconnect", "0");
				if(autoupdate)
					wr.WriteElementString("autoupdate", "1");
				else
					wr.WriteElementString("autoupdate", "0");
				if(startmaximized)
					wr.WriteElementString("startmax", "1");
				else
					wr.WriteElementString("startmax", "0");
				if(showbuttonbar)
					wr.WriteElementString("showbb", "1");
				else
					wr.WriteElementString("showbb", "0");
				
				if(enablenetworkinterface)
					wr.WriteElementString("nwenabled", "1");
				else
					wr.WriteElementString("nwenabled", "0");
				
				if (trackgraphic_showwaypoints)
					wr.WriteElementString("TG_waypoints", "1");
				else
					wr.WriteElementString("TG_waypoints", "0");
			
				if (trackgraphic_showinfo)
					wr.WriteElementString("TG_info", "1");
				else
					wr.WriteElementString("TG_info", "0");

				wr.WriteElementString("TG_trackcolor", Core.PrepareForSave(trackgraphic_trackcolor));

				if (limits_topaltitude_activated)
					wr.WriteElementString("topaltactive", "1");
				else
					wr.WriteElementString("topaltactive", "0");

				wr.WriteElementString("topalt", limits_topaltitude.ToString());
				
				if (limits_lowaltitude_activated)
					wr.WriteElementString("lowaltactive", "1");
				else
					wr.WriteElementString("lowaltactive", "0");

				wr.WriteElementString("lowalt", limits_lowaltitude.ToString());
				
				if (limits_topspeed_activated)
					wr.WriteElementString("topspeedactive", "1");
				else
					wr.WriteElementString("topspeedactive", "0");

				wr.WriteElementString("topspeed", limits_topspeed.ToString());
				
				if (limits_lowspeed_activated)
					wr.WriteElementString("lowspeedactive", "1");
				else
					wr.WriteElementString("lowspeedactive", "0");

				wr.WriteElementString("lowspeed", limits_lowspeed.ToString());
				
				if (limits_battery_activated)
					wr.WriteElementString("batteryactive", "1");
				else
					wr.WriteElementString("batteryactive", "0");

				wr.WriteElementString("battery", limits_battery.ToString());

				if (usecustom)
					wr.WriteElementString("usecustom", "1");
				else
					wr.WriteElementString("usecustom", "0");

				wr.WriteElementString("GPS_COM", GPS_COM);

				wr.WriteEndElement();
				// Closing flushes the writer; without it the end tag and buffered elements may
				// never reach the file.
				wr.Close();
			}
			catch (Exception)
			{
				// Errors are swallowed, so the caller gets no sign that saving failed; the writer
				// is still closed to release the file handle.
				try { if (wr != null) wr.Close(); }
				catch (Exception) { }
			}
		}
		/// <summary>
		/// Loads the config data.
		/// </summary>
		public static void LoadConfigData()
		{
			string cfgpath = Path.Combine(Core.Homepath, dbfile);
			// Read before the file so it is set even when no config file exists; it is never
			// saved, only taken from Core.ReadOwnerinformation.
			ownername = Core.ReadOwnerinformation();
			XmlTextReader reader = null;
			try
			{
				if (File.Exists(cfgpath))
				{
					firststart = false;
					reader = new XmlTextReader(cfgpath);
					// Stops the reader from fetching any external resource, such as a referenced
					// DTD, while parsing.
					reader.XmlResolver = null;
					string lastname = "-";
					// Relies on node order: an element's start node (Name lang, empty Value) sets
					// lastname, and the following text node (empty Name, Value EN) is applied to
					// the field for lastname. So <lang>EN</lang> sets lang to EN, and an element
					// with empty text leaves its field at the current value.
					while (reader.Read())
					{
						// Whitespace between elements would also arrive as a non-empty value, with
						// lastname naming the element just closed, so the loop depends on the
						// unindented layout SaveConfigData writes.
						if (reader.Value.Length > 0)
						{
							switch (lastname)
							{
								case "regcode":
									regcode = reader.Value;
									break;
								case "lang":
									lang = reader.Value.Trim();
									break;
								case "quid":
									quid = reader.Value.Trim();
									break;
								case "tid":
									tid = reader.Value.Trim();
									break;
								case "hdop":
									// A value int.Parse cannot read throws, which ends the whole
									// load in the catch below; elements after it keep their
									// defaults or earlier values.
									maxhdop = int.Parse(reader.Value.Trim());
									break;
								case "vdop":
									maxvdop = int.Parse(reader.Value.Trim());
									break;
								case "mdop":
									maxmdop = int.Parse(reader.Value.Trim());
									break;

								case "customctrl1":
									CustomControl1_ID = int.Parse(reader.Value.Trim());
									break;
								case "customctrl2":
									CustomControl2_ID = int.Parse(reader.Value.Trim());
									break;
								case "customctrl3":
									CustomControl3_ID = int.Parse(reader.Value.Trim());
									break;
								case "customctrl4":
									CustomControl4_ID = int.Parse(reader.Value.Trim());
									break;
								case "customctrl5":
									CustomControl5_ID = int.Parse(reader.Value.Trim());
									break;
								case "customctrl6":
									CustomControl6_ID = int.Parse(reader.Value.Trim());
									break;

								case "showgndroutes":
									if (reader.Value.Trim().CompareTo("1") == 0)
										showgndroutes = true;
									else
										showgndroutes = false;
									break;
								case "warningsounds":
									if (reader.Value.Trim().CompareTo("1") == 0)
										warningsounds = true;
									else
										warningsounds = false;
									break;
								case "systemsounds":
									if (reader.Value.Trim().CompareTo("1") == 0)
										systemsounds = true;
									else
										systemsounds = false;
									break;
								case "positionsound":
									if (reader.Value.Trim().CompareTo("1") == 0)
										positionsound = true;
									else
										positionsound = false;
									break;
								case "gpsautoconnect":
									if (reader.Value.Trim().CompareTo("1") == 0)
										gpsautoconnect = true;
									else
										gpsautoconnect = false;
									break;
								case "autoupdate":
									if (reader.Value.Trim().CompareTo("1") == 0)
										autoupdate = true;
									else
										autoupdate = false;
									break;
								case "startmax":
									if (reader.Value.Trim().CompareTo("1") == 0)
										startmaximized = true;
									else
										startmaximized = false;
									break;
								case "showbb":
									if (reader.Value.Trim().CompareTo("1") == 0)
										showbuttonbar = true;
									else
										showbuttonbar = false;
									break;
								case "nwenabled":
									if (reader.Value.Trim().CompareTo("1") == 0)
										enablenetworkinterface = true;
									else
										enablenetworkinterface = false;
									break;
								case "topalt":
									limits_topaltitude = int.Parse(reader.Value.Trim());
									break;
								case "lowalt":
									limits_lowaltitude = int.Parse(reader.Value.Trim());
									break;
								case "topspeed":
									limits_topspeed = int.Parse(reader.Value.Trim());
									break;
								case "lowspeed":
									limits_lowspeed = int.Parse(reader.Value.Trim());
									break;
								case "battery":
									limits_battery = int.Parse(reader.Value.Trim());
									break;
								case "TG_waypoints":
									if (reader.Value.Trim().CompareTo("1") == 0)
										trackgraphic_showwaypoints = true;
									else
										trackgraphic_showwaypoints = false;
									break;
								case "TG_info":
									if (reader.Value.Trim().CompareTo("1") == 0)
										trackgraphic_showinfo = true;
									else
										trackgraphic_showinfo = false;
									break;
								case "TG_trackcolor":
									trackgraphic_trackcolor = Core.PrepareColorFromLoad(reader.Value.Trim());
									break;
								case "topaltactive":
									if (reader.Value.Trim().CompareTo("1") == 0)
										limits_topaltitude_activated = true;
									else
										limits_topaltitude_activated = false;
									break;
								case "lowaltactive":
									if (reader.Value.Trim().CompareTo("1") == 0)
										limits_lowaltitude_activated = true;
									else
										limits_lowaltitude_activated = false;
									break;
								case "topspeedactive":
									if (reader.Value.Trim().CompareTo("1") == 0)
										limits_topspeed_activated = true;
									else
										limits_topspeed_activated = false;
									break;
								case "lowspeedactive":
									if (reader.Value.Trim().CompareTo("1") == 0)
										limits_lowspeed_activated = true;
									else
										limits_lowspeed_activated = false;
									break;
								case "batteryactive":
									if (reader.Value.Trim().CompareTo("1") == 0)
										limits_battery_activated = true;
									else
										limits_battery_activated = false;
									break;
								case "lenghtunit":
									// The stored integer is cast straight to the enum, so for
									// example 7 here gives a LenghtUnits value with no named
									// member.
									LenghtUnit = (ConfigManager.LenghtUnits)int.Parse(reader.Value.Trim());
									break;
								case "speedunit":
									SpeedUnit = (ConfigManager.SpeedUnits)int.Parse(reader.Value.Trim());
									break;
								case "coordinatesystem": //0 = Dec.Degree; 1 = Deg.Min; 2 = Deg.Min.Sec; 3 = UTM; 4 = Maidenhead; 5 = Swissgrid
									// Names must match exactly after trimming; an unrecognised
									// name matches no case and CoordinateSystem keeps its current
									// value.
									switch (reader.Value.Trim())
									{
										case "DecimalDegree":
											CoordinateSystem = ConfigManager.CoordinateSystems.DecimalDegree;
											break;
										case "DegreeMinute":
											CoordinateSystem = ConfigManager.CoordinateSystems.DegreeMinute;
											break;
										case "DegreeMinuteSecond":
											CoordinateSystem = ConfigManager.CoordinateSystems.DegreeMinuteSecond;
											break;
										case "Maidenhead":
											CoordinateSystem = ConfigManager.CoordinateSystems.Maidenhead;
											break;
										case "UTM":
											CoordinateSystem = ConfigManager.CoordinateSystems.UTM;
											break;
										case "SwissGrid":
											CoordinateSystem = ConfigManager.CoordinateSystems.SwissGrid;
											break;
									}
									break;
								case "usecustom":
									if (reader.Value.Trim().CompareTo("1") == 0)
										usecustom = true;
									else
										usecustom = false;
									break;
								case "GPS_COM":
									GPS_COM = reader.Value.Trim();
									break;
							}
						}
						// Updated for every node, including end and text nodes, so it always names
						// the node just before the next value.
						lastname = reader.Name;
					}
					reader.Close();
				}
			}
			catch (Exception)
			{
				// Any read or parse error lands here; fields already assigned keep their new
				// values, and the reader is closed to release the file.
				if (reader != null) reader.Close();
			}

			// Built after the try so it exists even when the file is missing or unreadable, with
			// EN and the current lang as its ids; each of the six translation tables comes from an
			// embedded resource.
			myLanguageManager = new LanguageManager("EN", ConfigManager.lang);
			myLanguageManager.AddTranslation("EN", Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._translations.EN"));
			myLanguageManager.AddTranslation("DE", Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._translations.DE"));
			myLanguageManager.AddTranslation("ES", Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._translations.ES"));
			myLanguageManager.AddTranslation("FR", Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._translations.FR"));
			myLanguageManager.AddTranslation("IT", Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._translations.IT"));
			myLanguageManager.AddTranslation("RU", Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._translations.RU"));
		}
	}

}
