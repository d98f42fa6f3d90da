/*
 * Folder selection window for the playback list; expanding a tree item hands loading of its
 * children to UrmMediaTreeViewControl together with the DataContext as
 * UrmMediaTreeViewControlViewModel, which is null if it is another type.
 */
using ProUI.Controls;
using RecControl.Models;
using RecControl.ViewModels;
using RecControl.Views.Controls;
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

        private void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            UrmMediaTreeViewControl.LoadDummyChildren(sender, e, this.DataContext as UrmMediaTreeViewControlViewModel);
        }

    }
}
