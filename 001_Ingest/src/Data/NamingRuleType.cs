/*
 * Flag set of naming rules where F55 and Custom use separate bits and can be combined.
 */
using System;

namespace Ingest.Data
{
    [Flags]
    public enum NamingRuleType
    {
        None = 0x00,
        F55 = 0x01,
        Custom = 0x02,
    }
}
