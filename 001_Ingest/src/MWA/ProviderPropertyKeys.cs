/*
 * Provider-level property keys numbered 0 to 5, from location to ccuNo.
 */
namespace Ingest.MWA
{
    public enum ProviderPropertyKeys
    {
        location = 0,
        devicetype = 1,
        namingRuleType = 2,
        inputPortCount = 3,
        outputPortCount = 4,
        ccuNo = 5
    }
}
