/*
 * Holds an error message and exception for a dialog and exposes Send and Close commands; both
 * handlers pass this view model to DialogService.CloseMessage, so either one dismisses the dialog.
 */
using System;

using Common.Foundation;
using System.Windows.Input;
using VALMEBEX.Client.Services;

namespace VALMEBEX.Client.ViewModels
{
    public class ErrorViewModel : ObservableObject
    {
        public ErrorViewModel()
        {
            // The commands are created here, so Send and Close are non-null unless a caller
            // replaces them through their setters.
            this.Send = new DelegateCommand(this.SendMessage);
            this.Close = new DelegateCommand(this.CloseMessage);
        }

        private string message;
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        private Exception exception;
        public Exception Execption
        {
            get { return this.exception; }
            set { this.exception = value; }
        }


        private ICommand sendMessage;
        public ICommand Send
        {
            get { return this.sendMessage; }
            set { this.sendMessage = value; }
        }

        private ICommand closeMessage;
        public ICommand Close
        {
            get { return this.closeMessage; }
            set { this.closeMessage = value; }
        }

        /// <summary>
        /// This only closes the dialog; Message and Execption are not read here.
        /// </summary>
        private void SendMessage()
        {
            DialogService.CloseMessage(this);
        }


        private void CloseMessage()
        {
            DialogService.CloseMessage(this);
        }
    }
}
