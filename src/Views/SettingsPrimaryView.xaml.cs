using System.Windows.Controls;

namespace VALMEBEX.Client.Views
{
	/// <summary>
	/// Interaction logic for SettingsPrimaryView.xaml
	/// </summary>
	public partial class SettingsPrimaryView : UserControl
	{
		/// <summary>
		/// Loads the primary settings markup; this view has no logic of its own.
		/// </summary>
		public SettingsPrimaryView()
		{
			InitializeComponent();
		}
	}
}
