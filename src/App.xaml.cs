/*
 * Catches exceptions that reach the UI dispatcher and shows them in a modal crash window.
 */
using System.Windows;
using System.Windows.Threading;
using VALMEBEX.Client.ViewModels;
using VALMEBEX.Client.Views;

namespace VALMEBEX.Client
{
    /// <summary>
    /// Starts the program with its main window; an unhandled exception opens the crash window.
    /// </summary>
    public partial class App : Application
    {
        private void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marked handled so WPF does not end the process itself; the program ends only when
            // the crash view raises Closing.
            e.Handled = true;
            var crash = new CrashViewModel(e.Exception);
            var window = new Window
            {
                Title = Client.Properties.Resources.App_Title,
                Content = new CrashView { DataContext = crash },
                Width = 600,
                Height = 400,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // Subscribed before ShowDialog, because ShowDialog blocks until the window closes.
            crash.Closing += (s, a) => this.Shutdown();
            window.ShowDialog();
        }
    }
}
