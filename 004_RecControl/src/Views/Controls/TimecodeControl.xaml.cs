/*
 * Code-behind for the timecode display. It sets the view model's IsJumpMode whenever the editable
 * Grid gets focus and clears it when focus is lost. Clicking an editable grid enters jump mode and
 * moves keyboard focus to the grid. Losing focus while in jump mode runs EscapeKeyCommand to leave
 * editing. Arrow keys on a checked radio button move the check to its siblings.
 */
using Utility;
using RecControl.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace RecControl.Views.Controls
{
	/// <summary>
	/// TimecodeControl.xaml の相互作用ロジック
	/// </summary>
	public partial class TimecodeControl : UserControl
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TimecodeControl()
		{
			InitializeComponent();
		}
		#endregion
		/// <summary>
		/// マウスカーソル
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseDown(object sender, MouseButtonEventArgs e)
		{

			Grid grid = sender as Grid;
			if (grid == null)
			{
				return;
			}

			TimecodeViewModel vm = grid.DataContext as TimecodeViewModel;
			if (vm == null)
			{
				return;
			}

			if (vm.IsEditable == true)
			{
				// Keyboard.Focus below also raises GotFocus, which sets the same flag again.
				vm.IsJumpMode = true;

				//フォーカスを当てると、テキストボックスが編集可能になる。
				System.Windows.Input.Keyboard.Focus(grid);
				// Handled, so the enclosing list item does not take the focus back and end the entry.
				e.Handled = true;
			}
		}
		/// <summary>
		/// フォーカス外れた時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			Grid grid = sender as Grid;
			if (grid == null)
			{
				return;
			}

			TimecodeViewModel vm = grid.DataContext as TimecodeViewModel;
			if (vm == null)
			{
				return;
			}

			if (vm.IsEditable == true)
			{
				// Runs Escape only if jump mode is still set. This ends an unfinished entry when
				// focus moves elsewhere.
				if (true == vm.IsJumpMode)
				{
					vm.IsJumpMode = false;
					vm.EscapeKeyCommand.Execute();
				}
			}
		}
		/// <summary>
		/// フォーカスあたった時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnGotFocus(object sender, RoutedEventArgs e)
		{
			Grid grid = sender as Grid;
			if (grid == null)
			{
				return;
			}

			TimecodeViewModel vm = grid.DataContext as TimecodeViewModel;
			if (vm == null)
			{
				return;
			}

			if (vm.IsEditable == true)
			{
				// Covers focus arriving by keyboard as well as by click.
				vm.IsJumpMode = true;
			}
		}
		/// <summary>
		/// PreviewKeyDownイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			RadioButton radioButton = sender as RadioButton;
			if (radioButton != null)
			{
				if (radioButton.IsChecked.Value)
				{
					// Any of the four arrows acts alike; the direction does not matter.
					if ((Key.Up == e.Key) || (Key.Down == e.Key) || (Key.Right == e.Key) || (Key.Left == e.Key))
					{
						DependencyObject parent = VisualTreeHelper.GetParent(radioButton);
						int count = VisualTreeHelper.GetChildrenCount(parent);
						// Checks and focuses every other RadioButton that shares the visual
						// parent. With two siblings, an arrow moves to the other one; with more,
						// focus ends on the last one visited.
						for (int i = 0; i < count; i++)
						{
							RadioButton other = VisualTreeHelper.GetChild(parent, i) as RadioButton;
							if ((other != null) && (radioButton != other))
							{
								other.IsChecked = true;
								other.Focus();
							}
						}
						// Handled so that WPF's default arrow-key focus navigation does not also
						// run.
						e.Handled = true;
					}
				}
			}
		}
	}
}
