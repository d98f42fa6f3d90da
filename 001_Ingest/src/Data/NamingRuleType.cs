using System;

namespace Ingest.Data
{
    [Flags]
    public enum NamingRuleType
    {
        F55 = 0x01,
        Custom = 0x02,
    }
}
