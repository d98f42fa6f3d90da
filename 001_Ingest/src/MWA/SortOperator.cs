/*
 * Sort direction with None as 0, Ascend as 1 and descend as 2.
 */
namespace Ingest.MWA
{
    public enum SortOperator
    {
        None = 0,
        Ascend = 1,
        descend = 2,
    };
}
