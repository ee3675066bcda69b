/*
 * Backs an update prompt whose texts come from an UpdateInfo filled in the constructor, with only
 * Prompt copied to a bindable property. Both commands close the message through DialogService. The
 * download command then opens the update's DownloadLink in a browser.
 */
using System.Windows.Input;
using Common.Foundation;
using Common.Helpers;
using VALMEBEX.Client.Services;
using VALMEBEX.Common;

namespace VALMEBEX.Client.ViewModels
{
	public class UpdateViewModel : ObservableObject
	{
		private readonly UpdateInfo update;

		public UpdateViewModel()
		{
			this.update = new UpdateInfo()
			{
				Title = "New Version!",
				Suggestion = "For brighter experience of the application, update to the latest version.",
				Prompt = "Update to the latest version!",
				Heading = "Update to new version",

			};
			// Copied once, and the setter raises no notification, so later changes reach neither
			// the view nor the stored UpdateInfo.
			this.Prompt = this.update.Prompt;
			this.DownloadUpdateCommand = new DelegateCommand(this.OnDownloadUpdate);
			this.RemindNextTimeCommand = new DelegateCommand(this.OnRemindNextTime);
		}

		private string prompt;
		public string Prompt
		{
			get { return this.prompt; }
			set { this.prompt = value; }
		}

		private ICommand downloadUpdateCommand;
		public ICommand DownloadUpdateCommand
		{
			get { return this.downloadUpdateCommand; }
			set { this.downloadUpdateCommand = value; }
		}

		private ICommand remindNextTimeCommand;
		public ICommand RemindNextTimeCommand
		{
			get { return this.remindNextTimeCommand; }
			set { this.remindNextTimeCommand = value; }
		}

		private void OnDownloadUpdate()
		{
			// The message closes before the link is opened, so the prompt is dismissed even if
			// opening the browser fails.
			DialogService.CloseMessage(this);
			BrowserUtils.OpenUrl(this.update.DownloadLink.ToString());
		}

		private void OnRemindNextTime()
		{
			DialogService.CloseMessage(this);
		}
	}
}
