/*
 * Reads Firefox bookmarks into a tree of BookmarkItems. The constructor finds places.sqlite
 * through profiles.ini with FindPlaces and passes that path to the base as Location. GetBookmarks
 * opens the database read-only and turns each row into an item with Create and ToDate. It then
 * links the items to their parent folders in a second pass. HasBookmarks checks for the database
 * file, and IsBrowserInstalled checks for the Firefox data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
    /// <summary>
    /// Firefox's places.sqlite in the default profile that profiles.ini names.
    /// </summary>
    public class FirefoxStorage : BookmarksStorage
    {
        /// <summary>
        /// Rows come sorted by parent id and then by position, so each folder receives its children
        /// in their saved order. The LEFT JOIN gives a null url for rows without a place, such as
        /// folders and separators.
        /// </summary>
        private const string Query =
            "SELECT b.id, b.type, b.parent, b.title, b.guid, b.dateAdded, b.lastModified, p.url " +
            "FROM moz_bookmarks b LEFT JOIN moz_places p ON p.id = b.fk " +
            "WHERE b.guid IS NOT @tags ORDER BY b.parent, b.position";

        private readonly string dataFolder;

        /// <summary>
        /// Firefox's data folder under the user's roaming application data.
        /// </summary>
        public FirefoxStorage()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mozilla", "Firefox"))
        {
        }

        /// <summary>
        /// FindPlaces runs before the body, so Location is null when there is no profiles.ini or no
        /// profile path; HasBookmarks then returns false.
        /// </summary>
        public FirefoxStorage(string dataFolder)
            : base("firefox", FindPlaces(dataFolder))
        {
            this.dataFolder = dataFolder;
        }

        /// <summary>
        /// The places.sqlite of the profile marked Default=1, else of the first; null without profiles.ini.
        /// </summary>
        private static string FindPlaces(string dataFolder)
        {
            string ini = Path.Combine(dataFolder, "profiles.ini");
            if (!File.Exists(ini))
                return null;

            // Only sections whose name starts with "Profile", such as "Profile0", count. A missing
            // key reads as null from the collection, so a profile without Default=1 is simply not
            // preferred.
            var profiles = IniFile.Read(ini).Where(s => s.Key.StartsWith("Profile")).Select(s => s.Value).ToList();
            var profile = profiles.FirstOrDefault(p => p["Default"] == "1") ?? profiles.FirstOrDefault();
            if (profile == null || profile["Path"] == null)
                return null;

            // Example: Path=Profiles/xyz.default with IsRelative=1 becomes
            // dataFolder\Profiles\xyz.default\places.sqlite.
            string path = profile["Path"].Replace('/', Path.DirectorySeparatorChar);
            if (profile["IsRelative"] == "1")
                path = Path.Combine(dataFolder, path);
            return Path.Combine(path, "places.sqlite");
        }

        public override IEnumerable<BookmarkItem> GetBookmarks()
        {
            var items = new Dictionary<long, BookmarkItem>();
            // Each item paired with its parent's id, kept in row order for the linking pass.
            var parents = new List<KeyValuePair<BookmarkItem, long>>();
            // Stays -1 when no row has parent 0; then no item is put on top.
            long root = -1;

            using (var connection = new SqliteConnection("Data Source=" + this.Location + ";Mode=ReadOnly"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = Query;
                // The tags folder and what is under it repeat the bookmarks.
                command.Parameters.AddWithValue("@tags", "tags________");

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        BookmarkItem item = this.Create(reader.GetInt32(1), reader.IsDBNull(7) ? null : reader.GetString(7),
                            ToDate(reader, 6));
                        // A row of unknown type gets no item, so any items under it find no parent
                        // and are dropped.
                        if (item == null)
                            continue;

                        if (reader.GetInt64(2) == 0)
                            root = reader.GetInt64(0);
                        item.Id = reader.GetInt64(0).ToString();
                        item.Name = reader.IsDBNull(3) ? null : reader.GetString(3);
                        item.Guid = reader.IsDBNull(4) ? null : reader.GetString(4);
                        item.Added = ToDate(reader, 5);
                        items[reader.GetInt64(0)] = item;
                        parents.Add(new KeyValuePair<BookmarkItem, long>(item, reader.GetInt64(2)));
                    }
                }
            }

            // The places root (parent 0) is left out: its children are the top of the tree.
            var top = new List<BookmarkItem>();
            // Linking waits until every row is read because rows are ordered by parent id, not by
            // depth, so a child can come before its parent.
            foreach (var pair in parents)
            {
                BookmarkItem parent;
                if (pair.Value == root)
                    top.Add(pair.Key);
                // The root itself and what was under the tags folder have no parent here.
                else if (items.TryGetValue(pair.Value, out parent) && parent is Folder)
                {
                    pair.Key.Parent = parent;
                    ((Folder)parent).Children.Add(pair.Key);
                }
            }

            return top;
        }

        /// <summary>
        /// Maps moz_bookmarks.type: 1 is a bookmark, 2 a folder and 3 a separator; any other value
        /// gives null. Separators keep no storage and no modified time.
        /// </summary>
        private BookmarkItem Create(int type, string url, DateTime? modified)
        {
            switch (type)
            {
                case 1:
                    return new FirefoxBookmark(this) { Url = url, Modified = modified };
                case 2:
                    return new FirefoxFolder(this) { Modified = modified };
                case 3:
                    return new Separator();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Firefox keeps times in microseconds since 1970.
        /// </summary>
        private static DateTime? ToDate(SqliteDataReader reader, int column)
        {
            if (reader.IsDBNull(column))
                return null;
            // One microsecond is ten ticks: a stored 1,500,000 becomes 15,000,000 ticks, which is
            // 1.5 seconds after the 1970 epoch, in UTC.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(reader.GetInt64(column) * 10);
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
