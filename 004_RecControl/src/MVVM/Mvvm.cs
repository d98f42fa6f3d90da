/*
 * Supplies shared view-model plumbing. It covers UI-thread dispatch and dispose helpers, a base
 * that can suppress property notifications, and a panel base that owns a synchronized port
 * collection and re-raises lock, error and playback requests as its own events. It also holds a
 * dialog base closed through an injected delegate, a single process-wide notifier for the
 * terminating flag, and two ICommand implementations. Panels switch notifications and
 * IngestManager subscriptions together through InnerSwitchActive, which pushes the same flag to
 * every port. Both commands leave CanExecuteChanged to CommandManager.RequerySuggested instead of
 * raising it themselves.
 */
using RecControl.Properties;
using RecControl.Utilitys;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Utility;

namespace RecControl.MVVM
{
    /// <summary>
    /// すべてのViewModelにおいて共通のベースクラス。
    /// </summary>
    public abstract class ViewModelBase : PropertyChangedNotifierBase
    {
        /// <summary>
        /// ViewModelオブジェクトを破棄し、nullをセットします
        /// </summary>
        protected void DisposeViewModel<T>(ref T vm) where T : ViewModelBase
        {
            // Takes the variable by ref so the caller's own field is nulled after Dispose; a null
            // variable is left alone.
            if (vm != null)
            {
                vm.Dispose();
                vm = null;
            }
        }

        /// <summary>
        /// UIスレッドでアクションを実行する
        /// </summary>
        /// <param name="act"></param>
        protected void ExecuteUIThreadAction(Action act)
        {
            // Without a running WPF application or its dispatcher, the action runs inline on the
            // calling thread.
            if (Application.Current == null || Application.Current.Dispatcher == null)
            {
                act();
                return;
            }
            // Fills the shared static field when no dispatcher was available at type
            // initialization.
            if (dispatcher == null) dispatcher = Application.Current.Dispatcher;
            // On the UI thread the action runs synchronously and has finished on return; from any
            // other thread it is queued with BeginInvoke, and this method returns before it runs.
            if (dispatcher.Thread == Thread.CurrentThread)
            {
                act();
                return;
            }

            //UIスレッドで実行
            dispatcher.BeginInvoke(act);
        }
        /// <summary>
        /// UIスレッドで引数付きアクションを実行する
        /// </summary>
        /// <typeparam name="T">引数の型</typeparam>
        /// <param name="act">実行内容</param>
        /// <param name="param">引数</param>
        protected void ExecuteUIThreadAction<T>(Action<T> act, T param)
        {
            // Reads the shared dispatcher field without the Application.Current checks of the
            // other overload. It therefore expects the field to be set already, at type
            // initialization or by an earlier call to that overload. Off the UI thread the action
            // and its argument are queued asynchronously.
            if (dispatcher.Thread == Thread.CurrentThread)
            {
                act(param);
                return;
            }

            //UIスレッドで実行
            dispatcher.BeginInvoke(act, param);
        }
        /// <summary>
        /// One dispatcher shared by every view model, captured at type initialization when an
        /// application already exists.
        /// </summary>
        private static Dispatcher dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;

    }

    /// <summary>
    /// すべてのViewのベースクラス
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class PanelViewModelBase<T> : EventSwitchViewModelBase where T : PortViewModelBase
    {
        #region Event
        public event EventHandler<InternalEventArgs.InnerPropertyChangedEventArgs<bool>> IsLockedChanged;
        public event EventHandler<InternalEventArgs.ErrorNotifyRequestEventArgs> ErrorMessageNotifyRequest;
        public event EventHandler<InternalEventArgs.ClipOpenAndPlaybackRequestEventArgs> ClipOpenAndPlaybackRequest;
        #endregion

        #region Member
        private bool isLocked;
        private bool canResizePort;

        #region Property
        /// ポート情報
        public ObservableSynchronizedCollection<T> PortCollection { get; set; }
        /// ロック状態
        public bool IsLocked
        {
            get
            {
                return isLocked;
            }
            set
            {
                if (value != isLocked)
                {
                    // The log, the notification and IsLockedChanged happen only when the value
                    // actually changes, in that order.
                    Logger.WriteOperation("Clicked LockCheckBox. locked: {0}", value);
                    isLocked = value;
                    NotifyPropertyChanged("IsLocked");
                    OnIsLockedChanged();
                }
            }
        }
        /// <summary>
        /// ポートのサイズを変更可能かどうか
        /// </summary>
        public bool CanResizePort
        {
            get
            {
                return canResizePort;
            }
            // Private setter: the value comes only from the constructor argument.
            private set
            {
                if (value != canResizePort)
                {
                    canResizePort = value;
                    NotifyPropertyChanged("CanResizePort");
                }
            }
        }

        /// <summary>
        /// マネージャ
        /// </summary>
        protected Ingest.IngestManager IngestManager { get; private set; }

        /// <summary>
        /// サーバーIDリスト
        /// </summary>
        protected ConcurrentBag<int> ServerIdList { get; set; }
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Creates empty port and server-ID containers for derived panels to fill; no IngestManager
        /// subscription is made here.
        /// </summary>
        public PanelViewModelBase(Ingest.IngestManager ingestManager, bool canResizePort)
        {
            IngestManager = ingestManager;
            CanResizePort = canResizePort;

            PortCollection = new ObservableSynchronizedCollection<T>();
            ServerIdList = new ConcurrentBag<int>();
        }
        #endregion

        #region Method
        /// <summary>
        /// Derived panels subscribe to and unsubscribe from IngestManager events here;
        /// InnerSwitchActive calls one or the other when notifications are switched.
        /// </summary>
        protected abstract void AttachIngestManagerEvent();
        protected abstract void DetachIngestManagerEvent();

        /// <summary>
        /// ポート情報を取得する
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="portId"></param>
        /// <returns></returns>
        protected T GetFirstPortCollection(int serverId, int portId)
        {
            // Returns the first port matching both IDs, or null when none does, so a duplicate
            // ServerId/PortId pair hides every port after the first.
            return PortCollection.FirstOrDefault(x => x.ServerId == serverId && x.PortId == portId);
        }

        /// <summary>
        /// 監視・非監視各モード時のポートの表示切替え
        /// </summary>
        protected bool InnerSwitchActive(bool isEnable)
        {
            // Returns true only when the flag changes. Example: with notifications on,
            // InnerSwitchActive(false) turns them off on the panel and every port, detaches
            // IngestManager events and returns true. A second InnerSwitchActive(false) does
            // nothing and returns false. Flags are updated before attaching, so handlers see
            // notifications already enabled.
            var ret = false;
            if (IsRaisedPropertyChanged != isEnable)
            {
                ret = true;

                IsRaisedPropertyChanged = isEnable;
                // Only ports present now are switched; a port added later keeps its own flag,
                // which its constructor sets to true.
                foreach (var ar in PortCollection)
                {
                    ar.IsRaisedPropertyChanged = isEnable;
                }
                if (IsRaisedPropertyChanged)
                {
                    AttachIngestManagerEvent();
                }
                else
                {
                    DetachIngestManagerEvent();
                }
            }
            return ret;
        }

        /// <summary>
        /// 保持しているポートを破棄します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (PortCollection != null)
                {
                    // Disposes every port but leaves them in PortCollection, and does not detach
                    // IngestManager events.
                    PortCollection.Foreach(x => x.Dispose());
                }
            }
            base.Dispose(disposing);
        }

        protected void OnIsLockedChanged()
        {
            if (this.IsLockedChanged != null)
            {
                this.IsLockedChanged(this, new InternalEventArgs.InnerPropertyChangedEventArgs<bool>(this.IsLocked));
            }
        }


        /// <summary>
        /// Has a handler signature so it can be subscribed directly to another object's request
        /// event; it re-raises the request with the panel as sender, dropping the original sender.
        /// </summary>
        protected void OnErrorMessageNotifyRequest(object sender, InternalEventArgs.ErrorNotifyRequestEventArgs e)
        {
            if (this.ErrorMessageNotifyRequest != null)
            {
                this.ErrorMessageNotifyRequest(this, e);
            }
        }

        /// <summary>
        /// Forwards clip open and playback requests the same way, as ClipOpenAndPlaybackRequest.
        /// </summary>
        protected void OnSimalPlaybackRequest(object sender, InternalEventArgs.ClipOpenAndPlaybackRequestEventArgs e)
        {
            if (this.ClipOpenAndPlaybackRequest != null)
            {
                this.ClipOpenAndPlaybackRequest(this, e);
            }
        }
        #endregion
    }

    #region Class
    public abstract class EventSwitchViewModelBase : ViewModelBase
    {
        public EventSwitchViewModelBase()
        {
            // New instances start undisposed with notifications enabled.
            Disposed = false;
            IsRaisedPropertyChanged = true;
        }
        /// <summary>
        /// PropertyChangedが発火するかどうか
        /// </summary>
        public virtual bool IsRaisedPropertyChanged { get; set; }

        protected override void RaisePropertyChanged(string propertyName)
        {
            // While IsRaisedPropertyChanged is false the notification is dropped, not queued, so
            // bindings stay stale until the property is raised again after re-enabling.
            if (IsRaisedPropertyChanged)
            {
                base.RaisePropertyChanged(propertyName);
            }
        }
    }

    public abstract class DialogViewModelBase : ViewModelBase
    {
        /// <summary>
        /// ダイアログを閉じるアクション
        /// </summary>
        public Action<bool> CloseDialogAction
        {
            get;
            set;
        }

        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        public void CloseDialog(bool result)
        {
            // CloseDialogAction must be assigned first; with no delegate set, this call throws
            // NullReferenceException.
            CloseDialogAction(result);
        }
    }

    /// <summary>
    /// 各所から利用するような値の変更通知プロパティを実装する
    /// </summary>
    public class StaticPropertiesNotifier : PropertyChangedNotifierBase
    {
        /// <summary>
        /// Eagerly created single instance; every static member reads its fields and raises
        /// PropertyChanged on it.
        /// </summary>
        private static StaticPropertiesNotifier instance = new StaticPropertiesNotifier();

        private bool isTerminating; // 終了処理中かどうか

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private StaticPropertiesNotifier() { }

        /// <summary>
        /// アプリケーションの終了処理中かどうか
        /// </summary>
        public static bool IsTerminating
        {
            // Static facade over the instance field, so IsTerminating changes arrive through the
            // singleton's PropertyChanged, reached via GetInstance or AddHandler.
            get { return instance.isTerminating; }
            set
            {
                if (instance.isTerminating != value)
                {
                    instance.isTerminating = value;
                    instance.NotifyPropertyChanged("IsTerminating");
                }
            }
        }

        /// <summary>
        /// このクラスのインスタンスを取得
        /// </summary>
        /// <returns></returns>
        public static StaticPropertiesNotifier GetInstance()
        {
            return instance;
        }

        // インスタンス側のPropertyChangedイベント参照を宣言する。
        // 但し、フレームワーク側も対応しているので、実質的に不要ですが、仕様が変わらない事を前提で、このまま置いています。
        public static void AddHandler(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            instance.PropertyChanged += handler;
        }

        // インスタンス側のPropertyChangedイベント参照を解除する。
        // 但し、フレームワーク側も対応しているので、実質的に不要ですが、仕様が変わらない事を前提で、このまま置いています。
        public static void RemoveHandler(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            instance.PropertyChanged -= handler;
        }
    }

    public class Command : ICommand
    {
        private readonly Action execute;
        private readonly Predicate<object> canExecute;

        /// <summary>
        /// Without a predicate the command is always executable.
        /// </summary>
        public Command(Action execute) : this(execute, o => true) { }
        public Command(Action execute, Predicate<object> canExecute)
        {
            if (execute == null) throw new ArgumentNullException("execute");
            this.execute = execute;
            this.canExecute = canExecute;
        }

        #region ICommand members
        public event EventHandler CanExecuteChanged
        {
            // The command never raises this itself; WPF requeries CanExecute whenever
            // CommandManager raises RequerySuggested, for example after input or focus changes or
            // CommandManager.InvalidateRequerySuggested.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // A null predicate counts as executable.
            return canExecute == null || canExecute(parameter);
        }

        public void Execute()
        {
            execute();
        }

        /// <summary>
        /// The ICommand parameter is ignored because the action takes none.
        /// </summary>
        public void Execute(object parameter)
        {
            Execute();
        }
        #endregion
    }

    public class Command<T> : ICommand
    {
        private readonly Action<T> execute = null;
        private readonly Predicate<object> canExecute = null;

        /// <summary>
        /// Passes a null predicate, which CanExecute treats as always executable.
        /// </summary>
        public Command(Action<T> execute) : this(execute, null) { }
        public Command(Action<T> execute, Predicate<object> canExecute)
        {
            if (execute == null) throw new ArgumentNullException("execute");
            this.execute = execute;
            this.canExecute = canExecute;
        }

        #region ICommand members
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(T parameter)
        {
            execute(parameter);
        }
        public void Execute(object parameter)
        {
            // A null parameter becomes default(T): null for reference types, zero or false for
            // value types such as int or bool. A non-null parameter is cast directly and throws
            // InvalidCastException when it is not a T, for example a string sent to a
            // Command<int>.
            if (parameter == null)
            {
                Execute(default(T));
            }
            else
            {
                execute((T)parameter);
            }
        }
        #endregion
    }
    #endregion
}
