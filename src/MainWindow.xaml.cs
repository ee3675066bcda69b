/*
 * Creates a MainViewModel as its DataContext and closes the window when that view model raises
 * Closing.
 */
using System.Windows;
using VALMEBEX.Client.ViewModels;

namespace VALMEBEX.Client
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            var main = new MainViewModel();
            main.Closing += (s, e) => this.Close();
            this.DataContext = main;
        }
    }
}
