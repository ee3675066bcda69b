/*
 * Code-behind for the ScanFinishView user control, whose constructor only loads its XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALMEBEX.Client.Views
{
    /// <summary>
    /// ScanFinishView
    /// </summary>
    public partial class ScanFinishView : UserControl
    {
	    public ScanFinishView()
	    {
		    InitializeComponent();
	    }
    }
}
