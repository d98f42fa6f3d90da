/*
 * Code-behind for the playback panel that makes Enter toggle its check boxes. The preview key-down
 * for Enter is swallowed, and the check state flips only when the key is released.
 */
using LangResource;
using RecControl.Models;
using RecControl.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Utility;

using System.Windows.Input;

namespace RecControl.Views.Controls
{
	/// <summary>
	/// PlaybackPanel.xaml の相互作用ロジック
	/// </summary>
	public partial class PlaybackPanel : UserControl
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlaybackPanel()
		{
			InitializeComponent();
		}
		#endregion

		#region チェックボックスのキーイベント
		private void OnCheckBoxPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// Handling the preview stops the bubbling KeyDown from reaching handlers, so
				// auto-repeat while Enter is held does nothing.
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
				// Flips once per release. If the value is null (indeterminate), the lifted
				// negation leaves it null.
				checkBox.IsChecked = !checkBox.IsChecked;
			}
		}
		#endregion
	}
}
