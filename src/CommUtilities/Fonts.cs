using System.Drawing;

namespace Zenvitor.CommUtilities
{
    public static class Fonts
    {
        /// <summary>
        /// The app's 12-pixel UI font.
        /// </summary>
        public static readonly Font Font12 = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
    }
}
