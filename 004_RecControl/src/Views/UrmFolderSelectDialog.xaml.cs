using ProUI.Controls;
using RecControl.Models;
using System.Windows;
using System.Windows.Controls;
using Utility;

namespace RecControl.Views
{
    /// <summary>
    /// 再生一覧フォルダ選択表示
    /// </summary>
    public partial class UrmFolderSelectDialog : CustomWindow
    {
        public UrmFolderSelectDialog()
        {
            InitializeComponent();
        }

    }
}
