using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Zenvitor.CommUtilities
{
    public static class ImageHelper
    {
        /// <summary>
        /// Decodes the encoded image (PNG, JPEG, BMP) held in memory. The bitmap returned owns its
        /// pixels, so neither the memory nor a stream has to stay alive. Null when the bytes don't
        /// decode.
        /// </summary>
        public static Bitmap BitmapFromDataPtr(IntPtr dataPtr, int length)
        {
            try
            {
                var data = new byte[length];
                Marshal.Copy(dataPtr, data, 0, length);
                using (var stream = new MemoryStream(data))
                using (var image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
