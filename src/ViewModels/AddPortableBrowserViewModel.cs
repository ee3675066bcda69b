/*
 * A placeholder entry whose StartScan command opens a folder picker, and which raises Selected
 * with a browser view model. SelectPortableBrowser shows a resource message when the user confirms
 * a folder, and it returns null whether or not the user confirms. OnSelectPortableBrowser raises
 * Selected only when that result is not null.
 */
using System;
using Common.Foundation;
using VALMEBEX.Client.Adapters;
using VALMEBEX.Client.Model;
using System.Windows.Forms;
using VALMEBEX.Client.Engine;
using VALMEBEX.Client.Services;
using VALMEBEX.Client.Properties;

namespace VALMEBEX.Client.ViewModels
{
    public class AddPortableBrowserViewModel : PortableBrowserViewModel
    {
        public event EventHandler<ProtableBrowserSelectedArgs> Selected;

        /// <summary>
        /// The placeholder that lets the user pick a portable browser's folder.
        /// </summary>
        public AddPortableBrowserViewModel()
            : base(new NullBookmarksStorage())
        {
            // Marks this entry as the add-new placeholder, not a real browser. Its base gets a
            // storage object of type NullBookmarksStorage.
            this.IsNewItemPlaceholder = true;
            this.Name = Resources.PortableBrowser_Text;
            // On this placeholder, StartScan runs the folder picker.
            this.StartScan = new DelegateCommand(this.OnSelectPortableBrowser);
        }

        void OnSelectPortableBrowser()
        {
            PortableBrowserViewModel item = this.SelectPortableBrowser();

            if (item != null)
            {
                // Copying to a local first means a handler removed after the check cannot cause a
                // null dereference.
                EventHandler<ProtableBrowserSelectedArgs> handler = this.Selected;

                if (handler != null)
                {
                    handler(this, new ProtableBrowserSelectedArgs() {Browser = item});
                }
            }
        }

        private PortableBrowserViewModel SelectPortableBrowser()
        {
            // The using block disposes the dialog whichever way it is closed.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    DialogService.ShowMessage(Resources.AddPortableBrowser_NoPortableBrowsers);
                }
            }

            return null;
        }
    }

    public class ProtableBrowserSelectedArgs : EventArgs
    {
        public PortableBrowserViewModel Browser { get; set; }
    }
}
