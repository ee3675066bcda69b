/*
 * Builds the bookmark tree from the Favorites folder on disk. ReadFolder recurses: each sub-folder
 * becomes a Folder whose Children come from the same walk. Each .url file becomes an IeBookmark
 * read with IniFile. At every level, folders are listed before files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
    /// <summary>
    /// Internet Explorer's Favorites folder: each sub-folder a Folder, each .url file a bookmark.
    /// </summary>
    public class InternetExplorerStorage : BookmarksStorage
    {
        public InternetExplorerStorage()
            : this(Environment.GetFolderPath(Environment.SpecialFolder.Favorites))
        {
        }

        /// <summary>
        /// The Favorites folder is also the Location, so HasBookmarks and IsBrowserInstalled make
        /// the same check.
        /// </summary>
        public InternetExplorerStorage(string favoritesFolder)
            : base("iexplore", favoritesFolder)
        {
        }

        public override IEnumerable<BookmarkItem> GetBookmarks()
        {
            return this.ReadFolder(this.Location, null);
        }

        private List<BookmarkItem> ReadFolder(string path, Folder parent)
        {
            var items = new List<BookmarkItem>();

            foreach (string directory in Directory.GetDirectories(path))
            {
                var folder = new Folder(this) { Name = Path.GetFileName(directory), Parent = parent };
                folder.Children = this.ReadFolder(directory, folder);
                items.Add(folder);
            }

            foreach (string file in Directory.GetFiles(path, "*.url"))
            {
                var groups = IniFile.Read(file);
                // Path keeps the .url file's own location on disk.
                var bookmark = new IeBookmark(this) { Name = Path.GetFileNameWithoutExtension(file), Path = file, Parent = parent };
                // A file without an [InternetShortcut] section keeps a null Url but still gets its
                // Groups.
                if (groups.ContainsKey("InternetShortcut"))
                    bookmark.Url = groups["InternetShortcut"]["URL"];
                // Set after Url, whose setter clears Groups.
                bookmark.Groups = groups;
                // The file's creation time, in local time.
                bookmark.Added = File.GetCreationTime(file);
                items.Add(bookmark);
            }

            return items;
        }

        public override bool HasBookmarks()
        {
            return Directory.Exists(this.Location);
        }

        public override bool IsBrowserInstalled()
        {
            return Directory.Exists(this.Location);
        }
    }
}
