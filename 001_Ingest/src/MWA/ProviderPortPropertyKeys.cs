/*
 * Per-port property keys: 0 to 3 identify the camera and shot, 4 to 8 hold transfer destinations
 * and auto-transfer, 9 and 10 the rule expression and favorite flag.
 */
namespace Ingest.MWA
{
    public enum ProviderPortPropertyKeys
    {
        CamID = 0,
        ReelNo = 1,
        CameraPosition = 2,
        ShotNo = 3,

        Main_Destination = 4,
        Main_Backup_Destination = 5,
        Sub_Destinaiton = 6,
        Sub_Backup_Destinaiton = 7,
        AutoTransfer = 8,

        RuleExpression = 9,
        IsFavorite = 10,
    };
}
