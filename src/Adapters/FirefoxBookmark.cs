/*
 * Firefox-specific bookmark on the shared storage-backed model, adding an optional last-modified
 * timestamp that stays null until set.
 */
using System;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.Adapters
{
    class FirefoxBookmark : Model.Bookmark
    {
        public FirefoxBookmark(FirefoxStorage storage) : base(storage) { }

        private DateTime? modified;
        public DateTime? Modified { get { return modified; } set { modified = value; } }
    }
}
