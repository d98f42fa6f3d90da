/*
 * Three-letter month abbreviations mapped to month numbers 1 to 12, visible only inside this
 * assembly.
 */
namespace Ingest.Device
{
    internal enum MonthValue
    {
        Jan = 1,

        Feb = 2,

        Mar = 3,

        Apr = 4,

        May = 5,

        Jun = 6,

        Jul = 7,

        Aug = 8,

        Sep = 9,

        Oct = 10,

        Nov = 11,

        Dec = 12
    }
}
