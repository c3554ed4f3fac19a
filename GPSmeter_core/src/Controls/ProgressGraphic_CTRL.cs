using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GeoFramework;

namespace GPSmeter_core.Controls
{
    public class ProgressGraphic_CTRL : GPSControl
    {
        public enum DisplayMode
        {
            Speed = 0, Altitude = 1
        }

        private const int maxZoomedValue = 64;

        private const int InvalidateDelay = 2;

        private double maxY;
        private double minY;
        private double minvalue;
        private double maxvalue;
        private double dminmaxY;
        private int maxX;
        private int minX;

        private DateTime startDT;
        private DateTime endDT;

        private Image offi;
        private Point[] pointsToDraw;

        private int startID = 0;
        private int endID = 0;

        private TimeSpan tsToDisplay = new TimeSpan(0, 0, 1);
        private DateTime fromDT = new DateTime(1977, 7, 27);
        private Timer myTimer;

        private Point infopoint = Point.Empty;
        private DisplayMode myMode = DisplayMode.Speed;
        private string statusMessage = "";

        private bool liveView = false;
        private int zoomedValue = 1;
        private DateTime oldcreated = DateTime.Now;
        private int oldcount = -1;

        private int InvalidateCounter = InvalidateDelay;

        private System.ComponentModel.IContainer components = null;

        public ProgressGraphic_CTRL()
        {
            InitializeComponent();
        }

        public override bool Paused
        {
            get
            {
                return base.Paused;
            }
            set
            {
                base.Paused = value;
                if (!base.Paused)
                {
                    if (MeasurementsManager.CurrentMeasurement != null &&
                        oldcreated != MeasurementsManager.CurrentMeasurement.Created)
                    {
                        ResetImage();
                        zoomedValue = 1;
                        RecalculateIDs();
                        Invalidate();
                        oldcreated = MeasurementsManager.CurrentMeasurement.Created;
                        oldcount = -1;
                        if (MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.Running)
                            liveView = true;
                        else
                            liveView = false;
                    }
                }
                myTimer.Enabled = !base.Paused;
            }
        }
        private double Distance(Point p1, Point p2)
        {
            double pw1 = Math.Pow((p2.X - p1.X), 2);
            double pw2 = Math.Pow((p2.Y - p1.Y), 2);

            return Math.Sqrt(pw1 + pw2);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Font myFont = null;
            SizeF strSize;

            Image oi = new Bitmap(Width, Height);
            Graphics og = System.Drawing.Graphics.FromImage(oi);

            if (offi != null)
            {
                og.DrawImage(offi, 0, 0);

                if (liveView && CurrentValue > 0)
                {
                    myFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 7, FontStyle.Bold);
                    strSize = og.MeasureString(FormattedCurrentValue, myFont);
                    og.DrawLine(new Pen(Color.FromArgb(200, 100, 50)),
                        0, GetY(CurrentValue), Width - 1, GetY(CurrentValue));
                    og.DrawString(FormattedCurrentValue, myFont,
                        new SolidBrush(Color.FromArgb(200, 100, 50)),
                        Width - strSize.Width, GetY(CurrentValue) - strSize.Height);
                }

                if (infopoint != Point.Empty)
                {
                    if (myFont != null)
                        myFont.Dispose();
                    myFont = new System.Drawing.Font(FontFamily.GenericMonospace, 8, FontStyle.Regular);
                    DateTime readX = GetReverseX(infopoint.X);

                    int myindex = -1;

                    for (int i = startID; i <= endID; i++)
                    {
                        if (GetMeasurementPoint(i).Timestamp > readX)
                        {
                            myindex = i - 1;
                            break;
                        }
                    }
                    if (myindex != -1)
                    {
                        Point pMin = new Point(GetX(GetMeasurementPoint(myindex).Timestamp),
                            GetY(GetValue(myindex)));
                        double myMin = Distance(infopoint, pMin);
                        double myDist = 0;

                        for (int i = (myindex - 1); i >= 0; i--)
                        {
                            pMin = new Point(GetX(GetMeasurementPoint(i).Timestamp),
                                GetY(GetValue(i)));
                            myDist = Distance(infopoint, pMin);
                            if (myDist > myMin)
                            {
                                myindex = i + 1;
                                break;
                            }
                            else
                                myMin = myDist;
                        }

                        for (int i = (myindex + 1); i < Count; i++)
                        {
                            pMin = new Point(GetX(GetMeasurementPoint(i).Timestamp),
                                GetY(GetValue(i)));
                            myDist = Distance(infopoint, pMin);
                            if (myDist > myMin)
                            {
                                myindex = i - 1;
                                break;
                            }
                            else
                                myMin = myDist;
                        }

                        string mydist = MeasurementsManager.FormatLength(GetMeasurementPoint(myindex).Distance, true, false);
                        if (ConfigManager.showgndroutes)
                            mydist += " [2D]";
                        else
                            mydist += " [3D]";
                        TimeSpan ts = GetMeasurementPoint(myindex).Timestamp - GetMeasurementPoint(0).Timestamp;
                        string timespan = MeasurementsManager.FormatTimespan(
                            ts, false);

                        int x = GetX(GetMeasurementPoint(myindex).Timestamp);
                        int y = GetY(GetValue(myindex));

                        og.FillEllipse(new SolidBrush(Color.FromArgb(200, 100, 50)), x - 2, y - 2, 4, 4);

                        string infomsg = GetFormattedValue(myindex) + "\r\n" +
                            GetMeasurementPoint(myindex).Timestamp.ToLocalTime().ToString() + "\r\n" +
                            MeasurementsManager.FormatPosition(GetMeasurementPoint(myindex).Position, "\r\n") +
                            "\r\n";

                        strSize = og.MeasureString(infomsg, myFont);
                        int mywidth = (int)strSize.Width;
                        x = (int)(x - strSize.Width);
                        y = (int)(y - strSize.Height);

                        if (x < 0)
                            x = 0;
                        if (y < 0)
                            y = 0;
                        og.FillRectangle(

                            new SolidBrush(Color.FromArgb(200, 100, 50)),
                            x, y, (int)strSize.Width, (int)strSize.Height);
                        og.DrawRectangle(new Pen(Color.Black),
                            x, y, (int)strSize.Width, (int)strSize.Height);
                        og.DrawString(infomsg, myFont, new SolidBrush(Color.Black), x, y);

                        y += (int)strSize.Height;

                        infomsg = mydist + "\r\n" + timespan;
                        strSize = og.MeasureString(infomsg, myFont);
                        og.FillRectangle(
                            new SolidBrush(Color.FromArgb(150, 175, 175)),
                            x, y, mywidth, (int)strSize.Height);
                        og.DrawRectangle(new Pen(Color.Black),
                            x, y, mywidth, (int)strSize.Height);
                        og.DrawString(infomsg, myFont, new SolidBrush(Color.Black), x, y);
                    }

                }

                if (statusMessage.Length > 0)
                {
                    if (myFont != null)
                        myFont.Dispose();
                    myFont = new System.Drawing.Font(FontFamily.GenericMonospace, 12, FontStyle.Bold);

                    strSize = e.Graphics.MeasureString(statusMessage, myFont);
                    og.FillRectangle(new SolidBrush(Color.FromArgb(200, 100, 50)),
                        (int)(Width / 2 - strSize.Width / 2), (int)(Height / 2 - strSize.Height / 2),
                        (int)strSize.Width, (int)strSize.Height);
                    og.DrawRectangle(new Pen(Color.Black, 1),
                        (int)(Width / 2 - strSize.Width / 2), (int)(Height / 2 - strSize.Height / 2),
                        (int)strSize.Width, (int)strSize.Height);
                    og.DrawString(statusMessage,
                        myFont, new SolidBrush(ForeColor),
                        (int)(Width / 2 - strSize.Width / 2), (int)(Height / 2 - strSize.Height / 2));
                    statusMessage = "";
                }
            }
            else
            {

                og.FillRectangle(new SolidBrush(BackColor), ClientRectangle);

                string msg;

                if (Count < 2)
                    msg = ConfigManager.myLanguageManager.Translate("Waiting for") +
                            "\r\n " + ConfigManager.myLanguageManager.Translate("measurement points") + "...";
                else
                    msg = ConfigManager.myLanguageManager.Translate("Please wait!");


                msg = " " + msg + " ";
                myFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
                strSize = e.Graphics.MeasureString(msg, myFont);

                og.DrawRectangle(new Pen(Color.Black, 1),
                    (int)(Width / 2 - strSize.Width / 2), (int)(Height / 2 - strSize.Height / 2),
                    (int)strSize.Width, (int)strSize.Height);

                og.DrawString(msg,
                    myFont, new SolidBrush(ForeColor),
                    (int)(Width / 2 - strSize.Width / 2), (int)(Height / 2 - strSize.Height / 2));
            }



            e.Graphics.DrawImage(oi, 0, 0);

            if (myFont != null)
            {
                myFont.Dispose();
                myFont = null;
            }

            og.Dispose();
            og = null;
            oi.Dispose();
            oi = null;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // no flicker
        }

        private string ToShortTimeString(DateTime dt)
        {
            string datestr = "";
            if (dt.Hour < 10)
                datestr = "0" + dt.Hour + ":";
            else
                datestr = dt.Hour + ":";

            if (dt.Minute < 10)
                datestr += "0" + dt.Minute + ".";
            else
                datestr += dt.Minute + ".";

            if (dt.Second < 10)
                datestr += "0" + dt.Second + "s";
            else
                datestr += dt.Second + "s";
            return datestr;
        }

        private string ToShortTimeString(TimeSpan dt)
        {
            string datestr = "";
            if (dt.Hours < 10)
                datestr = "0" + dt.Hours + ":";
            else
                datestr = dt.Hours + ":";

            if (dt.Minutes < 10)
                datestr += "0" + dt.Minutes + ".";
            else
                datestr += dt.Minutes + ".";

            if (dt.Seconds < 10)
                datestr += "0" + dt.Seconds + "s";
            else
                datestr += dt.Seconds + "s";
            return datestr;
        }

        private int GetX(DateTime dt)
        {
            return (int)((dt.Ticks - startDT.Ticks) * Width / (endDT.Ticks - startDT.Ticks));
        }

        private int GetX(int id)
        {
            return (id * Width) / (endID - startID);
        }

        private DateTime GetReverseX(int x)
        {
            long dtwidth = endDT.Ticks - startDT.Ticks;
            return new DateTime(startDT.Ticks + dtwidth * x / Width);
        }

        private int GetY(double val)
        {
            return Height - (int)(Height * (val - minvalue) / dminmaxY);
        }

        private int GetReverseY(double val)
        {
            return Height - (int)(dminmaxY * (val - minvalue) / Height);
        }

        public bool LiveView
        {
            set
            {
                liveView = value;
                if (MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.Stopped)
                {
                    liveView = false;
                }

                if (liveView)
                {
                    statusMessage = ConfigManager.myLanguageManager.Translate("Live view!");
                }
                else
                {
                    statusMessage = ConfigManager.myLanguageManager.Translate("Custom view");
                }
                this.Invalidate();
                InvalidateCounter = 1;
            }

            get
            {
                return liveView;
            }
        }

        private void ResetImage()
        {
            if (offi != null)
            {
                offi.Dispose();
                offi = null;
            }
        }

        private void DrawImage()
        {
            ResetImage();
            offi = new Bitmap(Width, Height);
            Font myFont; Graphics og;
            SizeF strSize;

            og = Graphics.FromImage(offi);

            og.FillRectangle(new SolidBrush(BackColor), ClientRectangle);

            if (Screen.PrimaryScreen.Bounds.Width > 320)
                myFont = new Font(FontFamily.GenericSansSerif, 6, FontStyle.Regular);
            else
                myFont = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);

            strSize = og.MeasureString(startDT.ToLocalTime().ToLongTimeString(), myFont);
            og.DrawString(startDT.ToLocalTime().ToLongTimeString(), myFont,
                new SolidBrush(ForeColor), 2, 1);
            strSize = og.MeasureString(endDT.ToLocalTime().ToLongTimeString(), myFont);
            og.DrawString(endDT.ToLocalTime().ToLongTimeString(), myFont,
                new SolidBrush(ForeColor), Width - 2 - strSize.Width, 1);
            strSize = og.MeasureString("[" + ToShortTimeString(tsToDisplay) + "]", myFont);
            og.DrawString("[" + ToShortTimeString(tsToDisplay) + "]",
                myFont,
                new SolidBrush(ForeColor),
                Width / 2 - (int)(strSize.Width / 2), 1);

            strSize = og.MeasureString("[" + (endID - startID) + " " +
                ConfigManager.myLanguageManager.Translate("Points") + "]",
                myFont);
            og.DrawString("[" + (endID - startID) + " " +
                ConfigManager.myLanguageManager.Translate("Points") + "]",
                myFont,
                new SolidBrush(ForeColor),
                Width / 2 - (int)(strSize.Width / 2),
                (int)(Height - strSize.Height - 1));


            string zoomStr = ConfigManager.myLanguageManager.Translate("unzoomed");
            if (zoomedValue > 1)
            {
                zoomStr = zoomedValue + "x Zoom";
            }
            strSize = og.MeasureString(zoomStr, myFont);
            og.DrawString(zoomStr, myFont, new SolidBrush(ForeColor),
                    2, (int)(Height - strSize.Height - 1));

            zoomStr = ConfigManager.myLanguageManager.Translate("Live view!");
            if (LiveView)
            {
                strSize = og.MeasureString(zoomStr, myFont);
                og.DrawString(zoomStr, myFont, new SolidBrush(Color.Red),
                    Width - strSize.Width - 2, (int)(Height - strSize.Height - 1));
            }

            myFont.Dispose();
            myFont = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Italic);

            strSize = og.MeasureString(GetFormattedValue(maxX), myFont);
            og.DrawLine(new Pen(Color.LightGray),
                0, GetY(maxY), Width, GetY(maxY));
            og.DrawLine(new Pen(ForeColor),
                GetX(GetMeasurementPoint(maxX).Timestamp) - (int)(Width * 0.05), GetY(maxY),
                GetX(GetMeasurementPoint(maxX).Timestamp) + (int)(Width * 0.05), GetY(maxY));
            og.FillEllipse(new SolidBrush(ForeColor),
                GetX(GetMeasurementPoint(maxX).Timestamp) - 2, GetY(maxY) - 2,
                4, 4);
            if (GetX(GetMeasurementPoint(maxX).Timestamp) - (int)(strSize.Width / 2) < 0)
            {
                og.DrawString(GetFormattedValue(maxX), myFont,
                   new SolidBrush(ForeColor),
                   0, GetY(maxY) - (int)strSize.Height);
            }
            else if (GetX(GetMeasurementPoint(maxX).Timestamp) - (int)(strSize.Width / 2) + strSize.Width > Width)
            {
                og.DrawString(GetFormattedValue(maxX), myFont,
                   new SolidBrush(ForeColor),
                   Width - strSize.Width, GetY(maxY) - (int)strSize.Height);
            }
            else
            {
                og.DrawString(GetFormattedValue(maxX), myFont,
                    new SolidBrush(ForeColor),
                    GetX(GetMeasurementPoint(maxX).Timestamp) - (int)(strSize.Width / 2), GetY(maxY) - (int)strSize.Height);
            }

            strSize = og.MeasureString(GetFormattedValue(minX), myFont);
            og.DrawLine(new Pen(Color.LightGray),
                0, GetY(minY), Width, GetY(minY));
            og.DrawLine(new Pen(ForeColor),
                GetX(GetMeasurementPoint(minX).Timestamp) - (int)(Width * 0.05), GetY(minY),
                GetX(GetMeasurementPoint(minX).Timestamp) + (int)(Width * 0.05), GetY(minY));
            og.FillEllipse(new SolidBrush(ForeColor),
                GetX(GetMeasurementPoint(minX).Timestamp) - 2, GetY(minY) - 2,
                4, 4);

            if (GetX(GetMeasurementPoint(minX).Timestamp) - (int)(strSize.Width / 2) < 0)
            {
                og.DrawString(GetFormattedValue(minX), myFont,
                    new SolidBrush(ForeColor),
                    0, GetY(minY));
            }
            else if (GetX(GetMeasurementPoint(minX).Timestamp) - (int)(strSize.Width / 2) + strSize.Width > Width)
            {
                og.DrawString(GetFormattedValue(minX), myFont,
                    new SolidBrush(ForeColor),
                    Width - strSize.Width, GetY(minY));
            }
            else
            {
                og.DrawString(GetFormattedValue(minX), myFont,
                    new SolidBrush(ForeColor),
                    GetX(GetMeasurementPoint(minX).Timestamp) - (int)(strSize.Width / 2), GetY(minY));
            }


            if (pointsToDraw != null)
                og.DrawLines(new Pen(ForeColor, 1), pointsToDraw);

            myFont.Dispose();
            myFont = null;
            og.Dispose();
            og = null;
        }

        private void RecalculateIDs()
        {
            if (this.liveView)
            {
                endID = this.Count - 1;
                startID = endID - ZoomRange;
                if (startID < 0)
                    startID = 0;
            }
            else
            {
                if (startID < 0)
                    startID = 0;


                if (zoomedValue == 1)
                {
                    startID = 0;
                    endID = Count - 1;
                }
                else
                {
                    endID = startID + ZoomRange;
                    if (endID >= Count)
                        endID = Count - 1;
                }
            }
        }

        private void RecalculateValues()
        {
            if (Count > 1 && MeasurementsManager.CurrentMeasurement != null)
            {
                RecalculateIDs();
                startDT = MeasurementsManager.CurrentMeasurement.Get(startID).Timestamp;
                endDT = MeasurementsManager.CurrentMeasurement.Get(endID).Timestamp;

                tsToDisplay = endDT - startDT;

                if (startID >= 0 && endID >= 0 && startID != endID)
                {

                    if (startDT.Ticks == endDT.Ticks)
                        endDT = new DateTime(endDT.Ticks + 1);

                    maxX = startID;
                    minX = startID;
                    maxY = GetValue(maxX);
                    minY = GetValue(minX);

                    for (int i = startID; i <= endID; i++)
                    {
                        if (GetValue(i) > maxY)
                        {
                            maxY = GetValue(i);
                            maxX = i;
                        }
                        if (GetValue(i) < minY)
                        {
                            minY = GetValue(i);
                            minX = i;
                        }
                    }
                    dminmaxY = maxY - minY;
                    if (dminmaxY == 0)
                        dminmaxY = 3;
                    maxvalue = maxY + (dminmaxY / 3);
                    minvalue = minY - (dminmaxY / 3);
                    dminmaxY = maxvalue - minvalue;

                    double pixpcount = 1;
                    if (this.Width < (endID - startID))
                    {
                        pixpcount = (double)(endID - startID) / this.Width;
                        pointsToDraw = new Point[this.Width];
                    }
                    else
                        pointsToDraw = new Point[endID - startID + 1];

                    for (int i = 0; i < pointsToDraw.Length; i++)
                    {
                        pointsToDraw[i] = new Point(
                            GetX(GetMeasurementPoint(
                                startID + (int)(i * pixpcount)).Timestamp),
                            GetY(GetValue(
                            startID + (int)(i * pixpcount))));
                    }

                    DrawImage();
                }
                else
                    ResetImage();
            }
        }

        private int Count
        {
            get
            {
                if (MeasurementsManager.CurrentMeasurement != null)
                    return MeasurementsManager.CurrentMeasurement.Count;
                else
                    return 0;
            }
        }

        private double CurrentValue
        {
            get
            {
                switch (myMode)
                {
                    case DisplayMode.Speed:
                        return GPSinterface.CurrentSpeed.ToMetersPerSecond().Value;
                    case DisplayMode.Altitude:
                        return GPSinterface.CurrentAltitude.ToMeters().Value;
                    default:
                        myMode = DisplayMode.Speed;
                        return this.CurrentValue;
                }
            }
        }

        private string FormattedCurrentValue
        {
            get
            {
                switch (myMode)
                {
                    case DisplayMode.Speed:
                        return MeasurementsManager.FormatSpeed(GPSinterface.CurrentSpeed);
                    case DisplayMode.Altitude:
                        return MeasurementsManager.FormatLength(GPSinterface.CurrentAltitude, true, false);
                    default:
                        myMode = DisplayMode.Speed;
                        return this.FormattedCurrentValue;
                }
            }
        }

        private MeasurementPoint GetMeasurementPoint(int position)
        {
            if (position >= 0 && position < this.Count)
                return MeasurementsManager.CurrentMeasurement.Get(position);
            else
                return null;
        }

        private double GetValue(int position)
        {
            if (position >= 0 && position < this.Count)
            {
                switch (myMode)
                {
                    case DisplayMode.Speed:
                        return MeasurementsManager.CurrentMeasurement.Get(position).Speed.ToMetersPerSecond().Value;
                    case DisplayMode.Altitude:
                        return MeasurementsManager.CurrentMeasurement.Get(position).Altitude.ToMeters().Value;
                    default:
                        myMode = DisplayMode.Speed;
                        return GetValue(position);
                }
            }
            else
                return -1;
        }

        private string GetFormattedValue(int position)
        {
            if (position >= 0 && position < this.Count)
            {
                switch (myMode)
                {
                    case DisplayMode.Speed:
                        return MeasurementsManager.FormatSpeed(MeasurementsManager.CurrentMeasurement.Get(position).Speed);
                    case DisplayMode.Altitude:
                        return MeasurementsManager.FormatLength(MeasurementsManager.CurrentMeasurement.Get(position).Altitude, true, false);
                    default:
                        myMode = DisplayMode.Speed;
                        return this.GetFormattedValue(position);
                }
            }
            else
                return "?";
        }

        public void Switch()
        {
            switch (myMode)
            {
                case DisplayMode.Altitude:
                    myMode = DisplayMode.Speed;
                    statusMessage = ConfigManager.myLanguageManager.Translate("Speed progress");
                    break;
                case DisplayMode.Speed:
                    myMode = DisplayMode.Altitude;
                    statusMessage = ConfigManager.myLanguageManager.Translate("Altitude progress");
                    break;
                default:
                    myMode = DisplayMode.Speed;
                    statusMessage = ConfigManager.myLanguageManager.Translate("Speed progress");
                    break;
            }
            Invalidate();
            InvalidateCounter = 1;
        }

        private void ProgressGraphic_Resize(object sender, EventArgs e)
        {
            if (!Paused)
            {
                RecalculateValues();
                Invalidate();
            }
            else
                oldcreated = System.DateTime.Now;
        }

        private TimeSpan OverallTimespan
        {
            get
            {
                if (MeasurementsManager.CurrentMeasurement != null &&
                    MeasurementsManager.CurrentMeasurement.Count > 1)
                {
                    return MeasurementsManager.CurrentMeasurement.Last.Timestamp -
                          MeasurementsManager.CurrentMeasurement.First.Timestamp;
                }
                else
                    return new TimeSpan(10 * TimeSpan.TicksPerSecond);
            }
        }

        private int ZoomRange
        {
            get
            {
                if (MeasurementsManager.CurrentMeasurement != null &&
                    Count > 1)
                {
                    return Count / zoomedValue;
                }
                else
                    return 0;
            }
        }

        public void Unzoom()
        {
            zoomedValue = 1;
            statusMessage = ConfigManager.myLanguageManager.Translate("unzoomed");
            Invalidate();
            InvalidateCounter = 0;
            RecalculateIDs();
        }

        public bool CanZoomIn
        {
            get
            {
                if (zoomedValue < ProgressGraphic_CTRL.maxZoomedValue)
                    return true;
                else
                    return false;
            }
        }

        public bool CanZoomOut
        {
            get
            {
                if (zoomedValue > 1)
                    return true;
                else
                    return false;
            }
        }

        public void ZoomIn()
        {
            if (CanZoomIn)
            {
                switch (zoomedValue)
                {
                    case 1:
                        zoomedValue = 2;
                        break;
                    case 2:
                        zoomedValue = 4;
                        break;
                    case 4:
                        zoomedValue = 8;
                        break;
                    case 8:
                        zoomedValue = 16;
                        break;
                    case 16:
                        zoomedValue = 32;
                        break;
                    case 32:
                        zoomedValue = ProgressGraphic_CTRL.maxZoomedValue;
                        break;
                    default:
                        zoomedValue = ProgressGraphic_CTRL.maxZoomedValue;
                        break;
                }
                statusMessage = ConfigManager.myLanguageManager.Translate("unzoomed");
                if (zoomedValue > 1)
                    statusMessage = zoomedValue + "x Zoom";
                Invalidate();
                InvalidateCounter = 0;
                RecalculateIDs();
            }
        }

        public void ZoomOut()
        {
            if (CanZoomOut)
            {
                switch (zoomedValue)
                {
                    case maxZoomedValue:
                        zoomedValue = 32;
                        break;
                    case 32:
                        zoomedValue = 16;
                        break;
                    case 16:
                        zoomedValue = 8;
                        break;
                    case 8:
                        zoomedValue = 4;
                        break;
                    case 4:
                        zoomedValue = 2;
                        break;
                    case 2:
                        zoomedValue = 1;
                        break;
                    default:
                        zoomedValue = 1;
                        break;
                }
                statusMessage = ConfigManager.myLanguageManager.Translate("unzoomed");
                if (zoomedValue > 1)
                    statusMessage = zoomedValue + "x Zoom";
                Invalidate();
                InvalidateCounter = 0;
                RecalculateIDs();
            }
        }

        public bool CanMoveRight
        {
            get
            {
                if (!liveView && endID < Count - 1)
                    return true;
                else
                    return false;
            }
        }

        public bool CanMoveLeft
        {
            get
            {
                if (!liveView && startID > 0)
                    return true;
                else
                    return false;
            }
        }

        public void MoveRight()
        {
            if (CanMoveRight)
            {
                startID = endID;
                statusMessage = "[>]";
                Invalidate();
                InvalidateCounter = 1;
                RecalculateIDs();
            }
        }

        public void MoveLeft()
        {
            if (CanMoveLeft)
            {
                startID -= ZoomRange;
                statusMessage = "[<]";
                Invalidate();
                InvalidateCounter = 1;
                RecalculateIDs();
            }
        }

        private void ProgressGraphic_CTRL_MouseDown(object sender, MouseEventArgs e)
        {
            infopoint = new Point(e.X, e.Y);
            Invalidate();
        }

        private void ProgressGraphic_MouseMove(object sender, MouseEventArgs e)
        {
            infopoint = new Point(e.X, e.Y);
            Invalidate();
        }

        private void ProgressGraphic_MouseUp(object sender, MouseEventArgs e)
        {
            infopoint = Point.Empty;
            Invalidate();
        }

        private void myTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (MeasurementsManager.CurrentMeasurement != null &&
                    MeasurementsManager.CurrentMeasurement.Status != Measurement.MeasurementStatus.Running &&
                    liveView)
                {
                    liveView = false;
                    InvalidateCounter = 1;
                }

                if (MeasurementsManager.CurrentMeasurement != null && oldcreated != MeasurementsManager.CurrentMeasurement.Created)
                {
                    ResetImage();
                    zoomedValue = 1;
                    RecalculateIDs();
                    Invalidate();
                    oldcreated = MeasurementsManager.CurrentMeasurement.Created;
                    oldcount = -1;
                    if (MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.Running)
                        liveView = true;
                    else
                        liveView = false;
                }

                if (Count > 1 &&
                    oldcount != Count)
                {
                    if (offi == null)
                    {
                        fromDT = MeasurementsManager.CurrentMeasurement.First.Timestamp;
                        this.tsToDisplay = this.OverallTimespan;
                    }
                    oldcount = Count;
                    InvalidateCounter = 1;
                }

                InvalidateCounter++;
                if (InvalidateCounter == InvalidateDelay)
                {
                    RecalculateValues();
                    Invalidate();
                }
            }
            catch (Exception ex)
            {
#if DEBUG
                System.Windows.Forms.MessageBox.Show(ex.Message + "\r\n" +
                        ex.StackTrace);
#endif
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ResetImage();
                if (components != null)
                    components.Dispose();
            }
            myTimer.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.myTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // myTimer
            // 
            this.myTimer.Interval = 1000;
            this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            // 
            // ProgressGraphic_CTRL
            // 
            this.Name = "ProgressGraphic_CTRL";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ProgressGraphic_CTRL_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ProgressGraphic_MouseMove);
            this.Resize += new System.EventHandler(this.ProgressGraphic_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ProgressGraphic_MouseUp);
            this.ResumeLayout(false);

        }
    }
}
