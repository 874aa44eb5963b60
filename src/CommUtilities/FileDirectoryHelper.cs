using System;
using System.Diagnostics;
using System.IO;

namespace Zenvitor.CommUtilities
{
    public static class FileDirectoryHelper
    {
        public static string DefaultTempDirectory
        {
            get { return Path.Combine(Path.GetTempPath(), "Zenvitor", "AirPlayer"); }
        }

        /// <summary>
        /// Opens the folder in the desktop's file browser through the shell. Mono's shell start
        /// doesn't open a folder, so outside Windows the desktop's xdg-open is asked.
        /// </summary>
        public static void OpenDirectory(string dir)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Process.Start("xdg-open", "\"" + dir + "\"");
            }
            else
            {
                Process.Start(dir);
            }
        }
    }
}
