// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: event arguments and handlers
// of the interpreter's data events.
using System;

namespace GeoFramework
{
    public delegate void DistanceEventHandler(object sender, DistanceEventArgs e);
    public delegate void AzimuthEventHandler(object sender, AzimuthEventArgs e);
    public delegate void PositionEventHandler(object sender, PositionEventArgs e);
    public delegate void SpeedEventHandler(object sender, SpeedEventArgs e);

    public class DistanceEventArgs : EventArgs
    {
        public DistanceEventArgs(Distance distance)
        {
            Distance = distance;
        }

        public Distance Distance { get; private set; }
    }

    public class AzimuthEventArgs : EventArgs
    {
        public AzimuthEventArgs(Azimuth azimuth)
        {
            Azimuth = azimuth;
        }

        public Azimuth Azimuth { get; private set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; private set; }
    }

    public class SpeedEventArgs : EventArgs
    {
        public SpeedEventArgs(Speed speed)
        {
            Speed = speed;
        }

        public Speed Speed { get; private set; }
    }
}
