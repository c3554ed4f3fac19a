using System;

namespace GPSmeter_core
{
	 /// <summary>
	 /// Converts degrees of latitude and longitude to and from UTM on WGS-84 (table index 23), and
	 /// to and from the Swiss grid on Bessel 1841 (index 3).
	 /// </summary>
	 public static class UTMSwiss
	{
		private const double PI = 3.141592653589793; 
		private const double FOURTHPI = PI / 4; 
		private const  double deg2rad = PI / 180; 
		private const double rad2deg = 180.0 / PI; 
  
  
		private static char UTMLetterDesignator(double Lat)
			/*
			* The function getLetterDesignator receives a latitude value
			* and returns the letter designator for the given latitude.
			* The letter designator is used in the United States National
			* Grid as the first character(s) for a grid position (e.g.,
			* the letter designator for the position 11SLT3801630033
			* is S. The Letter Designators start at 80 degrees South
			* and are assigned consecutively every eight degrees up to
			* 72 degrees North.  The letters A, B, Y and Z are used to
			* designate the special zones for UPS, and the letters I and O
			* are omitted because of their similarity to the numbers one
			* and zero.
			*
			*    Lat       : Latitude, in degrees
			*    return    : Letter Designator
			*/
		{	
			char	LetterDesignator;
			// Example: 47 degrees gives 'T'. Band X spans 72 to 84, twelve degrees instead of
			// eight.
			if		((84 >= Lat) && (Lat >= 72))  LetterDesignator = 'X';
			else if ((72 > Lat) && (Lat >= 64))  LetterDesignator = 'W';
			else if ((64 > Lat) && (Lat >= 56))  LetterDesignator = 'V';
			else if ((56 > Lat) && (Lat >= 48))  LetterDesignator = 'U';
			else if ((48 > Lat) && (Lat >= 40))  LetterDesignator = 'T';
			else if ((40 > Lat) && (Lat >= 32))  LetterDesignator = 'S';
			else if ((32 > Lat) && (Lat >= 24))  LetterDesignator = 'R';
			else if ((24 > Lat) && (Lat >= 16))  LetterDesignator = 'Q';
			else if ((16 > Lat) && (Lat >= 8))   LetterDesignator = 'P';
			else if (( 8 > Lat) && (Lat >= 0))   LetterDesignator = 'N';
			else if (( 0 > Lat) && (Lat >= -8))  LetterDesignator = 'M';
			else if ((-8> Lat) && (Lat >= -16))  LetterDesignator = 'L';
			else if ((-16 > Lat) && (Lat >= -24))LetterDesignator = 'K';
			else if ((-24 > Lat) && (Lat >= -32))LetterDesignator = 'J';
			else if ((-32 > Lat) && (Lat >= -40))LetterDesignator = 'H';
			else if ((-40 > Lat) && (Lat >= -48))LetterDesignator = 'G';
			else if ((-48 > Lat) && (Lat >= -56))LetterDesignator = 'F';
			else if ((-56 > Lat) && (Lat >= -64))LetterDesignator = 'E';
			else if ((-64 > Lat) && (Lat >= -72))LetterDesignator = 'D';
			else if ((-72 > Lat) && (Lat >= -80))LetterDesignator = 'C';
			else LetterDesignator = 'Z'; //This is here as an error flag to show
			//that the Latitude is outside the UTM limits
			return LetterDesignator;
		}

		public static void LL2UTM(double Lat,double Long,ref double UTMNorthing,ref double UTMEasting,ref int UTMZone,ref char UTMZoneLetter)
			/*
			* This function convert Latitude and Longitude to UTM coordinate
            *no ellipsoid out of range check is made!!!
			*    Lat           : Latitude
			*    Long          : Longitude
			     output
			*    UTMNorthing   : UTM northing coordinate 
			*    UTMEasting    : UTM easting coordinate
			*    UTMZone       : UTM zone (number)
			*    UTMZoneLetter : UTM Zone letter designator
			*/
		{	
			//Constants
			//ellipsoid=23 : WGS-84
			int ellipsoid=23;
			// WGS-84 values from the table; k0 below is the UTM scale factor on the central
			// meridian.
			double equatorialRadius = UTMSwiss.ellipsoid[ellipsoid].EquatorialRadius;
			double eccentricitySquared = UTMSwiss.ellipsoid[ellipsoid].eccentricitySquared;
			//ellipsoid WGS-84
			//equatorialRadius = 6378137
			//eccentricitySquared = 0.00669438
			const double k0 = 0.9996;


			//Local Variables
			double eccentricityPrimeSquared;
			double N, T, C, A, M;	
			//longitude -180 to 180

			double LongTemp = (Long+180)-(int)((Long+180)/360)*360-180; //-180.00 .. 179.9;
			double latitude=Lat*deg2rad; //Lat to go into MapProject 
			double longitude=LongTemp*deg2rad; //Long to ho into MapProject
			double longitudePrime;		//Longitude of the surrent UTM 
			int zoneNumber;
			char	zoneLetter;

			// Make sure the longitude is between -180.00 .. 179.9
			LongTemp = (Long+180)-(int)((Long+180)/360)*360-180; 

			//Compute Zone Number
			zoneNumber = (int)((LongTemp + 180)/6) + 1;
			// Six-degree zones are counted from 180 W: LongTemp = 7 gives (int)(187/6) = 31, so
			// zone 32. The exceptions below override this north of 56 degrees.
			if( Lat >= 56.0 && Lat < 64.0 && LongTemp >= 3.0 && LongTemp < 12.0 )
				zoneNumber = 32;
			// Special zones for Svalbard
						if( Lat >= 72.0 && Lat < 84.0 ) {
				if(      LongTemp >= 0.0  && LongTemp <  9.0 ) zoneNumber = 31;
				else if( LongTemp >= 9.0  && LongTemp < 21.0 ) zoneNumber = 33;
				else if( LongTemp >= 21.0 && LongTemp < 33.0 ) zoneNumber = 35;
				else if( LongTemp >= 33.0 && LongTemp < 42.0 ) zoneNumber = 37;
			}
			// LongTemp = 7 falls in zone 32, giving 31*6 - 180 + 3 = 9 degrees.
			longitudePrime = (zoneNumber - 1)*6 - 180 + 3; //+3 puts origin in middle of zone

			//Compute zone letter
			zoneLetter= UTMLetterDesignator(Lat);

			//Compute UTM Easting
			eccentricityPrimeSquared = (eccentricitySquared)/(1-eccentricitySquared);
			N = equatorialRadius/Math.Sqrt(1-eccentricitySquared*Math.Sin(latitude)*Math.Sin(latitude));
			T = Math.Tan(latitude)*Math.Tan(latitude);
			C = eccentricityPrimeSquared*Math.Cos(latitude)*Math.Cos(latitude);
			// A is the longitude offset from the central meridian scaled by cos(latitude); on that
			// meridian it is 0 and the easting is exactly 500000.
			A = Math.Cos(latitude)*(longitude-longitudePrime*deg2rad);
			// M is the meridian arc length from the equator to this latitude, as a series in the
			// eccentricity.
			M = equatorialRadius*((1 - eccentricitySquared/4 
				- 3*eccentricitySquared*eccentricitySquared/64
				- 5*eccentricitySquared*eccentricitySquared*eccentricitySquared/256)*latitude	
				- (3*eccentricitySquared/8 + 3*eccentricitySquared*eccentricitySquared/32 
				+ 45*eccentricitySquared*eccentricitySquared*eccentricitySquared/1024)*Math.Sin(2*latitude)			
				+ (15*eccentricitySquared*eccentricitySquared/256 
				+ 45*eccentricitySquared*eccentricitySquared*eccentricitySquared/1024)*Math.Sin(4*latitude)			
				- (35*eccentricitySquared*eccentricitySquared*eccentricitySquared/3072)*Math.Sin(6*latitude));

			// Set the zone outputs
			UTMZone = zoneNumber;
			UTMZoneLetter = zoneLetter;

			// Set the output variables
			UTMEasting = (double)(k0*N*(A+(1-T+C)*A*A*A/6
				+ (5-18*T+T*T+72*C-58*eccentricityPrimeSquared)*A*A*A*A*A/120)+ 500000.0);
			UTMNorthing = (double)(k0*(M+N*Math.Tan(latitude)*(A*A/2+(5-T+9*C+4*C*C)*A*A*A*A/24
				+ (61-58*T+T*T+600*C-330*eccentricityPrimeSquared)*A*A*A*A*A*A/720)));
			if(Lat < 0)
				UTMNorthing = UTMNorthing + 10000000; //10000000 meter offset for
			//southern hemisphere
  
		}

        public static void UTM2LL(double UTMNorthing, double UTMEasting, int UTMZone, char UTMZoneLetter, ref double Lat, ref double Long)
			/*
			* This function converts UTM coordinates to Latitude and Longitude
			*
			*    Easting       (Input)  Easting (X) in meters  
            *    Northing      (Input)  Northing (Y) in meters  
            *    Zone          (Input)  Zone number  
            *    Latitude      (Output) Latitude in degrees  
            *    Longitude     (Output) Longitude in degrees  
			*/
		{
			//Constants
			//ellipsoid=23 : WGS-84
			int ellipsoid=23;
			double k0 = 0.9996;
			double a = UTMSwiss.ellipsoid[ellipsoid].EquatorialRadius;
			double eccSquared  = UTMSwiss.ellipsoid[ellipsoid].eccentricitySquared;
			//ellipsoid WGS-84
			//a = 6378137
			//ecc = 0.00669438

			//Local Variables
			double	   n ;
			double  	femp;
			double 		e1;
			double 		y;
			double      zoneCM;
			double 	        dy;
			double 	        dphi;
			double 	        c;
			double 	        r1;
			double 	        d1;
			double 	        q1;
			double 	        q2;
			double 		phi;
			double 	        rlamda;
			double  p;
			double ecc1 = (1-Math.Sqrt(1-eccSquared))/(1+Math.Sqrt(1-eccSquared));
			double X=UTMEasting - 500000;
			double Y=UTMNorthing;
			int Zone=UTMZone;
			char zoneLetter=UTMZoneLetter;

			// Letters before 'N' (C to M) mark southern bands, whose northings carry the 10000000
			// offset LL2UTM adds. 'N' and later, including the 'Z' error flag, count as northern.
			if( (zoneLetter-'N') < 0)
			{Y=Y-10000000;}
			//+3 puts origin in middle of zone
			zoneCM=(Zone-1)*6-180+3;

			n = eccSquared/(1-eccSquared);
			d1 = Y/k0;

			// femp is the rectifying latitude from the arc length d1 = Y/k0; e1 is the footpoint
			// latitude refined from it by the ecc1 series.
			femp = d1 /(a * (1 - eccSquared/4 -3*eccSquared*eccSquared/64 - 5*eccSquared*eccSquared*eccSquared/256));
			e1 = femp + (3*ecc1/2 - 27*ecc1*ecc1*ecc1/32)*Math.Sin(2*femp) + (21*ecc1*ecc1/16 - 55*ecc1*ecc1*ecc1*ecc1/32 )*Math.Sin(4*femp) + (151*ecc1*ecc1*ecc1/96 )*Math.Sin(6*femp);
			phi = e1*rad2deg;
			r1 = a / Math.Sqrt(1 - eccSquared*Math.Sin(e1)*Math.Sin(e1));
			// d1 is reused for tan^2 of the footpoint latitude, since the arc length is no longer
			// needed.
			d1 = Math.Tan(e1)*Math.Tan(e1);
			c = n*Math.Cos(e1)*Math.Cos(e1);
			dphi = a*(1-eccSquared ) / Math.Pow(1-eccSquared*Math.Sin(e1) * Math.Sin(e1),1.5); 
			dy = X/(r1*k0);
			y = e1-r1*Math.Tan(e1)/dphi*(dy*dy/2-(5+3*d1+10*c-4*c*c-9*n)*dy*dy*dy*dy/24+(61 +90*d1+298*c+45*d1*d1-252*n-3*c*c)*dy*dy*dy*dy*dy*dy/720);
			y=y*rad2deg;
			q1=(dy-(1+2*d1+c)*dy*dy*dy/6 + (5-2*c+28*d1-3*c*c+8*n+24*d1*d1)*dy*dy*dy*dy*dy/120);
			q2=Math.Cos(e1);
			rlamda=q1/q2;
			p=(rlamda*rad2deg + zoneCM); 

			// Set the output variables
			Lat = y;
			Long = p;
		}

		/// <summary>
		/// Oblique projection on Bessel 1841 about the home point below. Inputs are in degrees;
		/// outputs are in metres, with 200000 added to northing and 600000 to easting.
		/// </summary>
		public static void LL2SwissGrid(double Lat, double Long, ref double SwissNorthing, ref double SwissEasting)
		{
				//Constants
				//ellipsoid=3 : Bessel 1841
				int ellipsoid=3;
				double equatorialRadius = UTMSwiss.ellipsoid[ellipsoid].EquatorialRadius;
				double eccentricitySquared = UTMSwiss.ellipsoid[ellipsoid].eccentricitySquared;
				double e = Math.Sqrt(eccentricitySquared);
				double homeLongitude= 7.43958333;
				double homeLatitude= 46.95240556;
				double latitude=Lat * deg2rad;
				double longitude=Long * deg2rad;
				double latitudeHome=homeLatitude*deg2rad;
				double longitudeHome=homeLongitude*deg2rad;

				//Local variables
				double R = Math.Sqrt(1+eccentricitySquared*Math.Pow(Math.Cos(latitudeHome),4)/(1-eccentricitySquared));
				// R and latitudeR map the ellipsoid onto a sphere fitted at the home latitude; NN
				// is the constant that makes the home latitude land on latitudeR.
				double latitudeR = Math.Asin(Math.Sin(latitudeHome)/R);
			
				double NN =Math.Log(Math.Tan(FOURTHPI+latitudeR/2)) - R*(Math.Log(Math.Tan(FOURTHPI+(latitudeHome)/2))-(e/2)*Math.Log((1+e*Math.Sin(latitudeHome))/(1-e*Math.Sin(latitudeHome))));
		
				double L =R*(longitude-longitudeHome);
			
				double Q =R * (Math.Log(Math.Tan(FOURTHPI+latitude/2)) -(e/2)*Math.Log((1+e*Math.Sin(latitude))/(1-e*Math.Sin(latitude))))+ NN;
			
				// w is the latitude on that sphere; V2 and z below are its coordinates after
				// rotating the home point onto the sphere's equator.
				double w = 2 * (Math.Atan(Math.Exp(Q))-FOURTHPI);
			
				double V1=Math.Cos(latitudeR)*Math.Sin(w)-Math.Sin(latitudeR)*Math.Cos(w)*Math.Cos(L);
				double V2=Math.Asin(V1);
			
				double p1=Math.Cos(w)*Math.Sin(L)/Math.Cos(V2);
				double z= Math.Asin(p1);
				// down is the mean radius of curvature, sqrt(M*N), at the home latitude; it scales
				// the spherical coordinates to metres.
				double down = equatorialRadius*Math.Sqrt(1 - eccentricitySquared) / (1- eccentricitySquared * Math.Sin(latitudeHome) * Math.Sin(latitudeHome));
			
				// Set the output variables
				SwissNorthing=1*down*Math.Log(Math.Tan(FOURTHPI+V2/2)) + 200000.00;
				SwissEasting=1*down*z + 600000.00;
   
		}

        public static void SwissGrid2LL(double SwissNorthing,double SwissEasting,ref double Lat, ref double Long)
		{
			//ellipsoid=3 :Bessel 1841
			int ellipsoid=3;
			double equatorialRadius = UTMSwiss.ellipsoid[ellipsoid].EquatorialRadius;
			double eccentricitySquared = UTMSwiss.ellipsoid[ellipsoid].eccentricitySquared;
			double e = Math.Sqrt(eccentricitySquared);
			double homeLongitude= 7.43958333;
			double homeLatitude= 46.95240556;
			double latitudeHome=homeLatitude*deg2rad;
			double longitudeHome=homeLongitude*deg2rad;

			double down=equatorialRadius * Math.Sqrt(1 - eccentricitySquared)/ (1- eccentricitySquared * Math.Sin(latitudeHome) * Math.Sin(latitudeHome));

			// Inverse of LL2SwissGrid: strip the offsets, undo the radius scaling, then rotate
			// back.
			double w=2 * (Math.Atan(Math.Exp((SwissNorthing-200000.00)/down))-FOURTHPI);

			double z=1 * (SwissEasting-600000)/ (down);

			double R=Math.Sqrt(1+eccentricitySquared*Math.Pow(Math.Cos(latitudeHome),4)/(1-eccentricitySquared));
						
				double latitudeR=Math.Asin(Math.Sin(latitudeHome)/R);
			
				double V1=Math.Cos(latitudeR)*Math.Sin(w)+Math.Sin(latitudeR)*Math.Cos(w)*Math.Cos(z);
				double V2=Math.Asin(V1);
			
				double L1 =Math.Cos(w)*Math.Sin(z)/Math.Cos(V2);
				double L=Math.Asin(L1);

				double longitude=(L/R+longitudeHome)*rad2deg;
				// The sphere-to-ellipsoid latitude step has no closed inverse, so it is solved
				// iteratively, starting from the spherical latitude V2.
				double latitude=NewtonRaphson(V2)*rad2deg;

				Long = longitude;
		        Lat =  latitude;
		}
			
        private static double NewtonRaphson(double initEstimate) 
		{
			double latitude = initEstimate;
			double accuracy = 0.00001;
			double correction;
			double eccentricitySquared = UTMSwiss.ellipsoid[3].eccentricitySquared;
			double e = Math.Sqrt(eccentricitySquared);
			double homeLatitude= 46.95240556;
			double latitudeHome=homeLatitude*deg2rad;
			double R = Math.Sqrt(1 + eccentricitySquared * Math.Pow(Math.Cos(latitudeHome), 4) / (1 - eccentricitySquared));
			double latitudeR = Math.Asin(Math.Sin(latitudeHome) / R);
			double NN = Math.Log(Math.Tan(FOURTHPI + latitudeR / 2)) - R * (Math.Log(Math.Tan(FOURTHPI + (latitudeHome) / 2)) - (e / 2) * Math.Log((1 + e * Math.Sin(latitudeHome)) / (1 - e * Math.Sin(latitudeHome))));
			// C is fixed from the starting estimate; each step then drives C plus the isometric
			// latitude of the current estimate toward zero.
			double C = (NN - Math.Log(Math.Tan(FOURTHPI + initEstimate / 2))) / R;

			// Stops once a step is smaller than 0.00001 rad, about 64 m of latitude.
			do {
				correction = CorrRatio(latitude, C);
				latitude -= correction;
				} 
			while (Math.Abs(correction) > accuracy);
			return(latitude);
		}

        
		private static double CorrRatio(double LatRad, double C) 
		{
			double eccentricitySquared = UTMSwiss.ellipsoid[3].eccentricitySquared;
			double e = Math.Sqrt(eccentricitySquared);
			// Newton step f/f', where f is C plus the isometric latitude and (1 - e^2 sin^2 lat)
			// cos lat / (1 - e^2) is 1/f'.
			double corrRatio = (C + Math.Log(Math.Tan(FOURTHPI + LatRad / 2)) - e / 2 * Math.Log((1 + e * Math.Sin(LatRad)) / (1 - e * Math.Sin(LatRad)))) *((1 - eccentricitySquared * Math.Sin(LatRad) * Math.Sin(LatRad)) * Math.Cos(LatRad) /(1 - eccentricitySquared));
			return corrRatio;
		}

		
        /// <summary>  
		/// Table of ellipsoids, indexed by ellipsoid number.
		/// </summary>   

        public static Ellipsoid[] ellipsoid = new Ellipsoid[]
			{
				/* index   ellipsoid  Equatorial    eccentricitySquared    */
				/* number    name        Radius                           */
				new Ellipsoid( -1, "Placeholder", 0,          0),    /*  0 */
				new Ellipsoid(  1, "Airy",        6377563,    0.00667054),    /*  1 */
				new Ellipsoid(  2, "Australian National", 6378160, 0.006694542),  /*  2 */
				new Ellipsoid(  3, "Bessel 1841", 6377397,    0.006674372),    /*  3 */
				new Ellipsoid(  4, "Bessel 1841 (Nambia) ", 6377484,0.006674372),   /*  4 */
				new Ellipsoid(  5, "Clarke 1866", 6378206,    0.006768658),    /*  5 */
				new Ellipsoid(  6, "Clarke 1880", 6378249,    0.006803511),    /*  6 */
				new Ellipsoid(  7, "Everest",     6377276,    0.006637847),    /*  7 */
				new Ellipsoid(  8,"Fischer 1960 (Mercury) ",6378166,0.006693422), /*  8 */
				new Ellipsoid(  9, "Fischer 1968",6378150 ,   0.006693422),    /*  9 */
				new Ellipsoid( 10, "GRS 1967",    6378160,    0.006694605),    /* 10 */
				new Ellipsoid( 11, "GRS 1980",    6378137,    0.00669438),     /* 11 */
				new Ellipsoid( 12, "Helmert 1906", 6378200,   0.006693422),    /* 12 */
				new Ellipsoid( 13, "Hough",        6378270,   0.00672267),     /* 13 */
				new Ellipsoid( 14, "International",6378388,   0.00672267),     /* 14 */
				new Ellipsoid( 15, "Krassovsky",  6378245,    0.006693422),    /* 15 */
				new Ellipsoid( 16, "Modified Airy",6377340,   0.00667054),     /* 16 */
				new Ellipsoid( 17, "Modified Everest", 6377304,0.006637847),   /* 17 */
				new Ellipsoid( 18, "Modified Fischer 1960", 6378155, 0.006693422), /* 18 */
				new Ellipsoid( 19, "South American 1969",6378160 ,0.006694542),    /* 19 */
				new Ellipsoid( 20, "WGS 60",      6378165,    0.006693422),    /* 20 */
				new Ellipsoid( 21, "WGS 66",      6378145,    0.006694542),    /* 21 */
				new Ellipsoid( 22, "WGS-72",      6378135,    0.006694318),    /* 22 */
				new Ellipsoid( 23, "WGS-84",      6378137,    0.00669438)     /* 23 */
			}; 

	}
	/// <summary>
	/// Plain data record. In UTMSwiss.ellipsoid, entries 1 to 23 sit at the index equal to their
	/// id.
	/// </summary>
	public class Ellipsoid
	{
		/* Ellipsoid Model Constants */
		public int id;
		public string ellipsoidName;
		public double EquatorialRadius;
		public double eccentricitySquared;

		public Ellipsoid()
		{
		}
		
		/// <summary>
		/// Constructor for an ellipsoid
		/// </summary>
		/// <param name="Id">Ellipsoid number</param>
		/// <param name="name"> Name of Ellipsoid</param>
		/// <param name="radius">Equatorial Radius</param>
		/// <param name="ecc"> Eccentricity Squared</param>
		public Ellipsoid(int Id, string name, double radius, double ecc)
		{
			//generate a new ellipsoid
			id = Id; ellipsoidName = name; EquatorialRadius = radius; eccentricitySquared = ecc;
		}

	}

}
