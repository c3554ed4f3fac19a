// Stands in for OpenNETCF.Windows.Forms.Button2 of the OpenNETCF Smart Device Framework:
// an image button with a second image for the disabled state.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenNETCF.Windows.Forms
{
    /// <summary>
    /// A Button that shows <see cref="DisabledBackgroundImage"/> instead of
    /// <see cref="BackgroundImage"/> while it is disabled.
    /// </summary>
    public class Button2 : System.Windows.Forms.Button
    {
        private Image backgroundImage;
        private Image disabledBackgroundImage;

        public Button2()
        {
            // As on the device, the image fills the button.
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// Image shown while the button is enabled (and while disabled, if there is no disabled image).
        /// </summary>
        public override Image BackgroundImage
        {
            get
            {
                return this.backgroundImage;
            }
            set
            {
                this.backgroundImage = value;
                this.ShowImage();
            }
        }

        /// <summary>
        /// Image shown while the button is disabled.
        /// </summary>
        public Image DisabledBackgroundImage
        {
            get
            {
                return this.disabledBackgroundImage;
            }
            set
            {
                this.disabledBackgroundImage = value;
                this.ShowImage();
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            this.ShowImage();
            base.OnEnabledChanged(e);
        }

        // Puts the image for the current state into the base button, which paints it.
        private void ShowImage()
        {
            if (!this.Enabled && this.disabledBackgroundImage != null)
            {
                base.BackgroundImage = this.disabledBackgroundImage;
            }
            else
            {
                base.BackgroundImage = this.backgroundImage;
            }
        }
    }
}
