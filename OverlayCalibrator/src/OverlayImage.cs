/*
 * Keeps a raster image with a list of calibration points and converts between pixel and geographic
 * positions. Each added point triggers Recalculate, which estimates the latitude and longitude of
 * the image borders from every pair of points. CalculatePosition and CalculateImagePoint
 * interpolate linearly between those borders, and GetSkaledSubimage uses the corner positions to
 * cut and stretch a region. SaveToFile and LoadFromFile store the name, description, points and a
 * JPEG copy of the image in one XML file, writing coordinates with '.' as the decimal separator.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Xml;
using GeoFramework;
using GPSmeter_core;

namespace OverlayCalibrator
{
	public class OverlayImage
	{
		private System.Drawing.Image myImage = null;
		public string Name = "";
		public string Description = "";
		private List<CalibrationPoint> myPoints = new List<CalibrationPoint>();
		
		private string myFilename = "";
		
		/// <summary>
		/// Border estimates are filled by Recalculate and become NaN when no point pair differs
		/// along that axis.
		/// </summary>
		private double latMin = -1;
		private double latMax = -1;
		private double lonMin = -1;
		private double lonMax = -1;

		public OverlayImage()
		{
			Reset();
		}
		
		/// <summary>
		/// Name, Description, Filename and the border values are left as they are.
		/// </summary>
		public void Reset()
		{
			if(myImage!=null)
      {
				myImage.Dispose();
				myImage = null;
			}
			myPoints.Clear();
		}

    /// <summary>
    /// Return if it's worth it to calculate a map
    /// </summary>
		public bool CanCalculateCoordinates
		{
			get
      {
				// A NaN latMin or lonMin means every point pair shared the same Y or X, so
				// Recalculate divided a zero sum by a zero count.
				if (myImage != null && myPoints.Count > 1 && !double.IsNaN(latMin) && !double.IsNaN(lonMin)) return true;
				else return false;
			}
		}
		
		public string Filename
		{
			get {	return myFilename; }
		}

		public Image Image
		{
			get { return myImage; }
			set
			{
				// Assigning an image disposes the previous one and drops all points, so points
				// must be added after the image is set.
				Reset();
				myImage = value;
			}
		}
		
		public void CalibrationPoint_Add(CalibrationPoint cp)
		{
			myPoints.Add(cp);
			// While fewer than two points exist or no image is set, Recalculate leaves the borders
			// untouched.
			Recalculate();
		}

		public int CalibrationPoint_Count
		{
			get { return myPoints.Count; }
		}
		
		public CalibrationPoint CalibrationPoint_Get(int id)
		{
			return myPoints[id];
		}

    /// <summary>
    /// Approximates border coordinates for the image
    /// </summary>
    private void Recalculate()
    {
      // Each pair gives a degrees-per-pixel ratio that is extrapolated from point i to the image
      // edges, treating latitude as falling with growing Y and longitude as rising with growing X;
      // the per-pair edges are then averaged.
      if (myImage != null && myPoints.Count > 1)
      {
				// Simple algorithm: average the border coordinates of the point pairs apart in each direction
				latMin = 0;
				latMax = 0;
				lonMin = 0;
				lonMax = 0;
				double latdif;
				double londif;
				int imagedif;
				int latdivider = 0;
				int londivider = 0;

				for (int i=0;i<myPoints.Count-1;i++)
        {
					for(int j=1+i;j<myPoints.Count;j++)
          {
						latdif = Math.Abs(myPoints[i].Latitude-myPoints[j].Latitude);
						imagedif = myPoints[i].ImagePoint.Y-myPoints[j].ImagePoint.Y;
						if (imagedif < 0) imagedif = myPoints[j].ImagePoint.Y-myPoints[i].ImagePoint.Y;

						if (imagedif != 0)
						{
							// Example with height 200: point i at Y=100, lat 10 and point j at
							// Y=0, lat 11 give latdif 1 and imagedif 100, so this pair adds
							// 10-1*100/100 = 9 to latMin and 10+1*100/100 = 11 to latMax.
							latMin += myPoints[i].Latitude-latdif*(myImage.Height-myPoints[i].ImagePoint.Y)/imagedif;
							latMax += myPoints[i].Latitude+latdif*myPoints[i].ImagePoint.Y/imagedif;
							latdivider++;
						}
						
						londif = Math.Abs(myPoints[i].Longitude-myPoints[j].Longitude);
						imagedif = myPoints[i].ImagePoint.X-myPoints[j].ImagePoint.X;
						if (imagedif < 0) imagedif = myPoints[j].ImagePoint.X-myPoints[i].ImagePoint.X;

						if (imagedif != 0)
						{
							// Example with width 300: point i at X=100, lon 5 and point j at
							// X=200, lon 6 add 5-1*100/100 = 4 to lonMin and 5+1*200/100 = 7 to
							// lonMax.
							lonMin += myPoints[i].Longitude-londif*myPoints[i].ImagePoint.X/imagedif; 
							lonMax += myPoints[i].Longitude+londif*(myImage.Width-myPoints[i].ImagePoint.X)/imagedif; 
							londivider++;
						}
					}
				}
				// The sums are doubles, so a zero divider yields NaN (0/0) rather than an
				// exception.
				latMin /= latdivider;
				latMax /= latdivider;
				lonMin /= londivider;
				lonMax /= londivider;
			}
		}

		/// <summary>
		/// Calculates the geoposition of a point in a bitmap
		/// </summary>
		/// <param name="point"></param>
		/// <returns>Returns Position.Empty if not calibrated</returns>
		public Position CalculatePosition(Point point)
		{
			if(CanCalculateCoordinates)
      {
				// Y is flipped: row 0 maps to latMax and row Height to latMin, while column 0 maps
				// to lonMin and column Width to lonMax.
				double lat = latMin + (latMax-latMin)*(myImage.Height-point.Y)/myImage.Height;
				double lon = lonMin + (lonMax-lonMin)*point.X/myImage.Width;
				return new Position(new Latitude(lat), new Longitude(lon));
			}
		  return Position.Empty;
		}

		/// <summary>
		/// Calculates the point in a bitmap of a world point
		/// </summary>
		/// <param name="pos"></param>
		/// <returns>Point.Empty, if the bitmap is not calibrated</returns>
		public Point CalculateImagePoint(Position pos)
      {
			if(CanCalculateCoordinates)
      {
			  // Inverse of CalculatePosition; fractions are truncated toward zero, and positions
			  // outside the borders give coordinates outside the image.
			  int x = (int)((pos.Longitude.DecimalDegrees - lonMin) * myImage.Width / (lonMax - lonMin));
				int y = (int)(myImage.Height - (pos.Latitude.DecimalDegrees - latMin) * myImage.Height / (latMax - latMin));
				return new Point(x,y);
			}
		  return Point.Empty;
		}
		
		public Position PositionTopLeft
		{
			get { return CalculatePosition(new Point(0,0)); }
		}
		
		public Position PositionBottomRight
		{
			get {	return CalculatePosition(new Point(myImage.Width,myImage.Height)); }
		}

		/// <summary>
		/// Returns a subimage of this overlayimage, the image will be stretched to width x height, 
		/// but the area will the the same as between pTL and pBR
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="pTL"></param>
		/// <param name="pBR"></param>
		/// <returns></returns>
		public Image GetSkaledSubimage(int width, int height, Position pTL, Position pBR)
		{
			if (myImage != null)
			{
				// Requested corners become pixels by their share of the image's own span; with
				// borders at lon 4 and 7 and width 300, a pTL at lon 5 gives left 100. A zero span
				// leaves both bounds at -1.
				double div = PositionBottomRight.Longitude.DecimalDegrees-PositionTopLeft.Longitude.DecimalDegrees;
				int left = -1;
				int right = -1;
				if (!(div == 0))
				{
					left = (int)(myImage.Width*(pTL.Longitude.DecimalDegrees-PositionTopLeft.Longitude.DecimalDegrees)/div);
					right = (int)(myImage.Width*(pBR.Longitude.DecimalDegrees-PositionTopLeft.Longitude.DecimalDegrees)/div);
				}

				div = PositionTopLeft.Latitude.DecimalDegrees-PositionBottomRight.Latitude.DecimalDegrees;
				int top = -1;
				int bottom = -1;
				if (!(div == 0))
				{
					top = (int)(myImage.Height*(PositionTopLeft.Latitude.DecimalDegrees-pTL.Latitude.DecimalDegrees)/div);
					bottom = (int)(myImage.Height*(PositionTopLeft.Latitude.DecimalDegrees-pBR.Latitude.DecimalDegrees)/div);
				}
				
				Image newImage = new Bitmap(width, height);
				System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(newImage);
				gr.DrawImage(myImage,new Rectangle(0,0,width,height),new Rectangle(left,top,right-left,bottom-top),GraphicsUnit.Pixel);
				gr.Dispose();
				gr = null;
				return newImage;
			}
			return null;
		}
		
		public static string FloatPointCharacter
		{
      get
      {
        // LoadFromFile uses this to turn the stored '.' into the current culture's separator
        // before Double.Parse.
        return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      }
		}
		
		public bool SaveToFile(string filename)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				
				XmlNode root = doc.CreateElement("overlay");
				doc.AppendChild(root);

				XmlNode name = doc.CreateElement("name");
				name.InnerText = Name;
				root.AppendChild(name);

				XmlNode desc = doc.CreateElement("desc");
				desc.InnerText = Description;
				root.AppendChild(desc);
				
				for(int i=0; i<myPoints.Count; i++)
				{
					XmlNode point = doc.CreateElement("calibrationpoint");
					root.AppendChild(point);
					
					XmlNode imagepoint = doc.CreateElement("point");
					imagepoint.InnerText = myPoints[i].ImagePoint.X +
                                 "," +
                                 myPoints[i].ImagePoint.Y;
					
					XmlNode xml_lat = doc.CreateElement("lat");
					// Replacing ',' with '.' keeps the file independent of the writing culture;
					// LoadFromFile reverses this.
					xml_lat.InnerText = myPoints[i].Latitude.ToString().Replace(",",".");
					
					XmlNode xml_lon = doc.CreateElement("lon");
					xml_lon.InnerText = myPoints[i].Longitude.ToString().Replace(",",".");
					
					point.AppendChild(imagepoint);
					point.AppendChild(xml_lat);
					point.AppendChild(xml_lon);
				}

				// Write Image
				if (myImage != null)
				{
				  // Image encoding failures are swallowed, so the file is still saved without an
				  // image element.
				  try
				  {
  					XmlNode image = doc.CreateElement("image");
  					
					  MemoryStream ms = new MemoryStream();
					  myImage.Save(ms,ImageFormat.Jpeg);
					
	  				Base64Encoder encoder = new Base64Encoder(ms.ToArray());
				  	
					  XmlCDataSection cdata = doc.CreateCDataSection(new string(encoder.GetEncoded()));
					  image.AppendChild(cdata);
					  
					  root.AppendChild(image);
          }
				  catch(Exception)
          {
				  }
				}
				
				doc.Save(filename);
				myFilename = filename;
			}
			catch(Exception)
      {
				return false;
			}
			return true;
		}
		
		public bool LoadFromFile(string filename)
		{
			Reset();
			XmlTextReader xmlReader = null;
			try
			{
				CalibrationPoint cp = null;
			
				xmlReader = new XmlTextReader(filename);
				// With whitespace skipped, the Read after an element's start tag lands on its text
				// or CDATA node, whose Value the cases below use.
				xmlReader.XmlResolver = null;
				xmlReader.WhitespaceHandling = WhitespaceHandling.None;
				while(xmlReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.EndElement)
					{
						switch(xmlReader.Name)
						{
						  case "calibrationpoint":
							  // A point is added at its closing tag, after point, lat and lon were
							  // filled in.
							  if (cp != null) CalibrationPoint_Add(cp);
							  cp = null;
							  break;
						}
					}
					
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						switch(xmlReader.Name)
						{
              case "name":
                xmlReader.Read();
                Name= xmlReader.Value.Trim();
                break;
							case "desc":
								xmlReader.Read();
								Description= xmlReader.Value.Trim();
								break;
							case "calibrationpoint":
								cp = new CalibrationPoint();
								break;
							case "point":
								xmlReader.Read();
								// Splits at the first comma, matching the "x,y" form SaveToFile
								// writes.
								int x = Int32.Parse(xmlReader.Value.Substring(0,xmlReader.Value.IndexOf(",")));
								int y = Int32.Parse(xmlReader.Value.Substring(xmlReader.Value.IndexOf(",")+1));
								cp.ImagePoint = new Point(x,y);
								break;
							case "lat":
								xmlReader.Read();
								cp.Latitude = Double.Parse(xmlReader.Value.Replace(".",FloatPointCharacter));
								break;
							case "lon":
								xmlReader.Read();
								cp.Longitude = Double.Parse(xmlReader.Value.Replace(".",FloatPointCharacter));
								break;
							case "image":
								xmlReader.Read();

								Base64Decoder decoder = new Base64Decoder(xmlReader.Value.Trim().ToCharArray());

								myImage = new Bitmap(new MemoryStream(decoder.GetDecoded()));
								break;
						}
						
					}
				}
				xmlReader.Close();
				// Saved files put the image after the points, so the per-point Recalculate calls
				// ran without an image; this call computes the borders.
				Recalculate();
				
				myFilename = filename;
			}
			catch(Exception)
      {
				if (xmlReader != null) xmlReader.Close();
				// Any read or parse error, including a point element outside a calibrationpoint,
				// returns false; points and image read so far stay loaded.
				return false;
			}
			return true;
		}
	}
}
