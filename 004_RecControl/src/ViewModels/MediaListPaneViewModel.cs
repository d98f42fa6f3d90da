/*
 * Builds the PC media pane from a folder tree and a folder list and connects them both ways. Tree
 * selection and tree refresh queue a list reload through LastActionScheduler under the list's key.
 * A list refresh forces a tree refresh at that path, and a double-clicked folder is selected in
 * the tree, which in turn reloads the list. Dispose disposes both children.
 */
using Ingest;
using RecControl.MVVM;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// PCメディアリスト表示画面のビューモデル クラス
    /// </summary>
    internal class MediaListPaneViewModel : ViewModelBase
    {
        /// <summary>
        /// <see cref="MediaListPaneViewModel"/> のインスタンスを生成します。
        /// </summary>
        public MediaListPaneViewModel(IngestManager ingestManager)
        {
            this.MediaTreeViewControlVM = new MediaTreeViewControlViewModel();
            this.MediaListControlVM = new MediaListControlViewModel(ingestManager);

            // メディアツリー - 選択したフォルダの中身をメディアリストに表示
            this.MediaTreeViewControlVM.SelectedChanged += (sender, e) =>
            {
                // Reloads are queued under InitializeFileInfoCollectionKey rather than run
                // directly; the list's own transfer handler uses the same key.
                LastActionScheduler.GetInstance().PushTask(MediaListControlViewModel.InitializeFileInfoCollectionKey,
                        () => this.MediaListControlVM.InitializeFileInfoCollection(e.SelectedPath));
            };

            // メディアツリーメニュー - Refresh
            this.MediaTreeViewControlVM.Refreshed += (sender, e) =>
            {
                LastActionScheduler.GetInstance().PushTask(MediaListControlViewModel.InitializeFileInfoCollectionKey,
                        () => this.MediaListControlVM.InitializeFileInfoCollection(e.SelectedPath));
            };

            // メディアリスト
            this.MediaListControlVM.Refreshed += (sender, e) =>
            {
                // Forcing the refresh re-reads the node's children even when they are already
                // loaded, so a newly created folder appears.
                this.MediaTreeViewControlVM.Refresh(e.SelectedPath, true);
            };

            // フォルダをダブルクリックしたときはそのフォルダをツリーで選択状態にする
            this.MediaListControlVM.ItemDoubleClicked += (sender, e) =>
            {
                this.MediaTreeViewControlVM.SelectItem(e.SelectedPath);
            };
        }

        public MediaTreeViewControlViewModel MediaTreeViewControlVM { get; set; }

        public MediaListControlViewModel MediaListControlVM { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tree is disposed before the list; the null checks matter because both
                // properties have public setters.
                if (this.MediaTreeViewControlVM != null)
                {
                    this.MediaTreeViewControlVM.Dispose();
                }

                if (this.MediaListControlVM != null)
                {
                    this.MediaListControlVM.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
