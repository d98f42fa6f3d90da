/*
 * Comparison operators numbered 1 to 8, with None as 0, covering equality, partial match and
 * ordering.
 */
namespace Ingest.MWA
{
    public enum CompareOperator
    {
        None = 0,
        Equal = 1,
        NotEqual = 2,
        MatchPartial = 3,
        NotMatchPartial = 4,
        LessThan = 5,
        LessThanEqual = 6,
        GreaterThan = 7,
        GreaterThanEqual = 8,
    }
}
