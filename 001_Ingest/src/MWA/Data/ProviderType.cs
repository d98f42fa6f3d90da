/*
 * Provider kinds numbered 0 to 4 in declaration order, visible only inside this assembly.
 */
namespace Ingest.MWA.Data
{
    internal enum ProviderType
    {
        None = 0,
        PWS_4400Gateway,
        PWS_4400,
        URMGateway,
        URM
    }
}
