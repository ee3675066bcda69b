/*
 * Code-behind for a WPF user control. Its constructor only loads the content defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALMEBEX.Client.Views
{
    /// <summary>
    /// Interaction logic for BadBookmarksView.xaml
    /// </summary>
    public partial class BadBookmarksView : UserControl
    {
        public BadBookmarksView()
        {
            InitializeComponent();
        }
    }
}
