using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RecControl.ViewModels;
using Utility;
using RecControl.Models;
using System.Windows.Input;


namespace RecControl.Views.Controls
{
	/// <summary>
	/// RecPanel.xaml の相互作用ロジック
	/// </summary>
	public partial class RecPanel : UserControl
	{
		/// <summary>
		/// A port is chosen for Select REC by Ctrl+click only, so a plain press (REC/STOP included) leaves the choice as it is.
		/// </summary>
		public static readonly List<ModifierKeys> SelectModifierKeys = new List<ModifierKeys> { ModifierKeys.Control };

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RecPanel()
		{
			InitializeComponent();
        }
        #endregion

        #region チェックボックスのキーイベント
        private void OnCheckBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region チェックボックスのキーイベント
        private void OnCheckBoxPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckBox checkBox = sender as CheckBox;
                checkBox.IsChecked = !checkBox.IsChecked;
            }
        }
        #endregion
    }
}
