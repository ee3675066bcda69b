using Common.Foundation;
using VALMEBEX.Client.ViewModels;

namespace VALMEBEX.Client.Services
{
    /// <summary>
    /// Shows message dialogs in the main window.
    /// </summary>
    public static class DialogService
    {
        /// <summary>
        /// The main window's view model, which registers itself.
        /// </summary>
        internal static MainViewModel Main { get; set; }

        public static void ShowMessage(string message)
        {
            Main.Message = new ErrorViewModel { Message = message };
        }

        public static void CloseMessage(ObservableObject dialog)
        {
            if (Main.Message == dialog)
                Main.Message = null;
        }
    }
}
