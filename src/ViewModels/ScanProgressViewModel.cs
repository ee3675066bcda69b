using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Foundation;
using VALMEBEX.Client.Engine;
using VALMEBEX.Client.Properties;

namespace VALMEBEX.Client.ViewModels
{
	/// <summary>
	/// Runs the checkers over the chosen browser's bookmarks, one after the other, off the UI thread.
	/// </summary>
	public class ScanProgressViewModel : ObservableObject
	{
		private BrowserViewModel browser;
		private bool started;
		private CancellationTokenSource cancellation;

		public ScanProgressViewModel()
		{
			this.Cancel = new DelegateCommand(this.OnCancel);
		}

		public event EventHandler Finished;

		public event Action Cancelled;

		/// <summary>
		/// The browser to scan; setting it readies the next Run.
		/// </summary>
		public BrowserViewModel Browser
		{
			get { return this.browser; }
			set
			{
				this.browser = value;
				this.started = false;
			}
		}

		public string Title
		{
			get { return Resources.ScanProgress_Title; }
		}

		public List<BookmarkCheckerViewModel> Checkers { get; private set; }

		public List<ValidationResult> Results { get; private set; }

		public ICommand Cancel { get; private set; }

		/// <summary>
		/// Starts the scan of Browser; while that scan is under way or done, it starts none.
		/// </summary>
		public void Run()
		{
			if (this.started)
				return;
			this.started = true;

			var cancellation = this.cancellation = new CancellationTokenSource();
			var context = SynchronizationContext.Current ?? new SynchronizationContext();
			var storage = this.Browser.Storage;
			var checkers = new List<BookmarkCheckerViewModel>
			{
				new BookmarkCheckerViewModel(new DuplicatesChecker(), Resources.DuplicatesChecker_Name, Resources.DuplicatesChecker_Desc),
				new BookmarkCheckerViewModel(new HttpResponseChecker(), Resources.HttpResponseChecker_Name, Resources.HttpResponseChecker_Desc)
			};
			var results = new List<ValidationResult>();
			this.Checkers = checkers;
			this.Results = results;
			this.RaisePropertyChanged("Checkers");

			Task.Run(() =>
			{
				try
				{
					var bookmarks = storage.GetBookmarks().ToList();
					foreach (var checker in checkers.TakeWhile(c => !cancellation.IsCancellationRequested))
						results.Add(checker.Run(bookmarks));
				}
				catch (Exception e)
				{
					// Shown by the crash window, as any unhandled exception of the UI thread.
					context.Post(_ => ExceptionDispatchInfo.Capture(e).Throw(), null);
					return;
				}

				context.Post(_ =>
				{
					EventHandler handler = this.Finished;
					if (!cancellation.IsCancellationRequested && handler != null)
						handler(this, EventArgs.Empty);
				}, null);
			});
		}

		private void OnCancel()
		{
			this.cancellation.Cancel();
			foreach (var checker in this.Checkers)
				checker.Checker.CancelValidate();

			Action handler = this.Cancelled;
			if (handler != null)
				handler();
		}
	}
}
