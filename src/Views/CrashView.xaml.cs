using System.Windows.Controls;

namespace VALMEBEX.Client.Views
{
	/// <summary>
	/// Interaction logic for CrashView.xaml
	/// </summary>
	public partial class CrashView : UserControl
	{
		/// <summary>
		/// Loads the crash screen markup; this view has no logic of its own.
		/// </summary>
		public CrashView()
		{
			InitializeComponent();
		}
	}
}
