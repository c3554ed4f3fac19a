// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: a raw NMEA sentence and its event.
using System;

namespace GeoFramework.Gps.Nmea
{
    public delegate void NmeaSentenceEventHandler(object sender, NmeaSentenceEventArgs e);

    public class NmeaSentence
    {
        public NmeaSentence(string value)
        {
            Value = value;
        }

        // The sentence text as received, for example "$GPGGA,...*47".
        public string Value { get; private set; }
    }

    public class NmeaSentenceEventArgs : EventArgs
    {
        public NmeaSentenceEventArgs(NmeaSentence sentence)
        {
            Sentence = sentence;
        }

        public NmeaSentence Sentence { get; private set; }
    }
}
