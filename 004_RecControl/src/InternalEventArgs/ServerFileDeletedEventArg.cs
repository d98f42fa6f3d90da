/*
 * Lists the files deleted on one server. The list is kept by reference, so any later change the
 * sender makes to it is seen by handlers.
 */
using System;
using System.Collections.Generic;

namespace RecControl.InternalEventArgs
{
    public class ServerFileDeletedEventArg : EventArgs
    {
        public int ServerId { get; private set; }

        public List<string> DeleteFile { get; private set; }

        public ServerFileDeletedEventArg(int serverId,List<string> deleteFile)
        {
            ServerId = serverId;
            DeleteFile = deleteFile;
        }
    }
}
