/*
 * Flag set of transfer states with one bit each, starting at None = 1 so no named state is 0;
 * states can combine, Queued | InProgress being 6.
 */
using System;

namespace Ingest.MWA
{
    [Flags]
    public enum TransferStatus
    {
        None = 1,
        Queued = 2,
        InProgress = 4,
        Completed = 8,
        Error = 16,
        Cancelled = 32,
        ManualCompleted = 64,
        Cancelling = 128,
        Ready = 256,
        InProgress_Retrieve = 512,
        Error_Retrieve = 1024,
        Cancelling_Retrieve = 2048,
    }
}
