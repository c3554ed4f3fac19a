// Stands in for OpenNETCF.Phone.AddressType of the OpenNETCF Smart Device Framework.
namespace OpenNETCF.Phone
{
    /// <summary>
    /// Kind of a phone number.
    /// </summary>
    public enum AddressType
    {
        /// <summary>Unknown kind.</summary>
        Unknown = 0,
        /// <summary>International number (e.g. +49...).</summary>
        International = 1
    }
}
