/*
 * Stores a raster map image and its calibration points, which tie pixel positions to latitude and
 * longitude, and derives the map's geographic bounds from those points so pixels and positions can
 * be converted in both directions. Adding a point, or finishing a load, runs Recalculate, which
 * averages edge extrapolations over every pair of points; latitude is handled in Mercator space,
 * ln(tan(π/4 + φ/2)), and longitude linearly. CalculatePosition and CalculateImagePoint invert
 * each other using the four bound fields and the image size, and GetSkaledSubimage crops through
 * CalculateImagePoint. SaveToFile writes an XML file with a Base64 JPEG, and LoadFromFile reads
 * that format back on a background thread that refills the same fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using MASPware;
using System.IO;
using GeoFramework;
using System.Threading;
using System.Runtime.CompilerServices;

namespace GPSmeter_core
{
	/// <summary>
	/// Описывает данные карты.
	/// </summary>
	public class OverlayImage
	{
		private Thread loadingThread;

		private Image myImage = null;
		private List<CalibrationPoint> myPoints = new List<CalibrationPoint>();
		public string Name = "";
		public string Description = "";

        public bool IsLoading = false;

		public OverlayImage()
		{
			Reset();
		}

		/// <summary>
		/// Synchronized on the instance. Only the image and the points are cleared; the bound
		/// fields keep their last values, but CanCalculateCoordinates still turns false because the
		/// image is null.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Reset()
		{
			if (myImage != null)
			{
				myImage.Dispose();
				myImage = null;
			}

			myPoints.Clear();
		}

		public void Dispose()
		{
			Reset();
		}

		public bool CanCalculateCoordinates
		{
			get
			{
				// NaN appears when no pair of points differed on an axis: the count stays 0 and
				// Recalculate divides 0 by 0. The initial -1 values are not NaN, so the image and
				// point checks guard the state before any recalculation.
				if (myImage != null && myPoints.Count > 1 && !double.IsNaN(latMin) && !double.IsNaN(lonMin))
					return true;

				return false;
			}
		}

		public Position Center
		{
			get
			{
				if (CanCalculateCoordinates)
					return CalculatePosition(new Point(myImage.Width / 2, myImage.Height / 2));

				return GeoFramework.Position.Empty;
			}
		}

		public Distance Radius
		{
			get
			{
				if (CanCalculateCoordinates)
				{
					// Distance from the center to a position at the same latitude on the east
					// edge, so this is the horizontal half-width of the map.
					return new Position(Center.Latitude, Center.Longitude).DistanceTo(new Position(Center.Latitude, Southeast.Longitude));
				}

				return Distance.Empty;
			}
		}

		string myFilename = "";
		public string Filename
		{
			get { return myFilename; }
		}

		/// <summary>
		/// Само изображение.
		/// </summary>
		public Image Image
		{
			get { return myImage; }
			// Reset also discards every calibration point, so the image must be assigned before
			// points are added.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				Reset();
				myImage = value;
			}
		}

		/// <summary>
		/// Добавяне на калибрационна точка.
		/// </summary>
		/// <param name="cp"></param>
		public void CalibrationPoint_Add(CalibrationPoint cp)
		{
			myPoints.Add(cp);

			// Bounds are recomputed only once an image is present and at least two points exist;
			// earlier calls leave them unchanged.
			Recalculate();
		}

		/// <summary>
		/// Броят на калибрационните точки.
		/// </summary>
		public int CalibrationPoint_Count
		{
			get { return myPoints.Count; }
		}

		/// <summary>
		/// Достъп до калибрационна точка.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public CalibrationPoint CalibrationPoint_Get(int id)
		{
			return myPoints[id];
		}

		/// <summary>
		/// Географският правоъгълник, покрит от картата.
		/// </summary>
		public GeographicRectangle GeoRectangle
		{
			get
			{
				if (CanCalculateCoordinates)
					return new GeographicRectangle(Northwest, Southeast);

				return GeographicRectangle.Empty;
			}
		}

		/// <summary>
		/// Проверява дали позицията е върху картата.
		/// </summary>
		/// <param name="pos"></param>
		/// <returns></returns>
		public bool OnMap(Position pos)
		{
			if (GeoRectangle.IsEmpty)
				return false;

			return GeoRectangle.IsOverlapping(pos);
		}

		/// <summary>
		/// Изчисляване на границите на картата по калибрационните точки.
		/// </summary>
		private void Recalculate()
		{
			// Each pair extrapolates the image edges from point i using the pair's scale, and the
			// results are averaged. Example with height 100: i at Y=20 with Mercator 1.0, j at
			// Y=70 with 0.5 gives scale 0.5/50; latMin += 1.0 − 0.5·80/50 = 0.2 and latMax += 1.0
			// + 0.5·20/50 = 1.2.
			if (myImage != null && myPoints.Count > 1)
			{
				latMin = 0;
				latMax = 0;
				lonMin = 0;
				lonMax = 0;

				double deltaLat;
				double deltaLon;
				int deltaY;
				int deltaX;

				// Само двойки точки, раздалечени по съответната ос.
				int countLat = 0;
				int countLon = 0;

				for (int i = 0; i < (myPoints.Count - 1); i++)
				{
					for (int j = i + 1; j < myPoints.Count; j++)
					{
						deltaLat = Math.Abs(ConvertLatitude(new Latitude(myPoints[i].Latitude)) - ConvertLatitude(new Latitude(myPoints[j].Latitude)));
						deltaY = Math.Abs(myPoints[i].ImagePoint.Y - myPoints[j].ImagePoint.Y);

						// Pairs on the same pixel row give no vertical scale and are skipped, and
						// likewise for the same column below.
						if (deltaY != 0)
						{
							latMin += (ConvertLatitude(new Latitude(myPoints[i].Latitude)) - deltaLat * (myImage.Height - myPoints[i].ImagePoint.Y) / deltaY);
							latMax += (ConvertLatitude(new Latitude(myPoints[i].Latitude)) + deltaLat * myPoints[i].ImagePoint.Y / deltaY);
							countLat++;
						}

						deltaLon = Math.Abs(myPoints[i].Longitude - myPoints[j].Longitude);
						deltaX = Math.Abs(myPoints[i].ImagePoint.X - myPoints[j].ImagePoint.X);

						if (deltaX != 0)
						{
							// Example with width 200: i at X=50, lon 10 and j at X=150, lon 20
							// give lonMin += 10 − 10·50/100 = 5 and lonMax += 10 + 10·150/100 =
							// 25.
							lonMin += (myPoints[i].Longitude - deltaLon * myPoints[i].ImagePoint.X / deltaX);
							lonMax += (myPoints[i].Longitude + deltaLon * (myImage.Width - myPoints[i].ImagePoint.X) / deltaX);
							countLon++;
						}
					}
				}

				// Връщане на нормалните координати.
				latMin = GeoFramework.Latitude.FromRadians(ReConvertLatitude(latMin / countLat)).DecimalDegrees;
				latMax = GeoFramework.Latitude.FromRadians(ReConvertLatitude(latMax / countLat)).DecimalDegrees;

				lonMin = lonMin / countLon;
				lonMax = lonMax / countLon;

				northwest = new Position(new Latitude(latMax), new Longitude(lonMin));
				southeast = new Position(new Latitude(latMin), new Longitude(lonMax));
			}
		}

		double latMin = -1;
		double latMax = -1;
		double lonMin = -1;
		double lonMax = -1;

		Position northwest = GeoFramework.Position.Empty;
		Position southeast = GeoFramework.Position.Empty;

		/// <summary>
		/// Горен ляв ъгъл.
		/// </summary>
		public Position Northwest
		{
			get { return northwest; }
		}

		/// <summary>
		/// Долен десен ъгъл.
		/// </summary>
		public Position Southeast
		{
			get { return southeast; }
		}

		/// <summary>
		/// Изчисляване на позиция от точка върху диаграмата.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Position CalculatePosition(Point point)
		{
			if (CanCalculateCoordinates)
			{
				// Горен ляв ъгъл ----- Долен десен ъгъл.
				double deltaLon = lonMax - lonMin;

				// Longitude is linear in X: X=0 gives lonMin and X=Width gives lonMax.
				double lon = point.X * deltaLon / myImage.Width + lonMin;

				double deltaLat = ConvertLatitude(new Latitude(latMax)) - ConvertLatitude(new Latitude(latMin));

				// Image Y grows downward, so Height − Y is measured from the south edge. The
				// result is interpolated in Mercator space and converted back to an angle.
				double lat = (myImage.Height - point.Y) * deltaLat / myImage.Height + ConvertLatitude(new Latitude(latMin));


				return new Position(Latitude.FromRadians(ReConvertLatitude(lat)), new Longitude(lon));
			}

			return GeoFramework.Position.Empty;
		}

		/// <summary>
		/// Изчисляване на диаграмна точка от позиция.
		/// </summary>
		/// <param name="pos"></param>
		/// <returns></returns>
		public Point CalculateImagePoint(Position pos)
		{
			// Latitudes beyond ±85° return Point.Empty because the Mercator value grows without
			// bound toward the poles.
			if (CanCalculateCoordinates && pos.Latitude.DecimalDegrees <= 85 && pos.Latitude.DecimalDegrees >= -85)
			{
				double deltaLat;
				double deltaLon;
				double x;
				double y;

				deltaLat = ConvertLatitude(new Latitude(latMax)) - ConvertLatitude(new Latitude(latMin));
				deltaLon = lonMax - lonMin;

				x = (pos.Longitude.DecimalDegrees - lonMin) * myImage.Width / deltaLon;

				y = myImage.Height - (ConvertLatitude(pos.Latitude) - ConvertLatitude(new Latitude(latMin))) * myImage.Height / deltaLat;

				// The casts truncate toward zero, so sub-pixel positions are dropped.
				return new Point((int)x, (int)y);
			}

			return Point.Empty;
		}

		private double ConvertLatitude(Latitude lat)
		{
			// Log10(x)/Log10(e) equals the natural log, so this is the Mercator y = ln(tan(π/4 +
			// φ/2)) for φ in radians.
			return Math.Log10(Math.Tan(Math.PI / 4 + lat.ToRadians() / 2)) / Math.Log10(Math.E);
		}
		private double ReConvertLatitude(double y)
		{
			// Inverse of ConvertLatitude, returning radians.
			return 2*Math.Atan(Math.Exp(y)) - Math.PI / 2;
		}

		/// <summary>
		/// Генериране на субиизображение.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="pTL"></param>
		/// <param name="pBR"></param>
		/// <param name="bg"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public Image GetSkaledSubimage(int width, int height, Position pTL, Position pBR, Color bg)
		{
			try
			{
				Image result = new Bitmap(width, height);
				Graphics g = Graphics.FromImage(result);

				g.Clear(bg);

				if (myImage != null)
				{
					Point tl = this.CalculateImagePoint(pTL);
					Point br = this.CalculateImagePoint(pBR);

                    // The source rectangle spans the pixels of the requested top-left and
                    // bottom-right positions and is stretched to fill the whole result. If either
                    // position falls outside ±85° it maps to Point.Empty.
                    g.DrawImage(myImage, new Rectangle(0, 0, width, height), new Rectangle(tl.X, tl.Y, br.X - tl.X, br.Y - tl.Y), GraphicsUnit.Pixel);
				}

				g.Dispose();
				g = null;

				return result;
			}
			catch (Exception)
			{
			}

			return null;
		}

		/// <summary>
		/// Символа за реалната десетична точка.
		/// </summary>
		public static string FloatPointCharacter
		{
			get
			{
				// Loading replaces '.' with this separator so that double.Parse, which uses the
				// current culture, accepts the values that saving wrote with '.'.
				return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			}
		}

		/// <summary>
		/// Записване на карта във файл.
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool SaveToFile(string filename)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();

				XmlNode overlayNode = xmlDocument.CreateElement("overlay");
				xmlDocument.AppendChild(overlayNode);

				XmlNode nameNode = xmlDocument.CreateElement("name");
				nameNode.InnerText = Name;
				overlayNode.AppendChild(nameNode);

				XmlNode descNode = xmlDocument.CreateElement("desc");
				descNode.InnerText = Description;
				overlayNode.AppendChild(descNode);

				for (int a = 0; a < this.myPoints.Count; a++)
				{
					XmlNode cpNode = xmlDocument.CreateElement("calibrationpoint");
					overlayNode.AppendChild(cpNode);

					XmlNode pointNode = xmlDocument.CreateElement("point");
					pointNode.InnerText = myPoints[a].ImagePoint.X + "," + myPoints[a].ImagePoint.Y;

					XmlNode latitudeNode = xmlDocument.CreateElement("lat");
					// Commas are changed to dots so the file stays the same across cultures whose
					// decimal separator is a comma.
					latitudeNode.InnerText = myPoints[a].Latitude.ToString().Replace(",", ".");

					XmlNode longitudeNode = xmlDocument.CreateElement("lon");
					longitudeNode.InnerText = myPoints[a].Longitude.ToString().Replace(",", ".");

					cpNode.AppendChild(pointNode);
					cpNode.AppendChild(latitudeNode);
					cpNode.AppendChild(longitudeNode);
				}

				if (myImage != null)
				{
					try
					{
						XmlNode imageNode = xmlDocument.CreateElement("image");

						MemoryStream ms = new MemoryStream();

						// The image is always re-encoded as JPEG. If encoding fails, the file is
						// still saved, just without the image element.
						myImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

						Base64Encoder bEnc = new Base64Encoder(ms.ToArray());

						XmlCDataSection cdata = xmlDocument.CreateCDataSection(new string(bEnc.GetEncoded()));
						imageNode.AppendChild(cdata);
						overlayNode.AppendChild(imageNode);
					}
					catch (Exception)
					{
					}
				}
				xmlDocument.Save(filename);

				// The filename is remembered only after a successful save.
				myFilename = filename;
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Поточен файл за отваряне.
		/// </summary>
		private string loadFilename = "";

		/// <summary>
		/// Асинхронно зареждане на карта от файл.
		/// </summary>
		/// <param name="filename"></param>
		public void LoadFromFile(string filename)
		{
			// Waits for any previous load so that two runners never fill the same fields at once.
			if (loadingThread != null)
				loadingThread.Join();

			loadFilename = filename;
			myFilename = filename;
			// Set before the thread starts so callers see the load as pending immediately.
			IsLoading = true;

			loadingThread = new Thread(LoadingRunner);
			loadingThread.IsBackground = true;
			loadingThread.Priority = ThreadPriority.Normal;
			loadingThread.Start();
		}

		/// <summary>
		/// Реалното зареждане.
		/// </summary>
		public void LoadingRunner()
		{
			// Runs on the loading thread and works on the same fields as every other member. Only
			// Reset takes the instance lock.
			Reset();

			IsLoading = true;

			XmlTextReader xmlReader = null;
			try
			{
				CalibrationPoint cp = null;

				xmlReader = new XmlTextReader(loadFilename);
				xmlReader.WhitespaceHandling = WhitespaceHandling.None;
				// No external entities or DTDs are fetched while reading.
				xmlReader.XmlResolver = null;

				while (xmlReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.EndElement)
					{
						switch (xmlReader.Name)
						{
							case "calibrationpoint":
								{
									// A point is committed when its closing tag is reached.
									// Because each add recalculates, and SaveToFile writes the
									// image last, the myImage check inside Recalculate fails at
									// that point and the bounds come from the final Recalculate
									// call after the loop.
									if (cp != null)
										CalibrationPoint_Add(cp);

									cp = null;
									break;
								}
						}
					}

					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						switch (xmlReader.Name)
						{
							case "name":
								{
									xmlReader.Read();
									Name = xmlReader.Value.Trim();
									break;
								}
							case "desc":
								{
									xmlReader.Read();
									Description = xmlReader.Value.Trim();
									break;
								}
							case "calibrationpoint":
								{
									cp = new CalibrationPoint();
									break;
								}
							case "point":
								{
									xmlReader.Read();

									// Expects "x,y" as written by SaveToFile. A point, lat or lon
									// element outside a calibrationpoint leaves cp null and throws
									// into the catch.
									int x = int.Parse(xmlReader.Value.Substring(0, xmlReader.Value.IndexOf(",")));
									int y = int.Parse(xmlReader.Value.Substring(xmlReader.Value.IndexOf(",") + 1));

									cp.ImagePoint = new Point(x, y);

									break;
								}
							case "lat":
								{
									xmlReader.Read();

									cp.Latitude = double.Parse(xmlReader.Value.Replace(".", FloatPointCharacter));

									break;
								}
							case "lon":
								{
									xmlReader.Read();

									cp.Longitude = double.Parse(xmlReader.Value.Replace(".", FloatPointCharacter));
									break;
								}

							case "image":
								{
									xmlReader.Read();

									char[] encChars = xmlReader.Value.Trim().ToCharArray();
									
                                    // Records the length of the Base64 text of the image.
                                    this.LoadingMaxValue = encChars.Length;

									Base64Decoder dec = new Base64Decoder(encChars);

                                    // Assigned directly rather than through the Image setter, so
                                    // the points already loaded are kept.
                                    myImage = new Bitmap(new MemoryStream(dec.GetDecoded()));

									break;
								}
						}
					}
				}

				xmlReader.Close();

				Recalculate();
			}
			catch (Exception)
			{
				if (xmlReader != null)
					xmlReader.Close();

				// On any read or parse error the image and points are cleared. Name and
				// Description keep whatever had been read.
				Reset();
			}

            IsLoading = false;
		}

        /// <summary>
        /// Public progress fields. Only LoadingMaxValue is assigned in this class.
        /// </summary>
        public int LoadingValue = 0;
        public int LoadingMaxValue = 0;
	}
}
