/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML-defined layout, whose
 * behaviour sits in the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using RecControl.ViewModels;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// CCUSettingAutoTransferControl.xaml の相互作用ロジック
    /// </summary>
    public partial class CCUSettingAutoTransferControl : UserControl
    {
        public CCUSettingAutoTransferControl()
        {
            InitializeComponent();
        }

    }
}
