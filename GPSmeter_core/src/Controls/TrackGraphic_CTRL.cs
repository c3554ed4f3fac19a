/*
 * Renders a GPS track view on a square off-screen canvas whose side is the larger of the control's
 * width and height. The canvas covers a geographic box built from center and zoom, with latitude
 * scaled by the Mercator formula. Background threads draw the recorded track, the waypoints and a
 * downloaded static map into OverlayImage objects calibrated to that box, and RedrawLayers merges
 * them into staticLayers under layersLock. A 500 ms timer runs deferred recalculations, follows
 * the GPS in live mode and redraws the pulsing position layer. OnPaint copies the centered visible
 * window of the canvas, offset by the drag shifter, then adds the legend, the mode icon, tap tools
 * and loading messages.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Threading;
using GeoFramework;

namespace GPSmeter_core.Controls
{
	public class TrackGraphic_CTRL : GPSControl
	{
		/// <summary>
		/// Ticks every 500 ms. In the shown code only the Paused setter enables it; it drives
		/// position updates and the countdown that defers recalculation.
		/// </summary>
		private System.Windows.Forms.Timer myTimer;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Every layer bitmap is cleared to this color, and attr keys it out so that stacked layers
		/// show through. It is static, so all instances share it.
		/// </summary>
		public static Color transparentColor = Color.Blue;
		private WorkingModes currentMode = WorkingModes.Info;
		private Image CurrentModeImage = null;
		private System.Drawing.Imaging.ImageAttributes attr = new System.Drawing.Imaging.ImageAttributes();
		/// <summary>
		/// Side of the square canvas, set to max(Width, Height) on resize. All layer bitmaps and
		/// coordinate conversions use this size, while the control shows only its centered Width x
		/// Height part.
		/// </summary>
		private int myWidth = 0;
		private int myHeight = 0;
		private bool border = false;
		private bool showWaypoints = true;
		private bool showGoogleMaps = false;
		/// <summary>
		/// Geographic bounds of the whole canvas in decimal degrees, written by RecalculateValues;
		/// the latitude pair is centered on the center in Mercator space.
		/// </summary>
		private double minLon = 0;
		private double maxLon = 0;
		private double minLat = 0;
		private double maxLat = 0;
		/// <summary>
		/// Stays Position.Empty until the timer or a caller supplies one; recalculation and drawing
		/// of the legend depend on it.
		/// </summary>
		private Position center=Position.Empty;
		/// <summary>
		/// The Radius setter does not store into this field; RecalculateValues overwrites it with
		/// the distance from center to the east edge of the canvas.
		/// </summary>
		private Distance radius=new Distance(4000,DistanceUnit.Meters);
		/// <summary>
		/// Fixed fallback center the timer uses when neither a GPS fix nor a recorded measurement
		/// supplies one.
		/// </summary>
		private Position MASPwarePosition=new Position(new Latitude(52.508857),new Longitude(13.390389));
		/// <summary>
		/// Each level halves the longitude half-span 180/2^zoom. ZoomLevel clamps it to
		/// zoomBuf..20, and displayed levels subtract zoomBuf, so the lowest level shown is 0.
		/// </summary>
		private int zoom=5;
		private int zoomBuf=2;
		/// <summary>
		/// Canvas corners. Generated overlays use them as calibration points, and every overlay is
		/// cut to this box in RedrawLayers.
		/// </summary>
		private Position Northwest=Position.Empty;
		private Position Southeast=Position.Empty;
		/// <summary>
		/// Bounding box of the sampled track points. It stays -1 until RedrawTrackRunner has run;
		/// that thread writes it and Unzoom reads it.
		/// </summary>
		private double minTrackLon=-1;
		private double maxTrackLon=-1;
		private double minTrackLat=-1;
		private double maxTrackLat=-1;

		private bool showLegend=true;
		/// <summary>
		/// live keeps the view on the GPS position; custom leaves it where the user or an overlay
		/// put it.
		/// </summary>
		public enum Modes
		{
			live,
			custom
		}
		private Modes myMode=Modes.live;
		/// <summary>
		/// Selects what a tap or drag does and which icon and label OnPaint shows.
		/// </summary>
		public enum WorkingModes
		{
			Info,
			Move,
			Beeline,
			Track,
			ZoomIn,
			ZoomOut
		}

		#region OverlayImage
		/// <summary>
		/// User-supplied overlay. check is raised when one is set or still loading, so that the
		/// first paint after loading fits the view to it.
		/// </summary>
		private OverlayImage CustomOI=null;
		/// <summary>
		/// Shown centered by OnPaint whenever it is not blank.
		/// </summary>
		private string infoText="";
		private bool check=false;
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Creates the 500 ms timer and wires the mouse and resize handlers; the timer is left
		/// disabled here.
		/// </summary>
		private void InitializeComponent()
		{
			this.myTimer = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// myTimer
			// 
			this.myTimer.Interval = 500;
			this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
			// 
			// TrackGraphic_CTRL
			// 
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrackGraphic_CTRL_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrackGraphic_CTRL_MouseDown);
			this.Resize += new System.EventHandler(this.TrackGraphic_CTRL_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrackGraphic_CTRL_MouseUp);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The setter disposes the previous icon before loading the new one from an embedded
		/// resource. Track has no case, so in that mode the icon stays null and none is drawn.
		/// </summary>
		public WorkingModes CurrentMode
		{
			get
			{
				return currentMode;
			}
			set
			{
				currentMode=value;
				if(CurrentModeImage!=null)
				{
					CurrentModeImage.Dispose();
					CurrentModeImage=null;
				}
				switch(currentMode)
				{
					case WorkingModes.Info:
						CurrentModeImage=new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics._track.track_INFO.gif"));
						break;
					case WorkingModes.Beeline:
						CurrentModeImage=new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics._track.track_BEELINE.gif"));
						break;
					case WorkingModes.Move:
						CurrentModeImage=new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics._track.track_MOVE.gif"));
						break;
					case WorkingModes.ZoomIn:
						CurrentModeImage=new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics._track.track_ZOOMIN.gif"));
						break;
					case WorkingModes.ZoomOut:
						CurrentModeImage=new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics._track.track_ZOOMOUT.gif"));
						break;
				}
				Invalidate();
			}
		}
		/// <summary>
		/// ZoomIn and ZoomOut fall through to an empty label.
		/// </summary>
		private string CurrentModeString
		{
			get
			{
				switch(CurrentMode)
				{
					case WorkingModes.Info:
						return ConfigManager.myLanguageManager.Translate("Info");
					case WorkingModes.Beeline:
						return ConfigManager.myLanguageManager.Translate("Lineal");
					case WorkingModes.Move:
						return ConfigManager.myLanguageManager.Translate("Move");
					case WorkingModes.Track:
						return ConfigManager.myLanguageManager.Translate("Track length");
				}
				return "";
			}
		}
		
		/// <summary>
		/// The color key has to be set before any layer is drawn through attr. CurrentMode is
		/// assigned through the property so that the Info icon gets loaded.
		/// </summary>
		public TrackGraphic_CTRL()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			attr.SetColorKey(transparentColor,transparentColor);
			CurrentMode=WorkingModes.Info;
			showWaypoints=ConfigManager.trackgraphic_showwaypoints;
			showLegend=ConfigManager.trackgraphic_showinfo;
			trackColor=ConfigManager.trackgraphic_trackcolor;
		}

		/// <summary>
		/// Sets delayCounter to 0 so the RecalculateValues call at the end runs at once instead of
		/// waiting for timer ticks. The map and waypoint overlays are dropped first so that the
		/// recalculation rebuilds them.
		/// </summary>
		public override bool Paused
		{ 
			get
			{
				return base.Paused;
			}
			set
			{
				base.Paused=value;
				myTimer.Enabled=!base.Paused;
				delayCounter=0;
				Invalidate();
				ResetGoogleMaps();
				ResetWaypoints();
				delayCounter=0;
				RecalculateValues();
			}
		}

		public bool Border
		{
			get
			{
				return border;
			}
			set
			{
				border=value;
			}
		}
		/// <summary>
		/// The value is stored in ConfigManager as well. RedrawWaypoints then either builds the
		/// layer or clears it.
		/// </summary>
		public bool ShowWaypoints
		{
			get
			{
				return showWaypoints;
			}
			set
			{
				showWaypoints=value;
				ConfigManager.trackgraphic_showwaypoints=value;
				Invalidate();
				RedrawWaypoints();
			}
		}
		/// <summary>
		/// Resetting first discards any current map image, so enabling the map always starts a
		/// fresh download and disabling it clears the layer.
		/// </summary>
		public bool ShowGoogleMaps
		{
			get
			{
				return showGoogleMaps;
			}
			set
			{
				showGoogleMaps=value;
				ResetGoogleMaps();
				Invalidate();
				RedrawGoogleMaps();
			}
		}

		/// <summary>
		/// The new center takes effect only when RecalculateValues runs, which is usually a few
		/// timer ticks later.
		/// </summary>
		public Position Center
		{
			get
			{
				return center;
			}
			set
			{
				center=value;
				RecalculateValues();
			}
		}
		/// <summary>
		/// Turns a distance into a zoom level instead of storing it. The loop raises i until the
		/// east offset of 180/2^i degrees from center is no longer farther than value, capped at
		/// 20. For example, near the equator (about 111 km per degree) and a value of 4000 m, i=12
		/// gives about 4.9 km and i=13 gives about 2.4 km, so zoom 13 is chosen.
		/// </summary>
		public Distance Radius
		{
			get
			{
				return radius;
			}
			set
			{
				if(center!=null)
				{
					int i=0;
					double result=180/Math.Pow(2,i);
					Distance currentRadius=center.DistanceTo(new Position(center.Latitude,center.Longitude.Add(result)));
					while(currentRadius>value && i<=20)
					{
						i++;
						result=180/Math.Pow(2,i);
						currentRadius=center.DistanceTo(new Position(center.Latitude,center.Longitude.Add(result)));
					}
					if(i<0)
						i=0;
					if(i>20)
						i=20;
					ZoomLevel=i;
				}
			}
		}
		/// <summary>
		/// Clamps to zoomBuf..20 and shows the displayed level; for example, zoom 5 with zoomBuf 2
		/// reads "Zoom Level 3". RecalculateValues clears that text when it runs at once, so it
		/// stays mostly while the recalculation is deferred.
		/// </summary>
		public int ZoomLevel
		{
			get
			{
				return zoom;
			}
			set
			{
				zoom=value;
				if(zoom>20) zoom=20;
				if(zoom<zoomBuf) zoom=zoomBuf;
				infoText="Zoom Level "+(zoom-zoomBuf);
				Invalidate();
				ResetWaypoints();
				ResetGoogleMaps();
				RecalculateValues();
			}
		}
		
		/// <summary>
		/// Debounces view rebuilds. A call only runs when delayCounter is 0; otherwise it sets the
		/// counter to 3, and the timer counts it down and calls again at 0. Repeated calls restart
		/// the countdown, so a burst of zoom or pan changes leads to one rebuild, about four ticks
		/// later.
		/// </summary>
		private void RecalculateValues()
		{
			if(delayCounter==0)
			{
				if(center!=null)
				{
					// Longitude half-span of the canvas; zoom 5 gives 180/32 = 5.625°, so the
					// canvas spans 11.25°.
					double result=180/Math.Pow(2,zoom);
					minLon=center.Longitude.Subtract(result).DecimalDegrees;
					maxLon=center.Longitude.Add(result).DecimalDegrees;
					radius=center.DistanceTo(new Position(center.Latitude,center.Longitude.Add(result)));

					// A first guess at the latitude bounds: the radius is moved north and south
					// from center.
					minLat=center.TranslateTo(180,radius).Latitude.DecimalDegrees;
					maxLat=center.TranslateTo(  0,radius).Latitude.DecimalDegrees;

					//----------------------
					double diffLat=ConvertLatitude(new Latitude(maxLat))-ConvertLatitude(new Latitude(minLat));
					// Re-centers that Mercator height on the center's Mercator y. The center then
					// sits exactly in the middle of the canvas, which the linear conversions
					// depend on.
					double tmpLat1=ConvertLatitude(center.Latitude)+diffLat/2;
					double tmpLat2=ConvertLatitude(center.Latitude)-diffLat/2;
					minLat=Latitude.FromRadians(ReConvertLatitude(tmpLat2)).DecimalDegrees;
					maxLat=Latitude.FromRadians(ReConvertLatitude(tmpLat1)).DecimalDegrees;

					//----------------------
					Northwest=new Position(new Latitude(maxLat),new Longitude(minLon));
					Southeast=new Position(new Latitude(minLat),new Longitude(maxLon));

					//----------------------
					RedrawGoogleMaps();
					RedrawWaypoints();
					RedrawTrack();
					infoText="";
					Invalidate();
				}
				// Back to idle. The timer keeps decrementing below -1, so only a new call restarts
				// the countdown.
				delayCounter=-1;
			}
			else
				delayCounter=3;
		}

		#region Convert
		/// <summary>
		/// Geographic position at the top-left corner of the visible window, not of the whole
		/// canvas.
		/// </summary>
		private Position NorthwestVisible
		{
			get
			{
				return ReverseConvertPosition(ConvertFromScreenpoint(new Point(0,0)));
			}
		}
		private Position SoutheastVisible
		{
			get
			{
				return ReverseConvertPosition(ConvertFromScreenpoint(new Point(Width-1,Height-1)));
			}
		}
		/// <summary>
		/// Inverse of ConvertPosition. X maps linearly to longitude; Y maps linearly to Mercator y,
		/// flipped because screen Y grows downward. The canvas midpoint (myWidth/2, myHeight/2)
		/// therefore gives the center position.
		/// </summary>
		private Position ReverseConvertPosition(Point point)
		{
			double diffLon=(maxLon-minLon);
			double tmp1=point.X*diffLon/myWidth+minLon;
			double diffLat=ConvertLatitude(new Latitude(maxLat))-ConvertLatitude(new Latitude(minLat));
			double tmp2=(myHeight-point.Y)*diffLat/myHeight+ConvertLatitude(new Latitude(minLat));
			return new Position(Latitude.FromRadians(ReConvertLatitude(tmp2)),new Longitude(tmp1));
		}
		/// <summary>
		/// Maps a position to canvas pixels. It returns Point.Empty for empty positions and beyond
		/// ±85° latitude, where Mercator y grows without bound, and callers skip Point.Empty as not
		/// drawable.
		/// </summary>
		private Point ConvertPosition(Position pos)
		{
			if(pos==Position.Empty || pos.Latitude.DecimalDegrees>85 || pos.Latitude.DecimalDegrees<-85)
				return Point.Empty;
			double diffLon=(maxLon-minLon);
			double x=(pos.Longitude.DecimalDegrees-minLon)*myWidth/diffLon;
			double diffLat=ConvertLatitude(new Latitude(maxLat))-ConvertLatitude(new Latitude(minLat));
			double y=myHeight-(ConvertLatitude(pos.Latitude)-ConvertLatitude(new Latitude(minLat)))*myHeight/diffLat;
			return new Point((int)x,(int)y);
		}
		/// <summary>
		/// Mercator y = ln(tan(π/4 + φ/2)); the log10 ratio equals the natural log. At 0° it gives
		/// ln(tan(π/4)) = ln 1 = 0.
		/// </summary>
		private double ConvertLatitude(Latitude lat)
		{
			return (Math.Log10(Math.Tan(Math.PI / 4 + (lat.ToRadians() / 2))) / Math.Log10(Math.E));
		}
		/// <summary>
		/// Inverse Mercator, returning radians: 2·atan(e^y) − π/2. For y=0 this is 2·π/4 − π/2 = 0.
		/// </summary>
		private double ReConvertLatitude(double y)
		{
			return (2 * Math.Atan(Math.Exp(y)) - Math.PI / 2);
		}
		/// <summary>
		/// Adds half the canvas excess to move from control coordinates to canvas coordinates. For
		/// a 240x320 control on a 320x320 canvas, the margin is (40,0), so screen (0,0) becomes
		/// canvas (40,0); points outside the canvas give Point.Empty.
		/// </summary>
		private Point ConvertFromScreenpoint(Point p)
		{
			int newX=(myWidth-Width)/2 + p.X;
			int newY=(myHeight-Height)/2 + p.Y;
			if(newX>=0 && newX<=myWidth && newY>=0 && newY<=myHeight)
				return new Point(newX,newY);
			else
				return Point.Empty;
		}
		/// <summary>
		/// Subtracts the same margin to go from canvas to control coordinates, returning
		/// Point.Empty outside the control.
		/// </summary>
		private Point ConvertToScreenpoint(Point p)
		{
			int newX=p.X - (myWidth-Width)/2;
			int newY=p.Y - (myHeight-Height)/2;
			if(newX>=0 && newX<=Width && newY>=0 && newY<=Height)
				return new Point(newX,newY);
			else
				return Point.Empty;
		}
		#endregion

		/// <summary>
		/// Centers on the midpoint of the track bounding box and passes the box diagonal to Radius,
		/// which picks the first zoom whose half-width fits within that diagonal. It depends on the
		/// bounds from an earlier RedrawTrackRunner run.
		/// </summary>
		public void Unzoom()
		{
			if(MeasurementsManager.CurrentMeasurement!=null && MeasurementsManager.CurrentMeasurement.Count>0)
			{
				myMode=Modes.custom;
				Center=new Position(new Latitude(minTrackLat+(maxTrackLat-minTrackLat)/2),new Longitude(minTrackLon+(maxTrackLon-minTrackLon)/2));
				Radius=(new Position(new Latitude(minTrackLat),new Longitude(minTrackLon))).DistanceTo(new Position(new Latitude(maxTrackLat),new Longitude(maxTrackLon)));
			}
		}

		/// <summary>
		/// Uses the larger unit above 10000 m or 10000 ft and rounds to whole numbers. For example,
		/// 12345 m gives "12km" and 950 m gives "950m". The nautical case also tests its limit in
		/// feet. An unknown unit gives "".
		/// </summary>
		public string FormatLength(Distance dist)
		{
			string km="km";
			string mi="mi";
			string m="m";
			string ft="ft";
			string nm="NM";
			switch(ConfigManager.LenghtUnit)
			{
				case ConfigManager.LenghtUnits.metric:
					if(dist.ToMeters().Value>10000)
					{
						return Math.Round(dist.ToMeters().Value/1000) + km;
					}
					return Math.Round(dist.ToMeters().Value) + m;
				case ConfigManager.LenghtUnits.nautical:
					if(dist.ToFeet().Value>10000)
					{
						return Math.Round(dist.ToNauticalMiles().Value) + nm;
					}
					return Math.Round(dist.ToFeet().Value) + ft;
				case ConfigManager.LenghtUnits.statute:
					if(dist.ToFeet().Value>10000)
					{
						return Math.Round(dist.ToStatuteMiles().Value) + mi;
					}
					return Math.Round(dist.ToFeet().Value) + ft;
			}
			return "";
		}
		public bool ShowLegend
		{
			get
			{
				return showLegend;
			}
			set
			{
				showLegend=value;
				ConfigManager.trackgraphic_showinfo=value;
				Invalidate();
			}
		}

		/// <summary>
		/// Range rings step down from Radius in quarter steps: buffers of 3/4, 1/2, 1/4 and
		/// nominally 0 of the radius. Each ellipse box comes from the west and north points
		/// mirrored through the center, moved into control coordinates and offset by shifter so
		/// that the rings follow a drag.
		/// </summary>
		private void DrawLegend(Graphics g)
		{
			if(ShowLegend)
			{
				//calculating circles
				Font fnt8=new Font(FontFamily.GenericMonospace,8,FontStyle.Regular);
				Point pointCenter;
				Point pointWest;
				Point pointNorth;
				Distance radiusBuf=new Distance(Radius.Value,Radius.Units);
				if(center!=null)
				{
					pointCenter=ConvertPosition(Center);
					while(radiusBuf>=radius.Divide(4))
					{
						radiusBuf=radiusBuf.Subtract(radius.Divide(4));
						pointWest=ConvertPosition(Center.TranslateTo(270,radiusBuf));
						pointNorth=ConvertPosition(Center.TranslateTo(  0,radiusBuf));
						int x1=pointWest.X - (myWidth-Width)/2;
						int y1=pointNorth.Y - (myHeight-Height)/2;
						int x2=pointCenter.X + (pointCenter.X-pointWest.X) - (myWidth-Width)/2;
						int y2=pointCenter.Y + (pointCenter.Y-pointNorth.Y) - (myHeight-Height)/2;
						if(pointWest!=Point.Empty && pointNorth!=Point.Empty)
							g.DrawEllipse(new Pen(Color.LightGray),x1+shifter.X,y1+shifter.Y,x2-x1,y2-y1);
					}
				}
				//-----------
				if(center!=Position.Empty)
				{
					// Width and height of the visible window, measured between its corners; the
					// radius entry shows half of Radius.
					Distance tmpDistanceWest=NorthwestVisible.DistanceTo(new Position(NorthwestVisible.Latitude,SoutheastVisible.Longitude));
					Distance tmpDistanceNorth=NorthwestVisible.DistanceTo(new Position(SoutheastVisible.Latitude,NorthwestVisible.Longitude));
					// Each label is the uppercased first letter of the translated word.
					string txt="["+ConfigManager.myLanguageManager.Translate("Width").ToUpper()[0]+"] "+FormatLength(tmpDistanceWest)
						+"\r\n["+ConfigManager.myLanguageManager.Translate("Height").ToUpper()[0]+"] "+FormatLength(tmpDistanceNorth)
						+"\r\n["+ConfigManager.myLanguageManager.Translate("Radius").ToUpper()[0]+"] "+FormatLength(Radius.Divide(2))
						+"\r\n[Zoom] "+(ZoomLevel-zoomBuf);
					SizeF sZ=g.MeasureString(txt,fnt8);
					// VGA screens get double the padding around the legend box.
					if(ConfigManager.IsVGA)
					{
						g.FillRectangle(new SolidBrush(Color.LightGray),	4				,	Height-10-((int)sZ.Height)	,2+(int)sZ.Width+2	,2+(int)sZ.Height+2	);
						g.DrawRectangle(new Pen(Color.Gray)				,	4				,	Height-10-((int)sZ.Height)	,2+(int)sZ.Width+2	,2+(int)sZ.Height+2	);
						g.DrawString(txt								,	fnt8							,new SolidBrush(Color.Black)	,4+2			,Height-8-(int)sZ.Height		);
					}
					else
					{
						g.FillRectangle(new SolidBrush(Color.LightGray)	,	2				,	Height-5 -((int)sZ.Height)	, 1+(int)sZ.Width+ 1	,1+(int)sZ.Height+1		);
						g.DrawRectangle(new Pen(Color.Gray)				,	2				,	Height-5 -((int)sZ.Height)	, 1+(int)sZ.Width+ 1	,1+(int)sZ.Height+1		);
						g.DrawString(txt								,	fnt8							,new SolidBrush(Color.Black)	,	2+1				,	Height-4 -(int)sZ.Height		);
					}
				}
				fnt8.Dispose();
			}
		}
		/// <summary>
		/// Copies the Width x Height window centered in the canvas, shifted against the drag
		/// offset, so that dragging right moves the content right; attr keys out the transparent
		/// color. The lock serializes this with RedrawLayers replacing staticLayers, and any
		/// exception leaves the layer undrawn for this paint.
		/// </summary>
		private void DrawLayer(Graphics g,Image layer,Point shifter)
		{
			try
			{
				lock(layersLock)
				if(layer!=null && g!=null)
				{
					g.DrawImage(layer,new Rectangle(0,0,Width,Height),(myWidth-Width)/2-shifter.X,(myHeight-Height)/2-shifter.Y,Width,Height,GraphicsUnit.Pixel,attr);
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// The previous overlay is reset before it is replaced. check makes OnPaint fit the view to
		/// the new overlay once it has finished loading.
		/// </summary>
		public void SetOverlayImage(OverlayImage ovl)
		{
			if(CustomOI != null)
				CustomOI.Reset();
			CustomOI=ovl;
			check=true;
			RedrawLayers();
		}
		public void HideOverlayImage()
		{
			if(CustomOI!=null)
			{
				CustomOI.Reset();
				CustomOI=null;
			}
			RedrawLayers();
		}

		/// <summary>
		/// Composes everything into an off-screen bitmap and copies it to the screen in one
		/// DrawImage.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				{
					Image bmp=new Bitmap(Width,Height);
					Graphics g=Graphics.FromImage(bmp);
					g.Clear(this.BackColor);
					//tapping
					if(Mode!=Modes.live && CurrentMode==WorkingModes.Move && tapPoint!=Point.Empty)
					{
						DrawLayer(g,staticLayers,shifter);
						//----------------
						g.DrawLine(new Pen(Color.Red),0,Height/2,Width,Height/2);
						g.DrawLine(new Pen(Color.Red),Width/2,0,Width/2,Height);
						Position point=ReverseConvertPosition(ConvertFromScreenpoint(new Point(Width/2 - shifter.X,Height/2 - shifter.Y)));
						string txt=MeasurementsManager.FormatPosition(point,"\r\n");
						Font fnt=new Font(FontFamily.GenericMonospace,10,FontStyle.Regular);
						SizeF sZ=g.MeasureString(txt,fnt);
						g.FillRectangle(new SolidBrush(Color.White),Width/2 - (int)sZ.Width/2,Height/4 - (int)sZ.Height/2,	(int)sZ.Width,(int)sZ.Height);
						g.DrawRectangle(new Pen(Color.Red)			,Width/2 - (int)sZ.Width/2,Height/4 - (int)sZ.Height/2,(int)sZ.Width,(int)sZ.Height);
						g.DrawString(txt							,fnt,new SolidBrush(Color.Red),Width/2 - (int)sZ.Width/2,Height/4 - (int)sZ.Height/2);
						fnt.Dispose();
					}
					else
					{
						// The normal stacking order is map, track and waypoint layers, then the
						// GPS position layer, then the legend.
						DrawLayer(g,staticLayers,shifter);
						DrawLayer(g,position,shifter);
						DrawLegend(g);
						Font fnt=new Font(FontFamily.GenericMonospace,8,FontStyle.Regular);
						SizeF sZ;
						if(Mode==Modes.live)
						{
							sZ=g.MeasureString(ConfigManager.myLanguageManager.Translate("Live view!"),fnt);
							g.DrawString(ConfigManager.myLanguageManager.Translate("Live view!"),fnt,new SolidBrush(Color.Red),(int)(Width-sZ.Width)-1,Height-sZ.Height-1);
						}
						//chanche working mode
						fnt.Dispose();
						fnt=new Font(FontFamily.GenericSansSerif,7,FontStyle.Regular);
						sZ=g.MeasureString(CurrentModeString,fnt);
						if(CurrentModeImage!=null)
						{
							// The icon takes a twelfth of the control width, or a sixteenth when
							// the primary screen is landscape.
							int bitmapSize=Width/12;
							if(Screen.PrimaryScreen.Bounds.Width>Screen.PrimaryScreen.Bounds.Height)
								bitmapSize=Width/16;
							g.DrawImage(CurrentModeImage,new Rectangle(Width-bitmapSize,0,bitmapSize,bitmapSize),new Rectangle(0,0,CurrentModeImage.Width,CurrentModeImage.Height),GraphicsUnit.Pixel);
							// Widening the measured size puts the mode label to the left of the
							// icon.
							sZ.Width+=bitmapSize;
						}
						g.DrawString(CurrentModeString,fnt,new SolidBrush(this.ForeColor),(int)(Width-sZ.Width)-1,1);
						if(tapPoint!=Point.Empty)
						{
							// In Info mode, a box with the coordinates of the tapped point is
							// anchored at the tap.
							if(CurrentMode==WorkingModes.Info)
							{
								Position point=ReverseConvertPosition(ConvertFromScreenpoint(tapPoint));
								sZ=g.MeasureString(MeasurementsManager.FormatPosition(point,"\r\n"),fnt);
								g.FillRectangle(new SolidBrush(Color.FromArgb(200,100,50)),	tapPoint.X	,tapPoint.Y	,(int)sZ.Width+2,(int)sZ.Height+2);
								g.DrawRectangle(new Pen(Color.Black),		tapPoint.X	,tapPoint.Y	,(int)sZ.Width+2,(int)sZ.Height+2);
								g.DrawString(MeasurementsManager.FormatPosition(point,"\r\n"),fnt,new SolidBrush(Color.Black),tapPoint.X+1	,tapPoint.Y+1);
							}
							// In Beeline mode, the tap and the current drag point are joined and
							// the distance between them is labelled at the midpoint. For tap
							// (10,10), drag point (110,50) and a 40x12 label, x = 50−20+10 = 40
							// and y = 20−6+10 = 24, so the label is centered on (60,30).
							if(CurrentMode==WorkingModes.Beeline)
							{
								Position pointStart=ReverseConvertPosition(ConvertFromScreenpoint(tapPoint));
								g.FillRectangle(new SolidBrush(Color.FromArgb(200,100,50)),tapPoint.X - 2,tapPoint.Y - 2,4,4);
								if(moverPoint!=Point.Empty)
								{
									Position pointEnd=ReverseConvertPosition(ConvertFromScreenpoint(moverPoint));

									g.FillRectangle(new SolidBrush(Color.FromArgb(200,100,50)),moverPoint.X - 2,moverPoint.Y - 2,4,4);
									g.DrawLine(new Pen(Color.FromArgb(200,100,50)),tapPoint.X,tapPoint.Y,moverPoint.X,moverPoint.Y);

									string txt=MeasurementsManager.FormatLength(pointStart.DistanceTo(pointEnd),true,false);
									sZ=g.MeasureString(txt,fnt);
									float x=Math.Abs(moverPoint.X-tapPoint.X)/2-sZ.Width/2;
									float y=Math.Abs(moverPoint.Y-tapPoint.Y)/2-sZ.Height/2;
									if(tapPoint.X<moverPoint.X) x=tapPoint.X+x;
										else x=moverPoint.X+x;
									if(tapPoint.Y<moverPoint.Y) y=tapPoint.Y+y;
										else y=moverPoint.Y+y;
									g.DrawString(txt,fnt,new SolidBrush(Color.Black),x,y);
								}
							}
						}
						fnt.Dispose();
						fnt=null;
						//drawingtrack
						if(drawingTrackCURRENT>=0 && drawingTrackMAX>0)
						{
							int Xpoint=Width*drawingTrackCURRENT/drawingTrackMAX;
							g.FillRectangle(new SolidBrush(Color.Red),0,0,Xpoint,2);
							g.DrawLine(new Pen(Color.Black),0,2,Width-1,2);
						}
						// A two-frame spinner switches on even and odd seconds, and infoText is
						// rebuilt on every paint while any overlay is loading.
						if((WaypointsOI!=null && WaypointsOI.IsLoading) || (GoogleMapsOI!=null && GoogleMapsOI.IsLoading) || (CustomOI!=null && CustomOI.IsLoading))
						{
							fnt=new Font(FontFamily.GenericMonospace,12,FontStyle.Regular);
							string txt="";
							if(DateTime.Now.Second%2==0)
								txt="[|]";
							else
								txt="[-]";
							sZ=g.MeasureString(txt,fnt);
							g.FillRectangle(new SolidBrush(Color.FromArgb(200,100,50)),0,0,(int)sZ.Width,(int)sZ.Height);
							g.DrawRectangle(new Pen(Color.Black),0,0,(int)sZ.Width,(int)sZ.Height);
							g.DrawString(txt,fnt,new SolidBrush(Color.Black),0,0);
							fnt.Dispose();
							fnt=null;
							//----------
							infoText="";
							if(CustomOI!=null && CustomOI.IsLoading)
							{
								// check stays raised while the custom overlay loads, so the fit
								// happens after loading ends.
								check=true;
								infoText+=ConfigManager.myLanguageManager.Translate("Loading overlay")+".\r\n";
							}
							if(GoogleMapsOI!=null && GoogleMapsOI.IsLoading)
								infoText+=ConfigManager.myLanguageManager.Translate("Auto-Refreshing overlay")+".\r\n";
							infoText+=ConfigManager.myLanguageManager.Translate("Please wait!");
						}
						//--------------------
						if(CustomOI!=null && !CustomOI.IsLoading)
						{
							if(!CustomOI.CanCalculateCoordinates)
							{
								HideOverlayImage();
								MessageBox.Show(ConfigManager.myLanguageManager.Translate("Cannot load overlay image! Please recheck your memory state or maybe your overlay file is corrupt!"),ConfigManager.myLanguageManager.Translate("Error loading overlay!"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
							}
							else if(check)
							{
								check=false;
								Mode=Modes.custom;
								Center=CustomOI.Center;
								Radius=CustomOI.Radius;
							}
						}
						// A finished download without calibration turns the map off and merges the
						// layers again without it.
						if(GoogleMapsOI!=null && !GoogleMapsOI.IsLoading && !GoogleMapsOI.CanCalculateCoordinates)
						{
								GoogleMapsOI.Reset();
								GoogleMapsOI=null;
								showGoogleMaps=false;
								MessageBox.Show(ConfigManager.myLanguageManager.Translate("Error refreshing online overlay! Please recheck you internet connection."),ConfigManager.myLanguageManager.Translate("Error loading overlay!"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
								RedrawLayers();
						}
						//--------------------
						if(infoText.Trim().Length>0)
						{
							string txt=infoText;
							Font fnt1=new Font(FontFamily.GenericMonospace,10,FontStyle.Regular);
							sZ=g.MeasureString(txt,fnt1);
							g.FillRectangle(new SolidBrush(Color.FromArgb(200,100,50)),(Width-(int)sZ.Width)/2,(Height-(int)sZ.Height)/2,(int)sZ.Width,(int)sZ.Height);
							g.DrawRectangle(new Pen(Color.Black),									(Width-(int)sZ.Width)/2,(Height-(int)sZ.Height)/2,(int)sZ.Width,(int)sZ.Height);
							g.DrawString(txt,fnt1,new SolidBrush(Color.Black),(Width-(int)sZ.Width)/2,(Height-(int)sZ.Height)/2);
							fnt1.Dispose();
							fnt1=null;
						}
					}
					if(Border)
						g.DrawRectangle(new Pen(this.ForeColor),this.ClientRectangle);
					// The buffer is disposed after every paint, so each paint allocates a new one.
					e.Graphics.DrawImage(bmp,0,0);
					bmp.Dispose();
					g.Dispose();
				}
			}
			catch(OutOfMemoryException)
			{
				Paused=true;
				MessageBox.Show(ConfigManager.myLanguageManager.Translate("Please recheck your memory state!"),ConfigManager.myLanguageManager.Translate("Error!"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Left empty so the background is not erased separately; OnPaint clears its own buffer,
		/// which avoids flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		#region Timer (position)
		/// <summary>
		/// Cycles 0, 1, 2; work gated on 2 runs every third tick, about every 1.5 s.
		/// </summary>
		private int refreshCounter=0;
		/// <summary>
		/// -1 or lower means idle, a positive value is counting down, and 0 makes the next tick run
		/// RecalculateValues.
		/// </summary>
		private int delayCounter=-1;
		/// <summary>
		/// Last sample count seen, so the track is redrawn only when new samples arrive.
		/// </summary>
		private double oldcount=0;

		/// <summary>
		/// Going live with a 2D fix centers the view on the GPS and leaves Move mode, since panning
		/// only works in custom mode. Going custom selects Move. Going live without a fix changes
		/// nothing else.
		/// </summary>
		public Modes Mode
		{
			get
			{
				return myMode;
			}
			set
			{
				myMode=value;
				if(myMode==Modes.live && GPSinterface.GotFix2D && GPSinterface.CurrentPosition!=null)
				{
					Center=GPSinterface.CurrentPosition;
					if(CurrentMode==WorkingModes.Move)
						CurrentMode=WorkingModes.Info;
				}
				else if(value==Modes.custom)
					CurrentMode=WorkingModes.Move;
			}
		}
		/// <summary>
		/// The recalculation countdown is held while a finger is down, so the view does not rebuild
		/// in the middle of a gesture.
		/// </summary>
		private void myTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				if(tapPoint==Point.Empty)
				{
					if(delayCounter==0)
						RecalculateValues();
					else
						delayCounter--;
				}
				// Live mode follows the GPS every third tick while moving, and it also takes the
				// first fix when no center is set.
				if(Mode==Modes.live)
				{
					if(GPSinterface.IsMoving && GPSinterface.CurrentPosition!=null && refreshCounter==2)
						Center=GPSinterface.CurrentPosition;
					if(center==Position.Empty && GPSinterface.GotFix2D && GPSinterface.CurrentPosition!=null)
						Center=GPSinterface.CurrentPosition;
				}
				// Fallback chain for an empty center: first the first recorded sample, then the
				// fixed position; either switches to custom mode.
				if(center==Position.Empty && MeasurementsManager.CurrentMeasurement!=null && MeasurementsManager.CurrentMeasurement.Count>0)
				{
					Center=new Position(MeasurementsManager.CurrentMeasurement.Get(0).Latitude,MeasurementsManager.CurrentMeasurement.Get(0).Longitude);
					Mode=Modes.custom;
				}
				if(center==Position.Empty)
				{
					Center=MASPwarePosition;
					Mode=Modes.custom;
				}
				//-------------------
				if(MeasurementsManager.CurrentMeasurement!=null && refreshCounter==2)
				{
					if(oldcount!=MeasurementsManager.CurrentMeasurement.Count)
					{
						oldcount=MeasurementsManager.CurrentMeasurement.Count;
						RedrawTrack();
					}
				}
				// The position layer is rebuilt on every tick so that its ring animates.
				RedrawPosition();
				Invalidate();
				refreshCounter++;
				if(refreshCounter==3)
					refreshCounter=0;
			}
			catch(OutOfMemoryException)
			{
				Paused=true;
				MessageBox.Show(ConfigManager.myLanguageManager.Translate("Please recheck your memory state!"),ConfigManager.myLanguageManager.Translate("Error!"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
			}
		}
		#endregion

		#region Images...
		/// <summary>
		/// Set while a merge is in progress; the finally block clears it, so a failure cannot block
		/// later merges.
		/// </summary>
		private bool redrawingLayers=false;
		private Image staticLayers=null;
		private object layersLock=new object();

		/// <summary>
		/// Called from the UI thread and from the overlay threads, hence the lock. Overlays are
		/// drawn onto a fresh canvas in the order map, custom, track, waypoints, with later ones on
		/// top. Each one provides the part of itself that covers the Northwest..Southeast box at
		/// canvas size.
		/// </summary>
		private void RedrawLayers()
		{
			lock(layersLock)
			if(!redrawingLayers)
			{
				redrawingLayers=true;
				try
				{
					Image imgBufLayer=new Bitmap(myWidth,myHeight);
					Graphics gBufLayer=Graphics.FromImage(imgBufLayer);
					gBufLayer.Clear(transparentColor);

					Image imgBufVisible;
					if(GoogleMapsOI!=null && GoogleMapsOI.CanCalculateCoordinates)
					{
						imgBufVisible=GoogleMapsOI.GetSkaledSubimage(myWidth,myHeight,Northwest,Southeast,transparentColor);
						if(imgBufVisible!=null)
						{
							gBufLayer.DrawImage(imgBufVisible,new Rectangle(0,0,myWidth,myHeight),0,0,myWidth,myHeight,GraphicsUnit.Pixel,attr);
							imgBufVisible.Dispose();
						}
					}

					if(CustomOI!=null && CustomOI.CanCalculateCoordinates)
					{
						imgBufVisible=CustomOI.GetSkaledSubimage(myWidth,myHeight,Northwest,Southeast,transparentColor);
						if(imgBufVisible!=null)
						{
							gBufLayer.DrawImage(imgBufVisible,new Rectangle(0,0,myWidth,myHeight),0,0,myWidth,myHeight,GraphicsUnit.Pixel,attr);
							imgBufVisible.Dispose();
						}
					}

					if(TrackOI!=null && TrackOI.CanCalculateCoordinates)
					{
						imgBufVisible=TrackOI.GetSkaledSubimage(myWidth,myHeight,Northwest,Southeast,transparentColor);
						if(imgBufVisible!=null)
						{
							gBufLayer.DrawImage(imgBufVisible,new Rectangle(0,0,myWidth,myHeight),0,0,myWidth,myHeight,GraphicsUnit.Pixel,attr);
							imgBufVisible.Dispose();
						}
					}
					
					if(WaypointsOI!=null && WaypointsOI.CanCalculateCoordinates)
					{
						imgBufVisible=WaypointsOI.GetSkaledSubimage(myWidth,myHeight,Northwest,Southeast,transparentColor);
						if(imgBufVisible!=null)
						{
							gBufLayer.DrawImage(imgBufVisible,new Rectangle(0,0,myWidth,myHeight),0,0,myWidth,myHeight,GraphicsUnit.Pixel,attr);
							imgBufVisible.Dispose();
						}
					}

					// The new layers are drawn for the current box, so any leftover drag offset is
					// dropped with the old image.
					if(staticLayers!=null)
						staticLayers.Dispose();
					staticLayers=imgBufLayer;
					shifter=Point.Empty;
					infoText="";
					gBufLayer.Dispose();
					gBufLayer=null;
				}
				catch(OutOfMemoryException)
				{
					Paused=true;
					MessageBox.Show(ConfigManager.myLanguageManager.Translate("Please recheck your memory state!"),ConfigManager.myLanguageManager.Translate("Error!"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				}
				finally
				{
					redrawingLayers=false;
				}
			}
		}
		#endregion

		#region Moving
		/// <summary>
		/// The canvas side is the larger dimension, so the square canvas covers the control in
		/// either orientation before the view is recalculated.
		/// </summary>
		private void TrackGraphic_CTRL_Resize(object sender, EventArgs e)
		{
			myWidth=myHeight=Height;
			if(Width>Height)
				myWidth=myHeight=Width;
			RecalculateValues();
		}

		/// <summary>
		/// Point.Empty means no press is in progress. tapPoint is stored with the current shifter
		/// removed, and shifter holds the live drag offset.
		/// </summary>
		private Point tapPoint=Point.Empty;
		private Point moverPoint=Point.Empty;
		private Point shifter=Point.Empty;
		private int shifterX=0;
		private int shifterY=0;
		private void TrackGraphic_CTRL_MouseDown(object sender, MouseEventArgs e)
		{
			tapPoint=new Point(e.X-shifter.X,e.Y-shifter.Y);
			Invalidate();
		}
		/// <summary>
		/// Only drags with a button held are tracked. In Move mode on a custom view, shifter is the
		/// offset from the tap: tap (100,100) and drag to (130,90) give (30,-10), which draws the
		/// map 30 pixels right and 10 up.
		/// </summary>
		private void TrackGraphic_CTRL_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button==MouseButtons.None)
				return;
			moverPoint=new Point(e.X,e.Y);
			if(CurrentMode==WorkingModes.Move && Mode==Modes.custom)
			{
				shifterX=moverPoint.X - tapPoint.X;
				shifterY=moverPoint.Y - tapPoint.Y;
				shifter=new Point(shifterX,shifterY);
			}
			Invalidate();
		}
		/// <summary>
		/// In Move mode on a custom view, a tap without movement recenters on the tapped point. A
		/// drag recenters on the map point now under the control center, which is the center minus
		/// the offset: shifter (30,-10) on a 240x320 control reads screen point (90,170).
		/// </summary>
		private void TrackGraphic_CTRL_MouseUp(object sender, MouseEventArgs e)
		{
			{
				if(CurrentMode==WorkingModes.Move)
				{
					if(Mode==Modes.custom)
					{
						if(moverPoint==Point.Empty)
							Center=ReverseConvertPosition(ConvertFromScreenpoint(tapPoint));
						else
						{
							if(!tapPoint.Equals(moverPoint))
								Center=ReverseConvertPosition(ConvertFromScreenpoint(new Point(Width/2 - shifterX,Height/2 - shifterY)));
						}
					}
				}
			}
			moverPoint=Point.Empty;
			tapPoint=Point.Empty;
			Invalidate();
		}
		#endregion

		#region Position
		/// <summary>
		/// Transparent canvas-sized image holding only the GPS marker; liveCounter is the radius of
		/// the pulsing ring.
		/// </summary>
		private Image position=null;
		private int liveCounter=0;
		/// <summary>
		/// Draws a red dot and a ring whose radius cycles 4, 6, 8 pixels on successive ticks. The
		/// layer is cleared when there is no fix or the position is off the canvas.
		/// </summary>
		private void RedrawPosition()
		{
			if(GPSinterface.GotFix2D && GPSinterface.CurrentPosition!=null)
			{
				Point point=ConvertPosition(GPSinterface.CurrentPosition);
				if(point!=Point.Empty)
				{
					Image imgBufLayer=new Bitmap(myWidth,myHeight);
					Graphics gBufLayer=Graphics.FromImage(imgBufLayer);
					gBufLayer.Clear(transparentColor);
					gBufLayer.FillEllipse(new SolidBrush(Color.Red),point.X-1,point.Y-1,2,2);
					if(liveCounter==4)
						liveCounter=6;
					else if(liveCounter==6)
						liveCounter=8;
					else
						liveCounter=4;
					gBufLayer.DrawEllipse(new Pen(Color.Red),point.X-liveCounter,point.Y-liveCounter,2*liveCounter,2*liveCounter);
					// The accuracy ellipse is drawn only when five times the horizontal error
					// reaches a quarter of Radius, which means an error of at least a twentieth of
					// it; a 4000 m radius needs 200 m. Its box comes from the west and north
					// points mirrored through the dot.
					if(GPSinterface.CurrentHorizontalPositionError.Multiply(5)>=Radius.Divide(4))
					{
						Point pointTop=ConvertPosition(GPSinterface.CurrentPosition.TranslateTo(0,GPSinterface.CurrentHorizontalPositionError));
						Point pointLeft=ConvertPosition(GPSinterface.CurrentPosition.TranslateTo(270,GPSinterface.CurrentHorizontalPositionError));
						gBufLayer.DrawEllipse(new Pen(Color.Red,2),pointLeft.X,pointTop.Y,2*(point.X-pointLeft.X),2*(point.Y-pointTop.Y));
					}
					if(position!=null)
						position.Dispose();
					position=imgBufLayer;
					gBufLayer.Dispose();
					gBufLayer=null;
				}
				else
				{
					if(position!=null)
					{
						position.Dispose();
						position=null;
					}
				}
			}
			else
			{
				if(position!=null)
				{
					position.Dispose();
					position=null;
				}
			}
		}
		#endregion

		#region Track
		private Color trackColor=Color.Black;
		/// <summary>
		/// The color is stored in ConfigManager as well, and the track layer is rebuilt in it.
		/// </summary>
		public Color TrackColor
		{
			get
			{
				return trackColor;
			}
			set
			{
				trackColor=value;
				ConfigManager.trackgraphic_trackcolor=value;
				RedrawTrack();
			}
		}

		/// <summary>
		/// -1 means no track drawing is in progress; the drawing progress feeds the bar in OnPaint.
		/// </summary>
		private int drawingTrackCURRENT=-1;
		private int drawingTrackMAX=0;
		private Thread trackThread=null;
		private OverlayImage TrackOI=null;

		/// <summary>
		/// Any running track thread is aborted and a new low-priority background thread is started.
		/// Without a measurement, the overlay is reset and the layers are merged again without it.
		/// </summary>
		private void RedrawTrack()
		{
			if(MeasurementsManager.CurrentMeasurement!=null)
			{
				if(trackThread!=null)
					trackThread.Abort();
				trackThread=new Thread(new ThreadStart(RedrawTrackRunner));
				trackThread.Priority=ThreadPriority.BelowNormal;
				trackThread.IsBackground=true;
				trackThread.Start();
			}
			else
			{
				if(TrackOI!=null)
					TrackOI.Reset();
				RedrawLayers();
			}
		}
		/// <summary>
		/// Needs more than two samples; with fewer, the overlay is just reset. IsLoading stays set
		/// for the whole run so that OnPaint shows the spinner.
		/// </summary>
		private void RedrawTrackRunner()
		{
			if(TrackOI==null)
				TrackOI=new OverlayImage();
			TrackOI.IsLoading=true;
			try
			{
				if(MeasurementsManager.CurrentMeasurement!=null && MeasurementsManager.CurrentMeasurement.Count>2)
				{
					//inintializing bitmap
					Image imgBuf=new Bitmap(myWidth,myHeight);
					Graphics gTrack=Graphics.FromImage(imgBuf);
					gTrack.Clear(transparentColor);
					//----
					int TrackWidth=2;
					int TrackWidthInner=1;
					if(ConfigManager.IsVGA)
					{
						TrackWidth*=2;
						TrackWidthInner*=2;
					}
					//-----
					drawingTrackCURRENT=0;
					int step=1;
					// Samples are thinned to about one per pixel of canvas diagonal. A 320x320
					// canvas gives 452, so 10000 samples use step 22 and draw 455 points.
					drawingTrackMAX=(int)Math.Sqrt(Math.Pow(myHeight,2)+Math.Pow(myWidth,2));
					if(MeasurementsManager.CurrentMeasurement.Count>drawingTrackMAX)
					{
						step=MeasurementsManager.CurrentMeasurement.Count/drawingTrackMAX;
					}
					int index=0;
					Point lastDot=Point.Empty;
					while(index*step<MeasurementsManager.CurrentMeasurement.Count)
					{
						drawingTrackCURRENT=index*step;
						if(index==0)
						{
							// The bounding box comes from the sampled points only, so with a step
							// above 1 it can miss extremes between samples.
							minTrackLon=MeasurementsManager.CurrentMeasurement.Get(index*step).Longitude.DecimalDegrees;
							maxTrackLon=MeasurementsManager.CurrentMeasurement.Get(index*step).Longitude.DecimalDegrees;
							minTrackLat=MeasurementsManager.CurrentMeasurement.Get(index*step).Latitude.DecimalDegrees;
							maxTrackLat=MeasurementsManager.CurrentMeasurement.Get(index*step).Latitude.DecimalDegrees;
						}
						else
						{
							if(MeasurementsManager.CurrentMeasurement.Get(index*step).Longitude.DecimalDegrees<minTrackLon) minTrackLon=MeasurementsManager.CurrentMeasurement.Get(index*step).Longitude.DecimalDegrees;
							if(MeasurementsManager.CurrentMeasurement.Get(index*step).Longitude.DecimalDegrees>maxTrackLon) maxTrackLon=MeasurementsManager.CurrentMeasurement.Get(index*step).Longitude.DecimalDegrees;
							if(MeasurementsManager.CurrentMeasurement.Get(index*step).Latitude.DecimalDegrees<minTrackLat) minTrackLat=MeasurementsManager.CurrentMeasurement.Get(index*step).Latitude.DecimalDegrees;
							if(MeasurementsManager.CurrentMeasurement.Get(index*step).Latitude.DecimalDegrees>maxTrackLat) maxTrackLat=MeasurementsManager.CurrentMeasurement.Get(index*step).Latitude.DecimalDegrees;
						}
						{
							// Only visible points are joined; a point off the canvas breaks the
							// line, so no segment spans the gap.
							Point currentDot=ConvertPosition(MeasurementsManager.CurrentMeasurement.Get(index*step).Position);
							if(currentDot!=Point.Empty)
							{
								if(lastDot!=Point.Empty)
								{
									// Over a map background the track is a single colored line;
									// otherwise a gray outline with a thinner colored core makes
									// it stand out.
									if(CustomOI!=null && CustomOI.CanCalculateCoordinates || GoogleMapsOI!=null && GoogleMapsOI.CanCalculateCoordinates)
									{
										gTrack.DrawLine(new Pen(TrackColor,TrackWidth),lastDot.X,lastDot.Y,currentDot.X,currentDot.Y);
									}
									else
									{
										gTrack.DrawLine(new Pen(Color.LightGray,TrackWidth),lastDot.X,lastDot.Y,currentDot.X,currentDot.Y);
										gTrack.DrawLine(new Pen(TrackColor,TrackWidthInner),lastDot.X,lastDot.Y,currentDot.X,currentDot.Y);
									}
								}
								lastDot=new Point(currentDot.X,currentDot.Y);
							}
							else
								lastDot=Point.Empty;
						}
						index++;
					}
					// The buffer is copied into the overlay and calibrated with the canvas corners
					// at Northwest and Southeast, so that RedrawLayers can cut it to later boxes.
					TrackOI.Reset();
					TrackOI.Image=new Bitmap(imgBuf);
					TrackOI.CalibrationPoint_Add(new CalibrationPoint(new Point(0,0),Northwest.Latitude.DecimalDegrees,Northwest.Longitude.DecimalDegrees));
					TrackOI.CalibrationPoint_Add(new CalibrationPoint(new Point(imgBuf.Width,imgBuf.Height),Southeast.Latitude.DecimalDegrees,Southeast.Longitude.DecimalDegrees));
					drawingTrackCURRENT=-1;
					imgBuf.Dispose();
					imgBuf=null;
					gTrack.Dispose();
					gTrack=null;
					RedrawLayers();
				}
				else
				{
					TrackOI.Reset();
				}
			}
			catch(Exception)
			{
				// On failure only the progress is reset; IsLoading is cleared below in both cases.
				drawingTrackCURRENT=-1;
			}
			TrackOI.IsLoading=false;
		}
		#endregion

		#region Waypoints
		private Thread waypointsThread=null;
		private OverlayImage WaypointsOI=null;

		/// <summary>
		/// Aborts any waypoint thread and discards the overlay, so the next RedrawWaypoints builds
		/// it again.
		/// </summary>
		private void ResetWaypoints()
		{
			if(waypointsThread!=null)
				waypointsThread.Abort();
			if(WaypointsOI!=null)
			{
				WaypointsOI.Reset();
				WaypointsOI=null;
			}
		}
		/// <summary>
		/// A running build is waited for, not aborted. If the current overlay already covers both
		/// visible corners, only the layers are merged again; after ZoomLevel or Paused have nulled
		/// it, it is always rebuilt. Hiding waypoints aborts the build, resets the overlay and
		/// merges.
		/// </summary>
		private void RedrawWaypoints()
		{
			if(showWaypoints)
			{
				if(waypointsThread!=null)
					waypointsThread.Join();
				bool draw=true;
				if(WaypointsOI!=null && WaypointsOI.CanCalculateCoordinates)
				{
					if(WaypointsOI.OnMap(NorthwestVisible) && WaypointsOI.OnMap(SoutheastVisible))
						draw=false;
				}
				if(draw)
				{
					waypointsThread=new Thread(new ThreadStart(RedrawWaypointsRunner));
					waypointsThread.Priority=ThreadPriority.BelowNormal;
					waypointsThread.IsBackground=true;
					waypointsThread.Start();
				}
				else
					RedrawLayers();
			}
			else
			{
				if(waypointsThread!=null)
					waypointsThread.Abort();
				if(WaypointsOI!=null)
					WaypointsOI.Reset();
				RedrawLayers();
			}
		}
		/// <summary>
		/// Draws every waypoint that lands on the canvas onto a fresh canvas-sized image, then
		/// copies and calibrates it like the track. With no waypoints, the overlay stays empty
		/// after the Reset at the start.
		/// </summary>
		private void RedrawWaypointsRunner()
		{
			if(WaypointsOI==null)
				WaypointsOI=new OverlayImage();
			WaypointsOI.Reset();
			WaypointsOI.IsLoading=true;
			try
			{
				if(WaypointsManager.Count>0)
				{
					//inintializing
					Image iconBuf=new Bitmap(myWidth,myHeight);
					Graphics gWaypointsIcon=Graphics.FromImage(iconBuf);
					gWaypointsIcon.Clear(transparentColor);
					Font fntText=new Font(FontFamily.GenericSansSerif,7,FontStyle.Italic);
					SizeF sBuf=new SizeF();
					Point point;
					for(int i=0;i<WaypointsManager.Count;i++)
					{
						{
							point=ConvertPosition(WaypointsManager.Get(i).Position);
							if(point!=Point.Empty)
							{
								if(WaypointsManager.Get(i).Image !=null)
								{
									// A waypoint photo is drawn above and to the right of its
									// point in a square of 1/12 of the screen width, or 1/16 in
									// landscape.
									int width=Screen.PrimaryScreen.Bounds.Width/12;
									if(Screen.PrimaryScreen.Bounds.Width>Screen.PrimaryScreen.Bounds.Height)
										width=Screen.PrimaryScreen.Bounds.Width/16;
									// The photo is cropped to a centered square; a 300x200 image
									// uses the source square (50,0,200,200).
									int newWidth=WaypointsManager.Get(i).Image.Width;
									int offSetW=(WaypointsManager.Get(i).Image.Height-newWidth)/2;
									if(WaypointsManager.Get(i).Image.Width>WaypointsManager.Get(i).Image.Height)
									{
										newWidth=WaypointsManager.Get(i).Image.Height;
										offSetW=(WaypointsManager.Get(i).Image.Width-newWidth)/2;
										gWaypointsIcon.DrawImage(WaypointsManager.Get(i).Image,new Rectangle(point.X,point.Y-width,width,width),new Rectangle(offSetW,0,newWidth,newWidth),GraphicsUnit.Pixel);
									}
									else
										gWaypointsIcon.DrawImage(WaypointsManager.Get(i).Image,new Rectangle(point.X,point.Y-width,width,width),new Rectangle(0,offSetW,newWidth,newWidth),GraphicsUnit.Pixel);
									gWaypointsIcon.DrawRectangle(new Pen(Color.Black),new Rectangle(point.X,point.Y-width,width,width));
								}
								// The name label is centered under the point on a white box, with
								// a black dot marking the exact spot.
								sBuf=gWaypointsIcon.MeasureString(WaypointsManager.Get(i).Name,fntText);
								gWaypointsIcon.FillRectangle(new SolidBrush(Color.White),point.X - (int)(sBuf.Width/2)	,point.Y	,(int)sBuf.Width	,(int)sBuf.Height);
								gWaypointsIcon.DrawRectangle(new Pen(Color.Black)	,point.X - (int)(sBuf.Width/2)	,point.Y	,(int)sBuf.Width	,(int)sBuf.Height);
								gWaypointsIcon.FillEllipse(new SolidBrush(Color.Black),point.X-2,point.Y-2,4,4);
								gWaypointsIcon.DrawString(WaypointsManager.Get(i).Name,fntText,new SolidBrush(Color.Green),point.X - sBuf.Width/2,point.Y);
							}
						}
					}
					fntText.Dispose();
					fntText=null;
					WaypointsOI.Reset();
					WaypointsOI.Image=new Bitmap(iconBuf);
					WaypointsOI.CalibrationPoint_Add(new CalibrationPoint(new Point(0,0),Northwest.Latitude.DecimalDegrees,Northwest.Longitude.DecimalDegrees));
					WaypointsOI.CalibrationPoint_Add(new CalibrationPoint(new Point(iconBuf.Width,iconBuf.Height),Southeast.Latitude.DecimalDegrees,Southeast.Longitude.DecimalDegrees));
					iconBuf.Dispose();
					iconBuf=null;
					gWaypointsIcon.Dispose();
					gWaypointsIcon=null;
					RedrawLayers();
				}
			}
			catch(Exception)
			{
			}
			WaypointsOI.IsLoading=false;
		}
		#endregion

		#region GoogleMaps
		private Thread googleThread=null;
		private OverlayImage GoogleMapsOI=null;

		/// <summary>
		/// Aborts any download and discards the map overlay, so the next RedrawGoogleMaps always
		/// fetches a new image.
		/// </summary>
		private void ResetGoogleMaps()
		{
			if(googleThread!=null)
				googleThread.Abort();
			if(GoogleMapsOI!=null)
			{
				GoogleMapsOI.Reset();
				GoogleMapsOI=null;
			}
		}
		/// <summary>
		/// Same pattern as RedrawWaypoints, except that a running download is aborted instead of
		/// waited for.
		/// </summary>
		private void RedrawGoogleMaps()
		{
			if(showGoogleMaps)
			{
				if(googleThread!=null)
					googleThread.Abort();
				bool draw=true;
				if(GoogleMapsOI!=null && GoogleMapsOI.CanCalculateCoordinates)
				{
					if(GoogleMapsOI.OnMap(NorthwestVisible) && GoogleMapsOI.OnMap(SoutheastVisible))
						draw=false;
				}
				if(draw)
				{
					googleThread=new Thread(new ThreadStart(RedrawGoogleMapsRunner));
					googleThread.Priority=ThreadPriority.BelowNormal;
					googleThread.IsBackground=true;
					googleThread.Start();
				}
				else
					RedrawLayers();
			}
			else
			{
				if(googleThread!=null)
					googleThread.Abort();
				if(GoogleMapsOI!=null)
					GoogleMapsOI.Reset();
				RedrawLayers();
			}
		}
		/// <summary>
		/// Chooses a map zoom by halving the longitude extent and counting newZoom while the
		/// Longitude comparison finds center minus length west of minLon. The result is clamped to
		/// 1..17. The image is then calibrated as spanning center ±length in longitude and ±length2
		/// in latitude.
		/// </summary>
		private void RedrawGoogleMapsRunner()
		{
			if(GoogleMapsOI==null)
				GoogleMapsOI=new OverlayImage();
			GoogleMapsOI.IsLoading=true;
			try
			{
				double length=360;
				double length2=180;
				int newZoom=0;
				while(Center.Longitude.Subtract(length)<new Longitude(minLon) && newZoom<=17)
				{
					length/=2;
					length2/=2;
					newZoom++;
				}
				if(newZoom<1)
					newZoom=1;
				if(newZoom>17)
				{
					newZoom=17;
					length=360/Math.Pow(2,17);
					length2=180/Math.Pow(2,17);
				}
				// Commas are replaced with dots so the query always carries a decimal point,
				// whatever the number formatting culture.
				string txt1=""+Center.Latitude.DecimalDegrees;
				txt1=txt1.Replace(",",".");
				string txt2=""+Center.Longitude.DecimalDegrees;
				txt2=txt2.Replace(",",".");
				Uri uri = new Uri("http://maps.google.com/staticmap?center="+txt1+","+txt2+"&zoom="+newZoom+"&size=512x512&maptype=mobile&key=YOUR_GOOGLE_MAPS_API_KEY");
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
				HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
				Stream webStream = webResponse.GetResponseStream();
				// The response and stream are closed even when decoding the bitmap fails.
				try
				{
					GoogleMapsOI.Reset();
					GoogleMapsOI.Image=new Bitmap(webStream);
					GoogleMapsOI.CalibrationPoint_Add(new CalibrationPoint(new Point(0,0),Center.Latitude.DecimalDegrees+length2,Center.Longitude.DecimalDegrees-length));
					GoogleMapsOI.CalibrationPoint_Add(new CalibrationPoint(new Point(GoogleMapsOI.Image.Width,GoogleMapsOI.Image.Height),Center.Latitude.DecimalDegrees-length2,Center.Longitude.DecimalDegrees+length));
				}
				finally
				{
					webResponse.Close();
					webStream.Close();
				}
				RedrawLayers();
			}
			catch(Exception)
			{
			}
			GoogleMapsOI.IsLoading=false;
		}
		#endregion
	}
}
