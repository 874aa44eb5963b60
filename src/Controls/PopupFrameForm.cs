using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.AirPlayer.Controls
{
    /// <summary>
    /// A borderless form that paints its Text as the caption in the band that Padding.Top leaves
    /// free, inside a 1-pixel frame.
    /// </summary>
    public class PopupFrameForm : Form
    {
        public PopupFrameForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        /// <summary>
        /// Keeps docked controls off the frame.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                var rect = base.DisplayRectangle;
                return new Rectangle(rect.X + 1, rect.Y, rect.Width - 2, rect.Height - 1);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var caption = new Rectangle(12, 0, ClientSize.Width - 24, Padding.Top);
            TextRenderer.DrawText(e.Graphics, Text, Font, caption, Color.FromArgb(51, 51, 51),
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

            using (var pen = new Pen(Color.FromArgb(160, 160, 160)))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            }
        }
    }
}
