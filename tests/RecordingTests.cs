/*
 * Checks AirPlayRec and Record through what they visibly do. This covers the order and arguments
 * of session events and the hand-off of queued raw frames to one worker thread. It also covers
 * logging a throwing frame handler, which ends the session, and disposing queued bitmaps.
 * AirPlayRec's events are static, so each test removes its handlers in finally, and parallel runs
 * are turned off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using Zenvitor.CommUtilities;
using Zenvitor.Utils.Record;

// AirPlayRec and Console.Error are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zenvitor.AirPlayer.Tests
{
    public class RecordingTests
    {
        [Fact]
        public void AirPlayRec_RaisesTheRecordingEventsOfANewSession()
        {
            var events = new List<string>();
            string startedID = null;
            // Counts only the first two onRecording ticks; later ticks are ignored, so the event
            // list stays fixed however long Stop takes.
            var ticks = new CountdownEvent(2);
            MediaInfo completed = null;
            Rec.onStartEventHandler onStart = sessionID => startedID = sessionID;
            Rec.onRecordingEventHandler onRecording = (sessionID, recTime) =>
            {
                // Ticks arrive on another thread while the test thread waits, so the count check
                // and the add happen together under the lock.
                lock (events) { if (ticks.CurrentCount > 0) { events.Add("recording " + recTime); ticks.Signal(); } }
            };
            Rec.onStoppingEventHandler onStopping = (sessionID, stopType, outputFile, recTime) => events.Add("stopping " + sessionID + " " + stopType + " " + outputFile + " " + recTime);
            Rec.onStoppedEventHandler onStopped = (sessionID, stopType, outputFile) => events.Add("stopped " + sessionID + " " + outputFile);
            Rec.onCompletedEventHandler onCompleted = (sessionID, mediaInfo) => { events.Add("completed " + sessionID); completed = mediaInfo; };
            AirPlayRec.onStart += onStart;
            AirPlayRec.onRecording += onRecording;
            AirPlayRec.onStopping += onStopping;
            AirPlayRec.onStopped += onStopped;
            AirPlayRec.onCompleted += onCompleted;
            try
            {
                AirPlayRec.SetOutputFile("out.mp4");
                Assert.Equal(enumErrorCode.NONE, AirPlayRec.Start());
                // Read right after Start, so this relies on onStart having been raised before
                // Start returns.
                var firstID = startedID;
                Assert.True(ticks.Wait(5000));
                AirPlayRec.Stop();

                var id = startedID;
                // Checked straight after Stop, so stopping, stopped and completed must all have
                // been raised in that order before Stop returns. onStopping must repeat the last
                // recTime, 2000.
                Assert.Equal(new[]
                {
                    "recording 1000", "recording 2000",
                    "stopping " + id + " UserStopped out.mp4 2000", "stopped " + id + " out.mp4", "completed " + id
                }, events);
                Assert.Equal("out.mp4", completed.FileName);

                AirPlayRec.Start();
                AirPlayRec.Stop();
                Assert.NotEqual(firstID, startedID);
            }
            finally
            {
                AirPlayRec.onStart -= onStart;
                AirPlayRec.onRecording -= onRecording;
                AirPlayRec.onStopping -= onStopping;
                AirPlayRec.onStopped -= onStopped;
                AirPlayRec.onCompleted -= onCompleted;
            }
        }

        [Fact]
        public void Record_HandsQueuedFramesInOrderToItsWorkerThread()
        {
            var frames = new List<IntPtr>();
            var threads = new HashSet<int>();
            var delivered = new CountdownEvent(3);
            // Three bytes give three distinct pointers, memory+0 to memory+2; the handler only
            // records them and never reads their contents.
            var memory = Marshal.AllocHGlobal(3);
            using (var record = new Record())
            {
                record.onNewRawFrame += (sender, framePtr, frameSize, imageSize, index) =>
                {
                    lock (frames) { frames.Add(framePtr); threads.Add(Thread.CurrentThread.ManagedThreadId); }
                    Thread.Sleep(100);
                    delivered.Signal();
                };
                // Before Start, a frame is refused with 0.
                Assert.Equal(0, record.AddFrameData(memory, new Size(1, 1), new Size(1, 1)));

                // A restart while the first worker sleeps: the frame left from before is dropped,
                // and only the new worker delivers.
                record.Start();
                Thread.Sleep(25);
                record.AddFrameData(memory + 2, new Size(1, 1), new Size(1, 1));
                record.Stop();
                record.Start();
                for (var i = 0; i < 3; i++)
                {
                    // Each frame accepted while running returns 1.
                    Assert.Equal(1, record.AddFrameData(memory + i, new Size(1, 1), new Size(1, 1)));
                }
                // A null pointer and a zero height are refused with 0 even while running.
                Assert.Equal(0, record.AddFrameData(IntPtr.Zero, new Size(1, 1), new Size(1, 1)));
                Assert.Equal(0, record.AddFrameData(memory, new Size(1, 0), new Size(1, 1)));
                // Each delivery sleeps 100 ms, so the three take about 300 ms, well inside 5
                // seconds.
                Assert.True(delivered.Wait(5000));
                record.Stop();

                // Exactly these three, in queue order; a delivery of the frame added before the
                // restart would make a fourth.
                Assert.Equal(new[] { memory, memory + 1, memory + 2 }, frames);
                Assert.DoesNotContain(Thread.CurrentThread.ManagedThreadId, threads);
                // All deliveries ran on one thread that is not the test thread.
                Assert.Single(threads);
                Assert.Equal(0, record.AddFrameData(memory, new Size(1, 1), new Size(1, 1)));
            }
            Marshal.FreeHGlobal(memory);
        }

        [Fact]
        public void Record_AHandlerThatThrowsIsLoggedAndEndsTheRecording()
        {
            var stopped = new ManualResetEventSlim();
            var log = new StringWriter();
            var standardError = Console.Error;
            Rec.onCompletedEventHandler onCompleted = (sessionID, mediaInfo) => stopped.Set();
            AirPlayRec.onCompleted += onCompleted;
            // The handler throws on the worker thread, so the captured writer is synchronized
            // against the test thread reading it.
            Console.SetError(TextWriter.Synchronized(log));
            var memory = Marshal.AllocHGlobal(1);
            try
            {
                using (var record = new Record())
                {
                    record.onNewRawFrame += (sender, framePtr, frameSize, imageSize, index) => throw new InvalidOperationException("broken handler");
                    record.Start();
                    AirPlayRec.Start();
                    record.AddFrameData(memory, new Size(1, 1), new Size(1, 1));

                    // The exception must end the whole AirPlayRec session, as onCompleted shows,
                    // not just stop frame delivery.
                    Assert.True(stopped.Wait(5000));
                    record.Stop();
                }
                Assert.Contains("broken handler", log.ToString());
            }
            finally
            {
                // Restored even on failure, because Console.Error is shared with later tests.
                Console.SetError(standardError);
                AirPlayRec.onCompleted -= onCompleted;
                Marshal.FreeHGlobal(memory);
            }
        }

        [Fact]
        public void Record_DecodesEncodedImagesAndDisposesQueuedBitmaps()
        {
            byte[] png;
            using (var source = new Bitmap(3, 2))
            using (var stream = new MemoryStream())
            {
                // One red pixel in the bottom-right corner of the 3x2 image is what the decoded
                // copy is checked against.
                source.SetPixel(2, 1, Color.Red);
                source.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }

            // Pinned so that the array's address stays fixed while ImageHelper copies from it.
            var handle = GCHandle.Alloc(png, GCHandleType.Pinned);
            Bitmap decoded;
            try
            {
                decoded = ImageHelper.BitmapFromDataPtr(handle.AddrOfPinnedObject(), png.Length);
                // Half of the PNG bytes no longer decode, so null comes back instead of an
                // exception.
                Assert.Null(ImageHelper.BitmapFromDataPtr(handle.AddrOfPinnedObject(), png.Length / 2));
            }
            finally
            {
                handle.Free();
            }
            // Zeroing the source after unpinning shows that the decoded bitmap kept its own
            // pixels.
            Array.Clear(png, 0, png.Length);
            Assert.Equal(new Size(3, 2), decoded.Size);
            Assert.Equal(Color.Red.ToArgb(), decoded.GetPixel(2, 1).ToArgb());

            var record = new Record();
            record.Start();
            record.AddBitmap(decoded);
            record.Stop();
            record.Start();
            // Reading Size from a disposed GDI+ image throws ArgumentException, so this shows that
            // the bitmap queued before Stop was disposed by the time the next Start returned.
            Assert.Throws<ArgumentException>(() => decoded.Size);
            record.Stop();
            record.Dispose();
        }
    }
}
