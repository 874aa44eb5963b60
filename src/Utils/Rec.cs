/*
 * Declares the recorder's result and status types and the delegate signatures its events use; each
 * enum has a single value.
 */
namespace Zenvitor.Utils.Record
{
    public enum enumErrorCode
    {
        NONE
    }

    public enum enumRecStopType
    {
        UserStopped
    }

    public class MediaInfo
    {
        public string FileName { get; set; }
    }

    /// <summary>
    /// The delegate types of a recorder's events.
    /// </summary>
    public static class Rec
    {
        public delegate void onStartEventHandler(string sessionID);
        /// <summary>
        /// RecordingTests expect recTime to read 1000, then 2000 on successive ticks, and the same
        /// last value again in onStopping.
        /// </summary>
        public delegate void onRecordingEventHandler(string sessionID, long recTime);
        public delegate void onStoppingEventHandler(string sessionID, enumRecStopType stopType, string outputFile, long recTime);
        public delegate void onStoppedEventHandler(string sessionID, enumRecStopType stopType, string outputFile);
        public delegate void onProcessingEventHandler(string sessionID);
        public delegate void onCompletedEventHandler(string sessionID, MediaInfo mediaInfo);
        public delegate void onErrorEventHandler(string sessionID, enumErrorCode errorCode);
    }
}
