/*
 * Replaces the DataGrid's built-in column sort with a comparer supplied by the ViewModel, when the
 * grid's DataContext implements ISorterViewModel<T>. On each Sorting event it flips the column's
 * direction and asks the ViewModel for a ColumnSorterBase<T> for the column's sort path. The
 * comparer is installed as CustomSort on the default view of the ViewModel's item collection.
 * Where the view supports it, live sorting is also turned on over the ViewModel's columns. With
 * any other DataContext, or when no comparer is returned, the event is left alone and the grid
 * sorts as usual.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

using RecControl.Comparer;
using RecControl.MVVM;

namespace RecControl.Behaviors
{
    /// <summary>
    /// DataGridのソート時のイベントに連動するクラス
    /// </summary>
    public class DataGridSortingBehavior<T> : Behavior<DataGrid> where T : class
    {
        #region コンストラクタ

        public DataGridSortingBehavior() { }

        #endregion

        #region メソッド

        protected override void OnAttached()
        {
            base.OnAttached();

            // Handling Sorting lets the handler mark the event handled before the grid applies its
            // own sort.
            this.AssociatedObject.Sorting += new DataGridSortingEventHandler(OnAssociatedObjectSorting);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.Sorting -= new DataGridSortingEventHandler(OnAssociatedObjectSorting);
        }

        #endregion

        #region イベント

        private void OnAssociatedObjectSorting(object sender, DataGridSortingEventArgs e)
        {
            DataGridColumn column = e.Column;

            // SortingableVMのインターフェースを実装している場合
            if (this.AssociatedObject.DataContext is ISorterViewModel<T>)
            {
                ISorterViewModel<T> vm = this.AssociatedObject.DataContext as ISorterViewModel<T>;
                // This collection's default view is the one the grid shows when its ItemsSource is
                // the same collection, so sorting the view reorders the grid.
                ObservableCollection<T> items = vm.GetSortItem();

                // ソート方向を取得(ソートの指示はUIが行っている)
                ListSortDirection sortDir = (ListSortDirection)((column.SortDirection == ListSortDirection.Ascending) ? 1 : 0);

                // ViewModelに実装してあるソート用クラスを取得する
                ColumnSorterBase<T> comparer = vm.GetColumnSorter(column.SortMemberPath, sortDir);

                // The direction toggles: a column now Ascending gives 1 (Descending), while
                // Descending or unsorted gives 0 (Ascending). A null comparer leaves Handled
                // false, so the grid's own sort runs.
                if (comparer != null)
                {
                    // 先に、ソートの指示を、DataGridのイベントが持つ情報に反映(こうしないと、列の上の矢印アイコンが出ない)
                    column.SortDirection = sortDir;

                    //【ビューの動作に介入対応】
                    //DataGrid標準のソート動作はイベントハンドラで無効にした
                    e.Handled = true;

                    //【リフレクションで変更通知できないことへの、ViewModel側での対応】
                    //ビューの表示は全アイテムのVMのList（システム標準のObservableCollection)で持つ為に
                    //ViewModelレイヤはソートが正常に動かない問題があった。
                    //その動作に介入することを、ビューサイドにおいて対応する。
                    ListCollectionView collectionview =CollectionViewSource.GetDefaultView(items) as ListCollectionView;
                    #region リフレクションで変更通知できないことへの、ViewModel側での対応

                    //まず、カスタムソートの定義情報を渡す
                    collectionview.CustomSort = comparer;

                    //ListCollectionViewのプロパティで、サポートしているか調べる。サポートしているならば
                    if (collectionview.CanChangeLiveSorting)
                    {
                        // Live sorting re-sorts items when the listed properties change.
                        // Properties are added only while it is still off, so repeated header
                        // clicks do not add them again.
                        if (!collectionview.IsLiveSorting.Value)
                        {
                            // Each column object's ToString is used as a property name, and
                            // IsLiveSorting is set inside the loop, so an empty GetColumns result
                            // leaves live sorting off.
                            foreach (var item in vm.GetColumns())
                            {
                                //ListCollectionView.LiveSortingProperties
                                collectionview.LiveSortingProperties.Add(item.ToString());
                                //ListCollectionView.IsLiveSorting
                                collectionview.IsLiveSorting = true;
                            }
                        }

                    }
                    #endregion
                }
            }

        }
        #endregion
    }
}
