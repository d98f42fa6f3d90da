/*
 * Describes one folder or file entry for display: its type, name, extension, modification time,
 * size, icon, server and transfer states, and a drag-selection flag. Each setter raises a change
 * notification only when the value changes, and Type can be set only through the constructor.
 * Assigning Name also fills Extension from the name while no extension is set yet. ToString joins
 * the main fields into one string for log lines.
 */
using System;

namespace RecControl.ViewModels
{
    /// <summary>
    /// ファイル情報クラス
    /// </summary>
    public class FileInfoViewModel : MVVM.ViewModelBase
    {
        #region Fields

        /// <summary>
        /// 種別(フォルダ、ファイル)
        /// </summary>
        private FileSystemType type;
        /// <summary>
        /// 名称
        /// </summary>
        private string name;
        /// <summary>
        /// 拡張子
        /// </summary>
        private string extension;
        /// <summary>
        /// 更新日
        /// </summary>
        private DateTime modificationTime;
        /// <summary>
        /// サイズ
        /// </summary>
        private long size;
        /// <summary>
        /// アイコン
        /// </summary>
        private IconType icon;
        /// <summary>
        /// サーバー状態
        /// </summary>
        private ServerStatus serverStatus;
        /// <summary>
        /// 転送状態
        /// </summary>
        private TransferStatus transferStatus;
        /// <summary>
        /// ドラックを押下したので選択状態になっているか
        /// </summary>
        private bool isSelectedByDrag;
        #endregion

        #region Construction

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="type">ファイル情報の種別(フォルダ、ファイル)</param>
        public FileInfoViewModel(FileSystemType type)
        {
            // Goes through the private setter; because the field starts at the enum's default
            // value, passing that default raises no notification.
            this.Type = type;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 種別(フォルダ、ファイル)
        /// </summary>
        public FileSystemType Type
        {
            get { return this.type; }
            private set
            {
                if (value != this.type)
                {
                    this.type = value;
                    this.NotifyPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                if (value != this.name)
                {
                    this.name = value;
                    this.NotifyPropertyChanged("Name");
                }

                // Runs on every Name assignment, even when the name is unchanged, but only while
                // Extension is null or empty, so renaming an entry later does not change an
                // extension already set.
                if (string.IsNullOrEmpty(this.Extension))
                {
                    // Example: "clip.mxf" gives ".mxf" from GetExtension, which is upper-cased to
                    // ".MXF", and Substring(1) drops the dot to store "MXF".
                    string extensionWithDot = System.IO.Path.GetExtension(this.Name).ToUpper();
                    // A name without an extension yields an empty string, so Extension stays empty
                    // and is derived again on the next Name assignment.
                    if (extensionWithDot.Length > 0)
                    {
                        this.Extension = extensionWithDot.Substring(1);
                    }
                }
            }
        }
        
       /// <summary>
        /// 拡張子
        /// </summary>
        public string Extension
        {
            get { return this.extension; }
            set
            {
                if (value != this.extension)
                {
                    this.extension = value;
                    this.NotifyPropertyChanged("Extension");
                }
            }
        }

        /// <summary>
        /// 更新日
        /// </summary>
        public DateTime ModificationTime
        {
            get { return this.modificationTime; }
            set
            {
                // DateTime comparison includes ticks, so a time differing only in sub-second
                // precision still counts as a change.
                if (value != this.modificationTime)
                {
                    this.modificationTime = value;
                    this.NotifyPropertyChanged("ModificationTime");
                }
            }
        }

        /// <summary>
        /// サイズ
        /// </summary>
        public long Size
        {
            get { return this.size; }
            set
            {
                if (value != this.size)
                {
                    this.size = value;
                    this.NotifyPropertyChanged("Size");
                }
            }
        }

        /// <summary>
        /// アイコン
        /// </summary>
        public IconType Icon
        {
            get { return this.icon; }
            set
            {
                if (value != this.icon)
                {
                    this.icon = value;
                    this.NotifyPropertyChanged("Icon");
                }
            }
        }

        /// <summary>
        /// サーバー状態
        /// </summary>
        public ServerStatus ServerStatus
        {
            get { return this.serverStatus; }
            set
            {
                if (value != this.serverStatus)
                {
                    this.serverStatus = value;
                    this.NotifyPropertyChanged("ServerStatus");
                }
            }
        }

        /// <summary>
        /// 転送状態
        /// </summary>
        public TransferStatus TransferStatus
        {
            get { return this.transferStatus; }
            set
            {
                if (value != this.transferStatus)
                {
                    this.transferStatus = value;
                    this.NotifyPropertyChanged("TransferStatus");
                }
            }
        }

        /// <summary>
        /// ドラックを押下したので選択状態になっているか
        /// </summary>
        public bool IsSelectedByDrag
        {
            get { return this.isSelectedByDrag; }
            set
            {
                if (value != this.isSelectedByDrag)
                {
                    this.isSelectedByDrag = value;
                    this.NotifyPropertyChanged("IsSelectedByDrag");
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// ログ出力用内容
        /// </summary>
        /// <returns>種別、名称、拡張子、サイズを連結した文字列</returns>
        public override string ToString()
        {
            // Fields are concatenated without separators: the type's name, then for example
            // "clip.mxf", "MXF" and 2048 appear as one continuous run of text.
            return this.type.ToString() + this.name + this.extension + this.size;
        }

        #endregion
    }
}
