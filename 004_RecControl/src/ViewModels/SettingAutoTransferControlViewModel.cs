/*
 * Holds the auto-transfer settings for one recording port: the port number, its formatted label,
 * and a SelectPathTextControlViewModel for each destination path. The main and main-backup path
 * view models are created in the constructor. The sub and sub-backup ones are created only when
 * sub media display is requested at construction. Dispose releases all four child view models
 * before the base class disposes.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Markup;

using LangResource;
using Utility;
using RecControl.Behaviors;

namespace RecControl.ViewModels
{
	public class SettingAutoTransferControlViewModel : MVVM.ViewModelBase
	{
		/// <summary>
		/// SettingAutoTransferControlViewModelのインスタンスを作成します。
		/// </summary>
		/// <param name="num">表示する録画ポートの番号。</param>
		/// <param name="isSubMediaShow">SubMediaに関する表示を行うかどうか。</param>
		public SettingAutoTransferControlViewModel(int num, bool isSubMediaShow)
		{
			this.RecPortNumber = num;
			this.IsSubMediaShow = isSubMediaShow;
			this.MainPathVM = new SelectPathTextControlViewModel();
			this.MainBackupPathVM = new SelectPathTextControlViewModel();

			// Without sub media the two sub path properties stay null, and turning IsSubMediaShow
			// on later does not create them.
			if (isSubMediaShow)
			{
				this.SubPathVM = new SelectPathTextControlViewModel();
				this.SubBackupPathVM = new SelectPathTextControlViewModel();
			}
		}

        private int recPortNumber;
		/// <summary>
		/// 表示する録画ポートの番号を取得または設定します。
		/// </summary>
		public int RecPortNumber
		{
			get { return this.recPortNumber; }
			set
			{
				if( this.recPortNumber != value )
				{
					this.recPortNumber = value;
					// Only RecPortNumberString is notified, because the label is derived from this
					// value; a change to the number itself raises no RecPortNumber notification.
					this.RaisePropertyChanged(() => this.RecPortNumberString);
				}
			}
		}
        
		private SelectPathTextControlViewModel mainPathVM;
		/// <summary>
		/// MainPathVMを取得または設定します。
		/// </summary>
		public SelectPathTextControlViewModel MainPathVM
		{
			get{return this.mainPathVM;}
			set
			{
				if(value != this.mainPathVM)
				{
					this.mainPathVM = value;
					this.NotifyPropertyChanged("MainPathVM");
				}
			}
		}

		private SelectPathTextControlViewModel mainBackupPathVM;
		/// <summary>
		/// MainBackupPathVMを取得または設定します。
		/// </summary>
		public SelectPathTextControlViewModel MainBackupPathVM
		{
			get { return this.mainBackupPathVM; }
			set
			{
				if (value != this.mainBackupPathVM)
				{
					this.mainBackupPathVM = value;
					this.NotifyPropertyChanged("MainBackupPathVM");
				}
			}
		}

		private SelectPathTextControlViewModel subPathVM;
		/// <summary>
		/// SubPathVMを取得または設定します。
		/// </summary>
		public SelectPathTextControlViewModel SubPathVM
		{
			get{return this.subPathVM;}
			set
			{
				if(value != this.subPathVM)
				{
					this.subPathVM = value;
					this.NotifyPropertyChanged("SubPathVM");
				}
			}
		}
        private SelectPathTextControlViewModel subBackupPathVM;
        /// <summary>
        /// SubBackupPathVMを取得または設定します。
        /// </summary>
        public SelectPathTextControlViewModel SubBackupPathVM
        {
            get { return this.subBackupPathVM; }
            set
            {
                if (value != this.subBackupPathVM)
                {
                    this.subBackupPathVM = value;
                    this.NotifyPropertyChanged("SubBackupPathVM");
                }
            }
        }

		private bool isSubMediaShow;
		/// <summary>
		/// SubMediaに関する表示を行うか取得または設定します。
		/// </summary>
		public bool IsSubMediaShow
		{
			get { return this.isSubMediaShow; }
			set
			{
				if (value != this.isSubMediaShow)
				{
					this.isSubMediaShow = value;
					this.NotifyPropertyChanged("IsSubMediaShow");
				}
			}
		}

		/// <summary>
		/// 表示する録画ポートの番号
		/// </summary>
		public string RecPortNumberString 
		{
			// RecordingPortPrefix is used as a format string with the port number as argument {0},
			// and the resource is read again on every get.
			get{return string.Format(XmlResources.GetXmlResources().RecordingPortPrefix, this.RecPortNumber);}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Each child is passed by ref so that DisposeViewModel receives the field itself;
				// the sub fields may still be null when sub media was not shown.
				this.DisposeViewModel(ref this.mainPathVM);
				this.DisposeViewModel(ref this.mainBackupPathVM);
				this.DisposeViewModel(ref this.subPathVM);
				this.DisposeViewModel(ref this.subBackupPathVM);
			}
			base.Dispose(disposing);
		}
	}
}
