/*
 * Hosts three stopwatch controls stacked vertically and passes one Paused setting on to all of
 * them.
 */
namespace GPSmeterPE_WM.Tabs
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using GPSmeter_core;
    using GPSmeterPE_WM.Controls;

    public class Stopwatch_TAB : UserControl
    {
        private IContainer components = null;
        private Stopwatch_CTRL stopwatch_CTRL1;
        private Stopwatch_CTRL stopwatch_CTRL2;
        private Stopwatch_CTRL stopwatch_CTRL3;
        /// <summary>
        /// The tab's own copy of the paused state; the getter returns this field instead of asking
        /// the controls.
        /// </summary>
        private bool paused = false;

        #region Constructor
        public Stopwatch_TAB()
        {
            InitializeComponent();
        }
        #endregion

        #region Public properties

        public bool Paused
        {
            get { return this.paused; }
            set
            {
                // Each assignment is pushed to all three controls, so they receive the same value,
                // even when it has not changed.
                this.paused = value;
                this.stopwatch_CTRL1.Paused = this.paused;
                this.stopwatch_CTRL2.Paused = this.paused;
                this.stopwatch_CTRL3.Paused = this.paused;
            }
        }

        #endregion

        #region Private methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.stopwatch_CTRL1 = new Stopwatch_CTRL();
            this.stopwatch_CTRL2 = new Stopwatch_CTRL();
            this.stopwatch_CTRL3 = new Stopwatch_CTRL();
            this.SuspendLayout();
            // 
            // stopwatch_CTRL1
            // 
            this.stopwatch_CTRL1.Location = new System.Drawing.Point(9, 12);
            this.stopwatch_CTRL1.Name = "stopwatch_CTRL1";
            this.stopwatch_CTRL1.Size = new System.Drawing.Size(220, 69);
            this.stopwatch_CTRL1.TabIndex = 0;
            // 
            // stopwatch_CTRL2
            // 
            this.stopwatch_CTRL2.Location = new System.Drawing.Point(9, 96);
            this.stopwatch_CTRL2.Name = "stopwatch_CTRL2";
            this.stopwatch_CTRL2.Size = new System.Drawing.Size(220, 69);
            this.stopwatch_CTRL2.TabIndex = 1;
            // 
            // stopwatch_CTRL3
            // 
            this.stopwatch_CTRL3.Location = new System.Drawing.Point(9, 177);
            this.stopwatch_CTRL3.Name = "stopwatch_CTRL3";
            this.stopwatch_CTRL3.Size = new System.Drawing.Size(220, 69);
            this.stopwatch_CTRL3.TabIndex = 2;
            // 
            // Stopwatch_TAB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(175)), ((System.Byte)(175)));
            this.Controls.Add(this.stopwatch_CTRL3);
            this.Controls.Add(this.stopwatch_CTRL2);
            this.Controls.Add(this.stopwatch_CTRL1);
            this.Name = "Stopwatch_TAB";
            this.Size = new System.Drawing.Size(240, 256);
            this.ResumeLayout(false);
        }
        #endregion

        #endregion

    }
}
