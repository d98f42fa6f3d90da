/*
 * Code-behind for a WPF user control that only loads its layout from XAML and adds no logic of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using RecControl.ViewModels;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// AudioLevelControl.xaml の相互作用ロジック
    /// </summary>
    public partial class AudioLevelControl : UserControl
    {
		public AudioLevelControl()
		{
            this.InitializeComponent();
        }
    }
}
