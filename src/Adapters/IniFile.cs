/*
 * Parses ini text into a map from section name to that section's key/value pairs.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace VALMEBEX.Client.Adapters
{
    /// <summary>
    /// Reads an ini file (a .url shortcut, Firefox's profiles.ini): each section with its values.
    /// </summary>
    internal static class IniFile
    {
        public static Dictionary<string, NameValueCollection> Read(string path)
        {
            var sections = new Dictionary<string, NameValueCollection>();
            NameValueCollection values = null;

            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    values = new NameValueCollection();
                    // A section named twice keeps only the values after its last header.
                    sections[line.Substring(1, line.Length - 2)] = values;
                    continue;
                }

                int equals = line.IndexOf('=');
                if (values != null && equals > 0)
                    values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }

            return sections;
        }
    }
}
