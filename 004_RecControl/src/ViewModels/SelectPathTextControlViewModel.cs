/*
 * Backs a path text box that has a reference button. PathCommand runs PathAction, which opens a
 * folder or file selection dialog and writes the chosen path back into PathContent. IsFileVisible
 * decides which dialog opens: when true, a local FolderSelectDialog lists files with
 * VisibleExtension; when false, the model of the server given by ServerId picks between the URM
 * folder dialog and a folder-only local dialog. Setting PathContent also toggles
 * IsPathToolTipVisible, and ErrorMessenger carries the message shown when a URM server is not
 * connected. GetCurrentWindow finds the window that owns each dialog.
 */
using LangResource;
using Ingest.Device;
using Utility;
using RecControl.Views;
using RecControl.MVVM;
using RecControl.Models;
using RecControl.Behaviors;

namespace RecControl.ViewModels
{
	public class SelectPathTextControlViewModel : ViewModelBase
	{
		#region private fields

        private bool isPathToolTipVisible;
		private RecControl.MVVM.Command pathCommand;
		private bool isArchived;
		private bool isFileVisible;
		private string visibleExtension;

		private Messenger errorMessenger;
		#endregion

		#region public methods
		/// <summary>
		/// SelectPathTextControlViewModelのインスタンスを作成します。
		/// </summary>
		public SelectPathTextControlViewModel()
		{
		}

		#endregion
		/// <summary>
		/// PathContentを取得または設定します。
		/// </summary>
		public string PathContent
		{
			get { return this.pathContent; }
			set
			{
				if(this.pathContent != value)
				{
					this.pathContent = value;
					this.NotifyPropertyChanged("PathContent");

					// The tooltip is shown only while the path is non-empty; a null or empty path
					// hides it.
					this.IsPathToolTipVisible = !string.IsNullOrEmpty(value);
				}
			}
		}
		private string pathContent = string.Empty;
		/// <summary>
		/// PathCommandを取得します。
		/// </summary>
		public RecControl.MVVM.Command PathCommand
		{
			// The command is created on first read and reused afterwards, so every binding gets
			// the same instance.
			get { return pathCommand ?? (pathCommand = new MVVM.Command(PathAction)); }
		}
		/// <summary>
		/// パスのツールチップを表示するか取得、または設定します。
		/// </summary>
		public bool IsPathToolTipVisible
		{
			get{return this.isPathToolTipVisible;}
			private set
			{
				if(value != this.isPathToolTipVisible)
				{
					this.isPathToolTipVisible = value;
					this.NotifyPropertyChanged("IsPathToolTipVisible");
				}
			}
		}

		/// <summary>
		/// ファイルを表示するかどうかを示す値を取得または設定します。
		/// </summary>
		public bool IsFileVisible
		{
			get { return this.isFileVisible; }
			set
			{
				if (value != this.isFileVisible)
				{
					this.isFileVisible = value;
					this.NotifyPropertyChanged("IsFileVisible");
				}
			}
		}

		/// <summary>
		/// 表示する拡張子を取得または設定します。
		/// </summary>
		public string VisibleExtension
		{
			get { return this.visibleExtension; }
			set
			{
				if (value != this.visibleExtension)
				{
					this.visibleExtension = value;
					this.NotifyPropertyChanged("VisibleExtension");
				}
			}
		}

		/// <summary>
		/// アーカイブを有効にするかどうかを示す値を取得または設定します。
		/// </summary>
		public bool IsArchived
		{
			get { return this.isArchived; }
			set
			{
				if(value != this.isArchived)
				{
					this.isArchived = value;
					this.NotifyPropertyChanged("IsArchived");
				}
			}
		}
        
		public Messenger ErrorMessenger
		{
			get { return this.errorMessenger ?? (this.errorMessenger = new Messenger()); }
		}

		public int ServerId { get; set; }

        #region private methods
        /// <summary>
        /// パス設定用のダイアログを表示
        /// </summary>
        private void PathAction()
        {
			Logger.WriteOperation("Clicked RefarencePath Button.");
			// The connection check runs only in folder mode and only for servers that
			// ServerModelUtil classifies as URM. For a disconnected URM server an error message is
			// raised, no dialog opens and PathContent keeps its value.
			if (!this.isFileVisible) {
				if (ServerModelUtil.IsUrm (ServerConnectionManager.GetInstance ().GetServerModel (ServerId)) &&
				   !ServerConnectionManager.GetInstance().IsConnected(ServerId)) {
					this.RaiseErrorMessenger (XmlResources.GetXmlResources ().SelectPathDialogNotServerConnectedErrorMessage);
					return;
				}
			}
			// The current path is passed in as the dialog's start folder. If the dialog is
			// cancelled the same string comes back, so PathContent does not change.
			this.PathContent = this.GetFolderPathByDialog(this.PathContent);
        }

		/// <summary>
		/// UIスレッドでデバイスドライバにアクセスしないようにフォルダのパスを選択するダイアログを表示する
		/// </summary>
		private string GetFolderPathByDialog(string src)
		{
			// File mode uses the local dialog with the configured extension, whatever the server
			// model is.
			if (this.isFileVisible) {
				using (var dialogVM = new FolderSelectDialogViewModel (isFileVisible, visibleExtension)) {
					dialogVM.Caption = XmlResources.GetXmlResources ().ApplicationTitle;
					dialogVM.Message = XmlResources.GetXmlResources ().FolderSelectDialogMessageByImportServer;
					dialogVM.OKButtonContent = XmlResources.GetXmlResources ().DialogOK;
					dialogVM.CancelButtonContent = XmlResources.GetXmlResources ().DialogCANCEL;
					dialogVM.IsFileVisible = this.isFileVisible;
					dialogVM.VisibleExtension = this.visibleExtension;

					var dialog = new FolderSelectDialog ();
					dialog.Owner = this.GetCurrentWindow ();
					dialog.DataContext = dialogVM;

					dialogVM.SetCurrentFolder (src);
					var result = dialog.ShowDialog ();
					// ShowDialog returns a nullable bool; only true counts as OK, while false or
					// null keeps src.
					if (result == true) {
						Logger.WriteOperation ("Clicked FolderSelectDialog OK. path: {0}", dialogVM.SelectedItem.Path);
						src = dialogVM.SelectedItem.Path;
					}
				}
			} else {
				var model = ServerConnectionManager.GetInstance().GetIngestManager ().GetServerModel (this.ServerId);
				// HDCU3500, HDCU5500 and HDCU5000 get the URM dialog, which is built from the
				// ingest manager and the server id; any other model gets the local folder dialog.
				switch (model) {
					case ServerModel.HDCU3500:
					case ServerModel.HDCU5500:
					case ServerModel.HDCU5000:
						using (var dialogVM = new UrmFolderSelectDialogViewModel (ServerConnectionManager.GetInstance ().GetIngestManager (), this.ServerId)) {
							dialogVM.Caption = XmlResources.GetXmlResources ().ApplicationTitle;
							dialogVM.Message = XmlResources.GetXmlResources ().FolderSelectDialogMessageByAutoTransfer;
							dialogVM.OKButtonContent = XmlResources.GetXmlResources ().DialogOK;
							dialogVM.CancelButtonContent = XmlResources.GetXmlResources ().DialogCANCEL;

							var dialog = new RecControl.Views.UrmFolderSelectDialog ();
							dialog.Owner = this.GetCurrentWindow ();
							dialog.DataContext = dialogVM;

							dialogVM.SetCurrentFolder (src);
							var result = dialog.ShowDialog ();
							if (result == true) {
								// In the URM dialog, pressing OK with nothing selected clears the
								// path to an empty string instead of keeping the old one.
								if (dialogVM.SelectedItem != null) {
									Logger.WriteOperation ("Clicked FolderSelectDialog OK. path: {0}", dialogVM.SelectedItem.Path);
									src = dialogVM.SelectedItem.Path;
								} else {
									src = string.Empty;
								}
							}
						}
						break;
					default:
						// Folder-only: file display is off and the extension is empty.
						using (var dialogVM = new FolderSelectDialogViewModel (false, "")) {
							dialogVM.Caption = XmlResources.GetXmlResources ().ApplicationTitle;
							dialogVM.Message = XmlResources.GetXmlResources ().FolderSelectDialogMessageByAutoTransfer;
							dialogVM.OKButtonContent = XmlResources.GetXmlResources ().DialogOK;
							dialogVM.CancelButtonContent = XmlResources.GetXmlResources ().DialogCANCEL;

							var dialog = new FolderSelectDialog ();
							dialog.Owner = this.GetCurrentWindow ();
							dialog.DataContext = dialogVM;

							dialogVM.SetCurrentFolder (src);
							var result = dialog.ShowDialog ();
							if (result == true) {
								Logger.WriteOperation ("Clicked FolderSelectDialog OK. path: {0}", dialogVM.SelectedItem.Path);
								src = dialogVM.SelectedItem.Path;
							}
						}
						break;
				}
			}
			return src;
        }
        /// <summary>
        /// カレントの子ウィンドウを返す
        /// </summary>
        private System.Windows.Window GetCurrentWindow()
        {
	        // Walks every open application window, keeping the last window seen in newestWnd and
	        // the one before it in lastWnd.
	        var wnd      = System.Windows.Application.Current.Windows.GetEnumerator();
	        var lastWnd  = default(System.Windows.Window);
	        var newestWnd = default(System.Windows.Window);
            while ( wnd.MoveNext() )
            {
                lastWnd  = newestWnd;
                newestWnd = wnd.Current as System.Windows.Window;
            }
            // If the newest window is not a folder select dialog it becomes the owner; otherwise
            // the window before it is returned. For example, with the windows Main, Settings and
            // FolderSelectDialog in that order, Settings is returned, so a dialog at the end of
            // the list is not chosen as an owner.
            if ( !(newestWnd is Views.FolderSelectDialog) && !(newestWnd is Views.UrmFolderSelectDialog))
            {
                lastWnd = newestWnd;
            }
            return lastWnd;
        }
        #endregion

		/// <summary>
		/// 指定したメッセージを送信するイベントを発生させます。
		/// </summary>
		/// <param name="message">送信する内容。</param>
		private void RaiseErrorMessenger(string message)
		{
			// The messenger is raised through ExecuteUIThreadAction so that the error reaches the
			// view from the UI thread.
			this.ExecuteUIThreadAction(() =>
			{
				this.ErrorMessenger.Raise(new RecControl.Behaviors.Message(message), m =>
				{
					var isRaised = (m.Response as bool?).HasValue;
				});
			});
		}
	}
}
