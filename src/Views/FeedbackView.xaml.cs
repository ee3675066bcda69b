using System.Windows.Controls;

namespace VALMEBEX.Client.Views
{
	/// <summary>
	/// Interaction logic for FeedbackView.xaml
	/// </summary>
	public partial class FeedbackView : UserControl
	{
		/// <summary>
		/// Loads the feedback screen markup; this view has no logic of its own.
		/// </summary>
		public FeedbackView()
		{
			InitializeComponent();
		}
	}
}
