/*
 * Implements a bookmarks storage that holds nothing: it reports no bookmarks, returns an empty
 * list, ignores saves and always says the browser is installed.
 */
using System.Collections.Generic;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
	/// <summary>
	/// Does nothing with a browser's bookmarks storage onject.
	/// </summary>
	public class NullBookmarksStorage : BookmarksStorage
	{
		public NullBookmarksStorage() : base(string.Empty, string.Empty)
		{
		}

		public override IEnumerable<BookmarkItem> GetBookmarks()
		{
			// A new empty array on each call, so callers can enumerate it without a null check.
			return new BookmarkItem[0];
		}

		public override void Save(IEnumerable<BookmarkItem> bookmarks)
		{
		}

		public override bool HasBookmarks()
		{
			return false;
		}

		public override bool IsBrowserInstalled()
		{
			return true;
		}
	}
}
