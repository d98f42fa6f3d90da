using System.Collections;

namespace RecControl.MVVM
{
    /// <summary>
    /// ビューモデルでの選択ビュー処理の際に使用
    /// </summary>
    public interface ISelectorViewModel
    {
        /// <summary>
        /// ビューにおける選択処理実行時の通知メソッド
        /// </summary>
        /// <param name="itemObj">SelectedItem相当</param>
        void ChangeSelection(object itemObj);

        /// <summary>
        /// ビューにおける複数選択処理実行時の通知メソッド
        /// </summary>
        /// <param name="items">DataGrid.SelectedItems相当</param>
        void SetSelectedItems(IList items);
    }
}
