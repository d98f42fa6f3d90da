/*
 * Code-behind for the custom name rule macro insertion dialog; the constructor only loads its XAML
 * layout.
 */
using ProUI.Controls;

namespace RecControl.Views
{
    /// <summary>
    /// InsertCustomNameRuleMacroDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class InsertCustomNameRuleMacroDialog : CustomWindow
    {
        public InsertCustomNameRuleMacroDialog()
        {
            InitializeComponent();
        }
    }
}
