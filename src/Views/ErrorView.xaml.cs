using System.Windows.Controls;

namespace VALMEBEX.Client.Views
{
	/// <summary>
	/// Interaction logic for ErrorView.xaml
	/// </summary>
	public partial class ErrorView : UserControl
	{
		/// <summary>
		/// Loads the error screen markup; this view has no logic of its own.
		/// </summary>
		public ErrorView()
		{
			InitializeComponent();
		}
	}
}
