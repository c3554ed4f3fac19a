/*
 * Base control for the meter displays that adds nothing but a Paused flag. The property is virtual
 * so subclasses such as Time_CTRL can stop or restart their own updates when it changes; here it
 * is only stored.
 */
using System.ComponentModel;
using System.Windows.Forms;
namespace GPSmeter_core.Controls
{
	public class GPSControl : System.Windows.Forms.Control
	{		
		private System.ComponentModel.IContainer components = null;
		bool paused = false;
		public GPSControl()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
				#region VS Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		public virtual bool Paused
		{
			get
			{
				return paused;
			}
			set
			{
				paused = value;
			}
		}



	}
}
