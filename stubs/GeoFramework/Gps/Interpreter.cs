// Stand-in for the GeoFramework (GPS.NET) library, written for GPSmeter: the base of the interpreters.
// Start(stream) reads the sentences on a background thread; Parse handles one sentence.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace GeoFramework.Gps
{
    public abstract class Interpreter
    {
        private readonly object sync = new object();
        private Thread thread;
        private Stream stream;

        public event EventHandler Connected;
        public event EventHandler Disconnected;

        // Processes one sentence (one line of the device's output).
        public abstract void Parse(string sentence);

        // Reads lines from the stream on a background thread and parses each one. Raises Connected
        // first, and Disconnected when the stream ends, fails or Stop is called. A running reader is
        // stopped first.
        public void Start(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (!stream.CanRead)
                throw new ArgumentException("The stream cannot be read.", "stream");
            Stop();
            lock (sync)
            {
                this.stream = stream;
                thread = new Thread(() => Run(stream));
                thread.IsBackground = true;
                thread.Name = GetType().Name;
                thread.Start();
            }
        }

        // Closes the stream and ends the reader. Safe when not started, from any thread and from the
        // interpreter's own event handlers (the reader then ends after the current sentence).
        public virtual void Stop()
        {
            Thread running;
            Stream closing;
            lock (sync)
            {
                running = thread;
                closing = stream;
                thread = null;
                stream = null;
            }
            if (closing == null)
                return;
            closing.Close();
            // A device that sends nothing may keep the read blocked; do not wait for it forever.
            if (running != Thread.CurrentThread)
                running.Join(3000);
        }

        private bool IsCurrentReader
        {
            get
            {
                lock (sync)
                {
                    return thread == Thread.CurrentThread;
                }
            }
        }

        private void Run(Stream source)
        {
            EventHandler connected = Connected;
            if (connected != null)
                connected(this, EventArgs.Empty);
            try
            {
                StreamReader reader = new StreamReader(source, Encoding.ASCII);
                string line;
                while ((line = ReadLine(reader)) != null && IsCurrentReader)
                    Parse(line);
            }
            finally
            {
                lock (sync)
                {
                    if (thread == Thread.CurrentThread)
                    {
                        thread = null;
                        stream = null;
                    }
                }
                source.Close();
                EventHandler disconnected = Disconnected;
                if (disconnected != null)
                    disconnected(this, EventArgs.Empty);
            }
        }

        // null at the end of the stream and when reading fails. A stream closed by Stop while a read
        // was waiting fails in different ways (Mono's FileStream throws ArgumentNullException), so any
        // exception of the read ends the reading.
        private static string ReadLine(StreamReader reader)
        {
            try
            {
                return reader.ReadLine();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
