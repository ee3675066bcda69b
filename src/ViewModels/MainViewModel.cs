/*
 * Drives the main window through three scan stages held in CurrentScanStage: start, progress and
 * result, each backed by one view model created in the constructor. Starting a scan copies the
 * selected browser into the progress view model and moves to Progress. Its Finished event copies
 * the results to the result view model and moves to Result, while Cancelled and ScanAgain return
 * to Start. It also sets itself as DialogService.Main and opens a settings page that receives the
 * exit command.
 */
using System;
using System.Windows.Input;

using Common.Foundation;

using VALMEBEX.Client.Model;
using VALMEBEX.Client.Services;

namespace VALMEBEX.Client.ViewModels
{
	public class MainViewModel : ObservableObject
	{
		public EventHandler Closing;

		private readonly ICommand exitAppCommand;

		public MainViewModel()
		{
			DialogService.Main = this;
			this.exitAppCommand = new DelegateCommand(this.SelfClosing);
			this.ShowSettings = new DelegateCommand(this.DoShowSettings);

			this.startStageViewModel = new ScanStartViewModel { StartScan = new DelegateCommand(this.DoScan) };
			this.progressStageViewModel = new ScanProgressViewModel();
			this.progressStageViewModel.Finished += this.OnProgressFinished;
			this.progressStageViewModel.Cancelled += this.OnCancelScan;
			this.resultAndFinishStageViewModel = new ScanResultAndFinishViewModel();
			this.resultAndFinishStageViewModel.ScanAgain += this.ScanAgain;

			// Assigned through the property so both the stage and CurrentStageViewModel
			// notifications fire from the start.
			this.CurrentScanStage = ScanStage.Start;
		}

		#region  ViewModels
		private ScanStage currentScanStage;
		public ScanStage CurrentScanStage
		{
			get { return this.currentScanStage; }
			set
			{
				this.currentScanStage = value;
				RaisePropertyChanged(() => this.CurrentScanStage);
				// CurrentStageViewModel is computed from the stage and has no setter, so without
				// this notification bindings would keep showing the previous stage's view model.
				RaisePropertyChanged(() => this.CurrentStageViewModel);
			}
		}

		private ScanStartViewModel startStageViewModel;
		private ScanProgressViewModel progressStageViewModel;
		private ScanResultAndFinishViewModel resultAndFinishStageViewModel;

		public ObservableObject CurrentStageViewModel
		{
			get
			{
				switch (this.CurrentScanStage)
				{
					case ScanStage.Start:
						return this.startStageViewModel;
					case ScanStage.Progress:
						// Run is called on every read while the stage is Progress, so the scan
						// starts when bindings re-read this property after the stage changes.
						progressStageViewModel.Run();
						return this.progressStageViewModel;
					case ScanStage.Result:
						return this.resultAndFinishStageViewModel;
					default:
						// Only the three stages above are handled, and any other value throws when
						// the property is read.
						throw new ArgumentOutOfRangeException();
				}
			}
		}
		#endregion
		
		#region Public Properties				
        private bool areSettingsVisible;
        public bool AreSettingsVisible
        {
            get { return this.areSettingsVisible; }
            set
            {
                // Returns early on an unchanged value, so repeated assignments raise no
                // notification.
                if (this.areSettingsVisible == value) return;
                this.areSettingsVisible = value;
                RaisePropertyChanged(() => this.AreSettingsVisible);
            }
        }

		private ICommand showHelp;
		public ICommand ShowHelp
		{
			get { return this.showHelp; }
			set { this.showHelp = value; }
		}
		
		private ICommand showSettings;
		public ICommand ShowSettings
		{
			get { return this.showSettings; }
			set { this.showSettings = value; }
		}

        private ObservableObject settingsPage;
        public ObservableObject SettingsPage
        {
            get { return this.settingsPage; }
            set
            {
                this.settingsPage = value;
                RaisePropertyChanged(() => this.SettingsPage);
            }
        }

		private ObservableObject message;
		public ObservableObject Message
		{
			get { return this.message; }
			set
			{
				this.message = value;
				RaisePropertyChanged(() => this.Message);
				// HasMessage is derived from Message and has no backing field, so its notification
				// must be raised here.
				RaisePropertyChanged(() => this.HasMessage);
			}
		}

        public bool HasMessage
        {
            get { return this.Message != null; }
        }
        #endregion
        
        /// <summary>
        /// Runs when exitAppCommand executes, which is the command handed to each settings page.
        /// </summary>
        private void SelfClosing()
        {
            EventHandler handler = Closing;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void DoShowSettings()
        {
            this.AreSettingsVisible = true;
            // A new settings page is built every time settings are shown. It receives this view
            // model and the exit command, so it can raise Closing through SelfClosing.
            this.SettingsPage = new SettingsPrimaryViewModel(this, exitAppCommand);
        }

		private void DoScan()
		{
			// The browser is set before the stage change, because the change leads to Run being
			// called when CurrentStageViewModel is read.
			progressStageViewModel.Browser = startStageViewModel.SelectedBrowser;
			CurrentScanStage = ScanStage.Progress;
		}

		private void OnProgressFinished(object s, EventArgs e)
		{
			// Results are copied before the stage switch so the result view model already holds
			// them when it becomes current.
			resultAndFinishStageViewModel.Results = progressStageViewModel.Results;
			CurrentScanStage = ScanStage.Result;
		}

		private void ScanAgain(object s, EventArgs e)
		{
			CurrentScanStage = ScanStage.Start;
		}

		private void OnCancelScan()
		{
			CurrentScanStage = ScanStage.Start;
		}

    }
}
