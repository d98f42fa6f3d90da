/*
 * Builds the right-click menu for the server file grid each time it opens, using the current state
 * of the grid's view model. The menu is cancelled when the event has no DataGrid sender, view
 * model or ContextMenu owner, when the grid is empty, or when its only entry is a directory.
 * Otherwise a fresh list of items, bound to view-model commands, replaces the menu's contents.
 * Which items appear depends on the selection count, the connected server model, the URM
 * destination path, the active ports and the selected file's transfer status.
 */
using System.Windows;
using System.Windows.Controls;
using RecControl.ViewModels;
using System.Windows.Threading;
using System.Linq;

using Ingest.Device;
using LangResource;
using RecControl.Models;
using Utility;
using System;

using System.Collections.Generic;



namespace RecControl.Views.Controls
{
	/// <summary>
	/// ServerListControl.xaml の相互作用ロジック
	/// </summary>
	public partial class ServerListControl : UserControl
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ServerListControl()
		{
			InitializeComponent();
		}
		#endregion

		#region コンテキストメニューの選択イベント
		private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// sender が DataGrid か確認
			DataGrid dataGrid = sender as DataGrid;
			if (dataGrid == null)
			{
				// Setting Handled in ContextMenuOpening cancels the menu, so each guard below
				// opens no menu at all.
				e.Handled = true;
				return;
			}

			// DataGridのDataContext → ServerListControlViewModel
			ServerListControlViewModel serverList = dataGrid.DataContext as ServerListControlViewModel;
			if (serverList == null)
			{
				e.Handled = true;
				return;
			}

			// ContextMenuが設定されているオブジェクトか
			FrameworkElement element = e.Source as FrameworkElement;
			if (element == null || element.ContextMenu == null)
			{
				e.Handled = true;
				return;
			}

			// 空の場合は無効
			// DataGrid の欠片を右クリックするとこうなる
			if(dataGrid.Items.Count == 0)
			{
				e.Handled = true;
				return;
			}

			// ミラー=フォルダの場合、無効
			if ((dataGrid.Items.Count == 1) && (serverList.FileInfoCollection.First().Type == FileSystemType.Directory))
			{
				// This checks the first element of FileInfoCollection, not the grid row. When it
				// is a directory and is the only row, there is nothing to act on.
				e.Handled = true;
				return;
			}

			// サブメニュー作成
			List<MenuItem> subMenus = new List<MenuItem>();

			// 削除
			subMenus.Add(new MenuItem() { Header = XmlResources.GetXmlResources().ServerListDeleteContextMenu, Command = serverList.DeleteConfirmCommand });

			// Rename, partial transfer and play act on one file, so they are added only when
			// exactly one row is selected.
			if (serverList.SelectedFileInfoCollection.Count == 1)
			{
				// リネーム
				subMenus.Add(new MenuItem() { Header = XmlResources.GetXmlResources().ServerListRenameContextMenu, Command = serverList.RenameConfirmCommand });

				// 部分転送
				int serverid = RecControl.Models.ServerConnectionManager.GetInstance().CurrentServerID;
				Ingest.Device.ServerModel currentServerModel = RecControl.Models.ServerConnectionManager.GetInstance().GetServerModel(serverid);
				string mppDstPath = serverList.urmDstPath;
				// Partial transfer is offered only on these three models, and only when urmDstPath
				// is non-empty; the path is logged when the item is added.
				if (currentServerModel == ServerModel.HDCU3500
					|| currentServerModel == ServerModel.HDCU5000
					|| currentServerModel == ServerModel.HDCU5500)
				{
					if (!String.IsNullOrEmpty(mppDstPath))
					{
						Logger.WriteInfo("URM DestPath = {0}", mppDstPath);
						subMenus.Add(new MenuItem() { Header = XmlResources.GetXmlResources().ServerListPartialTransferContextMenu, Command = serverList.PartialTransferConfirmCommand });
					}
				}

				// 再生
				MenuItem PlayHeader = new MenuItem();
				PlayHeader.Header = XmlResources.GetXmlResources().ServerListPlayContextMenu;
				// The play entry has no command of its own and only opens a submenu of ports.
				PlayHeader.Command = null;
				foreach (int portno in serverList.GetActivePortIdList())
				{
					// Labels are one-based while the command parameter keeps the zero-based port.
					// For example, active ports 0 and 2 give labels formatted with 1 and 3 and
					// parameters 0 and 2.
					PlayHeader.Items.Add(new MenuItem()
					{
						Header = string.Format(XmlResources.GetXmlResources().PlayPortPrefix, portno + 1),
						Command = serverList.OpenPlayCommand,
						CommandParameter = portno
					});
				}
				// This model comes from CurrentServerModel, whereas the partial-transfer check
				// used GetServerModel with CurrentServerID.
				Ingest.Device.ServerModel curm = RecControl.Models.ServerConnectionManager.GetInstance().CurrentServerModel;
				if ((curm == ServerModel.HDCU5000)
					|| (curm == ServerModel.HDCU5500)
					|| (curm == ServerModel.HDCU3500))
				{
					foreach (int portno in serverList.GetRPPortIdList())
					{
						// Every RP port gets the same label, so only the CommandParameter tells
						// the entries apart.
						PlayHeader.Items.Add(new MenuItem() { Header = string.Format(XmlResources.GetXmlResources().RpPortDisplay), Command = serverList.OpenPlayCommand, CommandParameter = portno });
					}
				}
				subMenus.Add(PlayHeader);
			}

			// 全選択
			subMenus.Add(new MenuItem() { Header = XmlResources.GetXmlResources().ServerListAllSelectContextMenu, Command = serverList.SelectAllItemCommand });

			// リフレッシュ
			subMenus.Add(new MenuItem() { Header = XmlResources.GetXmlResources().ServerListRefreshContextMenu, Command = serverList.RefreshCommand });

			if (serverList.SelectedFileInfoCollection.Count == 1)
			{
				FileInfoViewModel selectedFileInfo = serverList.SelectedFileInfoCollection[0];
				// Transfer stop appears only for a single selected file that is waiting,
				// transferring or retrieving.
				if ((selectedFileInfo.TransferStatus == TransferStatus.Waiting) || (selectedFileInfo.TransferStatus == TransferStatus.Transferring) || (selectedFileInfo.TransferStatus == TransferStatus.Retrieving))
				{
					// 転送中断
					subMenus.Add(new MenuItem() { Header = XmlResources.GetXmlResources().ServerListTransferStopContextMenu, Command = serverList.TransferStopCommand });
				}
			}

			// メニュー作成
			element.ContextMenu.Items.Clear();
			// The items were cleared just before this loop, so entries from an earlier opening do
			// not accumulate. The order added above is the order shown.
			foreach (var x in subMenus)
			{
				element.ContextMenu.Items.Add(x);
			}
		}
		#endregion
	}
}
