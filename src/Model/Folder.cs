using System.Collections.Generic;
using VALMEBEX.Client.Adapters;

namespace VALMEBEX.Client.Model
{
    /// <summary>
    /// Folder of bookmarks; its Children may hold bookmarks, folders and separators.
    /// </summary>
    public class Folder : BookmarkItem
    {
        private List<BookmarkItem> children = new List<BookmarkItem>();

        public Folder(BookmarksStorage storage)
            : base(storage)
        {
        }

        public List<BookmarkItem> Children
        {
            get { return this.children; }
            set { this.children = value; }
        }
    }
}
