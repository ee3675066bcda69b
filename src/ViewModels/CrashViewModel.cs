/*
 * Backs a crash window built around one unhandled exception, whose full ToString text is exposed
 * as Error. Both commands end by raising Closing. The send command first reports that text, with
 * the current app info, through SupportClient.ReportError. Sending runs synchronously before the
 * close request, so the window is asked to close only after ReportError returns, and not at all if
 * it throws.
 */
using System;
using System.Windows.Input;

using Common.Foundation;

using VALMEBEX.Client.OnlineServices;
using VALMEBEX.Client.Services;
using VALMEBEX.Common;

namespace VALMEBEX.Client.ViewModels
{
	/// <summary>
	/// The view-model of the crash window
	/// </summary>
	public class CrashViewModel : ObservableObject
	{
		/// <summary>
		/// RequestClose copies this public delegate to a local before the null check, so the check
		/// and the call see the same handlers.
		/// </summary>
		public EventHandler Closing;

		public CrashViewModel(Exception unhandledExecption)
		{
			this.UnhandledExecption = unhandledExecption;
			this.SendAndExit = new DelegateCommand(this.DoSendAndExit);
			this.DontSendAndExit = new DelegateCommand(this.DoDontSendAndExit);
		}

		private Exception unhandledExecption;
		public Exception UnhandledExecption
		{
			get { return this.unhandledExecption; }
			private set { this.unhandledExecption = value; }
		}

		/// <summary>
		/// Built from the stored exception on every read, so an instance created with a null
		/// exception throws when Error is read.
		/// </summary>
		public string Error
		{
			get { return this.UnhandledExecption.ToString(); }
		}

		private bool hasMessage;
		public bool HasMessage
		{
			get { return this.hasMessage; }
			set { this.hasMessage = value; }
		}

		private bool isDebugMode;
		public bool IsDebugMode
		{
			get { return this.isDebugMode; }
			set { this.isDebugMode = value; }
		}

		private ICommand sendAndExit;
		public ICommand SendAndExit
		{
			get { return this.sendAndExit; }
			set { this.sendAndExit = value; }
		}

		private ICommand dontSendAndExit;
		public ICommand DontSendAndExit
		{
			get { return this.dontSendAndExit; }
			set { this.dontSendAndExit = value; }
		}

		private void DoSendAndExit()
		{
			this.Send();
			this.RequestClose();
		}

		private void Send()
		{
			var info = this.GenerateReport();
			var client = new SupportClient();
			client.ReportError(info);
		}

		/// <summary>
		/// A fresh report is built on each send, pairing the current app object with the exception
		/// text.
		/// </summary>
		private ErrorInfo GenerateReport()
		{
			return new ErrorInfo
			{
				App = AppService.CurrentApp,
				Message = this.Error
			};
		}

		private void DoDontSendAndExit()
		{
			this.RequestClose();
		}

		private void RequestClose()
		{
			EventHandler handler = Closing;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
