/*
 * Safari bookmark bound to Safari storage, carrying a raw type string.
 */
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
    class SafariBookmark : Model.Bookmark
    {
        public SafariBookmark(SafariStorage storage) : base(storage) { }
        public string WebBookmarkType;
    }
}
