namespace Zenvitor.AirPlayer
{
    public static class RecordHelper
    {
        /// <summary>
        /// Ends the running recording.
        /// </summary>
        public static void StopRecording()
        {
            AirPlayRec.Stop();
        }
    }
}
