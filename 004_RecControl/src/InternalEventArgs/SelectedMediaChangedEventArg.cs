/*
 * Passes the newly selected drive or folder path to handlers of a media selection change.
 */
using System;

namespace RecControl.InternalEventArgs
{
    public class SelectedMediaChangedEventArg : EventArgs
    {
        /// <summary>
        /// 選択中ドライブ or フォルダパス
        /// </summary>
        public string SelectedPath { get; private set; }

        public SelectedMediaChangedEventArg(string selectedPath)
        {
            SelectedPath = selectedPath;
        }
    }
}
