// Stands in for MASPware.Windows.Forms.DialogHeader of the MASPware library: the title bar
// at the top of a Windows Mobile dialog (bold title, line underneath).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MASPware.Windows.Forms
{
    /// <summary>
    /// Title bar of a dialog. Paints its Text; docked at the top.
    /// </summary>
    public class DialogHeader : Control
    {
        private static readonly Font HeaderFont = new Font("Tahoma", 8F, FontStyle.Bold);

        public DialogHeader()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, false);
            this.TabStop = false;
            this.BackColor = SystemColors.Window;
            this.ForeColor = SystemColors.Highlight;
            this.Font = HeaderFont;
            this.Dock = DockStyle.Top;
            this.Size = new Size(240, 25);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (SolidBrush back = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(back, this.ClientRectangle);
            }
            Rectangle textArea = new Rectangle(4, 0, Math.Max(0, this.Width - 8), Math.Max(0, this.Height - 1));
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, textArea, this.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            using (Pen line = new Pen(this.ForeColor))
            {
                e.Graphics.DrawLine(line, 0, this.Height - 1, this.Width, this.Height - 1);
            }
            base.OnPaint(e);
        }
    }
}
