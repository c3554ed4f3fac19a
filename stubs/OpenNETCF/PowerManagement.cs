// Stands in for OpenNETCF.WindowsCE.PowerManagement of the OpenNETCF Smart Device Framework.
namespace OpenNETCF.WindowsCE
{
    /// <summary>
    /// Power management of the device.
    /// </summary>
    public static class PowerManagement
    {
        /// <summary>
        /// On the device this keeps it from suspending while measuring. There is no device
        /// idle timer here, so this does nothing.
        /// </summary>
        public static void ResetSystemIdleTimer()
        {
        }
    }
}
