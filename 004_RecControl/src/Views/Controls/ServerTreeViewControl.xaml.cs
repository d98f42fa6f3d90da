/*
 * Handles mouse input on the server tree. A right-click selects a node that has a defined server
 * ID, left-clicks clear the selection on nodes without one, and the mouse wheel is passed up to
 * the enclosing elements instead of scrolling the tree.
 */
using RecControl.Models;
using RecControl.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utility;

namespace RecControl.Views.Controls
{
	/// <summary>
	/// ServerTreeViewControl.xaml の相互作用ロジック
	/// </summary>
	public partial class ServerTreeViewControl : UserControl
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ServerTreeViewControl()
		{
			InitializeComponent();
		}
		#endregion

		#region マウス右ボタン押下時のイベント
		/// <summary>
		/// マウス右ボタン押下時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			var treeViewItem = sender as TreeViewItem;
			var vmTreeViewItem = treeViewItem.Header as ServerTreeViewItemViewModel;

			// TreeViewItemであるか、かつ、不正なIDの場合は処理しない
			if ((treeViewItem != null)
				&& (vmTreeViewItem.ServerId != Ingest.Data.ServerInfo.UndefinedServerId)
				&& treeViewItem.IsSelectionActive)

			{
				// サーバーノードのみ有効
				treeViewItem.IsSelected = true;
				// Marked handled only after selecting, so the node under the cursor is the
				// selected one when the right-click goes on.
				e.Handled = true;
			}
		}
		#endregion

		#region マウス左ボタン押下時のイベント
		/// <summary>
		/// マウス左ボタン押下時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// 不正なIDの場合は選択を解除
			var treeViewItem = sender as TreeViewItem;
			var vmTreeViewItem = treeViewItem.Header as ServerTreeViewItemViewModel;
			if ((treeViewItem == null) || (vmTreeViewItem.ServerId == Ingest.Data.ServerInfo.UndefinedServerId))
			{
				// Nodes with UndefinedServerId cannot stay selected. The event is left unhandled
				// so that other handlers still receive it.
				treeViewItem.IsSelected = false;
				e.Handled = false;

			}
		}
		#endregion

		private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Stops the element's own wheel handling.
			e.Handled = true;

			// A copy of the event is raised as the bubbling MouseWheel from the sender. It travels
			// to the ancestors, so an outer scroll viewer scrolls the page.
			var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
			{
				RoutedEvent = UIElement.MouseWheelEvent
			};
			((UIElement)sender).RaiseEvent(eventArg);
		}
	}
}
