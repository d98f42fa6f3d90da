/*
 * Code-behind for a CustomWindow dialog defined in XAML; the constructor only loads that markup.
 */
using ProUI.Controls;

using System.Windows;
using System.Windows.Controls;

using RecControl.ViewModels;


namespace RecControl.Views
{
	public partial class CCUInsertCustomNameRuleMacroDialog : CustomWindow
	{
		public CCUInsertCustomNameRuleMacroDialog()
		{
			InitializeComponent();
		}
	}
}
