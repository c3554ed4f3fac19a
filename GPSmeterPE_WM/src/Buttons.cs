/*
 * Supplies the start, stop, pause and reset button images, each with a disabled variant, from the
 * embedded resource set named in the manager below. Every property looks its image up by name on
 * each access, and nothing is cached in this class.
 */
using System.Drawing;
using System.Resources;

namespace GPSmeterPE_WM
{
    /// <summary>
    /// Images of the start, stop, pause and reset buttons ("D": disabled).
    /// </summary>
    public static class Buttons
    {
        private static ResourceManager resources = new ResourceManager("GPSmeterPE_WM.Buttons", typeof(Buttons).Assembly);

        /// <summary>
        /// GetObject returns null when no resource has this name, so a missing image shows up as a
        /// null Image rather than an exception.
        /// </summary>
        public static Image start { get { return (Image)resources.GetObject("start"); } }
        public static Image startD { get { return (Image)resources.GetObject("startD"); } }
        public static Image stop { get { return (Image)resources.GetObject("stop"); } }
        public static Image stopD { get { return (Image)resources.GetObject("stopD"); } }
        public static Image pause { get { return (Image)resources.GetObject("pause"); } }
        public static Image pauseD { get { return (Image)resources.GetObject("pauseD"); } }
        public static Image reset { get { return (Image)resources.GetObject("reset"); } }
        public static Image resetD { get { return (Image)resources.GetObject("resetD"); } }
    }
}
