/*
 * Flattens a tree of bookmark items into a plain list of bookmarks and runs a single checker over
 * it. Each call returns a new ValidationResult.
 */
using System.Collections.Generic;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Engine
{
    public class BookmarksManager
    {
        public ValidationResult Validate(IEnumerable<BookmarkItem> bookmarks, BookmarkChecker rule)
        {
            List<Bookmark> flatList = GetFlatListOfBookmarks(bookmarks);

            ValidationResult result = new ValidationResult();
     
                ValidateBookmarks(flatList, rule, result);

            return result;
        }

        private void ValidateBookmarks(List<Bookmark> bookmarks, BookmarkChecker rule, ValidationResult result)
        {
            rule.Validate(bookmarks, result);
          }

        /// <summary>
        /// Works recursively and depth first. A folder's bookmarks are inserted where the folder
        /// appears, so tree order is kept.
        /// </summary>
        public static List<Bookmark> GetFlatListOfBookmarks(IEnumerable<BookmarkItem> bookmarks)
        {
            List<Bookmark> results = new List<Bookmark>();

            foreach (BookmarkItem item in bookmarks)
            {
                Folder folder = item as Folder;

                if (folder != null)
                {
                    results.AddRange(GetFlatListOfBookmarks(folder.Children));
                    continue;
                }

                // Items that are neither a Folder nor a Bookmark, such as separators, are left out
                // of the list.
                Bookmark bookmark = item as Bookmark;

                if (bookmark != null)
                {
                    results.Add(bookmark);
                }
            }

            return results;
        }
    }
}
