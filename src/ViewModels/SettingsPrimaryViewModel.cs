/*
 * Builds the settings panel's commands around a shared MainViewModel. About and Feedback replace
 * MainViewModel.SettingsPage with a secondary page that can switch back to this panel. The update
 * check compares the support server's latest version with the running one and shows a message
 * either way.
 */
using System;
using System.Configuration;
using System.Windows.Input;
using Common.Foundation;
using Common.Helpers;
using VALMEBEX.Client.OnlineServices;
using VALMEBEX.Client.Properties;
using VALMEBEX.Client.Services;

namespace VALMEBEX.Client.ViewModels
{
	/// <summary>
	/// The settings panel: about, feedback, update check, buy and exit.
	/// </summary>
	public class SettingsPrimaryViewModel : ObservableObject
	{
		private readonly MainViewModel main;

		public SettingsPrimaryViewModel(MainViewModel main, ICommand exitApp)
		{
			this.main = main;
			this.About = new DelegateCommand(() => this.Open(Resources.Settngs_About, new AboutViewModel()));
			// Feedback gets this panel so that it can hide the settings after a message is sent.
			this.Feedback = new DelegateCommand(() => this.Open(Resources.Settngs_Feedback, new FeedbackViewModel { Settings = this }));
			this.CheckForUpdates = new DelegateCommand(this.OnCheckForUpdates);
			this.Buy = new DelegateCommand(() => BrowserUtils.OpenUrl(ConfigurationManager.AppSettings["PurchasePage"]));
			this.Exit = exitApp;
		}

		public ICommand About { get; private set; }

		public ICommand Feedback { get; private set; }

		public ICommand CheckForUpdates { get; private set; }

		public ICommand Buy { get; private set; }

		public ICommand Exit { get; private set; }

		public void HideSettings()
		{
			this.main.AreSettingsVisible = false;
		}

		private void Open(string name, ObservableObject content)
		{
			// Back puts this same instance back as the settings page, so returning from About or
			// Feedback keeps the panel as it was.
			this.main.SettingsPage = new SettngsSecondaryViewModel(name, new DelegateCommand(() => this.main.SettingsPage = this))
			{
				Content = content
			};
		}

		private void OnCheckForUpdates()
		{
			Version latest;
			try
			{
				// A failed request and an answer that does not parse as a version both land in the
				// catch and show the update error.
				latest = new Version(new SupportClient().GetLatestVersion());
			}
			catch (Exception)
			{
				DialogService.ShowMessage(Resources.AppUpdateError);
				return;
			}

			if (latest > new Version(AppService.CurrentApp.Version))
				this.main.Message = new UpdateViewModel();
			else
				DialogService.ShowMessage(Resources.AppIsUpToDate);
		}
	}
}
