/*
 * Adds a Path string and an IsNewItemPlaceholder flag to the browser view model, both plain stored
 * values. The storage argument passes unchanged to the base constructor, which sets Storage.
 */
using Common;
using Common.Foundation;
using System.Windows.Controls;
using System.IO;
using Common.Helpers;
using System.Windows;
using VALMEBEX.Client.Adapters;

namespace VALMEBEX.Client.ViewModels
{
    public class PortableBrowserViewModel : BrowserViewModel
    {
        public PortableBrowserViewModel(BookmarksStorage storage)
            : base(storage)
        {
        }

        string path;
        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                this.path = value;
            }
        }

        /// <summary>
        /// Nothing here checks it against Path.
        /// </summary>
        bool isNewItemPlaceholder;
        public bool IsNewItemPlaceholder
        {
            get
            {
                return this.isNewItemPlaceholder;
            }
            set
            {
                this.isNewItemPlaceholder = value;
            }
        }
    }
}
