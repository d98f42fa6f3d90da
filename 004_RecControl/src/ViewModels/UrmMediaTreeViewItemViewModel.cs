/*
 * A WPF tree node for server storage that asks an IngestManager for directory listings and mount,
 * unmount and format requests, then updates its Children from the manager's completion events. The
 * IngestManager constructor subscribes six handlers, and Dispose removes them. Because every
 * subscribed node receives every completion event, the listing handler filters results by Path and
 * ServerId. It then diffs the returned directories against the current Children by Header on the
 * UI thread: it removes children that have gone, merges new ones in sorted order and disposes the
 * duplicates. ExpandSelectedDirectory walks a slash-separated path one level per recursive call,
 * creating missing nodes and requesting listings. While IsPollingActive is false, results are
 * dropped, and errors are shown through ErrorMessenger on the UI thread.
 */
using Ingest;
using Ingest.Data;
using Ingest.Device;
using LangResource;
using RecControl.Behaviors;
using RecControl.InternalEventArgs;
using RecControl.Models;
using RecControl.MVVM;
using RecControl.MVVM.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// URM内蔵メディアツリーViewModel
    /// </summary>
    public class UrmMediaTreeViewItemViewModel : TreeViewItemViewModelBase<UrmMediaTreeViewItemViewModel>
    {
        #region Fields

        /// <summary>
        /// エラーメッセンジャー
        /// </summary>
        private Messenger errorMessenger;

        // メディアアイコン
        private MediaTypes mediaType = MediaTypes.Directory;

        // アイコン画像
        private ImageSource iconImage;

        // ボリュームラベル
        private string volumeLabel;

        // パス
        private string path;

        // NASアイテムか否か
        private bool isNasItem;

        // Unmountコマンド
        private Command unmountCommand;

        // Mountコマンド
        private Command mountCommand;

        // Formatコマンド
        private Command formatConfirmCommand;

        // formatConfirmメッセンジャー
        private Messenger formatConfirmMessenger;

        // ポーリング制御フラグ
        private bool isPollongActive = true;

        // ローディングフラグ
        private bool isLoading;

        /// <summary>
        /// デバイスに通信を問い合わせるIngestManager
        /// </summary>
        protected IngestManager ingestManager;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// 空のコンストラクタ
        /// </summary>
        public UrmMediaTreeViewItemViewModel()
        {
            // Path is set to an empty string so that later Equals, Length and Any calls on it do
            // not hit null. This constructor subscribes to nothing and leaves ingestManager null
            // and ServerId at 0.
            this.Path = "";
        }

        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="ingestManager">デバイス通信用IngestManager</param>
        public UrmMediaTreeViewItemViewModel(IngestManager ingestManager)
        {
            // The current server ID is captured once, at construction. Listing, NAS config and
            // unmount results are checked against it, or filtered by MediaType, before this node
            // acts on them.
            ServerId = ServerConnectionManager.GetInstance().CurrentServerID;
            this.Path = "";

            // ----- IngestManagerの設定 -----

            this.ingestManager = ingestManager;

            // 外部メディア一覧取得処理完了イベント登録
            this.ingestManager.GetExternalClipListCompleted +=
                OnIngestManagerGetExternalClipListCompleted;

            // NAS transfer config results replace NasConfigInfoList when they match this node's
            // ServerId.
            this.ingestManager.GetNasTransferDestPathConfigCompleted +=
                this.OnIngestManagerGetNasTransferDestPathConfigCompleted;

            //デバイス制御下処理仕様に合わせて追加
            this.ingestManager.MountCompleted +=
                this.OnIngestManagerMountCompleted;

            // The unmount handler prunes drive nodes from Children. The mount, format and
            // new-folder handlers only report failures.
            this.ingestManager.UnMountCompleted +=
                this.OnIngestManagerUnMountCompleted;

            this.ingestManager.FormatCompleted +=
                this.OnIngestManagerFormatCompleted;

            this.ingestManager.NewFolderCompleted +=
                this.OnIngestManagerNewFolderCompleted;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// 通知を処理するメッセンジャー
        /// </summary>
        public Messenger ErrorMessenger
        {
            // The messenger is created on first access and then reused, so every error from this
            // node goes through the same instance.
            get { return errorMessenger = errorMessenger ?? new Messenger(); }
        }

        /// <summary>
        /// サーバーID
        /// </summary>
        public int ServerId { get; set; }

        /// <summary>
        /// NAS用Ingest-NAS転送設定情報
        /// </summary>
        public UrmNasConfigInfo NasConfigInfo { get; set; }

        //storV1対応 隠し共有フォルダ対応
        /// <summary> NASのリストを取得  </summary>
        public List<UrmNasConfigInfo> NasConfigInfoList { get; set; }

        /// <summary>
        /// メディアアイコン
        /// </summary>
        public MediaTypes MediaType
        {
            get { return this.mediaType; }

            set
            {
                this.mediaType = value;

                // The icon is rebuilt from the relative image path of the new media type on every
                // set, even when the value has not changed.
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.UriSource = new Uri(mediaType.ToImagePath(), UriKind.Relative);
                bi.EndInit();
                this.IconImage = bi;

                // IconImage raises its own change notification first, then MediaType is notified.
                this.NotifyPropertyChanged("MediaType");
            }
        }

        /// <summary>
        /// アイコン画像
        /// </summary>
        public ImageSource IconImage
        {
            get
            {
                return this.iconImage;
            }

            set
            {
                this.iconImage = value;
                this.NotifyPropertyChanged("IconImage");
            }
        }

        /// <summary>
        /// ボリュームラベル
        /// </summary>
        public string VolumeLabel
        {
            get
            {
                return this.volumeLabel;
            }

            set
            {
                this.volumeLabel = value;
                this.NotifyPropertyChanged("VolumeLabel");
            }
        }

        /// <summary>
        /// パス
        /// </summary>
        public string Path
        {
            get
            {
                return this.path;
            }

            set
            {
                // Unlike the other properties, setting Path raises no change notification.
                this.path = value;
            }
        }

        /// <summary>
        /// NASアイテムか否か
        /// </summary>
        public bool IsNasItem
        {
            get
            {
                return this.isNasItem;
            }

            set
            {
                this.isNasItem = value;
                this.RaisePropertyChanged(() => this.IsNasItem);
            }
        }

        /// <summary>
        /// ダミーチェック
        /// </summary>
        public bool HasDummy
        {
            get
            {
                // This is false when Children is null or empty. Only the first child is checked
                // for the dummy placeholder type.
                return this.Children != null
                    && this.Children.Any()
                    && this.Children.First() is UrmMediaTreeViewDummyViewModel;
            }
        }

        /// <summary>
        /// ポーリングの制御が切り替わったときに発火するイベント
        /// </summary>
        public event EventHandler<InnerPropertyChangedEventArgs<bool>> PollingActivatedOrPassivated;

        /// <summary>
        /// リストアイテムを削除する要求があったときに発火するイベント
        /// </summary>
        public event EventHandler<UrmMediaTreeViewItemListRequestEventArgs> ItemListRemoved;

        /// <summary>
        /// Unmountボタンクリック時処理コマンド
        /// </summary>
        public Command UnmountCommand
        {
            get
            {
                if (this.unmountCommand == null)
                {
                    // The command is created lazily on first access and then reused.
                    this.unmountCommand = new Command(this.UnmountAction);
                }

                return this.unmountCommand;
            }
        }

        /// <summary>
        /// Mountボタンクリック時処理コマンド
        /// </summary>
        public Command MountCommand
        {
            get
            {
                if (this.mountCommand == null)
                {
                    this.mountCommand = new Command(this.MountAction);
                }

                return this.mountCommand;
            }
        }

        /// <summary>
        /// フォーマット実行確認時処理コマンド
        /// </summary>
        public Command FormatConfirmCommand
        {
            get
            {
                // The command is created lazily with the same pattern as ErrorMessenger.
                return formatConfirmCommand = formatConfirmCommand ?? new Command(this.FormatConfirmAction);
            }
        }

        /// <summary>
        /// ポーリングをinactiveにした場合はLoadingをfalseに
        /// </summary>
        public bool IsPollingActive
        {
            get { return isPollongActive; }
            set
            {
                // Setting the same value is a no-op, so the event fires only on a real change.
                if (isPollongActive == value)
                    return;
                isPollongActive = value;
                if (!value)
                {
                    // While polling is inactive, the completion handlers return before they reset
                    // IsLoading, so it is cleared here instead.
                    IsLoading = false;
                }
                // Listeners receive the new state through PollingActivatedOrPassivated.
                OnPollingActivatedOrPassivated(IsPollingActive);
            }
        }

        /// <summary>
        /// ローディングフラグ
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                // This guard stops repeated change notifications for an unchanged value.
                if (isLoading == value)
                    return;
                isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// IngestManagerにゲッター処理を行わせるメソッド
        /// </summary>
        public virtual void GetExternalClipListAsync()
        {
            // A dummy placeholder is cleared first so the coming results can fill Children.
            // HasDummy being true implies Children is not null, as ClearChildren needs.
            if (HasDummy)
            {
                ClearChildren();
            }

            if (Path == null)
            {
                // A null Path becomes empty so the request and the later Path.Equals match in the
                // completion handler use the same value.
                Path = string.Empty;
            }
            IsLoading = true;
            // The result arrives later in OnIngestManagerGetExternalClipListCompleted. That
            // handler resets IsLoading only when both Path and ServerId match this node.
            ingestManager.GetExternalClipListAsync(ServerId, Path);
        }

        /// <summary>
        /// フォーマット実行確認通知を処理するメッセンジャー
        /// </summary>
        public Messenger FormatConfirmMessenger
        {
            // The messenger is created on first access and reused for every format confirmation.
            get { return formatConfirmMessenger = formatConfirmMessenger ?? new Messenger(); }
        }

        /// <summary>
        /// NASのパス情報と、既存のパス情報のファイル名を一致させるメソッド
        /// 同じであれば何もしない
        /// </summary>
        /// <param name="rootDirectoryPath">NASのパス情報</param>
        public void NasRootDirectoryPathCheckAndRefresh(string rootDirectoryPath)
        {
            string nasRootDirectoryPath;
            // rootDirectoryPath must not be null. For example, Header "N1" and "a/b" give
            // "N1/a/b", while an empty string gives just "N1".
            if (rootDirectoryPath.Any())
            {
                nasRootDirectoryPath = Header + "/" + rootDirectoryPath;
            }
            else
            {
                nasRootDirectoryPath = Header.ToString();
            }

            //パスが異なっていたら、一致させる
            if (!Path.Equals(nasRootDirectoryPath))
            {
                //もともと、パスが空でないとき(再起動後、初めてのNasパスでない)、現在展開中のディレクトリを閉じエラーメッセージを表示
                if (Path.Any())
                {
                    this.IsExpanded = false;
                    if (this.Children != null) this.ClearChildren();
                    // The message is shown only when the old Path was non-empty, so the first
                    // assignment after start-up is silent.
                    RaiseErrorMessenger(Header + " の設定が変更されました。");
                }

                //現在のパスを治す（この時点で展開中のディレクトリは閉じ状態になっている）
                Path = nasRootDirectoryPath;
            }
        }

        /// <summary>
        /// エラーメッセージを呼び出したい時は、このメソッドを使用する。
        /// エラーメッセージ表示とともに、展開中のディレクトリが開いていたら、閉じる。
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="param">エラーメッセージパラメータ</param>
        public void RaiseNasError(string message, params string[] param)
        {
            //展開中のディレクトリを閉じる
            this.IsExpanded = false;
            if (this.Children != null)
            {
                this.ClearChildren();
            }
            
            // string.Format throws a FormatException if message holds more placeholders than param
            // supplies.
            var mes = string.Format(message, param);
            RaiseErrorMessenger(mes);
        }

        /// <summary>
        /// エラーメッセージを呼び出す時に、OK押下時にエラーの呼元から目的の処理を呼び出したい場合に使用する。
        /// エラーメッセージ表示とともに、展開中のディレクトリが開いていたら、閉じる。
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="act">エラーメッセージのOK押下時に実施する処理</param>
        public void RaiseNasError(string message, Action act)
        {
            //展開中のディレクトリを閉じる
            this.IsExpanded = false;
            if (this.Children != null)
            {
                this.ClearChildren();
            }

            // Children are closed and cleared on the calling thread, and only the dialog is
            // dispatched to the UI thread.
            ExecuteUIThreadAction(() =>
            {
                var mes = message;
                ErrorMessenger.Raise(new Message(mes),
                m =>
                {
                    // OKが押された場合は、NASエラーの時の処理を実施する
                    var res = m.Response as bool?;
                    // act runs for any bool response, true or false. Only a missing or non-bool
                    // response skips it.
                    if (!res.HasValue) return;
                    
                    act.Invoke();

                });
            });
            
        }

        /// <summary>
        /// 展開中のディレクトリが開いていたら、閉じる。
        /// </summary>
        public void CloseAndClearChildren()
        {
            //展開中のディレクトリを閉じる
            this.IsExpanded = false;
            // This does the same closing as RaiseNasError but shows no message.
            if (this.Children != null)
            {
                this.ClearChildren();
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// デストラクタ
        /// </summary>
        /// <param name="disposing">マネージドリソースも解放するかどうか</param>
        protected override void Dispose(Boolean disposing)
        {
            // Disposed comes from the base class, so a second Dispose call does nothing.
            if (this.Disposed)
            {
                return;
            }

            if (disposing)
            {
                // ingestManager is null for instances built with the parameterless constructor,
                // which subscribed to nothing.
                if (ingestManager != null)
                {
                    // 外部メディア一覧取得処理完了イベント解除
                    ingestManager.GetExternalClipListCompleted -=
                        this.OnIngestManagerGetExternalClipListCompleted;

                    this.ingestManager.GetNasTransferDestPathConfigCompleted -=
                        this.OnIngestManagerGetNasTransferDestPathConfigCompleted;

                    // マウント処理完了イベント解除
                    this.ingestManager.MountCompleted -=
                        this.OnIngestManagerMountCompleted;

                    // アンマウント処理完了イベント解除
                    this.ingestManager.UnMountCompleted -=
                        this.OnIngestManagerUnMountCompleted;

                    // フォーマット処理完了イベント解除
                    this.ingestManager.FormatCompleted -=
                        this.OnIngestManagerFormatCompleted;

                    // 新規フォルダ作成処理完了イベント解除
                    this.ingestManager.NewFolderCompleted -=
                        this.OnIngestManagerNewFolderCompleted;
                }
            }

            // The base class is disposed only after every handler has been unsubscribed.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ingest外部メディア一覧取得処理完了イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        private void OnIngestManagerGetExternalClipListCompleted(
            object sender, GetExternalClipListCompletedEventArgs e)
        {
            // treeのポーリングがinactiveなら先に進めない
            if (!IsPollingActive)
            {
                // An empty action is queued on the UI thread and the result is dropped. IsLoading
                // is not touched, which is why the IsPollingActive setter clears it.
                ExecuteUIThreadAction(() => { });
                return; //何もしない  
            }
            // パスが同一か、サーバIDが同一かでチェック
            if ((this.Path.Equals(e.DirectoryPath)) &&
                (this.ServerId == e.ServerId))
            {
                // Loading ends on any matching result, even when ClipList is null and the tree is
                // left unchanged.
                IsLoading = false;
                if (e.ClipList != null)
                {
                    // Children is rebuilt inside a UI-thread action because it is an
                    // ObservableCollection the view observes.
                    ExecuteUIThreadAction(() =>
                    {
                        if (HasDummy)
                        {
                            ClearChildren();
                        }

                        // nowList is used only to test which headers already exist. An empty list
                        // stands in when Children is null.
                        ObservableCollection<UrmMediaTreeViewItemViewModel> nowList =
                                            this.Children ??
                                            new ObservableCollection<UrmMediaTreeViewItemViewModel>();

                        // hasList collects fresh view models for directories that are already
                        // shown. They only mark which existing children to keep, and they are
                        // disposed at the end.
                        ObservableCollection<UrmMediaTreeViewItemViewModel> hasList =
                            new ObservableCollection<UrmMediaTreeViewItemViewModel>();

                        ObservableCollection<UrmMediaTreeViewItemViewModel> addList =
                            new ObservableCollection<UrmMediaTreeViewItemViewModel>();

                        try
                        {
                            // Only Directory entries are used, and InternalStorage1 is skipped.
                            // ExternalStorage1 and ExternalStorage2 become removable drives, and
                            // every other name becomes a network drive.
                            e.ClipList.ToList()
                            .Where(x => x.Type == FileInfoType.Directory)
                            .ToList()
                            .ForEach(o =>
                            {
                            //無効とするディレクトリはaddListに追加しない
                            //InternalStorage1はUAROMNwのみ表示とするためaddListに追加した場合は除く
                            if (!o.Name.Equals("InternalStorage1"))
                            {
                                UrmMediaTreeViewDirectoryViewModel viewModel = null;
                                if (o.Name == "ExternalStorage1" ||
                                    o.Name == "ExternalStorage2")
                                {
                                    viewModel = new UrmMediaTreeViewDirectoryViewModel(
                                                        ingestManager,
                                                        this,
                                                        o.Name,
                                                        "",
                                                        MediaTypes.Drive_Removable,
                                                        1);
                                }
                                else
                                {
                                    viewModel = new UrmMediaTreeViewDirectoryViewModel(
                                                        ingestManager,
                                                        this,
                                                        o.Name,
                                                        "",
                                                        MediaTypes.Drive_Network,
                                                        1);
                                }
                                // The child's removal requests are re-raised by this node, so they
                                // travel up through every ancestor.
                                viewModel.ItemListRemoved += OnItemListRemoved;
                                // Worked example: children {A, B} and a listing {B, C} give
                                // hasList {B'}, addList {C} and removeList {A}. A is removed, C is
                                // merged in, the old B stays and B' is disposed.
                                if (nowList.Any(x => x.Header.Equals(viewModel.Header)))
                                {
                                    hasList.Add(viewModel);
                                }
                                else
                                {
                                    addList.Add(viewModel);
                                }
                            }

                            // マウスカーソルを戻す
                            //ビジー状態を解除する
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            });

                            }
                        catch (Exception ex)
                        {
                            // An exception stops the ForEach. Whatever was gathered before it is
                            // still merged below.
                            Logger.WriteWarn("Exception has occurred! exception={0}", ex.ToString());
                        }


                        if (this.Children != null)
                        {
                            List<UrmMediaTreeViewItemViewModel> removeList = null;

                            // When a dummy still heads the list, every current child is removed.
                            // Otherwise, only children whose header is not in hasList are removed.
                            if (HasDummy)
                            {
                                removeList = Children.ToList();
                            }
                            else
                            {
                                removeList = Children.ToList()
                                    .Where(x =>
                                            !hasList.Any(y => x.Header.Equals(y.Header)))
                                        .ToList();
                            }

                            if (removeList.Any())
                            {
                                // The removal request runs on a thread-pool thread, so listeners
                                // run off the UI thread and may run after RemoveChildren below.
                                Task.Run(() => OnItemListRemoved(this,
                                        new UrmMediaTreeViewItemListRequestEventArgs
                                        (
                                            this.ServerId,
                                            removeList
                                        )));
                            }
                            // The order matters. Vanished children are removed and disposed, new
                            // ones are merged in sorted order, and then the never-attached
                            // duplicates in hasList are disposed.
                            RemoveChildren(removeList);
                            ConcatDriveList(addList);
                            hasList.Foreach(x => x.Dispose());
                        }
                        else
                        {
                            // With no existing Children, addList becomes the collection as is,
                            // without the sorting done by ConcatDriveList.
                            Children = addList;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Ingest NASTransferDest Path取得処理完了イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        private void OnIngestManagerGetNasTransferDestPathConfigCompleted(
            object sender, GetNasTransferDestPathConfigCompletedEventArgs e)
        {
            // treeのポーリングがinactiveなら先に進めない
            if (!IsPollingActive)
            {
                // The result is dropped the same way as in the listing handler while polling is
                // inactive.
                ExecuteUIThreadAction(() => { });
                return; //何もしない  
            }
            // The whole list is replaced, but only when it is non-null and from this node's
            // server.
            if (e.ConfigList != null &&
                e.ServerId == this.ServerId)
            {
                //NasConfigInfoListにNAS用Ingest-NAS転送設定情報をセットする
                NasConfigInfoList = e.ConfigList;
            }
        }

        /// <summary>
        /// ディレクトリ展開中処理
        /// </summary>
        /// <param name="path">展開するディレクトリパス</param>
        /// <param name="getOtherList">他リスト取得の可否</param>
        /// <returns>(目的となる)階層最下層のViewModel</returns>
        public UrmMediaTreeViewItemViewModel ExpandSelectedDirectory(string path, bool getOtherList = true)
        {
            // 戻り値の初期化
            UrmMediaTreeViewItemViewModel result = this;
            // The node expands before the path is checked, so an empty path still expands it and
            // returns null.
            this.IsExpanded = true;

            // 次の処理を行わせるViewModelインスタンスの初期化
            UrmMediaTreeViewItemViewModel nextVm = null;

            // pathが空文字だった場合は何もしない（リフレッシュがかかるため）
            if (path.Equals(""))
            {
                // Callers get null rather than this node for an empty path.
                return null;
            }

            // The first segment of the full path is used only to pick drive icons when this node
            // has an empty Path.
            var firstHeader = path.Split('/')[0];
            var nextHeader = "";

            // pathの全体の長さ（nextHeaderとn-1階層の長さを除外）が同じだったら、同一ディレクトリ
            if (path.Substring(this.Path.Length).Split('/')[0].Equals(""))
            {
                // pathの全体の長さから1つ目の情報を引いた長さが0で、次の階層が同一な場合
                nextHeader = path.Substring(this.Path.Length).Split('/')[1];
            }
            else
            {
                // 上記以外は、pathの道なりに従ってn-1階層の長さからディレクトリ名を取り出す
                nextHeader = path.Substring(this.Path.Length).Split('/')[0];
            }

            // 子要素がnullではなく、展開先の階層が存在するかチェック
            if (Children != null)
            {
                // An existing child is matched by its Header text. Null entries are skipped.
                nextVm = Children.Where(x => x != null).
                    FirstOrDefault(x => x.Header.ToString().Equals(nextHeader));
            }

            // 展開先の階層が存在しなかった場合、新しい階層のViewModelを生成して貼り付ける
            if (nextVm == null)
            {
                // Drive-level nodes are created only directly under a node with an empty Path.
                // Every deeper missing level becomes a plain Directory node.
                if (string.IsNullOrEmpty(this.Path) && firstHeader.Equals(nextHeader))
                {
                    if (firstHeader == "ExternalStorage1" || firstHeader == "ExternalStorage2")
                    {
                        nextVm = new UrmMediaTreeViewDirectoryViewModel(
                                    ingestManager,
                                    this,
                                    nextHeader,
                                    "",
                                    MediaTypes.Drive_Removable,
                                    0);
                    }
                    else
                    {
                        nextVm = new UrmMediaTreeViewDirectoryViewModel(
                                    ingestManager,
                                    this,
                                    nextHeader,
                                    "",
                                    MediaTypes.Drive_Network,
                                    0);
                    }
                }
                else
                {

                    nextVm = new UrmMediaTreeViewDirectoryViewModel(
                                    ingestManager,
                                    this,
                                    nextHeader,
                                    "",
                                    MediaTypes.Directory,
                                    0);
                }
                // The handler list of the newly created node is assigned here, not appended to.
                nextVm.ItemListRemoved = OnItemListRemoved;
			    // The new node is wrapped so it either becomes Children or is appended at the end,
			    // unsorted, without going through ConcatDriveList.
			    ObservableCollection<UrmMediaTreeViewItemViewModel> listvm = new ObservableCollection<UrmMediaTreeViewItemViewModel>();
				
				listvm.Add(nextVm);
                if (Children == null)
                {
                    //子要素が存在しなかったら、nextVmを貼り付けたコレクションを生成しChildに設定する
                    Children = listvm;
                }
                else
                {
                    //子要素が存在したら、その要素に追加する
                    Children.Add(listvm[0]);
                }
            }

            // 同階層に達するまでループを繰り返す
            if (nextVm.Path.Length < path.Length)
            {
                
                // The method recurses while the child's Path is shorter than the target. The
                // deepest node found is returned through every level.
                result = nextVm.ExpandSelectedDirectory(path, getOtherList);
            }
            else
            {
                // At the target level, the node's own listing is requested so its contents appear.
                result = nextVm;
                nextVm.IsLoading = true;
                nextVm.GetExternalClipListAsync();
            }

            // This runs at every recursion level on the way back, so each ancestor's listing is
            // refreshed too.
            if (getOtherList)
            {
                // nextVm is marked as loading while the request below refreshes this node's
                // listing.
                nextVm.IsLoading = true;
                //自身がNASアイテムのディレクトリの場合は、自身の外部メディア一覧を取得する
                var directoryVm = this as UrmMediaTreeViewDirectoryViewModel;
                if (directoryVm != null && IsNasItem)
                {
                    // A NAS directory node uses its own overridable listing request, while other
                    // nodes ask the manager directly with this Path.
                    directoryVm.GetExternalClipListAsync();
                }
                //上記以外は、VCの外部メディア一覧を取得する
                else
                {
                    ingestManager.GetExternalClipListAsync(
                        ServerId,
                        Path);
                }
            }

            return result;
        }

        /// <summary>
        /// 0ストレージがマウントされた時に呼ばれるイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        protected void OnIngestManagerMountCompleted(object sender, MountCompletedEventArgs e)
        {
            // Only failures are handled. A null event, an exception or a null DeviceId shows the
            // mount error, and success needs no action here.
            if (e == null ||
                e.Exception != null ||
                e.DeviceId == null)
            {
                //e.Exceptionにメッセージがある場合はLogを吐く
                if (e != null && e.Exception != null && e.Exception.Message != null)
                {
                    Logger.WriteWarn(e.Exception.Message);
                }

                // RaiseErrorMessenger dispatches to the UI thread itself.
                RaiseErrorMessenger(LangResource.XmlResources.GetXmlResources().MountErrorMessage);

                return;
            }
        }

        /// <summary>
        /// 0ストレージがアンマウントされた時に呼ばれるイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        protected void OnIngestManagerUnMountCompleted(object sender, UnMountCompletedEventArgs e)
        {
            // An empty DeviceId counts as a failure here, unlike the null-only check in the mount
            // handler.
            if (e == null ||
                e.Exception != null ||
                string.IsNullOrEmpty(e.DeviceId))
            {
                if (e != null && e.Exception != null)
                {
                    Logger.WriteWarn(e.Exception.Message);
                }
                RaiseErrorMessenger(LangResource.XmlResources.GetXmlResources().UnMountErrorMessage);
                return;
            }

            string deletePath = null;
            // Device "0" maps to ExternalStorage1 and "1" to ExternalStorage2, mirroring the
            // device IDs sent by the mount, unmount and format actions. Any other ID is ignored.
            if ("0".Equals(e.DeviceId))
            {
                deletePath = "ExternalStorage1";
            }
            else if ("1".Equals(e.DeviceId))
            {
                deletePath = "ExternalStorage2";
            }

            if (deletePath == null)
            {
                return;
            }

            // Only a node whose MediaType is Drive_Network prunes its children, even though every
            // subscribed node receives this event.
            if (MediaType == MediaTypes.Drive_Network)
            {
                ExecuteUIThreadAction(() =>
                {
                    var addList = new ObservableCollection<UrmMediaTreeViewItemViewModel>();

                    if (this.Children != null)
                    {
                        List<UrmMediaTreeViewItemViewModel> itemList = null;
                        // With a dummy first, all children are removed. Otherwise only the child
                        // whose header names the unmounted storage is removed.
                        if (HasDummy)
                        {
                            itemList = this.Children.ToList();
                        }
                        else
                        {
                            itemList = this.Children.ToList()
                                .Where(x => x.Header.Equals(deletePath)).ToList();
                        }

                        RemoveChildren(itemList);
                    }
                    else
                    {
                        // An empty collection is assigned so that the FirstOrDefault and Count
                        // calls below do not hit null.
                        Children = addList;
                    }

                    // The selected child, if one is still present, has IsSelected set to true
                    // again.
                    var selectedVm = this.Children.FirstOrDefault(x => x.IsSelected);
                    if (selectedVm != null)
                    {
                        selectedVm.IsSelected = true;
                    }

                    // The node collapses when no children remain.
                    if (this.Children.Count == 0)
                    {
                        this.IsExpanded = false;
                    }
                });
            }
        }

        /// <summary>
        /// 0ストレージがフォーマットされた時に呼ばれるイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        protected void OnIngestManagerFormatCompleted(object sender, FormatCompletedEventArgs e)
        {
            // As with unmount, a null event, an exception or an empty DeviceId counts as a
            // failure. Success needs no action here.
            if (e == null ||
                e.Exception != null ||
                string.IsNullOrEmpty(e.DeviceId))
            {
                if (e != null && e.Exception != null)
                {
                    Logger.WriteWarn(e.Exception.Message);
                }
                RaiseErrorMessenger(LangResource.XmlResources.GetXmlResources().FormatErrorMessage);
                return;
            }
        }

        /// <summary>
        /// ディレクトリ作成処理が終了後呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        protected void OnIngestManagerNewFolderCompleted(object sender, NewFolderCompletedEventArgs e)
        {
            if (e == null ||
                e.Exception != null ||
                string.IsNullOrEmpty(e.Path))
            {
                if (e != null && e.Exception != null)
                {
                    Logger.WriteWarn(e.Exception.Message);
                }

                // RaiseErrorMessenger also dispatches to the UI thread, so the message is queued
                // twice before it appears.
                ExecuteUIThreadAction(() =>
                {
                    RaiseErrorMessenger(LangResource.XmlResources.GetXmlResources().NewFolderErrorMessage);
                });

                return;
            }
            //パスのディレクトリを作るのに成功した場合の処理(現状特になし)
        }

        /// <summary>
        /// 子要素をクリアする
        /// </summary>
        protected void ClearChildren()
        {
            // A snapshot is taken before Clear so the removed items can still be disposed
            // afterwards. Children must not be null.
            var removeList = Children.ToList();

            Children.Clear();

            removeList.Foreach(x => x.Dispose());
        }

        /// <summary>
        /// 子要素を削除する
        /// </summary>
        /// <param name="vm">削除する要素のViewModelクラス</param>
        protected void RemoveChild(UrmMediaTreeViewItemViewModel vm)
        {
            // The child is disposed right after removal, so it must not be used again.
            Children.Remove(vm);
            vm.Dispose();
        }

        /// <summary>
        /// 複数の子要素を削除する
        /// </summary>
        /// <param name="removeList">削除される要素のViewModelクラスのリスト</param>
        protected void RemoveChildren(IEnumerable<UrmMediaTreeViewItemViewModel> removeList)
        {
            // Callers pass a List built from Children, so removing from Children does not disturb
            // the sequence being enumerated.
            removeList.Foreach(RemoveChild);
        }

        /// <summary>
        /// ポーリングをON/OFFするイベント発火用
        /// </summary>
        protected void OnPollingActivatedOrPassivated(bool isActive)
        {
            // The handler is copied to a local so a concurrent unsubscribe cannot null it between
            // the check and the call.
            EventHandler<InnerPropertyChangedEventArgs<bool>> handler = PollingActivatedOrPassivated;

            if (handler != null)
            {
                handler(this, new InnerPropertyChangedEventArgs<bool>(isActive));
            }
        }

        /// <summary>
        /// リストアイテムを削る要求をする
        /// </summary>
        protected void OnItemListRemoved(object sender, UrmMediaTreeViewItemListRequestEventArgs e)
        {
            // The child's arguments are passed on unchanged, with this node as the sender.
            EventHandler<UrmMediaTreeViewItemListRequestEventArgs> handler = ItemListRemoved;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// ドライブリストを並び替えをして、つなげる
        /// </summary>
        /// <param name="addList">追加するリスト</param>
        protected void ConcatDriveList(IEnumerable<UrmMediaTreeViewItemViewModel> addList)
        {
            // The second OrderBy is the primary key. Because OrderBy is stable, items that share a
            // MediaType stay in Path order.
            ObservableCollection<UrmMediaTreeViewItemViewModel> newList =
                    (Children.ToList()).Concat(addList)
                            .OrderBy(x => x.Path)
                            .OrderBy(x => x.MediaType)
                            .ToObservableCollection();
            // The selected item is captured before the moves and inserts below.
            var selectedVm = this.Children.FirstOrDefault(x => x.IsSelected);

            // Children is reordered in place so existing items stay and the view gets Move and
            // Insert notifications. For example, [X, Z] with newList [X, Y, Z] gives Move(0,0),
            // then Insert(1, Y), then Move(2,2).
            for (int x = 0; x < newList.Count; x++)
            {
                var count = Children.IndexOf(newList[x]);
                if (count != -1)
                {
                    Children.Move(count, x);
                }
                else
                {
                    Children.Insert(x, newList[x]);
                }
            }

            // The selection captured before reordering is set to true again.
            if (selectedVm != null)
            {
                selectedVm.IsSelected = true;
            }
        }

        /// <summary>
        /// Unmount時処理
        /// </summary>
        private void UnmountAction()
        {
            Logger.WriteOperation("UnMount Request Server.");

            // Only the two external storage headers map to a device ID. Any other header leaves
            // deviceId null, and the request is still sent.
            string deviceId = null;
            if (this.Header.ToString().Equals("ExternalStorage1"))
            {
                deviceId = "0";
            }
            else if (this.Header.ToString().Equals("ExternalStorage2"))
            {
                deviceId = "1";
            }

            ingestManager.UnMountAsync(ServerId, deviceId);
        }

        /// <summary>
        /// Mount時処理
        /// </summary>
        private void MountAction()
        {
            Logger.WriteOperation("Mount Request Server.");

            // This is the same header-to-device mapping as UnmountAction.
            string deviceId = null;
            if (this.Header.ToString().Equals("ExternalStorage1"))
            {
                deviceId = "0";
            }
            else if (this.Header.ToString().Equals("ExternalStorage2"))
            {
                deviceId = "1";
            }

            ingestManager.MountAsync(ServerId, deviceId);
        }

        /// <summary>
        /// Format確認時処理
        /// </summary>
        private void FormatConfirmAction()
        {
            Logger.WriteOperation("Clicked Format Confirm.");

            // FormatAction runs only when the dialog response is true. False or a missing response
            // cancels.
            FormatConfirmMessenger.Raise(new Message(LangResource.XmlResources.GetXmlResources().UrmMediaTreeFormatConfirmDlgMessage),
                m =>
                {
                    var res = m.Response as bool?;
                    if (!res.HasValue) return;
                    if (res.Value)
                    {
                        FormatAction();
                    }
                });
        }

        /// <summary>
        /// Format実行時処理
        /// </summary>
        private void FormatAction()
        {
            Logger.WriteOperation("Format Request Server.");

            string deviceId = null;
            // This is the same header-to-device mapping as the mount and unmount actions.
            if (this.Header.ToString().Equals("ExternalStorage1"))
            {
                deviceId = "0";
            }
            else if (this.Header.ToString().Equals("ExternalStorage2"))
            {
                deviceId = "1";
            }

            ingestManager.FormatAsync(ServerId, deviceId);
        }

        /// <summary>
        /// エラー通知を呼び出す
        /// </summary>
        /// <param name="message">メッセージ</param>
        private void RaiseErrorMessenger(string message)
        {
            // The response callback is empty, so the dialog result is ignored.
            ExecuteUIThreadAction(() =>
            {
                var mes = message;
                ErrorMessenger.Raise(new Message(mes),
                    m =>
                    {
                    });
            });
        }

        #endregion // Methods
    }
}
