/*
 * Folder-picking dialog: expanding a tree item hands child loading to MediaTreeViewControl, and
 * clicking OK validates input through the view model before the click is allowed to proceed.
 */
using ProUI.Controls;
using RecControl.ViewModels;
using RecControl.Views.Controls;
using System.Windows;
using Utility;

namespace RecControl.Views
{
    /// <summary>
    /// FolderSelectDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class FolderSelectDialog : CustomWindow
    {
        public FolderSelectDialog()
        {
            InitializeComponent();
        }

        private void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            // The DataContext is passed as MediaTreeViewControlViewModel, so the helper receives
            // null if it is another type.
            MediaTreeViewControl.LoadDummyChildren(sender, e, this.DataContext as MediaTreeViewControlViewModel);
        }

        /// <summary>
        /// OKボタンクリック
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Logger.WriteOperation("Clicked FoldeerSelectDialog OK.");

            FolderSelectDialogViewModel viewModel = this.DataContext as FolderSelectDialogViewModel;

            string errorMessage = viewModel.CheckInputValue();
            // A non-empty message means invalid input: it is shown in the error field and the
            // click is marked handled, while an empty or null message leaves Handled false.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                // 入力エラー
                this.InputErrorMessageField.Text = errorMessage;
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }
    }
}
