/*
 * What the list controls' view models (MediaListControlViewModel, ServerListControlViewModel,
 * UrmMediaListControlViewModel, TransferJobListControlViewModel) do alike: keep the selection
 * that the view reports through ISelectorViewModel, build a row from a clip entry of the server,
 * and empty the rows while disposing the old ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Ingest.Device;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// リスト系コントロールのViewModelが共通で使う処理
    /// </summary>
    public static class ListControlHelper
    {
        /// <summary>
        /// 項目が選択中なら選択から外し、そうでなければ選択に加えます（T以外は無視します）。
        /// </summary>
        public static void ChangeSelection<T>(ICollection<T> selectedItems, object itemObj) where T : class
        {
            var item = itemObj as T;
            if (item == null)
            {
                return;
            }

            if (selectedItems.Contains(item))
            {
                selectedItems.Remove(item);
            }
            else
            {
                selectedItems.Add(item);
            }
        }

        /// <summary>
        /// 選択をビューの選択項目（Tのもの）で置き換えます。
        /// </summary>
        public static void SetSelectedItems<T>(ICollection<T> selectedItems, IList items)
        {
            selectedItems.Clear();
            items.OfType<T>().Foreach(x => selectedItems.Add(x));
        }

        /// <summary>
        /// サーバのクリップ（ファイル・フォルダ）から一覧の行を作ります。
        /// </summary>
        public static FileInfoViewModel CreateFileInfo(FileInfo clip)
        {
            var item = new FileInfoViewModel(clip.Type == FileInfoType.Directory ? FileSystemType.Directory : FileSystemType.File) { Name = clip.Name };
            UpdateFileInfo(item, clip);
            return item;
        }

        /// <summary>
        /// 一覧の行に、サーバのクリップの更新日・サイズ・アイコンを反映します。
        /// </summary>
        public static void UpdateFileInfo(FileInfoViewModel item, FileInfo clip)
        {
            item.ModificationTime = clip.ModificationTime;
            item.Size = clip.Size;
            item.Icon = clip.Type == FileInfoType.Directory ? IconType.Directory
                : (clip.Name.EndsWith(".mxf", StringComparison.OrdinalIgnoreCase) ? IconType.MXF : IconType.None);
        }

        /// <summary>
        /// 一覧を空にし、外した行を破棄します。
        /// </summary>
        public static void ClearAndDispose(ICollection<FileInfoViewModel> fileInfoCollection)
        {
            var old = fileInfoCollection.ToList();
            fileInfoCollection.Clear();
            old.Foreach(x => x.Dispose());
        }
    }
}
