/*
 * Columns a list can be sorted on, with None as zero and so the default.
 */
namespace RecControl.Behaviors
{
    internal enum ColumnSortMember
    {
        None = 0,

        Name,

        ModificationTime,

        Size,

        ServerStatus,

        TransferStatus,
    }
}
