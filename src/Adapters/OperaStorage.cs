/*
 * Reads Opera's bookmarks through GoolgeChromeStorage. Only the process name and paths differ: the
 * Bookmarks file sits directly in the Opera Stable folder.
 */
using System;
using System.IO;

namespace VALMEBEX.Client.Adapters
{
    /// <summary>
    /// Opera keeps its bookmarks in Chrome's format.
    /// </summary>
    public class OperaStorage : GoolgeChromeStorage
    {
        public OperaStorage()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Opera Software", "Opera Stable"))
        {
        }

        public OperaStorage(string dataFolder)
            : base("opera", dataFolder, Path.Combine(dataFolder, "Bookmarks"))
        {
        }
    }
}
