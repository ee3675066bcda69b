/*
 * Tests that each browser's storage adapter reads its own on-disk format from a folder the test
 * writes. Each test checks the flattened bookmarks with their locations, plus the extra fields
 * each adapter keeps. Every test gets a fresh folder under the temp directory, which is deleted on
 * dispose. Scan first requires the storage to report the browser installed and bookmarks present.
 * It then flattens the tree into location|name|url strings, so a failure shows which step went
 * wrong.
 */
using System;
using System.IO;
using System.Linq;
using Claunia.PropertyList;
using Microsoft.Data.Sqlite;
using VALMEBEX.Client.Adapters;
using VALMEBEX.Client.Engine;
using VALMEBEX.Client.Model;
using Xunit;

namespace BookmarkChecker.Tests
{
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own GUID-named folder
        /// and no files are shared.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public StorageTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            // Clears pooled SQLite connections, which can keep places.sqlite open and block the
            // delete below.
            SqliteConnection.ClearAllPools();
            Directory.Delete(this.folder, true);
        }

        private static string[] Scan(BookmarksStorage storage)
        {
            Assert.True(storage.IsBrowserInstalled());
            Assert.True(storage.HasBookmarks());
            return BookmarksManager.GetFlatListOfBookmarks(storage.GetBookmarks())
                .Select(b => b.GetLocation() + "|" + b.Name + "|" + b.Url).ToArray();
        }

        [Fact]
        public void InternetExplorerReadsTheFavoritesFolder()
        {
            Directory.CreateDirectory(Path.Combine(this.folder, "Links"));
            // One file uses LF and the other CRLF, and News carries two sections, so the test
            // checks that both line endings parse and every section is kept.
            File.WriteAllText(Path.Combine(this.folder, "Links", "News.url"), "[DEFAULT]\nBASEURL=http://news/\n[InternetShortcut]\nURL=http://news/\nIconIndex=0\n");
            File.WriteAllText(Path.Combine(this.folder, "Mail.url"), "[InternetShortcut]\r\nURL=http://mail/\r\n");
            // A file without the .url extension must not turn into a bookmark.
            File.WriteAllText(Path.Combine(this.folder, "notes.txt"), "not a bookmark");

            var storage = new InternetExplorerStorage(this.folder);

            // The Links subfolder shows up as a level of the location, and the expected order puts
            // its bookmark before the top-level one.
            Assert.Equal(new[] { "All Bookmarks\\Links|News|http://news/", "All Bookmarks|Mail|http://mail/" }, Scan(storage));
            var news = (IeBookmark)((Folder)storage.GetBookmarks().First()).Children[0];
            // Groups is indexed by section name and then by key, and holds the raw string values.
            Assert.Equal("0", news.Groups["InternetShortcut"]["IconIndex"]);
            Assert.Equal("http://news/", news.Groups["DEFAULT"]["BASEURL"]);
        }

        [Fact]
        public void FirefoxReadsTheDefaultProfilesPlaces()
        {
            Directory.CreateDirectory(Path.Combine(this.folder, "Profiles", "other"));
            Directory.CreateDirectory(Path.Combine(this.folder, "Profiles", "main"));
            // Of the two profiles only Profile1 has Default=1, so the database goes into
            // Profiles/main and the other profile stays empty.
            File.WriteAllText(Path.Combine(this.folder, "profiles.ini"),
                "[General]\nStartWithLastProfile=1\n[Profile0]\nName=other\nIsRelative=1\nPath=Profiles/other\n[Profile1]\nName=main\nIsRelative=1\nPath=Profiles/main\nDefault=1\n");
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(this.folder, "Profiles", "main", "places.sqlite")))
            {
                db.Open();
                var command = db.CreateCommand();
                // Row 1 is the root, with the menu folder (2) and the tags folder (4) under it.
                // Row 5 is a tag and row 6 a bookmark under that tag. Under the menu sit News at
                // position 0, Mail at 1 and a type-3 row at 2, which the assertions expect as a
                // separator. Type 1 rows are bookmarks and type 2 rows folders.
                command.CommandText =
                    "CREATE TABLE moz_places (id INTEGER PRIMARY KEY, url TEXT);" +
                    "CREATE TABLE moz_bookmarks (id INTEGER PRIMARY KEY, type INTEGER, fk INTEGER, parent INTEGER, position INTEGER, title TEXT, dateAdded INTEGER, lastModified INTEGER, guid TEXT);" +
                    "INSERT INTO moz_places VALUES (1, 'http://news/'), (2, 'http://mail/');" +
                    "INSERT INTO moz_bookmarks VALUES (1, 2, NULL, 0, 0, '', 0, 0, 'root________')," +
                    " (2, 2, NULL, 1, 0, 'Bookmarks Menu', 0, 0, 'menu________'), (4, 2, NULL, 1, 1, 'Tags', 0, 0, 'tags________')," +
                    " (5, 2, NULL, 4, 0, 'news', 0, 0, 'tag1'), (6, 1, 1, 5, 0, NULL, 0, 0, 'tagged')," +
                    " (7, 1, 2, 2, 1, 'Mail', 1000000, 2000000, 'mail'), (8, 3, NULL, 2, 2, NULL, 0, 0, 'sep')," +
                    " (9, 1, 1, 2, 0, 'News', 0, 0, 'news');";
                command.ExecuteNonQuery();
            }

            var storage = new FirefoxStorage(this.folder);

            // Only the menu appears: the root is not a visible level, the tags branch is left out,
            // and children follow the position column, not the row ids.
            Assert.Equal(new[] { "All Bookmarks\\Bookmarks Menu|News|http://news/", "All Bookmarks\\Bookmarks Menu|Mail|http://mail/" }, Scan(storage));
            var menu = (Folder)storage.GetBookmarks().Single();
            Assert.IsType<Separator>(menu.Children[2]);
            var mail = (FirefoxBookmark)menu.Children[1];
            // dateAdded 1000000 and lastModified 2000000 are read as microseconds, giving one and
            // two seconds past the Unix epoch in UTC.
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc), mail.Added);
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 2, DateTimeKind.Utc), mail.Modified);
            Assert.Equal("mail", mail.Guid);
        }

        /// <summary>
        /// Two roots, with News one folder deeper under the bar; only News has a guid and a date.
        /// </summary>
        private const string ChromeBookmarks = @"{ ""roots"": {
            ""bookmark_bar"": { ""type"": ""folder"", ""name"": ""Bookmarks bar"", ""id"": ""1"", ""children"": [
                { ""type"": ""folder"", ""name"": ""Work"", ""id"": ""3"", ""children"": [
                    { ""type"": ""url"", ""name"": ""News"", ""url"": ""http://news/"", ""id"": ""4"", ""guid"": ""g4"", ""date_added"": ""11644473600000000"" } ] } ] },
            ""other"": { ""type"": ""folder"", ""name"": ""Other bookmarks"", ""id"": ""2"", ""children"": [
                { ""type"": ""url"", ""name"": ""Mail"", ""url"": ""http://mail/"", ""id"": ""5"" } ] } } }";

        [Fact]
        public void ChromeReadsItsBookmarksFile()
        {
            Directory.CreateDirectory(Path.Combine(this.folder, "Default"));
            File.WriteAllText(Path.Combine(this.folder, "Default", "Bookmarks"), ChromeBookmarks);

            var storage = new GoolgeChromeStorage(this.folder);

            Assert.Equal(new[] { "All Bookmarks\\Bookmarks bar\\Work|News|http://news/", "All Bookmarks\\Other bookmarks|Mail|http://mail/" }, Scan(storage));
            var news = BookmarksManager.GetFlatListOfBookmarks(storage.GetBookmarks()).First();
            // The adapter's conversion must turn this date_added value into the Unix epoch, in
            // UTC.
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), news.Added);
            Assert.Equal("4", news.Id);
            Assert.Equal("g4", news.Guid);
        }

        [Fact]
        public void OperaReadsChromesFormat()
        {
            // Opera's storage reads the same JSON, but from a Bookmarks file directly in the
            // folder rather than in Default.
            File.WriteAllText(Path.Combine(this.folder, "Bookmarks"), ChromeBookmarks);

            Assert.Equal(2, Scan(new OperaStorage(this.folder)).Length);
        }

        [Fact]
        public void SafariReadsItsPropertyList()
        {
            // A leaf carries its address in URLString and its title inside URIDictionary; lists
            // carry Title and Children; the proxy entry stands for History.
            var leaf = new NSDictionary();
            leaf.Add("WebBookmarkType", "WebBookmarkTypeLeaf");
            leaf.Add("URLString", "http://news/");
            leaf.Add("WebBookmarkUUID", "u-news");
            var title = new NSDictionary();
            title.Add("title", "News");
            leaf.Add("URIDictionary", title);
            var bar = new NSDictionary();
            bar.Add("WebBookmarkType", "WebBookmarkTypeList");
            bar.Add("Title", "BookmarksBar");
            bar.Add("Children", new NSArray(leaf));
            var history = new NSDictionary();
            history.Add("WebBookmarkType", "WebBookmarkTypeProxy");
            history.Add("Title", "History");
            var root = new NSDictionary();
            root.Add("WebBookmarkType", "WebBookmarkTypeList");
            root.Add("WebBookmarkFileVersion", 1);
            root.Add("Title", "Safari");
            root.Add("Children", new NSArray(history, bar));
            // Written as a binary property list, so the adapter has to read the binary form.
            BinaryPropertyListWriter.Write(new FileInfo(Path.Combine(this.folder, "Bookmarks.plist")), root);

            var storage = new SafariStorage(this.folder);

            Assert.Equal(new[] { "All Bookmarks\\Safari\\BookmarksBar|News|http://news/" }, Scan(storage));
            // The root list becomes the single top folder, named Safari and keeping
            // WebBookmarkFileVersion; the History proxy is dropped, which leaves one child.
            var top = (SafariFolder)storage.GetBookmarks().Single();
            Assert.Equal(1, top.WebBookmarkFileVersion);
            Assert.Single(top.Children);
            // WebBookmarkUUID becomes the bookmark's Guid.
            Assert.Equal("u-news", ((SafariFolder)top.Children[0]).Children[0].Guid);
        }

        [Fact]
        public void NothingThereMeansNotInstalled()
        {
            string missing = Path.Combine(this.folder, "missing");
            var storages = new BookmarksStorage[] { new InternetExplorerStorage(missing), new FirefoxStorage(missing),
                new GoolgeChromeStorage(missing), new OperaStorage(missing), new SafariStorage(missing) };

            // Without any folder, no storage reports the browser as installed or reports any
            // bookmarks.
            Assert.All(storages, s => Assert.False(s.IsBrowserInstalled() || s.HasBookmarks()));
            // Installed, but no bookmarks file yet.
            Assert.All(new BookmarksStorage[] { new FirefoxStorage(this.folder), new GoolgeChromeStorage(this.folder) },
                s => Assert.False(s.HasBookmarks()));
        }
    }
}
