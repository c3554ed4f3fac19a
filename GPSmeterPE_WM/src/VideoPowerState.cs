/*
 * Video power states, numbered 1 to 4 as unsigned values.
 */
using System.Windows.Forms;

namespace GPSmeterPE_WM
{
    public enum VideoPowerState : uint
    {
        VideoPowerOn = 1,
        VideoPowerStandBy = 2,
        VideoPowerSuspend = 3,
        VideoPowerOff = 4,
    }
}
