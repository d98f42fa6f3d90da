/*
 * Reports the list of file view models for one server after its file count changes. The list
 * reference is stored as passed, so later edits by the sender show through to handlers.
 */
using RecControl.ViewModels;
using System;
using System.Collections.Generic;

namespace RecControl.InternalEventArgs
{
    public class FileCountChangedEventArg : EventArgs
    {
        /// <summary>
        /// サーバーID
        /// </summary>
        public int ServerId { get; private set; }

        /// <summary>
        /// ファイル番号情報リスト
        /// </summary>
        public List<FileInfoViewModel> FileInfoList { get; private set; }

        public FileCountChangedEventArg(int serverId, List<FileInfoViewModel> fileInfoList)
        {
            ServerId = serverId;
            FileInfoList = fileInfoList;
        }
    }
}
