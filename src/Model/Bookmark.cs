/*
 * Represents a bookmark that belongs to the BookmarksStorage given to the base constructor and
 * holds a plain, overridable URL.
 */
using VALMEBEX.Client;
using VALMEBEX.Client.Adapters;

namespace VALMEBEX.Client.Model
{
	/// <summary>
	/// Bookmark
	/// </summary>
	public class Bookmark : BookmarkItem
	{
        private string url;
        public Bookmark(BookmarksStorage storage)
            : base(storage)
        {

        }

		public virtual string Url {
			get { return url; }
			set { url = value; }
		}
	}
}
