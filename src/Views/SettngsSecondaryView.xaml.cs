using System.Windows.Controls;

namespace VALMEBEX.Client.Views
{
	/// <summary>
	/// Interaction logic for SettngsSecondaryView.xaml
	/// </summary>
	public partial class SettngsSecondaryView : UserControl
	{
		/// <summary>
		/// Loads the secondary settings markup; this view has no logic of its own.
		/// </summary>
		public SettngsSecondaryView()
		{
			InitializeComponent();
		}
	}
}
