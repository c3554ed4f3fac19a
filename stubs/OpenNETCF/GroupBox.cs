// Stands in for OpenNETCF.Windows.Forms.GroupBox of the OpenNETCF Smart Device Framework
// (the Compact Framework had no GroupBox). The desktop GroupBox already does all of it.
namespace OpenNETCF.Windows.Forms
{
    /// <summary>
    /// A frame with a caption around a group of controls.
    /// </summary>
    public class GroupBox : System.Windows.Forms.GroupBox
    {
    }
}
