using System.Collections.Generic;

namespace Zenvitor.CommUtilities
{
    /// <summary>
    /// The app's texts, in English.
    /// </summary>
    public static class Lang
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "TempDirSettings", "Temp directory settings" },
            { "DeleteTempFile", "Auto delete temp files" },
            { "TempDir", "Temp directory:" },
            { "OpenTempDir", "Open the Temp directory" },
            { "OK", "OK" },
            { "Cancel", "Cancel" },
            { "Reset", "Reset" },
            { "ChooseTempFolder", "Choose the Temp directory" }
        };

        /// <summary>
        /// The text of the key; an unknown key comes back as itself.
        /// </summary>
        public static string Get(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
