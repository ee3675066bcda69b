/*
 * Builds the browser-choice list. The constructor creates one view model per supported browser,
 * each wrapping its own storage adapter, and hands each to AddIfInstalled along with a shared
 * list. It then flags the system default browser, moves that browser to the front, and wraps the
 * result in two groups: installed browsers, and a single entry for adding a portable browser.
 * Choosing an item stores it as SelectedBrowser and then runs the externally assigned StartScan
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using VALMEBEX.Client;
using System.Security.AccessControl;
using VALMEBEX.Client.Adapters;
using Common.Foundation;
using Common.Helpers;
using VALMEBEX.Client.Business;
using VALMEBEX.Client.Properties;

namespace VALMEBEX.Client.ViewModels
{
	public partial class ScanStartViewModel : ObservableObject
	{
		private List<BrowserGroup> browserGroups;
		private BrowserViewModel selectedBrowser;
		private ICommand _startScan;

		public List<BrowserGroup> BrowserGroups
		{
			get { return browserGroups; }
			set { browserGroups = value; }
		}

		public BrowserViewModel SelectedBrowser
		{
			get { return selectedBrowser; }
			set { selectedBrowser = value; }
		}

		public ICommand StartScan
		{
			get { return _startScan; }
			set { _startScan = value; }
		}

		public ScanStartViewModel()
		{
			//已安装的浏览器.
			List<BrowserViewModel> installedBrowsers = new List<BrowserViewModel>();

			AddIfInstalled(new BrowserViewModel(new InternetExplorerStorage())
				{
					Name = @"Internet Explorer",
					IconPath = @"Images/Internet-Explorer.png"
				}, installedBrowsers);

			AddIfInstalled(new BrowserViewModel(new FirefoxStorage())
				{
					Name = @"Mozilla Firefox",
					IconPath = @"Images/Firefox.png",
				}, installedBrowsers);

			AddIfInstalled(new BrowserViewModel(new GoolgeChromeStorage())
				{
					Name = @"Google Chrome",
					IconPath = @"Images/Google-Chrome.png",
				}, installedBrowsers);

			AddIfInstalled(new BrowserViewModel(new SafariStorage())
				{
					Name = @"Safari",
					IconPath = @"Images/Safari.png",
				}, installedBrowsers);

			AddIfInstalled(new BrowserViewModel(new OperaStorage())
				{
					Name = @"Opera",
					IconPath = @"Images/Opera.png",
				}, installedBrowsers);

			// Must run before Sort, because Sort moves only a browser already flagged here;
			// without this call the list keeps its construction order.
			DetectDefaultBrowser(installedBrowsers);

			Sort(installedBrowsers);

			BrowserGroups = new List<BrowserGroup>()
				{
					new BrowserGroup()
						{
							Name = Resources.InstalledBrowsers_Text, 
							Browsers = installedBrowsers
						},
					new BrowserGroup()
						{
							Name = Resources.AddPortableBrowser_Text,
							Browsers = new List<BrowserViewModel> { new AddPortableBrowserViewModel() }
						}
				};
		}

		private static void DetectDefaultBrowser(IEnumerable<BrowserViewModel> browsers)
		{
			var defaultBrowserName = BrowserUtils.GetDefaultBrowserProcessName();

			// Compares process names ordinally and case-sensitively. Only the first match is
			// flagged, and if nothing matches, no browser is flagged.
			var defaultBrowser = browsers.FirstOrDefault(b => string.Equals(b.Storage.ProcessName, defaultBrowserName));
			if (defaultBrowser != null) defaultBrowser.IsDefautBrowser = true;
		}

		/// <summary>
		/// 默认浏览器排在列表最前面
		/// </summary>
		private static void Sort(IList<BrowserViewModel> list)
		{
			var defaultBrowser = list.FirstOrDefault(b => b.IsDefautBrowser);
			if (defaultBrowser == null) return;
			var index = list.IndexOf(defaultBrowser);
			// The index is always found because the item came from this same list. The other
			// browsers keep their relative order, so IE, Firefox, Chrome with Chrome as the
			// default becomes Chrome, IE, Firefox.
			if (index != -1) list.RemoveAt(index);
			list.Insert(0, defaultBrowser);
		}

		/// <summary>
		/// 点击某个浏览器开启远程顾问扫描
		/// </summary>
		private void OnItemStartScan(BrowserViewModel browser)
		{
			// Set before executing so the command already sees the chosen browser; the selection
			// changes even if the command is missing or cannot run.
			SelectedBrowser = browser;
			if (StartScan != null && StartScan.CanExecute(null))
			{
				StartScan.Execute(null);
			}
		}
	}
}
