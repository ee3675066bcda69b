using System.Windows.Controls;

namespace VALMEBEX.Client.Views
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : UserControl
    {
        /// <summary>
        /// Loads the about screen markup; this view has no logic of its own.
        /// </summary>
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
