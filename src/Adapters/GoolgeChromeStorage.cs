/*
 * Reads a Chrome-format JSON Bookmarks file into a tree. GetBookmarks parses the whole file and
 * calls Read on each known root it finds. Read walks the children recursively and sets names, ids,
 * guids, parent links and added times. The protected constructor lets subclasses such as
 * OperaStorage give their own process name and file location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
    /// <summary>
    /// Google Chrome's Bookmarks file (JSON) in its User Data folder.
    /// </summary>
    public class GoolgeChromeStorage : BookmarksStorage
    {
        /// <summary>
        /// Top-level roots, read in this order; a root missing from the file is skipped, and any
        /// other root is ignored.
        /// </summary>
        private static readonly string[] roots = { "bookmark_bar", "other", "synced" };
        private readonly string dataFolder;

        public GoolgeChromeStorage()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data"))
        {
        }

        public GoolgeChromeStorage(string dataFolder)
            : this("chrome", dataFolder, Path.Combine(dataFolder, "Default", "Bookmarks"))
        {
        }

        /// <summary>
        /// For the browsers that keep their bookmarks in Chrome's format.
        /// </summary>
        protected GoolgeChromeStorage(string processName, string dataFolder, string bookmarksFile)
            : base(processName, bookmarksFile)
        {
            // Used only by IsBrowserInstalled; Location is the bookmarks file itself.
            this.dataFolder = dataFolder;
        }

        public override IEnumerable<BookmarkItem> GetBookmarks()
        {
            var items = new List<BookmarkItem>();
            var document = JObject.Parse(File.ReadAllText(this.Location));

            foreach (string root in roots)
            {
                var node = document["roots"][root];
                if (node != null)
                    items.Add(this.Read(node, null));
            }

            return items;
        }

        private BookmarkItem Read(JToken node, Folder parent)
        {
            BookmarkItem item;
            if ((string)node["type"] == "url")
            {
                item = new Bookmark(this) { Url = (string)node["url"] };
            }
            else
            {
                var folder = new Folder(this);
                // Any type other than "url" is read as a folder, and a node without children gives
                // an empty one.
                foreach (var child in node["children"] ?? new JArray())
                    folder.Children.Add(this.Read(child, folder));
                item = folder;
            }

            item.Name = (string)node["name"];
            item.Id = (string)node["id"];
            item.Guid = (string)node["guid"];
            item.Parent = parent;

            // A missing, unparsable or zero date_added leaves Added unset. Example: a stored 5
            // becomes 50 file-time units of 100 ns.
            long added;
            // Microseconds since 1601, the start of Windows' file time.
            if (long.TryParse((string)node["date_added"], out added) && added > 0)
                item.Added = DateTime.FromFileTimeUtc(added * 10);

            return item;
        }

        public override bool HasBookmarks()
        {
            return File.Exists(this.Location);
        }

        public override bool IsBrowserInstalled()
        {
            return Directory.Exists(this.dataFolder);
        }
    }
}
