// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: positions on the WGS84
// ellipsoid (Vincenty's formulae) and the geographic rectangle.
using System;

namespace GeoFramework
{
    public class Position
    {
        public static readonly Position Empty = new Position(new Latitude(0), new Longitude(0));

        // WGS84 semi-major axis, flattening and semi-minor axis in meters.
        private const double A = 6378137.0;
        private const double F = 1 / 298.257223563;
        private const double B = A * (1 - F);
        private const double MeanRadius = 6371008.8;
        private const double DegreesToRadians = Math.PI / 180;

        private readonly Latitude latitude;
        private readonly Longitude longitude;

        public Position(Latitude latitude, Longitude longitude)
        {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        public Latitude Latitude
        {
            get { return latitude; }
        }

        public Longitude Longitude
        {
            get { return longitude; }
        }

        public Distance DistanceTo(Position destination)
        {
            double meters, bearing;
            Inverse(destination, out meters, out bearing);
            return new Distance(meters, DistanceUnit.Meters);
        }

        // The initial bearing of the shortest path, 0 to 360 degrees clockwise from north.
        public Azimuth BearingTo(Position destination)
        {
            double meters, bearing;
            Inverse(destination, out meters, out bearing);
            return new Azimuth((bearing + 360) % 360);
        }

        public Speed SpeedTo(Position destination, TimeSpan time)
        {
            return new Speed(DistanceTo(destination).Value / time.TotalSeconds, SpeedUnit.MetersPerSecond);
        }

        // TimeSpan.MaxValue when the speed is zero or the time too long to represent.
        public TimeSpan TimeTo(Position destination, Speed speed)
        {
            double seconds = DistanceTo(destination).Value / speed.ToMetersPerSecond().Value;
            if (!(seconds >= 0 && seconds < TimeSpan.MaxValue.TotalSeconds - 1))
                return TimeSpan.MaxValue;
            return TimeSpan.FromSeconds(seconds);
        }

        // The position reached going the given distance along the given initial bearing (Vincenty direct).
        public Position TranslateTo(double bearingDegrees, Distance distance)
        {
            double alpha1 = bearingDegrees * DegreesToRadians;
            double sinAlpha1 = Math.Sin(alpha1);
            double cosAlpha1 = Math.Cos(alpha1);
            double tanU1 = (1 - F) * Math.Tan(latitude.DecimalDegrees * DegreesToRadians);
            double cosU1 = 1 / Math.Sqrt(1 + tanU1 * tanU1);
            double sinU1 = tanU1 * cosU1;
            double sigma1 = Math.Atan2(tanU1, cosAlpha1);
            double sinAlpha = cosU1 * sinAlpha1;
            double cosSqAlpha = 1 - sinAlpha * sinAlpha;
            double bigA, bigB;
            Coefficients(cosSqAlpha, out bigA, out bigB);

            double s = distance.ToMeters().Value;
            double sigma = s / (B * bigA);
            double previous, sinSigma, cosSigma, cos2SigmaM;
            int iterations = 0;
            do
            {
                cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
                sinSigma = Math.Sin(sigma);
                cosSigma = Math.Cos(sigma);
                previous = sigma;
                sigma = s / (B * bigA) + DeltaSigma(bigB, sinSigma, cosSigma, cos2SigmaM);
            }
            while (Math.Abs(sigma - previous) > 1e-12 && ++iterations < 200);
            cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
            sinSigma = Math.Sin(sigma);
            cosSigma = Math.Cos(sigma);

            double x = sinU1 * sinSigma - cosU1 * cosSigma * cosAlpha1;
            double lat2 = Math.Atan2(sinU1 * cosSigma + cosU1 * sinSigma * cosAlpha1,
                (1 - F) * Math.Sqrt(sinAlpha * sinAlpha + x * x));
            double lambda = Math.Atan2(sinSigma * sinAlpha1, cosU1 * cosSigma - sinU1 * sinSigma * cosAlpha1);
            double c = F / 16 * cosSqAlpha * (4 + F * (4 - 3 * cosSqAlpha));
            double l = lambda - (1 - c) * F * sinAlpha
                * (sigma + c * sinSigma * (cos2SigmaM + c * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            return new Position(new Latitude(lat2 / DegreesToRadians), new Longitude(longitude.DecimalDegrees + l / DegreesToRadians));
        }

        public override string ToString()
        {
            return latitude + " " + longitude;
        }

        // Vincenty inverse: distance in meters and initial bearing in degrees (-180..180). Falls back to
        // the sphere for nearly antipodal points, where the iteration does not converge.
        private void Inverse(Position destination, out double meters, out double bearing)
        {
            double lat1 = latitude.DecimalDegrees * DegreesToRadians;
            double lat2 = destination.latitude.DecimalDegrees * DegreesToRadians;
            double l = (destination.longitude.DecimalDegrees - longitude.DecimalDegrees) * DegreesToRadians;
            double u1 = Math.Atan((1 - F) * Math.Tan(lat1));
            double u2 = Math.Atan((1 - F) * Math.Tan(lat2));
            double sinU1 = Math.Sin(u1), cosU1 = Math.Cos(u1);
            double sinU2 = Math.Sin(u2), cosU2 = Math.Cos(u2);

            double lambda = l, previous, sinLambda, cosLambda, sinSigma, cosSigma, sigma, cosSqAlpha, cos2SigmaM;
            int iterations = 0;
            do
            {
                sinLambda = Math.Sin(lambda);
                cosLambda = Math.Cos(lambda);
                double y = cosU1 * sinU2 - sinU1 * cosU2 * cosLambda;
                sinSigma = Math.Sqrt(cosU2 * sinLambda * cosU2 * sinLambda + y * y);
                if (sinSigma == 0)
                {
                    meters = 0;
                    bearing = 0;
                    return;
                }
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cosSqAlpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cosSqAlpha != 0 ? cosSigma - 2 * sinU1 * sinU2 / cosSqAlpha : 0;
                double c = F / 16 * cosSqAlpha * (4 + F * (4 - 3 * cosSqAlpha));
                previous = lambda;
                lambda = l + (1 - c) * F * sinAlpha
                    * (sigma + c * sinSigma * (cos2SigmaM + c * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            }
            while (Math.Abs(lambda - previous) > 1e-12 && ++iterations < 200);

            if (iterations >= 200 || Math.Abs(lambda) > Math.PI)
            {
                double h = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2)
                    + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(l / 2), 2);
                meters = 2 * MeanRadius * Math.Asin(Math.Min(1, Math.Sqrt(h)));
                bearing = Math.Atan2(Math.Sin(l) * Math.Cos(lat2),
                    Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(l)) / DegreesToRadians;
                return;
            }
            double bigA, bigB;
            Coefficients(cosSqAlpha, out bigA, out bigB);
            meters = B * bigA * (sigma - DeltaSigma(bigB, sinSigma, cosSigma, cos2SigmaM));
            bearing = Math.Atan2(cosU2 * sinLambda, cosU1 * sinU2 - sinU1 * cosU2 * cosLambda) / DegreesToRadians;
        }

        private static void Coefficients(double cosSqAlpha, out double bigA, out double bigB)
        {
            double uSq = cosSqAlpha * (A * A - B * B) / (B * B);
            bigA = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            bigB = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
        }

        private static double DeltaSigma(double bigB, double sinSigma, double cosSigma, double cos2SigmaM)
        {
            return bigB * sinSigma * (cos2SigmaM + bigB / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)
                - bigB / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
        }
    }

    public class Position3D : Position
    {
        private readonly Distance altitude;

        public Position3D(Latitude latitude, Longitude longitude, Distance altitude)
            : base(latitude, longitude)
        {
            this.altitude = altitude;
        }

        public Distance Altitude
        {
            get { return altitude; }
        }

        public override string ToString()
        {
            return base.ToString() + " " + altitude;
        }
    }

    public struct GeographicRectangle
    {
        public static readonly GeographicRectangle Empty = new GeographicRectangle();

        private readonly double top;
        private readonly double left;
        private readonly double bottom;
        private readonly double right;

        public GeographicRectangle(Position northwest, Position southeast)
        {
            top = Math.Max(northwest.Latitude.DecimalDegrees, southeast.Latitude.DecimalDegrees);
            bottom = Math.Min(northwest.Latitude.DecimalDegrees, southeast.Latitude.DecimalDegrees);
            left = northwest.Longitude.DecimalDegrees;
            right = southeast.Longitude.DecimalDegrees;
        }

        // A rectangle without area covers nothing.
        public bool IsEmpty
        {
            get { return top == bottom || left == right; }
        }

        // Whether the position lies inside the rectangle (borders included; left > right crosses 180°).
        public bool IsOverlapping(Position position)
        {
            double lat = position.Latitude.DecimalDegrees;
            double lon = position.Longitude.DecimalDegrees;
            if (lat > top || lat < bottom)
                return false;
            if (left <= right)
                return lon >= left && lon <= right;
            return lon >= left || lon <= right;
        }
    }
}
