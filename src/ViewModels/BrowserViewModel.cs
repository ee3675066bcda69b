/*
 * Holds what the UI shows for one browser: its name, icon path, whether it is the default browser
 * and whether it is ticked. It also holds the BookmarksStorage passed in and a scan command. The
 * storage comes from the constructor but stays publicly settable. The command is never created
 * here, so StartScan is null until a caller assigns one.
 */
using Common;
using Common.Foundation;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Helpers;
using System.Windows;
using VALMEBEX.Client.Adapters;

namespace VALMEBEX.Client.ViewModels
{
    public class BrowserViewModel : ObservableObject
    {
        public BrowserViewModel(BookmarksStorage storage)
        {
            this.Storage = storage;
        }

        private bool isDefautBrowser;
        public bool IsDefautBrowser
        {
            get
            {
                return this.isDefautBrowser;
            }
            set
            {
                this.isDefautBrowser = value;
            }
        }
        /// <summary>
        /// Only stored; setting or clearing it triggers nothing in this class.
        /// </summary>
        private bool isChecked;
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                this.isChecked = value;
            }
        }
        string iconPath;
        public string IconPath
        {
            get
            {
                return this.iconPath;
            }
            set
            {
                this.iconPath = value;
            }
        }
        string _Name;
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

        BookmarksStorage _Storage;
        public BookmarksStorage Storage
        {
            get
            {
                return this._Storage;
            }
            set
            {
                this._Storage = value;
            }
        }

        ICommand startScan;
        public ICommand StartScan
        {
            get
            {
                return this.startScan;
            }
            set
            {
                this.startScan = value;
            }
        }
    }
}
