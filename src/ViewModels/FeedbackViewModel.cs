/*
 * Collects a feedback message and, when the Send command runs, sends it with the current app
 * through a new SupportClient, then hides the settings panel. Settings must be assigned before
 * Send runs, because OnSend calls it after sending.
 */
using System.Windows.Input;
using VALMEBEX.Client.Services;
using Common.Foundation;
using VALMEBEX.Common;
using VALMEBEX.Client.OnlineServices;

namespace VALMEBEX.Client.ViewModels
{
    public class FeedbackViewModel : ObservableObject
    {
        public FeedbackViewModel()
        {
            this.Send = new DelegateCommand(this.OnSend);
        }

        private ICommand send;
        public ICommand Send
        {
            get { return send; }
            set { send = value; }
        }

        private string message;
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        private void OnSend()
        {
            // Messages that are null, empty or only whitespace are dropped without sending, and
            // the settings panel stays open.
            if (string.IsNullOrWhiteSpace(Message))
                return;
            
            var client = new SupportClient();
            var request = new FeedbackInfo()
            {
                App = AppService.CurrentApp,
                Message = Message
            };
            
            client.SendFeedback(request);
            // Runs only after SendFeedback returns, so if that call throws, the panel stays open.
            Settings.HideSettings();
        }

        private SettingsPrimaryViewModel settings;
        public SettingsPrimaryViewModel Settings
        {
            get { return settings; }
            set { settings = value; }
        }
    }
}
