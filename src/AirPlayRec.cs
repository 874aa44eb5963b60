/*
 * Simulates a recording session with a one-second timer and reports its progress through static
 * events. Start creates a fresh GUID session ID, raises onStart and starts the timer, and each
 * tick adds one second and raises onRecording with the elapsed milliseconds. Stop halts the timer
 * and raises onStopping, onStopped and onCompleted in that order, passing the path stored by
 * SetOutputFile.
 */
using Zenvitor.Utils.Record;
using System.Timers;

namespace Zenvitor.AirPlayer
{
    public static class AirPlayRec
    {
        private static string sessionID;
        private static System.Timers.Timer recTimer;
        /// <summary>
        /// Whole seconds counted by the timer, multiplied by 1000 when reported, so three ticks
        /// report 3000 ms.
        /// </summary>
        private static long recTime;

        public static event Rec.onStartEventHandler onStart;
        public static event Rec.onRecordingEventHandler onRecording;
        public static event Rec.onStoppingEventHandler onStopping;
        public static event Rec.onStoppedEventHandler onStopped;
        public static event Rec.onProcessingEventHandler onProcessing;
        public static event Rec.onCompletedEventHandler onCompleted;
        public static event Rec.onErrorEventHandler onError;

        public static string OutputFile { get; private set; }

        static AirPlayRec()
        {
            // Empty handlers let each event be raised without a null check even when nobody has
            // subscribed.
            onStart = delegate { };
            onRecording = delegate { };
            onStopping = delegate { };
            onStopped = delegate { };
            onProcessing = delegate { };
            onCompleted = delegate { };
            onError = delegate { };

            // Elapsed runs on a thread-pool thread, so onRecording handlers are not called on the
            // UI thread.
            recTimer = new System.Timers.Timer(1000);
            recTime = 0;
            recTimer.Elapsed += RecTimer_Elapsed;
        }

        public static enumErrorCode Start()
        {
            sessionID = System.Guid.NewGuid().ToString();
            onStart(sessionID);

            recTime = 0;
            recTimer.Start();

            return enumErrorCode.NONE;
        }

        public static void Stop()
        {
            recTimer.Stop();
            onStopping(sessionID, enumRecStopType.UserStopped, OutputFile, recTime * 1000);
            onStopped(sessionID, enumRecStopType.UserStopped, OutputFile);

            var mediaInfo = new MediaInfo
            {
                FileName = OutputFile
            };
            onCompleted(sessionID, mediaInfo);
        }

        public static void SetOutputFile(string filePath)
        {
            OutputFile = filePath;
        }

        private static void RecTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            recTime += 1;
            onRecording(sessionID, recTime * 1000);
        }
    }
}
