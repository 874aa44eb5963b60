/*
 * Keeps settings as Name=value lines in one file. Every get rereads the whole file and every set
 * rewrites it, so nothing is cached and a set keeps the other names. SettingsFile can be pointed
 * elsewhere, as the tests do.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zenvitor.AirPlayer
{
    /// <summary>
    /// The app's settings, kept as a Name=value line each in a file in the user's application-data
    /// folder. Setting a property writes the file.
    /// </summary>
    public static class AppConfig
    {
        public static string SettingsFile { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zenvitor", "AirPlayer", "settings.ini");

        public static bool RecDeleteTempFile
        {
            get
            {
                bool value;
                // A missing or unparseable value reads as true; bool.TryParse ignores case, so the
                // "False" written by the setter reads back as false.
                return bool.TryParse(Read("RecDeleteTempFile"), out value) ? value : true;
            }
            set { Write("RecDeleteTempFile", value.ToString()); }
        }

        public static string RecOutputTempDir
        {
            get { return Read("RecOutputTempDir") ?? ""; }
            set { Write("RecOutputTempDir", value); }
        }

        private static Dictionary<string, string> Load()
        {
            var settings = new Dictionary<string, string>();
            if (File.Exists(SettingsFile))
            {
                foreach (var line in File.ReadAllLines(SettingsFile))
                {
                    // Splits at the first '=', so a value may itself contain '='. Lines without
                    // '=' or with an empty name are skipped, and a repeated name keeps its last
                    // value.
                    var index = line.IndexOf('=');
                    if (index > 0)
                    {
                        settings[line.Substring(0, index)] = line.Substring(index + 1);
                    }
                }
            }
            return settings;
        }

        private static string Read(string name)
        {
            string value;
            return Load().TryGetValue(name, out value) ? value : null;
        }

        private static void Write(string name, string value)
        {
            var settings = Load();
            settings[name] = value;
            // Creates the folder first, because the default location may not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllLines(SettingsFile, settings.Select(setting => setting.Key + "=" + setting.Value));
        }
    }
}
