// Stands in for MASPware.Sound of the MASPware library: plays a WAV sound from a stream.
// Here it uses System.Media.SoundPlayer. The machine may have no sound device, so a sound
// that cannot be played is silently dropped.
using System;
using System.IO;
using System.Media;
using System.Threading;

namespace MASPware
{
    /// <summary>
    /// A WAV sound, read from a stream (e.g. an embedded resource).
    /// </summary>
    public class Sound
    {
        private Stream wavStream;
        private byte[] data;
        private readonly object sync = new object();

        /// <summary>
        /// Creates the sound. The stream is read on the first <see cref="Play"/> and then closed.
        /// </summary>
        /// <param name="wavStream">The WAV data (null gives a sound that plays nothing).</param>
        public Sound(Stream wavStream)
        {
            this.wavStream = wavStream;
        }

        /// <summary>
        /// Plays the sound on a pool thread and returns at once.
        /// Any failure (no sound device, bad data) is swallowed.
        /// </summary>
        public void Play()
        {
            try
            {
                // Mono's player waits for ever when there is no sound device (no /dev/snd)
                if (Environment.OSVersion.Platform == PlatformID.Unix && !Directory.Exists("/dev/snd"))
                    return;
                byte[] wav = this.ReadData();
                if (wav != null && wav.Length > 0)
                {
                    ThreadPool.QueueUserWorkItem(PlayData, wav);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the stream once into memory, so the sound can be played more than once.
        /// </summary>
        private byte[] ReadData()
        {
            lock (this.sync)
            {
                if (this.data == null && this.wavStream != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        this.wavStream.CopyTo(ms);
                        this.data = ms.ToArray();
                    }
                    this.wavStream.Dispose();
                    this.wavStream = null;
                }
                return this.data;
            }
        }

        private static void PlayData(object state)
        {
            try
            {
                using (SoundPlayer player = new SoundPlayer(new MemoryStream((byte[])state)))
                {
                    player.PlaySync();
                }
            }
            catch (Exception)
            {
                // No sound device here: nothing to play on.
            }
        }
    }
}
