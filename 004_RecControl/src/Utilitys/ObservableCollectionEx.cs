/*
 * Lets code tell bound views that an ObservableCollection changed when only an item's contents
 * changed. Both public methods find the collection's non-public virtual OnCollectionChanged by
 * reflection on the runtime type. They invoke it with hand-built event arguments, so listeners
 * refresh without any insert or removal.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System;
using System.Reflection;

/// <summary>
/// ObservableCollection拡張メソッド
/// </summary>
namespace RecControl.Utilitys
{
    using static RecControl.Utilitys.Constants;

    internal static class ObservableCollectionEx
    {

        /// <summary>
        /// ObservableCollectionのitemのみ変更時に編集Viewを更新するイベント発火させる。
        /// INotifyPropertyChangedはInsert,Removeで監視しているのでitemの中の一つメンバ変数を変更した場合での処理を追加する。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="src">ObservableCollectionオブジェクト</param>
        /// <param name="chengeItem">変更する要素</param>
        public static void OnItemChanged<T>(this ObservableCollection<T> src, T changedItem)
        {
            System.Reflection.MethodInfo method = src.GetMethodOnCollectionChanged();

            // If the method isn't found, nothing is raised and no error is reported.
            if (method != null)
            {
                // Sends a Replace whose new and old item are the same object, with no index, so
                // listeners see that one item swapped for itself.
                method.Invoke(src, new Object[] { new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, changedItem, changedItem) });

            }
        }

        /// <summary>
        /// ObservableCollectionのitemのみ変更時に編集Viewを更新するイベント発火させる。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="src">ObservableCollectionオブジェクト</param>
        public static void OnItemsChangedLarge<T>(this ObservableCollection<T> src)
        {
            var method = src.GetMethodOnCollectionChanged();
            if (method != null)
            {
                // Reset tells listeners to re-read the whole collection, for when many items
                // changed at once.
                method.Invoke(src, new Object[] { new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset) });
            }
        }


        /// <summary>
        /// ObservableCollectionの編集を通知するOnCollectionChanged()のメソッド情報を取得する。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="src">ObservableCollectionオブジェクト</param>
        /// <returns>OnCollectionのMethodInfo</returns>
        private static MethodInfo GetMethodOnCollectionChanged<T>(this ObservableCollection<T> src)
        {
            // NonPublic with Instance includes the protected method inherited from
            // ObservableCollection, so subclasses resolve too. MethodInfo.Invoke dispatches
            // virtually, so an override runs.
            return src.GetType().GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Where(o => o.IsVirtual && o.Name == "OnCollectionChanged").FirstOrDefault();

        }
    }
}
