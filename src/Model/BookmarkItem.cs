/*
 * Represents one node in a bookmark tree. Each node links upward through Parent and keeps the
 * storage passed at construction, which only this class can replace afterwards. GetLocation walks
 * the Parent chain to build a backslash-separated path of ancestor names, starting from a root
 * resource text.
 */
using System;
using VALMEBEX.Client.Adapters;
using VALMEBEX.Client.Properties;

namespace VALMEBEX.Client.Model
{
    public class BookmarkItem
    {
        public bool IsSpecialItem;
        private string id;
        private string _Name;
        private string guid;
        private BookmarkItem parent;
        private DateTime? added;

        public BookmarkItem(BookmarksStorage storage)
        {
            this.Storage = storage;
        }

        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }
        public string Guid
        {
            get
            {
                return this.guid;
            }
            set
            {
                this.guid = value;
            }
        }
        public BookmarkItem Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }
        public DateTime? Added
        {
            get { return this.added; }
            set { this.added = value; }
        }

        /// <summary>
        /// The recursion runs once per ancestor, so the Parent chain must end in null. Example: for
        /// C under B under A, where A has no parent, C gets Root\A\B when the root text is
        /// non-empty, or A\B when it is empty. The item's own name is never part of the result.
        /// </summary>
        public string GetLocation()
        {
            if (this.Parent == null)
                return Resources.Bookmark_Root;
            else
            {
                string parentLocation = this.Parent.GetLocation();
                if (parentLocation.Length > 0)
                    return parentLocation + "\\" + this.Parent.Name;
                else
                    return this.Parent.Name;
            }
        }

        BookmarksStorage bookmarksStorage;
        public BookmarksStorage Storage
        {
            get
            {
                return this.bookmarksStorage;
            }
            private set
            {
                this.bookmarksStorage = value;
            }
        }
    }
}
