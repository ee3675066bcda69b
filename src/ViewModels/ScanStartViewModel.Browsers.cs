using System.Collections.Generic;
using Common.Foundation;

namespace VALMEBEX.Client.ViewModels
{
	public partial class ScanStartViewModel
	{
		/// <summary>
		/// Lists the browser, with its own StartScan command, only where its storage finds it installed.
		/// </summary>
		private void AddIfInstalled(BrowserViewModel browser, List<BrowserViewModel> browsers)
		{
			if (!browser.Storage.IsBrowserInstalled())
				return;

			browser.StartScan = new DelegateCommand(() => this.OnItemStartScan(browser));
			browsers.Add(browser);
		}
	}
}
