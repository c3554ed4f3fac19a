/*
 * Lets the user enter one position in any of three coordinate systems, each on its own tab
 * (latitude/longitude, UTM, Swiss grid), plus an altitude whose unit can be cycled. Edits on the
 * visible tab call Recalculate, which parses that tab's fields into the shared lati/longi fields;
 * switching tabs or setting a property calls Refill, which writes the stored position back into
 * the text boxes. The flags recalcing and refilling stop the TextChanged events raised by Refill
 * from feeding rounded text back into Recalculate, and altrefilling does the same for the altitude
 * box. Callers read Position, Altitude or Position3D, which return null or Distance.Invalid while
 * the matching input does not parse.
 */
using System;
using System.Drawing;
using GPSmeter_core;

namespace GPSmeterPE_WM.Controls
{
	/// <summary>
	/// Control zur Koordinateneingabe
	/// </summary>
	public class CoordsEnterControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Label LBL_lon;
		private System.Windows.Forms.TextBox TB_lon;
		private System.Windows.Forms.Label LBL_lat;
		private System.Windows.Forms.TextBox TB_lat;
		private System.Windows.Forms.ComboBox COB_utm_zone;
		private System.Windows.Forms.Label LBL_zone;
		private System.Windows.Forms.Label LBL_northing;
		private System.Windows.Forms.TextBox TB_northing;
		private System.Windows.Forms.Label LBL_easting;
		private System.Windows.Forms.TextBox TB_easting;
		private System.Windows.Forms.ComboBox COB_utm_zoneletter;
		private System.Windows.Forms.Label LBL_x;
		private System.Windows.Forms.TextBox TB_x;
		private System.Windows.Forms.Label LBL_y;
		private System.Windows.Forms.TextBox TB_y;
		private System.Windows.Forms.Panel sepa_right;
		private System.Windows.Forms.Panel sepa_top;
		private System.Windows.Forms.Panel sepa_left;
		private System.Windows.Forms.Panel PNL_top;
		private System.Windows.Forms.Panel sepa_top_2;
		private System.Windows.Forms.Label LBL_header;
		private System.Windows.Forms.Panel PNL_alt;
		private System.Windows.Forms.Label LBL_alt_unit;
		private System.Windows.Forms.Label LBL_alt;
		private System.Windows.Forms.TextBox TB_alt;
		private System.Windows.Forms.Panel sepa_top_3;

		/// <summary>
		/// The stored position and altitude that Recalculate, the properties and the unit button
		/// write, and that Refill and RefillAltitude display.
		/// </summary>
		GeoFramework.Latitude lati = GeoFramework.Latitude.Empty;
		GeoFramework.Longitude longi = GeoFramework.Longitude.Empty;
		GeoFramework.Distance alti = GeoFramework.Distance.Empty;

		/// <summary>
		/// Validity flags that gate the getters: Position returns null and Altitude returns
		/// Distance.Invalid while these are false.
		/// </summary>
		bool positionOk = false;
		bool altitudeOk = false;

		/// <summary>
		/// Re-entrancy guards. Each is set for the duration of one fill or parse, so the
		/// TextChanged and SelectedIndexChanged events raised by writing to the boxes return
		/// without acting.
		/// </summary>
		bool recalcing = false;
		bool refilling = false;
		bool altrefilling = false;

		private System.Windows.Forms.Button BTN_distanceunit;

		private System.ComponentModel.IContainer components = null;

		public CoordsEnterControl()
		{
			// LocalizeForm must run after InitializeComponent because it writes into the labels
			// that InitializeComponent creates, replacing their designer texts.
			InitializeComponent();
			LocalizeForm();

			// UTM zonen-Kombilist
			for(int i=1;i<=60;i++) this.COB_utm_zone.Items.Add(i+"");
			// Setting SelectedIndex can raise SelectedIndexChanged, which calls Recalculate.
			this.COB_utm_zone.SelectedIndex = 0;

			// UTM zonenbuchstaben-Kombilist
			this.COB_utm_zoneletter.Items.Add("C");
			this.COB_utm_zoneletter.Items.Add("D");
			this.COB_utm_zoneletter.Items.Add("E");
			this.COB_utm_zoneletter.Items.Add("F");
			this.COB_utm_zoneletter.Items.Add("G");
			this.COB_utm_zoneletter.Items.Add("H");
			this.COB_utm_zoneletter.Items.Add("J");
			this.COB_utm_zoneletter.Items.Add("K");
			this.COB_utm_zoneletter.Items.Add("L");
			this.COB_utm_zoneletter.Items.Add("M");
			this.COB_utm_zoneletter.Items.Add("N");
			this.COB_utm_zoneletter.Items.Add("P");
			this.COB_utm_zoneletter.Items.Add("Q");
			this.COB_utm_zoneletter.Items.Add("R");
			this.COB_utm_zoneletter.Items.Add("S");
			this.COB_utm_zoneletter.Items.Add("T");
			this.COB_utm_zoneletter.Items.Add("U");
			this.COB_utm_zoneletter.Items.Add("V");
			this.COB_utm_zoneletter.Items.Add("W");
			this.COB_utm_zoneletter.Items.Add("X");
			this.COB_utm_zoneletter.SelectedIndex = 0;
		}
		/// <summary>
		/// Beschriftungsvariablen auf aktuelle Sprache setzen.
		/// </summary>
		private void LocalizeForm()
		{
			this.LBL_easting.Text = ConfigManager.myLanguageManager.Translate("Easting")+":";
			this.LBL_northing.Text = ConfigManager.myLanguageManager.Translate("Northing")+":";
			this.LBL_lat.Text = ConfigManager.myLanguageManager.Translate("Latitude")+":";
			this.LBL_lon.Text = ConfigManager.myLanguageManager.Translate("Longitude")+":";
			this.LBL_x.Text = ConfigManager.myLanguageManager.Translate("North")+" [x]:";
			this.LBL_y.Text = ConfigManager.myLanguageManager.Translate("East")+" [y]:";
			this.LBL_zone.Text = ConfigManager.myLanguageManager.Translate("Zone")+":";
			this.LBL_header.Text = " "+ConfigManager.myLanguageManager.Translate("Coordinate input");

			this.LBL_alt.Text = ConfigManager.myLanguageManager.Translate("Altitude")+":";
			// The unit label starts out as the formatted unit name of a zero-metre distance;
			// RefillAltitude later replaces it with the unit of the current altitude.
			this.LBL_alt_unit.Text = "["+MeasurementsManager.FormatLength_unitonly(new GeoFramework.Distance(0,GeoFramework.DistanceUnit.Meters),true)+"]";
		}

		/// <summary>
		/// Positions-Eigenschaft.
		/// </summary>
		public GeoFramework.Position Position {
			get {
				// Position auch wirklich true
				if ( ! positionOk ) {
					return null;
				} else {
					return new GeoFramework.Position(lati,longi);
				}
			}
			set {				
				// Expects a non-null value, because its Latitude is read directly. Marks the
				// position valid and writes it into all three tabs, not only the visible one.
				lati = value.Latitude;
				longi = value.Longitude;
				positionOk = true;
				Refill(true);
			}
		}

		/// <summary>
		/// Höhen-Eigenschaft.
		/// </summary>
		public GeoFramework.Distance Altitude {
			get {
				// Altitude auch wirklich true
				if ( ! altitudeOk ) {
					return GeoFramework.Distance.Invalid;
				} else {
					return alti;
				}
			}
			set {
				// Altitude-Feld
				alti = value;
				// An assigned altitude always counts as valid, whatever its unit.
				altitudeOk = true;
				RefillAltitude();
			}
		}

		/// <summary>
		/// Positions3D-Eigenschaft.
		/// </summary>
		public GeoFramework.Position3D Position3D {
			get {
				// Position3D auch wirklich true
				if ( (Position == null) || (Altitude == GeoFramework.Distance.Invalid) ) {
					return null;
				} else {
					return new GeoFramework.Position3D(Position.Latitude,Position.Longitude,Altitude);
				}
			}
			set {				
				// Both setters already refill their boxes, so the two Refill calls after them
				// write the same values a second time.
				Position = value;		// Position-Felder
				Altitude = value.Altitude;	// Altitude-Felder
				Refill(true);
				RefillAltitude();
			}
		}

		/// <summary>
		/// Koordinaten-Berechnung.
		/// </summary>
		private void Recalculate()
		{
			// Skipped while a Refill is in progress, so the rounded values Refill writes are never
			// parsed back over the exact stored position.
			if ( (!recalcing) && (!refilling) ) {
				recalcing = true;
				try {
					// Lat/Lon-Feld
					if (this.tabControl1.SelectedIndex == 0) {
						try {
							// A plain number such as "47.5" goes through double.Parse; any other
							// text that double.Parse rejects falls back to Latitude.Parse. If that
							// also throws, the exception reaches the outer catch.
							lati = new GeoFramework.Latitude(double.Parse( GPSmeter_core.Core.ReplaceFloatPointChar(TB_lat.Text.Trim())));
						}
						catch(Exception) {
							lati = GeoFramework.Latitude.Parse(GPSmeter_core.Core.ReplaceFloatPointChar(TB_lat.Text.Trim()));
						}
						try {
							longi = new GeoFramework.Longitude(double.Parse( GPSmeter_core.Core.ReplaceFloatPointChar(TB_lon.Text.Trim())));
						}
						catch(Exception) {
							longi = GeoFramework.Longitude.Parse(GPSmeter_core.Core.ReplaceFloatPointChar(TB_lon.Text.Trim()));
						}
					}
					// UTM-Feld
					if (this.tabControl1.SelectedIndex == 1) {
						double easting,northing;
						int zone;
						char letter;
						double lat,lon;
						easting    = double.Parse(GPSmeter_core.Core.ReplaceFloatPointChar(this.TB_easting.Text.Trim()));
						northing   = double.Parse(GPSmeter_core.Core.ReplaceFloatPointChar(this.TB_northing.Text.Trim()));
						// The zone combo holds "1" to "60" and the letter combo holds single
						// letters, so these casts read the selected entries directly.
						zone       = int.Parse((string)this.COB_utm_zone.SelectedItem);
						letter     = ((string)this.COB_utm_zoneletter.SelectedItem)[0];
						// The ref arguments need a value before the call; -1 is overwritten by the
						// conversion.
						lat = -1;
						lon = -1;
						UTMSwiss.UTM2LL(northing,easting,zone,letter,ref lat,ref lon);
						lati = new GeoFramework.Latitude(lat);
						longi = new GeoFramework.Longitude(lon);
					}
					// Swiss-Feld
					if (this.tabControl1.SelectedIndex == 2) {
						double easting,northing;
						double lat,lon;
						// TB_x is passed as the first argument and TB_y as the second, the same
						// order in which LL2SwissGrid fills them in Refill, so values round-trip
						// between the two methods.
						easting    = double.Parse(GPSmeter_core.Core.ReplaceFloatPointChar(this.TB_x.Text.Trim()));
						northing   = double.Parse(GPSmeter_core.Core.ReplaceFloatPointChar(this.TB_y.Text.Trim()));
						lat = -1;
						lon = -1;
						UTMSwiss.SwissGrid2LL(easting,northing,ref lat,ref lon);
						lati = new GeoFramework.Latitude(lat);
						longi = new GeoFramework.Longitude(lon);
					}
					// Reached only if every parse on the visible tab succeeded.
					positionOk = true;
				}
				catch(Exception) {
					// Any parse or conversion failure clears the whole position, even if only one
					// of the two fields was bad.
					lati = GeoFramework.Latitude.Empty;
					longi = GeoFramework.Longitude.Empty;
					positionOk = false;
				}
				recalcing = false;
			}
		}

		/// <summary>
		/// Koordinaten in Eingabefelder eintragen
		/// </summary>
		private void Refill(bool all)
		{
			// With all set to false, only the visible tab is written. With all set to true, every
			// tab is written so that later tab switches show current values.
			if ( (!refilling) && (!recalcing) ) {
				refilling = true;
				if ( (this.tabControl1.SelectedIndex == 0) || all ) {
					// Lat/Lon-Feld
					TB_lat.Text = GPSmeter_core.MeasurementsManager.FormatLatitude(lati.DecimalDegrees);
					TB_lon.Text = GPSmeter_core.MeasurementsManager.FormatLongitude(longi.DecimalDegrees);					
				}
				if ( (this.tabControl1.SelectedIndex == 1) || all ) {
					// UTM-Feld
					double easting,northing;
					int zone;
					char letter;
					easting = 0;
					northing = 0;
					zone = 0;
					letter = 'Z';
					UTMSwiss.LL2UTM(lati.DecimalDegrees,longi.DecimalDegrees,ref northing,ref easting,ref zone,ref letter);
					// UTM values are shown rounded to whole numbers, for example 5312345.6 becomes
					// "5312346", while lati/longi keep full precision.
					TB_northing.Text = Math.Round(northing,0)+"";
					TB_easting.Text = Math.Round(easting,0)+"";
					// Setting the combo entries raises SelectedIndexChanged; Recalculate is
					// blocked because refilling is still true.
					this.COB_utm_zone.SelectedItem = zone+"";
					this.COB_utm_zoneletter.SelectedItem = letter+"";
				}
				if ( (this.tabControl1.SelectedIndex == 2) || all ) {
					// Swiss-Feld
					double easting,northing;
					easting = 0;
					northing = 0;
					GPSmeter_core.UTMSwiss.LL2SwissGrid(lati.DecimalDegrees,longi.DecimalDegrees,ref easting,ref northing);
					TB_x.Text = Math.Round(easting,0)+"";
					TB_y.Text = Math.Round(northing,0)+"";
				}
				refilling = false;
			}
		}

		/// <summary>
		/// Eintragen der Höhe in Altitude
		/// </summary>
		private void RefillAltitude()
		{
			// altrefilling is set before TB_alt is written, so TB_alt_TextChanged can tell its own
			// output from user input.
			if ( ! altrefilling ) {
				altrefilling = true;
				if ( altitudeOk ) {
					string alt_text,alt_unit;
					alt_text = "";
					alt_unit = "";
					// Feet and metres show whole numbers, and the larger units show three
					// decimals. For example, 1.23456 km displays as "1.235".
					switch(alti.Units) {
						case GeoFramework.DistanceUnit.Feet:
							alt_unit = ConfigManager.myLanguageManager.Translate("Feet"); 
							alt_text = Math.Round(alti.Value,0)+"";
							break;
						case GeoFramework.DistanceUnit.Meters:
							alt_unit = ConfigManager.myLanguageManager.Translate("Meters"); 
							alt_text = Math.Round(alti.Value,0)+"";
							break;
						case GeoFramework.DistanceUnit.Kilometers:
							alt_unit = ConfigManager.myLanguageManager.Translate("Kilometers"); 
							alt_text = Math.Round(alti.Value,3)+"";
							break;
						case GeoFramework.DistanceUnit.NauticalMiles:
							alt_unit = ConfigManager.myLanguageManager.Translate("Nautical miles"); 
							alt_text = Math.Round(alti.Value,3)+"";
							break;
						case GeoFramework.DistanceUnit.StatuteMiles:
							alt_unit = ConfigManager.myLanguageManager.Translate("Miles"); 
							alt_text = Math.Round(alti.Value,3)+"";
							break;
						default:
							// Any unit outside the five cycled ones is converted to metres and
							// stored, so the unit button can cycle from there.
							alti = alti.ToMeters();
							alt_unit = ConfigManager.myLanguageManager.Translate("Meters"); 
							alt_text = Math.Round(alti.Value,0)+"";
							break;
					}
					TB_alt.Text = alt_text;
					LBL_alt_unit.Text = "["+alt_unit+"]";
				} else {
					// altitudeOk is false here, so when this changes the box's text,
					// TB_alt_TextChanged does not return early. It parses "0", sets alti to zero
					// in its current unit and marks the altitude valid.
					TB_alt.Text = "0";
					LBL_alt_unit.Text = "[" + MeasurementsManager.FormatLength_unitonly(new GeoFramework.Distance(0,alti.Units),true) + "]";
				}
				altrefilling = false;
			}
		}

		#region TABS
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{			
			// Shows the stored position on the newly selected tab, so the fields match what the
			// previous tab entered.
			this.Refill(false);
		}
		#endregion

		#region Änderung Lat/Lon
		private void TB_lat_TextChanged(object sender, System.EventArgs e)
		{
			// Every coordinate box and combo routes to Recalculate, which parses only the fields
			// of the visible tab.
			Recalculate();
		}
		private void TB_lon_TextChanged(object sender, System.EventArgs e)
		{
			Recalculate();
		}
		#endregion

		#region Änderung UTM
		private void TB_easting_TextChanged(object sender, System.EventArgs e)
		{
			Recalculate();
		}
		private void TB_northing_TextChanged(object sender, System.EventArgs e)
		{
			Recalculate();
		}
		private void COB_utm_zone_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Recalculate();
		}
		private void COB_utm_zoneletter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Recalculate();
		}
		#endregion

		#region Änderung Swiss
		private void TB_y_TextChanged(object sender, System.EventArgs e)
		{
			Recalculate();
		}

		private void TB_x_TextChanged(object sender, System.EventArgs e)
		{
			Recalculate();
		}
		#endregion

		#region Änderung Höhe
		private void TB_alt_TextChanged(object sender, System.EventArgs e)
		{
			if ( altrefilling && altitudeOk ) return;	// the rounded text of RefillAltitude keeps the exact altitude
			try {
				double alt;
				// Parsed in the unit alti already has, so typing "100" while the label reads feet
				// stores 100 feet.
				alt = double.Parse(GPSmeter_core.Core.ReplaceFloatPointChar(TB_alt.Text.Trim()));
				this.alti = new GeoFramework.Distance(alt,this.alti.Units);
				altitudeOk = true;
			}
			catch(Exception) {
				// Unparsable text leaves alti unchanged but makes the Altitude getter return
				// Distance.Invalid.
				altitudeOk = false;
			}
		}
		#endregion

		/// <summary>
		/// Altitudeneinheit umschalten.
		/// </summary>
		private void BTN_distanceunit_Click(object sender, System.EventArgs e)
		{
			// Cycles Feet to Meters to Kilometers to NauticalMiles to StatuteMiles and back to
			// Feet, converting the value each time. While the altitude is invalid the unit stays
			// and only the display is refreshed.
			if ( altitudeOk ) {
				switch(this.alti.Units) {
					case GeoFramework.DistanceUnit.Feet: 
						this.alti = this.alti.ToMeters();
						break;
					case GeoFramework.DistanceUnit.Meters:
						this.alti = this.alti.ToKilometers();
						break;
					case GeoFramework.DistanceUnit.Kilometers:
						this.alti = this.alti.ToNauticalMiles();
						break;
					case GeoFramework.DistanceUnit.NauticalMiles:
						this.alti = this.alti.ToStatuteMiles();
						break;
					case GeoFramework.DistanceUnit.StatuteMiles:
						this.alti = this.alti.ToFeet();
						break;
				}
			}
			RefillAltitude();
		}

		/// <summary>
		/// Ressourcen bereinigen
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				// Disposes the designer container when one was created, then lets the base class
				// release the child controls.
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom App-Designer erzeugter Code
		/// <summary>
		/// Builds the layout: a header, the altitude panel and the three coordinate tabs docked
		/// inside one-pixel black borders. It also wires every text box, combo and button to the
		/// handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.LBL_lon = new System.Windows.Forms.Label();
			this.TB_lon = new System.Windows.Forms.TextBox();
			this.LBL_lat = new System.Windows.Forms.Label();
			this.TB_lat = new System.Windows.Forms.TextBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.COB_utm_zoneletter = new System.Windows.Forms.ComboBox();
			this.COB_utm_zone = new System.Windows.Forms.ComboBox();
			this.LBL_zone = new System.Windows.Forms.Label();
			this.LBL_northing = new System.Windows.Forms.Label();
			this.TB_northing = new System.Windows.Forms.TextBox();
			this.LBL_easting = new System.Windows.Forms.Label();
			this.TB_easting = new System.Windows.Forms.TextBox();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.LBL_x = new System.Windows.Forms.Label();
			this.TB_x = new System.Windows.Forms.TextBox();
			this.LBL_y = new System.Windows.Forms.Label();
			this.TB_y = new System.Windows.Forms.TextBox();
			this.sepa_right = new System.Windows.Forms.Panel();
			this.sepa_top = new System.Windows.Forms.Panel();
			this.sepa_left = new System.Windows.Forms.Panel();
			this.PNL_top = new System.Windows.Forms.Panel();
			this.LBL_header = new System.Windows.Forms.Label();
			this.sepa_top_2 = new System.Windows.Forms.Panel();
			this.PNL_alt = new System.Windows.Forms.Panel();
			this.BTN_distanceunit = new System.Windows.Forms.Button();
			this.LBL_alt_unit = new System.Windows.Forms.Label();
			this.LBL_alt = new System.Windows.Forms.Label();
			this.TB_alt = new System.Windows.Forms.TextBox();
			this.sepa_top_3 = new System.Windows.Forms.Panel();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.PNL_top.SuspendLayout();
			this.PNL_alt.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(1, 57);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(218, 103);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.LBL_lon);
			this.tabPage1.Controls.Add(this.TB_lon);
			this.tabPage1.Controls.Add(this.LBL_lat);
			this.tabPage1.Controls.Add(this.TB_lat);
			this.tabPage1.Location = new System.Drawing.Point(0, 0);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(218, 80);
			this.tabPage1.Text = "Lat/Lon";
			// 
			// LBL_lon
			// 
			this.LBL_lon.Location = new System.Drawing.Point(1, 43);
			this.LBL_lon.Name = "LBL_lon";
			this.LBL_lon.Size = new System.Drawing.Size(104, 20);
			this.LBL_lon.Text = "Longitude:";
			this.LBL_lon.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// TB_lon
			// 
			this.TB_lon.Location = new System.Drawing.Point(105, 42);
			this.TB_lon.Name = "TB_lon";
			this.TB_lon.Size = new System.Drawing.Size(106, 21);
			this.TB_lon.TabIndex = 3;
			this.TB_lon.TextChanged += new System.EventHandler(this.TB_lon_TextChanged);
			// 
			// LBL_lat
			// 
			this.LBL_lat.Location = new System.Drawing.Point(1, 18);
			this.LBL_lat.Name = "LBL_lat";
			this.LBL_lat.Size = new System.Drawing.Size(104, 20);
			this.LBL_lat.Text = "Latitude:";
			this.LBL_lat.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// TB_lat
			// 
			this.TB_lat.Location = new System.Drawing.Point(105, 17);
			this.TB_lat.Name = "TB_lat";
			this.TB_lat.Size = new System.Drawing.Size(106, 21);
			this.TB_lat.TabIndex = 0;
			this.TB_lat.TextChanged += new System.EventHandler(this.TB_lat_TextChanged);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.COB_utm_zoneletter);
			this.tabPage2.Controls.Add(this.COB_utm_zone);
			this.tabPage2.Controls.Add(this.LBL_zone);
			this.tabPage2.Controls.Add(this.LBL_northing);
			this.tabPage2.Controls.Add(this.TB_northing);
			this.tabPage2.Controls.Add(this.LBL_easting);
			this.tabPage2.Controls.Add(this.TB_easting);
			this.tabPage2.Location = new System.Drawing.Point(0, 0);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(218, 80);
			this.tabPage2.Text = "UTM";
			// 
			// COB_utm_zoneletter
			// 
			this.COB_utm_zoneletter.Location = new System.Drawing.Point(161, 55);
			this.COB_utm_zoneletter.Name = "COB_utm_zoneletter";
			this.COB_utm_zoneletter.Size = new System.Drawing.Size(50, 22);
			this.COB_utm_zoneletter.TabIndex = 20;
			this.COB_utm_zoneletter.SelectedIndexChanged += new System.EventHandler(this.COB_utm_zoneletter_SelectedIndexChanged);
			// 
			// COB_utm_zone
			// 
			this.COB_utm_zone.Location = new System.Drawing.Point(105, 55);
			this.COB_utm_zone.Name = "COB_utm_zone";
			this.COB_utm_zone.Size = new System.Drawing.Size(50, 22);
			this.COB_utm_zone.TabIndex = 13;
			this.COB_utm_zone.SelectedIndexChanged += new System.EventHandler(this.COB_utm_zone_SelectedIndexChanged);
			// 
			// LBL_zone
			// 
			this.LBL_zone.Location = new System.Drawing.Point(13, 57);
			this.LBL_zone.Name = "LBL_zone";
			this.LBL_zone.Size = new System.Drawing.Size(92, 20);
			this.LBL_zone.Text = "Zone:";
			this.LBL_zone.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LBL_northing
			// 
			this.LBL_northing.Location = new System.Drawing.Point(2, 31);
			this.LBL_northing.Name = "LBL_northing";
			this.LBL_northing.Size = new System.Drawing.Size(103, 20);
			this.LBL_northing.Text = "Northing:";
			this.LBL_northing.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// TB_northing
			// 
			this.TB_northing.Location = new System.Drawing.Point(105, 30);
			this.TB_northing.Name = "TB_northing";
			this.TB_northing.Size = new System.Drawing.Size(106, 21);
			this.TB_northing.TabIndex = 7;
			this.TB_northing.TextChanged += new System.EventHandler(this.TB_northing_TextChanged);
			// 
			// LBL_easting
			// 
			this.LBL_easting.Location = new System.Drawing.Point(2, 6);
			this.LBL_easting.Name = "LBL_easting";
			this.LBL_easting.Size = new System.Drawing.Size(103, 20);
			this.LBL_easting.Text = "Easting:";
			this.LBL_easting.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// TB_easting
			// 
			this.TB_easting.Location = new System.Drawing.Point(105, 5);
			this.TB_easting.Name = "TB_easting";
			this.TB_easting.Size = new System.Drawing.Size(106, 21);
			this.TB_easting.TabIndex = 5;
			this.TB_easting.TextChanged += new System.EventHandler(this.TB_easting_TextChanged);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.LBL_x);
			this.tabPage3.Controls.Add(this.TB_x);
			this.tabPage3.Controls.Add(this.LBL_y);
			this.tabPage3.Controls.Add(this.TB_y);
			this.tabPage3.Location = new System.Drawing.Point(0, 0);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(218, 80);
			this.tabPage3.Text = "SwissGrid";
			// 
			// LBL_x
			// 
			this.LBL_x.Location = new System.Drawing.Point(2, 43);
			this.LBL_x.Name = "LBL_x";
			this.LBL_x.Size = new System.Drawing.Size(103, 20);
			this.LBL_x.Text = "Northing [y]:";
			this.LBL_x.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// TB_x
			// 
			this.TB_x.Location = new System.Drawing.Point(105, 42);
			this.TB_x.Name = "TB_x";
			this.TB_x.Size = new System.Drawing.Size(106, 21);
			this.TB_x.TabIndex = 7;
			this.TB_x.TextChanged += new System.EventHandler(this.TB_x_TextChanged);
			// 
			// LBL_y
			// 
			this.LBL_y.Location = new System.Drawing.Point(2, 18);
			this.LBL_y.Name = "LBL_y";
			this.LBL_y.Size = new System.Drawing.Size(103, 20);
			this.LBL_y.Text = "Easting [x]:";
			this.LBL_y.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// TB_y
			// 
			this.TB_y.Location = new System.Drawing.Point(105, 17);
			this.TB_y.Name = "TB_y";
			this.TB_y.Size = new System.Drawing.Size(106, 21);
			this.TB_y.TabIndex = 5;
			this.TB_y.TextChanged += new System.EventHandler(this.TB_y_TextChanged);
			// 
			// sepa_right
			// 
			this.sepa_right.BackColor = System.Drawing.Color.Black;
			this.sepa_right.Dock = System.Windows.Forms.DockStyle.Right;
			this.sepa_right.Location = new System.Drawing.Point(219, 0);
			this.sepa_right.Name = "sepa_right";
			this.sepa_right.Size = new System.Drawing.Size(1, 160);
			// 
			// sepa_top
			// 
			this.sepa_top.BackColor = System.Drawing.Color.Black;
			this.sepa_top.Dock = System.Windows.Forms.DockStyle.Top;
			this.sepa_top.Location = new System.Drawing.Point(0, 0);
			this.sepa_top.Name = "sepa_top";
			this.sepa_top.Size = new System.Drawing.Size(219, 1);
			// 
			// sepa_left
			// 
			this.sepa_left.BackColor = System.Drawing.Color.Black;
			this.sepa_left.Dock = System.Windows.Forms.DockStyle.Left;
			this.sepa_left.Location = new System.Drawing.Point(0, 1);
			this.sepa_left.Name = "sepa_left";
			this.sepa_left.Size = new System.Drawing.Size(1, 159);
			// 
			// PNL_top
			// 
			this.PNL_top.BackColor = System.Drawing.SystemColors.Control;
			this.PNL_top.Controls.Add(this.LBL_header);
			this.PNL_top.Dock = System.Windows.Forms.DockStyle.Top;
			this.PNL_top.Location = new System.Drawing.Point(1, 1);
			this.PNL_top.Name = "PNL_top";
			this.PNL_top.Size = new System.Drawing.Size(218, 15);
			// 
			// LBL_header
			// 
			this.LBL_header.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LBL_header.Location = new System.Drawing.Point(0, 0);
			this.LBL_header.Name = "LBL_header";
			this.LBL_header.Size = new System.Drawing.Size(218, 15);
			this.LBL_header.Text = "Koordinateneingabe";
			// 
			// sepa_top_2
			// 
			this.sepa_top_2.BackColor = System.Drawing.Color.Black;
			this.sepa_top_2.Dock = System.Windows.Forms.DockStyle.Top;
			this.sepa_top_2.Location = new System.Drawing.Point(1, 16);
			this.sepa_top_2.Name = "sepa_top_2";
			this.sepa_top_2.Size = new System.Drawing.Size(218, 1);
			// 
			// PNL_alt
			// 
			this.PNL_alt.Controls.Add(this.BTN_distanceunit);
			this.PNL_alt.Controls.Add(this.LBL_alt_unit);
			this.PNL_alt.Controls.Add(this.LBL_alt);
			this.PNL_alt.Controls.Add(this.TB_alt);
			this.PNL_alt.Dock = System.Windows.Forms.DockStyle.Top;
			this.PNL_alt.Location = new System.Drawing.Point(1, 17);
			this.PNL_alt.Name = "PNL_alt";
			this.PNL_alt.Size = new System.Drawing.Size(218, 40);
			// 
			// BTN_distanceunit
			// 
			this.BTN_distanceunit.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(100)), ((System.Byte)(50)));
			this.BTN_distanceunit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.BTN_distanceunit.Location = new System.Drawing.Point(175, 4);
			this.BTN_distanceunit.Name = "BTN_distanceunit";
			this.BTN_distanceunit.Size = new System.Drawing.Size(36, 21);
			this.BTN_distanceunit.TabIndex = 2;
			this.BTN_distanceunit.Text = "[>]";
			this.BTN_distanceunit.Click += new System.EventHandler(this.BTN_distanceunit_Click);
			// 
			// LBL_alt_unit
			// 
			this.LBL_alt_unit.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.LBL_alt_unit.Location = new System.Drawing.Point(5, 25);
			this.LBL_alt_unit.Name = "LBL_alt_unit";
			this.LBL_alt_unit.Size = new System.Drawing.Size(171, 14);
			this.LBL_alt_unit.Text = "[meters]";
			this.LBL_alt_unit.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LBL_alt
			// 
			this.LBL_alt.Location = new System.Drawing.Point(2, 5);
			this.LBL_alt.Name = "LBL_alt";
			this.LBL_alt.Size = new System.Drawing.Size(103, 20);
			this.LBL_alt.Text = "Altitude:";
			this.LBL_alt.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// TB_alt
			// 
			this.TB_alt.Location = new System.Drawing.Point(105, 4);
			this.TB_alt.Name = "TB_alt";
			this.TB_alt.Size = new System.Drawing.Size(71, 21);
			this.TB_alt.TabIndex = 1;
			this.TB_alt.TextChanged += new System.EventHandler(this.TB_alt_TextChanged);
			// 
			// sepa_top_3
			// 
			this.sepa_top_3.BackColor = System.Drawing.Color.Black;
			this.sepa_top_3.Dock = System.Windows.Forms.DockStyle.Top;
			this.sepa_top_3.Location = new System.Drawing.Point(1, 57);
			this.sepa_top_3.Name = "sepa_top_3";
			this.sepa_top_3.Size = new System.Drawing.Size(218, 1);
			// 
			// CoordsEnterControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.sepa_top_3);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.PNL_alt);
			this.Controls.Add(this.sepa_top_2);
			this.Controls.Add(this.PNL_top);
			this.Controls.Add(this.sepa_left);
			this.Controls.Add(this.sepa_top);
			this.Controls.Add(this.sepa_right);
			this.Name = "CoordsEnterControl";
			this.Size = new System.Drawing.Size(220, 160);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.PNL_top.ResumeLayout(false);
			this.PNL_alt.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
