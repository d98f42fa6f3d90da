/*
 * Provides view-model bases for bindable controls. A button wraps a supplied action and an enable
 * flag in a command. A generic tree node owns its children and disposes them. A base adds
 * visibility and tooltip state, and a port base carries file, codec, frame rate, size, loop,
 * timecode and audio-meter state. Most hand-written setters compare with the stored value and
 * notify only on change, except Parent, which never notifies, and Children, which notifies on
 * every assignment. Disposal flows downward: a tree node disposes its children and a port disposes
 * its timecode and audio meters, each before the base Dispose runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using RecControl.ViewModels;
using Utility;

namespace RecControl.MVVM.Controls
{
    /// <summary>
    /// Exposes a fixed action as a bindable Command whose enabled state follows the CanExecute
    /// property; the action is set at construction and cannot be replaced afterwards.
    /// </summary>
    public class ButtonViewModel : FrameworkElementViewModelBase
    {
        private object content;
        private Command command;
        private bool canExecute;
        private Action execute;

        /// <summary>
        /// Creates a button that starts out executable.
        /// </summary>
        public ButtonViewModel(Action execute)
            : this(execute, true)
        {
        }

        /// <summary>
        /// A null action is rejected here so the lazily built Command never wraps null; canExecute
        /// only seeds the initial value of the CanExecute property.
        /// </summary>
        public ButtonViewModel(Action execute, bool canExecute)
        {
            if (execute == null) throw new ArgumentNullException("execute");
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public object Content
        {
            get
            {
                return content;
            }
            set
            {
                // Content is typed object, so != compares references: assigning an equal string or
                // boxed value held in a different instance still raises the notification.
                if (value != content)
                {
                    content = value;
                    NotifyPropertyChanged("Content");
                }
            }
        }

        public Command Command
        {
            get
            {
                // Built on first read and cached in the field. The predicate reads CanExecute on
                // every query, so toggling CanExecute changes the answer without rebuilding the
                // command. Bound controls pick up the change when WPF next requeries, because
                // Command routes CanExecuteChanged to CommandManager.RequerySuggested.
                return this.command = command ?? new Command(execute, o => CanExecute);
            }
        }
        public bool CanExecute
        {
            get
            {
                return canExecute;
            }
            set
            {
                if (value != canExecute)
                {
                    canExecute = value;
                    NotifyPropertyChanged("CanExecute");
                }
            }
        }

        /// <summary>
        /// Runs the action through Command.Execute(), which does not consult CanExecute; callers
        /// that need the enabled check must test CanExecute themselves.
        /// </summary>
        public void Execute()
        {
            if (this.Command != null)
                this.Command.Execute();
        }
    }

    /// <summary>
    /// TreeViewのViewModelのベースクラス
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class TreeViewItemViewModelBase<T> : ViewModelBase where T : IDisposable
    {
        /// <summary>
        /// Per-node state for a tree item. T is the node type used for both Parent and Children,
        /// and its IDisposable constraint is what lets Dispose release each child.
        /// </summary>
        private object header;
        private bool isExpanded;
        private bool isSelected;
        private ObservableCollection<T> children;
        private T parent;

        public TreeViewItemViewModelBase()
        {
        }

        /// ツリー表示を定義します
        public object Header
        {
            get
            {
                return header;
            }
            set
            {
                if (value != header)
                {
                    header = value;
                    NotifyPropertyChanged("Header");
                }
            }
        }
        /// 子要素を展開するかどうかを定義します
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (value != isExpanded)
                {
                    isExpanded = value;
                    NotifyPropertyChanged("IsExpanded");
                }
            }
        }
        /// 選択状態かどうかを定義します。
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (value != isSelected)
                {
                    isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }
        /// 親要素を定義します。
        public T Parent
        {
            get
            {
                return parent;
            }
            set
            {
                // Parent is a plain back-reference: setting it raises no notification and does not
                // add this node to the parent's Children.
                parent = value;
            }
        }
        /// 子要素を定義します。
        public ObservableCollection<T> Children
        {
            get
            {
                return children;
            }
            set
            {
                // Replaces the whole collection and notifies on every assignment, even when the
                // same instance is set again; adding or removing items raises only the
                // collection's own events.
                this.children = value;
                NotifyPropertyChanged("Children");
            }
        }

        /// <summary>
        /// Childrenに対するPropertyChangedを発火させたい場合に使用してください。
        /// Childrenの要素が再構築された場合等
        /// </summary>
        public void RaisePropertyChangedChildrens()
        {
            // Raises the Children notification without replacing the collection, going through
            // RaisePropertyChanged rather than the NotifyPropertyChanged used by the setter.
            RaisePropertyChanged("Children");
        }

        protected override void Dispose(bool disposing)
        {
            // A repeated Dispose returns here and does not reach base.Dispose again.
            if (Disposed)
            {
                return;
            }
            if (disposing)
            {
                // 子要素の解放処理
                if (this.Children != null)
                {
                    // An empty collection is left attached; only a non-empty one is detached and
                    // its items disposed.
                    if (this.Children.Any())
                    {
                        // Snapshots the items and clears the property, raising a Children
                        // notification, before disposing them. The disposal loop therefore runs
                        // over the copy, and the node no longer exposes the children being torn
                        // down.
                        var chs = this.Children.ToList();
                        this.Children = null;
                        chs.ForEach(x => x.Dispose());
                    }
                }
            }
            base.Dispose(disposing);
        }
    }
}

namespace RecControl.MVVM
{
    /// <summary>
    /// Adds bindable visibility and tooltip state for views wrapping a framework element; both
    /// setters notify only when the value changes.
    /// </summary>
    public abstract class FrameworkElementViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Starts false, so a derived view model reports not visible until IsVisible is set.
        /// </summary>
        private bool isVisible;
        /// <summary>
        /// Viewに「ツールチップ」を追加する
        /// </summary>
        private object toolTip;

        public FrameworkElementViewModelBase()
        {
        }
        /// <summary>
        /// Viewに「IsVisible」を追加する
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (value != isVisible)
                {
                    this.isVisible = value;
                    this.NotifyPropertyChanged("IsVisible");
                }
            }
        }


        public object ToolTip
        {
            get { return toolTip; }
            set
            {
                if (value != toolTip)
                {
                    this.toolTip = value;
                    this.NotifyPropertyChanged("ToolTip");
                }
            }
        }
    }

    /// <summary>
    /// Holds the displayed state of one port: its server and port identity, clip details, frame
    /// rate, size, loop flag, timecode and a fixed set of audio meters. Because it derives from
    /// EventSwitchViewModelBase, a panel can switch this port's RaisePropertyChanged off and on
    /// through IsRaisedPropertyChanged.
    /// </summary>
    public abstract class PortViewModelBase : EventSwitchViewModelBase
    {
        #region Member
        #region SDI
        /// <summary>
        /// Number of audio meters created per port.
        /// </summary>
        private static readonly int ShowAudioChannelCount = 8;
        #endregion

        private bool isVisible;
        private int portId;
        private string filePath;
        private string codec;
        private Models.FrameRate framerate;
        private string framerateToString;
        private int width;
        private int height;
        private bool isLoop;
        #endregion

        #region Property
        /// <summary>
        /// Viewに「IsVisible」を追加する
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (value != isVisible)
                {
                    this.isVisible = value;
                    this.NotifyPropertyChanged("IsVisible");
                }
            }
        }
        /// <summary>
        /// ポートが所属するサーバーID
        /// </summary>
        public int ServerId { get; set; }
        /// <summary>
        /// IngestManager.GetServer(ServerId).Portsの中で何番目のポートか。PortIDではない。
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// ポートID
        /// </summary>
        public int PortId
        {
            get
            {
                return portId;
            }
            set
            {
                if (value != portId)
                {
                    this.portId = value;
                    this.NotifyPropertyChanged("PortId");
                }
            }
        }
        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                if (value != filePath)
                {
                    this.filePath = value;
                    this.NotifyPropertyChanged("FilePath");
                }
            }
        }
        /// <summary>
        /// Codec
        /// </summary>
        public string Codec
        {
            get
            {
                return codec;
            }
            set
            {
                if (value != codec)
                {
                    this.codec = value;
                    this.NotifyPropertyChanged("Codec");
                }
            }
        }
        /// <summary>
        /// Framerate定義クラスオブジェクトを返します。
        /// Framerateクラスオブジェクトを作成するにはTryParseメソッドをご利用ください。
        /// </summary>
        public Models.FrameRate Framerate
        {
            get
            {
                return this.framerate;
            }
            protected set
            {
                if (value != this.framerate)
                {
                    this.framerate = value;
                    this.NotifyPropertyChanged("Framerate");
                }
            }
        }
        /// <summary>
        /// Framerateを文字列として返します。
        /// </summary>
        public string FramerateToString
        {
            get
            {
                return this.framerateToString;
            }
            protected set
            {
                if (value != this.framerateToString)
                {
                    this.framerateToString = value;
                    this.NotifyPropertyChanged("FramerateToString");
                }
            }
        }
        /// <summary>
        /// 幅
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                if (value != width)
                {
                    this.width = value;
                    this.NotifyPropertyChanged("Width");
                }
            }
        }
        /// <summary>
        /// 高さ
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                if (value != height)
                {
                    this.height = value;
                    this.NotifyPropertyChanged("Height");
                }
            }
        }
        /// <summary>
        /// ループ再生フラグ
        /// </summary>
        public bool IsLoop
        {
            get
            {
                return isLoop;
            }
            set
            {
                if (value != isLoop)
                {
                    this.isLoop = value;
                    this.NotifyPropertyChanged("IsLoop");
                }
            }
        }
        /// <summary>
        /// タイムコードVMエレメント
        /// </summary>
        public TimecodeViewModel TimecodeVM { get; set; }
        /// <summary>
        /// オーディオリスト
        /// </summary>
        public ObservableCollection<AudioLevelControlViewModel> AudioList { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Fills AudioList with ShowAudioChannelCount meters numbered from 1, so meter 1 sits at
        /// AudioList[0] and meter 8 at AudioList[7]. TimecodeVM is not created here and stays null
        /// until assigned.
        /// </summary>
        protected PortViewModelBase()
        {
            this.AudioList = new ObservableCollection<AudioLevelControlViewModel>();
            for (var i = 1; i <= ShowAudioChannelCount; i++)
            {
                this.AudioList.Add(new AudioLevelControlViewModel(i));
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// 変数framerateに文字列frを格納する際に利用します。
        /// 格納時に、パースしに行く機能が追加されています。
        /// </summary>
        /// <param name="framerate">変数frのフレームレートを示す文字列</param>
        public void SetFramerate(string framerate)
        {
            Models.FrameRate fr = null;
            // Both properties change only when parsing succeeds. The string is stored before the
            // parsed object, so after a successful call the text and the object describe the same
            // rate.
            if (Models.FrameRate.TryParse(framerate, out fr))
            {
                this.FramerateToString = framerate;
                this.Framerate = fr;
            }
            else
            {
                // On failure Framerate and FramerateToString keep their previous values; a warning
                // is logged and nothing is thrown.
                Logger.WriteWarn("FrameRate is invalid value");
            }
        }
        /// <summary>
        /// Disposes the timecode and every audio meter but leaves TimecodeVM and AudioList
        /// assigned; base disposal follows on both the disposing and non-disposing paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.TimecodeVM != null)
                {
                    this.TimecodeVM.Dispose();
                }

                if (AudioList != null) { AudioList.Foreach(x => x.Dispose()); }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
