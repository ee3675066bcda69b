/*
 * Tests BookmarksManager.Validate with the duplicates and HTTP checkers, and tests
 * Bookmark.GetLocation. The trees are built in memory over a storage that holds nothing, and the
 * page checks run against a local HTTP server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALMEBEX.Client.Adapters;
using VALMEBEX.Client.Engine;
using VALMEBEX.Client.Model;
using Xunit;

namespace BookmarkChecker.Tests
{
    public class EngineTests
    {
        private static readonly BookmarksStorage storage = new NullBookmarksStorage();

        private static Bookmark Mark(string name, string url)
        {
            return new Bookmark(storage) { Name = name, Url = url };
        }

        private static Folder Dir(string name, params BookmarkItem[] children)
        {
            // Each child gets its Parent set as well as being added, because GetLocation walks
            // Parent links upward.
            var folder = new Folder(storage) { Name = name };
            foreach (var child in children)
            {
                child.Parent = folder;
                folder.Children.Add(child);
            }
            return folder;
        }

        [Fact]
        public void DuplicatesAreGroupedByNameAndByUrl()
        {
            var a = Mark("News", "http://a/");
            var b = Mark("News", "http://b/");
            var c = Mark("Mail", "http://b/");
            var d = Mark("Maps", "http://d/");
            var tree = new BookmarkItem[] { Dir("Bar", a, new Separator(), Dir("Inner", b)), c, d };

            var result = new BookmarksManager().Validate(tree, new DuplicatesChecker());

            var byName = result.Violations.Cast<DuplicateViolation>().Single(v => v.Code == ViolationCode.NameDuplicates);
            var byUrl = result.Violations.Cast<DuplicateViolation>().Single(v => v.Code == ViolationCode.AddressDuplicates);
            // b sits in both groups, which makes two violations; only d, in neither group, counts
            // as valid.
            Assert.Equal(2, result.Violations.Count);
            Assert.Equal(new[] { a, b }, byName.Duplicates);
            // A duplicate violation's Message holds the name or address that its bookmarks share.
            Assert.Equal("News", byName.Message);
            Assert.Equal(new[] { b, c }, byUrl.Duplicates);
            Assert.Equal("http://b/", byUrl.Message);
            Assert.Equal(new[] { d }, result.ValidBookmarks);
        }

        [Fact]
        public void PagesThatDoNotAnswerAreReported()
        {
            // /ok answers 200, /moved 301 and /broken 500; every other path, /missing included,
            // answers 404.
            using (var server = new LocalServer((path, body) =>
                Tuple.Create(path == "/ok" ? 200 : path == "/moved" ? 301 : path == "/broken" ? 500 : 404, "page")))
            {
                var ok = Mark("ok", server.Address + "ok");
                var missing = Mark("missing", server.Address + "missing");
                var moved = Mark("moved", server.Address + "moved");
                var broken = Mark("broken", server.Address + "broken");
                var relative = Mark("relative", "pages/index.html");
                var file = Mark("file", "file:///nonexistent/page.html");
                var missingFile = Mark("missing file", new Uri(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "missing-page.html")).AbsoluteUri);
                var progress = new List<int>();
                var checker = new HttpResponseChecker();
                checker.ProgressChanged += (s, e) => progress.Add(e.Persentage);

                var result = new BookmarksManager().Validate(new BookmarkItem[] { ok, missing, moved, Dir("Dir", broken, relative, file, missingFile) }, checker);

                // Each bookmark has exactly one violation here, so keying by bookmark cannot
                // collide.
                var codes = result.Violations.ToDictionary(v => v.Bookmark, v => v.Code);
                Assert.Equal(new[] { ok }, result.ValidBookmarks);
                Assert.Equal(ViolationCode.NotFound, codes[missing]);
                Assert.Equal(ViolationCode.MovedPermanently, codes[moved]);
                // A status without a code of its own is reported by its status name, as the 500
                // answer shows.
                Assert.Equal("InternalServerError", codes[broken].Message);
                Assert.Equal(ViolationCode.InvalidAddress, codes[relative]);
                // A file: address is looked up on disk, and a missing file is reported as
                // NotFound, like a 404.
                Assert.Equal(ViolationCode.NotFound, codes[file]);
                Assert.Equal(ViolationCode.NotFound, codes[missingFile]);
                // Seven bookmarks give seven progress reports, one per bookmark, with the folder
                // not counted; the last one reaches 100.
                Assert.Equal(7, progress.Count);
                Assert.Equal(100, progress.Max());
            }
        }

        [Fact]
        public void LocationNamesTheFoldersAboveTheBookmark()
        {
            var mark = Mark("Page", "http://a/");
            Dir("Root", Dir("Menu", mark));

            // The location begins with All Bookmarks and lists the folders above the bookmark from
            // the top down, leaving out the bookmark's own name.
            Assert.Equal("All Bookmarks\\Root\\Menu", mark.GetLocation());
        }
    }
}
