using System.Collections.Generic;
using Common.Foundation;
using System.Windows.Input;
using VALMEBEX.Client.Msg.Sync.Pc;
using Common.Helpers;
using VALMEBEX.Client.Msg.Query;
using System.Windows;
using VALMEBEX.Client.Properties;
using VALMEBEX.Client.Msg;
using VALMEBEX.Client.Msg.Integration;
using VALMEBEX.Client.Resource;
using VALMEBEX.Client.Model;

namespace VALMEBEX.Client.ViewModels
{
    /// <summary>
    /// Display data for one bookmark. The setters raise no change notification, so values should be
    /// set before the view binds to them.
    /// </summary>
    public class BookmarkViewModel : ObservableObject
    {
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
        /// Both flags read the Url and Location shown here, not the wrapped Bookmark, so they can
        /// disagree with it.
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
        /// Opens the wrapped Bookmark's address rather than Url. A null, empty or whitespace
        /// address does nothing. A null Bookmark throws.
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
            // Clipboard.SetText rejects null, so a missing address is copied as an empty string
            // instead.
            string txt = this.Bookmark.Url ?? "";
            Clipboard.SetText(txt);
        }

    }
}
