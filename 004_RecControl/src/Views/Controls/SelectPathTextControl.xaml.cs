/*
 * Code-behind of the path input control: a plain UserControl whose constructor just loads the XAML
 * layout.
 */
using System.Windows.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// SelectPathTextControl.xaml の相互作用ロジック (SelectPathTextControlViewModel のパス入力と参照ボタン)
    /// </summary>
    public partial class SelectPathTextControl : UserControl
    {
        public SelectPathTextControl()
        {
            InitializeComponent();
        }
    }
}
