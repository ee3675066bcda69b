using System;
using System.Collections.Generic;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
    /// <summary>
    /// Where a browser keeps its bookmarks.
    /// </summary>
    public abstract class BookmarksStorage
    {
        protected BookmarksStorage(string processName, string location)
        {
            this.ProcessName = processName;
            this.Location = location;
        }

        /// <summary>
        /// The browser's executable name without ".exe".
        /// </summary>
        public string ProcessName { get; private set; }

        /// <summary>
        /// The file or folder that holds the browser's bookmarks.
        /// </summary>
        public string Location { get; private set; }

        public abstract IEnumerable<BookmarkItem> GetBookmarks();

        public abstract bool HasBookmarks();

        public abstract bool IsBrowserInstalled();

        public virtual void Save(IEnumerable<BookmarkItem> bookmarks)
        {
            throw new NotSupportedException();
        }
    }
}
