/*
 * Code-behind for the recording control. Enter on one of its check boxes works like a click: the
 * key-down is consumed in the preview phase and the check state is flipped on key-up, once for
 * each press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using RecControl.ViewModels;

namespace RecControl.Views.Controls
{
	/// <summary>
	/// RecordingControl.xaml の相互作用ロジック
	/// </summary>
	public partial class RecordingControl : UserControl
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RecordingControl()
		{
            InitializeComponent();
		}
		#endregion

        #region CheckBoxのキーイベント
        private void OnCheckBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Keeps the Enter press from going on to other KeyDown handlers, so only the
                // release below changes the box.
                e.Handled = true;
            }
        }
        #endregion

        #region CheckBoxのキーイベント
        private void OnCheckBoxPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckBox checkBox = sender as CheckBox;
                // true becomes false and false becomes true; null stays null.
                checkBox.IsChecked = !checkBox.IsChecked;
            }
        }
        #endregion
    }
}
