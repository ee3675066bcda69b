/*
 * Reads Safari's bookmarks property list into a single top folder. GetBookmarks parses the file
 * and lets Read turn the root dictionary and its Children into SafariFolder and SafariBookmark
 * items. It then stores the file's version number on that top folder. Read returns null for proxy
 * entries, and their parent leaves them out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Claunia.PropertyList;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
    /// <summary>
    /// Safari's Bookmarks.plist, a binary or XML property list.
    /// </summary>
    public class SafariStorage : BookmarksStorage
    {
        private readonly string dataFolder;

        public SafariStorage()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Apple Computer", "Safari"))
        {
        }

        /// <summary>
        /// Location is Bookmarks.plist inside dataFolder; the folder itself only answers
        /// IsBrowserInstalled.
        /// </summary>
        public SafariStorage(string dataFolder)
            : base("Safari", Path.Combine(dataFolder, "Bookmarks.plist"))
        {
            this.dataFolder = dataFolder;
        }

        public override IEnumerable<BookmarkItem> GetBookmarks()
        {
            var root = (NSDictionary)PropertyListParser.Parse(this.Location);
            // With a null parent, a root whose type is missing or is not a list is still read as a
            // folder rather than dropped.
            var folder = (SafariFolder)this.Read(root, null);
            if (root.ContainsKey("WebBookmarkFileVersion"))
                folder.WebBookmarkFileVersion = ((NSNumber)root["WebBookmarkFileVersion"]).ToInt();
            return new BookmarkItem[] { folder };
        }

        private BookmarkItem Read(NSDictionary node, Folder parent)
        {
            string type = Text(node, "WebBookmarkType");
            BookmarkItem item;

            if (type == "WebBookmarkTypeLeaf")
            {
                // A leaf's name is the title inside URIDictionary; without that dictionary, an
                // empty one stands in and Name becomes null.
                var title = node.ContainsKey("URIDictionary") ? (NSDictionary)node["URIDictionary"] : new NSDictionary();
                item = new SafariBookmark(this) { WebBookmarkType = type, Url = Text(node, "URLString"), Name = Text(title, "title") };
            }
            else if (type == "WebBookmarkTypeList" || parent == null)
            {
                var folder = new SafariFolder(this) { WebBookmarkType = type, Name = Text(node, "Title") };
                if (node.ContainsKey("Children"))
                {
                    // Each child must be a dictionary; children that Read returns as null are not
                    // added.
                    foreach (NSObject child in (NSArray)node["Children"])
                    {
                        BookmarkItem read = this.Read((NSDictionary)child, folder);
                        if (read != null)
                            folder.Children.Add(read);
                    }
                }
                item = folder;
            }
            else
            {
                // WebBookmarkTypeProxy: History, Bonjour.
                return null;
            }

            item.Guid = Text(node, "WebBookmarkUUID");
            item.Parent = parent;
            return item;
        }

        /// <summary>
        /// The value's string form, or null when the key is absent.
        /// </summary>
        private static string Text(NSDictionary node, string key)
        {
            return node.ContainsKey(key) ? node[key].ToString() : null;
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
