/*
 * Wraps a bookmark for display by copying its name, location and URL into fields at construction,
 * and exposes commands that open the URL in a browser or copy it to the clipboard. Members of a
 * duplicate group passed as details become child view models, each built with no details of its
 * own, so the tree is at most one level deep. The setters only assign their field, so the copied
 * values are snapshots that later changes to the bookmark do not update.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Foundation;
using System.Windows.Input;
using Common.Helpers;
using System.Windows;
using VALMEBEX.Client.Properties;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.ViewModels
{
    public class BookmarkViewModel : ObservableObject
    {
        /// <param name="details">The other bookmarks of a duplicate group; empty for others.</param>
        public BookmarkViewModel(Bookmark bookmark, IEnumerable<Bookmark> details)
        {
            this.Bookmark = bookmark;
            this.Caption = bookmark.Name;
            this.Location = bookmark.GetLocation();
            this.Url = bookmark.Url;
            this.ViewInBrowserCommand = new DelegateCommand(this.OnViewInBrowser);
            this.CopyAddressCommand = new DelegateCommand(this.OnCopyAddress);
            // A null details sequence throws here, and an empty one gives an empty list.
            this.Details = details.Select(d => new BookmarkViewModel(d, new Bookmark[0])).ToList();
        }

        Bookmark bookmark;
        public Bookmark Bookmark
        {
            get
            {
                return this.bookmark;
            }
            set
            {
                this.bookmark = value;
            }
        }

        string caption;
        public string Caption
        {
            get
            {
                return this.caption;
            }
            set
            {
                this.caption = value;
            }
        }

        string location;
        public string Location
        {
            get
            {
                return this.location;
            }
            set
            {
                this.location = value;
            }
        }
        string url;
        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }

        ICommand viewInBrowserCommand;
        public ICommand ViewInBrowserCommand
        {
            get
            {
                return this.viewInBrowserCommand;
            }
            set
            {
                this.viewInBrowserCommand = value;
            }
        }
        ICommand copyAddressCommand;
        public ICommand CopyAddressCommand
        {
            get
            {
                return this.copyAddressCommand;
            }
            set
            {
                this.copyAddressCommand = value;
            }
        }

        /// <summary>
        /// Both flags test the copied fields, not the bookmark itself, so they reflect the values
        /// taken at construction.
        /// </summary>
        public bool HasUrl { get { return !string.IsNullOrEmpty(this.Url); } }
        public bool HasLocation { get { return !string.IsNullOrEmpty(this.Location); } }

        List<BookmarkViewModel> details;
        public List<BookmarkViewModel> Details
        {
            get
            {
                return this.details;
            }
            private set
            {
                this.details = value;
            }
        }

        /// <summary>
        /// Reads the live Bookmark.Url rather than the copied Url, and skips a null, empty or
        /// whitespace-only address; HasUrl still reports true for a whitespace-only one.
        /// </summary>
        private void OnViewInBrowser()
        {
            if (!string.IsNullOrWhiteSpace(this.Bookmark.Url))
            {
                BrowserUtils.OpenUrl(this.Bookmark.Url);
            }
        }
        private void OnCopyAddress()
        {
            // Null becomes an empty string because Clipboard.SetText throws on null.
            Clipboard.SetText(this.Bookmark.Url ?? "");
        }

    }
}
