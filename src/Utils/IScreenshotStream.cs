using System;
using System.Drawing;

namespace Zenvitor.Utils.Controls.Rec
{
    /// <summary>
    /// A source of frames: encoded bitmaps, or raw frames by pointer.
    /// </summary>
    public interface IScreenshotStream
    {
        delegate void onNewFrameEventHandler(object sender, ref Bitmap bmp);
        delegate void onNewRawFrameEventHandler(object sender, IntPtr framePtr, Size frameSize, Size imageSize, int index);

        event onNewFrameEventHandler onNewFrame;
        event onNewRawFrameEventHandler onNewRawFrame;
    }
}
