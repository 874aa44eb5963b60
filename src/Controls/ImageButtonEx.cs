/*
 * Sets up a flat, borderless button and recolours it from two enum themes whenever either theme
 * changes; Icon simply maps to Button.Image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.AirPlayer.Controls
{
    /// <summary>
    /// A flat button whose colours come from its themes, with an optional icon beside the text.
    /// </summary>
    public class ImageButtonEx : Button
    {
        public enum EnumBackColorTheme
        {
            Black,
            LightGray
        }

        public enum EnumForeColorTheme
        {
            Light,
            Dark
        }

        private EnumBackColorTheme backColorTheme = EnumBackColorTheme.Black;
        private EnumForeColorTheme foreColorTheme = EnumForeColorTheme.Light;

        /// <summary>
        /// Calling ApplyTheme here makes the field defaults, Black and Light, take effect: a dark
        /// grey background with white text.
        /// </summary>
        public ImageButtonEx()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            TextImageRelation = TextImageRelation.ImageBeforeText;
            ApplyTheme();
        }

        public EnumBackColorTheme BackColorTheme
        {
            get { return backColorTheme; }
            // Each setter reapplies both colours at once, so the two themes can be set in any
            // order.
            set { backColorTheme = value; ApplyTheme(); }
        }

        public EnumForeColorTheme ForeColorTheme
        {
            get { return foreColorTheme; }
            set { foreColorTheme = value; ApplyTheme(); }
        }

        /// <summary>
        /// The image shown beside the text; null for none.
        /// </summary>
        public Image Icon
        {
            get { return Image; }
            set { Image = value; }
        }

        private void ApplyTheme()
        {
            // Black gives dark grey (51,51,51) and any other value gives (225,225,225).
            BackColor = backColorTheme == EnumBackColorTheme.Black ? Color.FromArgb(51, 51, 51) : Color.FromArgb(225, 225, 225);
            // Only Dark picks dark grey text; every other value gives white.
            ForeColor = foreColorTheme == EnumForeColorTheme.Dark ? Color.FromArgb(51, 51, 51) : Color.White;
        }
    }
}
