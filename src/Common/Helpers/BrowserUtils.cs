using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Common.Helpers
{
    public static class BrowserUtils
    {
        /// <summary>
        /// The executable name, without ".exe", of the program that opens http links; null where none is set.
        /// </summary>
        public static string GetDefaultBrowserProcessName()
        {
            string progId = null;
            using (var choice = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
            {
                if (choice != null)
                    progId = choice.GetValue("ProgId") as string;
            }

            string command = ReadClass((progId ?? "http") + @"\shell\open\command");
            if (string.IsNullOrEmpty(command))
                return null;

            // "C:\Program Files\Browser\browser.exe" -url "%1"
            string program = command.StartsWith("\"") ? command.Substring(1, command.IndexOf('"', 1) - 1) : command.Split(' ')[0];
            return Path.GetFileNameWithoutExtension(program.Substring(program.LastIndexOf('\\') + 1));
        }

        /// <summary>
        /// A key's default value in the classes of the current user, else of the machine.
        /// </summary>
        private static string ReadClass(string key)
        {
            using (var found = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + key) ?? Registry.ClassesRoot.OpenSubKey(key))
                return found == null ? null : found.GetValue(null) as string;
        }

        public static void OpenUrl(string url)
        {
            Process.Start(url);
        }
    }
}
