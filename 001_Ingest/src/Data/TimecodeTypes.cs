/*
 * Flag set of timecode kinds; LTC and FTC can be combined, LTC | FTC being 3.
 */
using System;

namespace Ingest.Data
{
    [Flags]
    public enum TimecodeTypes
    {
        None = 0x00,
        LTC = 0x01,
        FTC = 0x02,
    };
}
