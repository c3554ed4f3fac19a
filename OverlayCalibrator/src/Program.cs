/*
 * Turns command-line arguments into a calibrated overlay file: it loads the image, adds each
 * "x,y,lat,lon" argument as a calibration point, saves the overlay and prints its corner
 * positions. Every failure is thrown, caught in one place and printed to standard error with the
 * usage line, giving exit code 1.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace OverlayCalibrator
{
	public static class Program
	{
		/// <summary>
		/// Calibrates an image with two or more points and saves it as overlay file.
		/// </summary>
		public static int Main(string[] args)
		{
			try
			{
				// Image, output and name use three arguments, so five is the least count that
				// holds two points.
				if (args.Length < 5)
					throw new ArgumentException("Two or more calibration points are needed.");
				OverlayImage overlay = new OverlayImage();
				overlay.Image = Image.FromFile(args[0]);
				overlay.Name = args[2];
				for (int i = 3; i < args.Length; i++)
				{
					// Values parse in the invariant culture, so "10,20,47.5,8.25" works in any
					// locale; "10,20,47,5,8" gives five values and is rejected.
					string[] values = args[i].Split(',');
					if (values.Length != 4)
						throw new ArgumentException("Wrong calibration point: " + args[i]);
					overlay.CalibrationPoint_Add(new CalibrationPoint(
						new Point(int.Parse(values[0], CultureInfo.InvariantCulture), int.Parse(values[1], CultureInfo.InvariantCulture)),
						double.Parse(values[2], CultureInfo.InvariantCulture), double.Parse(values[3], CultureInfo.InvariantCulture)));
				}
				if (!overlay.CanCalculateCoordinates)
					throw new ArgumentException("The calibration points must lie apart in both image directions.");
				if (!overlay.SaveToFile(args[1]))
					throw new ArgumentException("Cannot write " + args[1]);
				Console.WriteLine("Top left:     " + Format(overlay.PositionTopLeft));
				Console.WriteLine("Bottom right: " + Format(overlay.PositionBottomRight));
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine("Usage: OverlayCalibrator.exe IMAGE OUT.ovl NAME x,y,lat,lon x,y,lat,lon [...]");
				return 1;
			}
		}

		private static string Format(GeoFramework.Position pos)
		{
			return pos.Latitude.DecimalDegrees.ToString("F6", CultureInfo.InvariantCulture) + ", " + pos.Longitude.DecimalDegrees.ToString("F6", CultureInfo.InvariantCulture);
		}
	}
}
