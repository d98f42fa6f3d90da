/*
 * Delivers the tree view item view models for the URM media search tree of one server. The list is
 * stored by reference.
 */
using RecControl.ViewModels;
using System.Collections.Generic;

namespace RecControl.InternalEventArgs
{
    /// <summary>
    /// URMメディア検索結果ツリービューFDリスト要求時の引数
    /// </summary>
    public class UrmMediaTreeViewItemListRequestEventArgs : ServerRequestEventArgs
    {
        public UrmMediaTreeViewItemListRequestEventArgs(int serverId, List<UrmMediaTreeViewItemViewModel> itemList)
            : base(serverId)
        {
            ItemList = itemList;
        }

        public List<UrmMediaTreeViewItemViewModel> ItemList { get; private set; }
    }
}
