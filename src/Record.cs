/*
 * Buffers raw video frames pushed in by a producer and hands them one at a time to onNewRawFrame
 * subscribers on a single worker thread. AddFrameData enqueues frame pointers under a lock while
 * Running is true, and ProcFrames polls that queue, sleeping 50 ms whenever it is empty. Start
 * clears leftover data and launches a new worker; Stop only clears Running, letting the loop end.
 * A second queue accepts decoded bitmaps, throttled to one per 20 ms, and disposes any still
 * queued when cleared.
 */
using Zenvitor.CommUtilities;
using Zenvitor.Utils.Controls.Rec;
using Zenvitor.Utils.Record;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;

namespace Zenvitor.AirPlayer
{
    public class FrameData
    {
        /// <summary>
        /// Only the pointer is queued, so the memory it refers to must stay valid until the worker
        /// passes it to onNewRawFrame.
        /// </summary>
        public IntPtr FramePtr;
        public Size FrameSize;
        public Size ImageSize;
    }

    public class Record : IScreenshotStream, IDisposable
    {
        #region Members

        public event IScreenshotStream.onNewFrameEventHandler onNewFrame = delegate { };
        public event IScreenshotStream.onNewRawFrameEventHandler onNewRawFrame = delegate { };

        private Queue<Bitmap> bmpQueue = new Queue<Bitmap>();
        private object bmpMutexObj = new object();

        private Queue<FrameData> frameQueue = new Queue<FrameData>();
        private object frameMutexObj = new object();

        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Minimum gap of 20 ms between bitmaps accepted by AddBitmapData.
        /// </summary>
        private readonly TimeSpan newFrameTimeSpan = new TimeSpan(0, 0, 0, 0, 20);

        private Thread procThd = null;

        private Bitmap processingBmp = null;

        public bool RawFrame { get { return true; } set { } }
        public bool Running { get; private set; } = false;
        #endregion // Members

        #region Public Methods
        public void Start()
        {
            if (Running)
            {
                return;
            }

            // Emptying both queues before Running becomes true keeps frames left from an earlier
            // session from being delivered in this one.
            ClearBitmaps();
            lock (frameMutexObj)
            {
                frameQueue.Clear();
            }
            Running = true;
            stopwatch.Start();
            // The worker thread exits on its own within about 50 ms after Running goes false or a
            // newer worker replaces it.
            procThd = new Thread(ProcFrames);
            procThd.Start();
        }

        public void Stop()
        {
            Running = false;
            stopwatch.Stop();
        }

        public void Dispose()
        {
            try
            {
                if (procThd != null)
                {
                    procThd.Abort();
                    procThd = null;
                }

                ClearBitmaps();
            }
            catch
            {
            }
        }

        public int AddFrameData(IntPtr dataPtr, Size frameSize, Size imageSize)
        {
            // Returns 1 when the frame is queued and 0 when it is rejected: a null pointer, a zero
            // or negative width or height, or a stopped recorder.
            if (dataPtr != IntPtr.Zero && frameSize.Width > 0 && frameSize.Height > 0 && Running)
            {
                lock (frameMutexObj)
                {
                    frameQueue.Enqueue(new FrameData
                    {
                        FramePtr = dataPtr,
                        FrameSize = frameSize,
                        ImageSize = imageSize
                    });
                    // Reset also stops the stopwatch, so the next AddBitmapData call is not
                    // throttled.
                    stopwatch.Reset();
                }
                return 1;
            }

            return 0;
        }

        public void AddBitmapData(IntPtr bmpDataPtr, int length)
        {
            if (!Running)
            {
                return;
            }

            // After a bitmap accepted at 0 ms, one arriving at 10 ms is dropped because less than
            // 20 ms have passed, while one at 25 ms is accepted and restarts the clock.
            if (stopwatch.IsRunning && stopwatch.Elapsed < newFrameTimeSpan)
            {
                return;
            }

            var bmp = ImageHelper.BitmapFromDataPtr(bmpDataPtr, length);
            if (bmp != null)
            {
                AddBitmap(bmp);
                stopwatch.Restart();
            }
        }

        public void AddBitmap(Bitmap bmp)
        {
            if (bmp != null && Running)
            {
                lock (bmpMutexObj)
                {
                    // Once queued, the bitmap belongs to the recorder, which disposes it if it is
                    // still waiting when ClearBitmaps runs.
                    bmpQueue.Enqueue(bmp);
                }
            }
        }
        #endregion // Public methods

        #region Private methods

        private FrameData GetFrame()
        {
            lock (frameMutexObj)
            {
                // Returns null instead of blocking when the queue is empty; ProcFrames treats null
                // as a cue to sleep.
                return frameQueue.Count > 0 ? frameQueue.Dequeue() : null;
            }
        }

        private Bitmap GetBitmap()
        {
            lock (bmpMutexObj)
            {
                return bmpQueue.Count > 0 ? bmpQueue.Dequeue() : null;
            }
        }

        private void ClearBitmaps()
        {
            lock (bmpMutexObj)
            {
                while (bmpQueue.Count > 0)
                {
                    var bmp = bmpQueue.Dequeue();
                    if (bmp != null)
                    {
                        bmp.Dispose();
                    }
                }
            }
        }

        private void ProcBitmaps()
        {
            while (Running)
            {
                processingBmp = GetBitmap();
                if (processingBmp == null)
                {
                    Thread.Sleep(50);
                    continue;
                }

                try
                {
                    onNewFrame(this, ref processingBmp);
                }
                catch (Exception ex)
                {
                    Logger.ErrorFormat("Error in onNewFrame: {0}, {1}.", GetType().FullName, ex.Message);
                }

                processingBmp = null;
            }
        }

        private void ProcFrames()
        {
            while (Running && procThd == Thread.CurrentThread)
            {
                var frameData = GetFrame();
                if (frameData == null)
                {
                    Thread.Sleep(50);
                    continue;
                }

                try
                {
                    onNewRawFrame(this, frameData.FramePtr, frameData.FrameSize, frameData.ImageSize, -1);
                }
                catch(Exception ex)
                {
                    Logger.Error(ex.ToString());
                    // A subscriber exception is logged with its stack trace and
                    // RecordHelper.StopRecording is called; the exception does not leave the
                    // worker thread.
                    RecordHelper.StopRecording();
                }
            }
        }
        #endregion // Private methods
    }
}
