/*
 * Gathers what an about screen shows. The icon path is a fixed resource path. The display name,
 * version and instance id are read once from AppService.CurrentApp in the constructor.
 */
using System;
using Common.Foundation;
using VALMEBEX.Client.Services;

namespace VALMEBEX.Client.ViewModels
{
	public class AboutViewModel : ObservableObject
	{
		public AboutViewModel()
		{
			this.IconPath = "pack://application:,,,/Images/abscaner.ico";
			AppName = AppService.CurrentApp.DisplayName;
			AppVersion = AppService.CurrentApp.Version;
			InstanceId = AppService.CurrentApp.InstanceId;
		}

		private string iconPath;
		/// <summary>
		/// These setters raise no property-change notification, so values assigned after a binding
		/// has read them will not reach the view.
		/// </summary>
		public string IconPath
		{
			get { return this.iconPath; }
			set { this.iconPath = value; }
		}

		private string appName;
		public string AppName
		{
			get { return this.appName; }
			set { this.appName = value; }
		}

		private string appVersion;
		public string AppVersion
		{
			get { return this.appVersion; }
			set { this.appVersion = value; }
		}

		private string instanceId;
		public string InstanceId
		{
			get { return this.instanceId; }
			set { this.instanceId = value; }
		}
	}
}
