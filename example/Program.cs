/*
 * Shows the temp-folder settings dialog and prints the two saved settings. When an image path is
 * given, it then feeds that image to Record as the same raw frame about every 40 ms while
 * AirPlayRec records to an .mp4 in the chosen temp folder. A second argument sets the seconds, and
 * the default is 3. Recording events are only printed, except onStopped, which also stops Record
 * so the feeding loop ends early.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Zenvitor.CommUtilities;

namespace Zenvitor.AirPlayer.Example
{
    /// <summary>
    /// The host's part: shows the temp-file settings dialog, then, given an image file, records it
    /// for a few seconds through AirPlayRec and Record.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms dialogs need the main thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            using (var form = new OptionsTempFileForm())
            {
                Console.WriteLine("Dialog: {0}", form.ShowDialog());
            }
            Console.WriteLine("RecDeleteTempFile: {0}", AppConfig.RecDeleteTempFile);
            Console.WriteLine("RecOutputTempDir: \"{0}\"", AppConfig.RecOutputTempDir);
            if (args.Length == 0)
            {
                return;
            }

            // int.Parse throws on a non-numeric second argument; "pic.png 10" records for 10
            // seconds.
            var seconds = args.Length > 1 ? int.Parse(args[1]) : 3;
            // An empty setting falls back to the default folder, which is also what the dialog
            // shows for it.
            var dir = string.IsNullOrEmpty(AppConfig.RecOutputTempDir) ? FileDirectoryHelper.DefaultTempDirectory : AppConfig.RecOutputTempDir;
            var record = new Record();
            var frames = 0;

            AirPlayRec.onStart += sessionID => Console.WriteLine("onStart: {0}", sessionID);
            AirPlayRec.onRecording += (sessionID, recTime) => Console.WriteLine("onRecording: {0}, {1} ms", sessionID, recTime);
            AirPlayRec.onStopping += (sessionID, stopType, outputFile, recTime) =>
                Console.WriteLine("onStopping: {0}, {1}, {2}, {3}", sessionID, stopType, outputFile, recTime);
            AirPlayRec.onStopped += (sessionID, stopType, outputFile) =>
            {
                Console.WriteLine("onStopped: {0}, {1}, {2}", sessionID, stopType, outputFile);
                record.Stop();
            };
            AirPlayRec.onCompleted += (sessionID, mediaInfo) => Console.WriteLine("onCompleted: {0}, {1}", sessionID, mediaInfo.FileName);
            record.onNewRawFrame += (sender, framePtr, frameSize, imageSize, index) =>
                Console.WriteLine("frame {0}: {1}x{2}", ++frames, frameSize.Width, frameSize.Height);

            using (var bmp = new Bitmap(args[0]))
            {
                // LockBits converts to 32-bit ARGB whatever the file's format, so Scan0 points at
                // rows of Width*4 bytes; a 100-pixel-wide image has 400-byte rows.
                var data = bmp.LockBits(new Rectangle(Point.Empty, bmp.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    AirPlayRec.SetOutputFile(Path.Combine(dir, "Record_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".mp4"));
                    record.Start();
                    Console.WriteLine("Start: {0}", AirPlayRec.Start());

                    var end = DateTime.Now.AddSeconds(seconds);
                    // Ends at the deadline or as soon as onStopped has stopped Record; at 40 ms
                    // per pass, 3 seconds queue about 75 frames.
                    while (DateTime.Now < end && record.Running)
                    {
                        record.AddFrameData(data.Scan0, bmp.Size, bmp.Size);
                        Thread.Sleep(40);
                    }

                    AirPlayRec.Stop();
                    record.Stop();
                }
                finally
                {
                    // Dispose comes before UnlockBits, so Scan0 is still valid while Record may
                    // hold it.
                    record.Dispose();
                    bmp.UnlockBits(data);
                }
            }
        }
    }
}
