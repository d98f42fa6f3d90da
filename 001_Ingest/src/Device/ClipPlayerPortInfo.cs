/*
 * Holds the per-port state of one clip player object: the constructor copies the object's Id into
 * the read-only ObjectId, while the speed limits, opening flag and file path can be set
 * afterwards.
 */
using NDCPWrapper.ClipPlayer;
using NDCPWrapper.Type;

namespace Ingest.Device
{
    public class ClipPlayerPortInfo
    {
        public ClipPlayerPortInfo(ClipPlayerObject clipPlayer, bool isDisplay)
        {
            ClipPlayer = clipPlayer;
            ObjectId = clipPlayer.Id;
            IsDisplay = isDisplay;
        }

        public string ObjectId { get; private set; }

        public ClipPlayerObject ClipPlayer { get; set; }

        public bool IsDisplay { get; set; }

        public float MinSpeed { get; set; }

        public float MaxSpeed { get; set; }

        public float SpeedStep { get; set; }

        public bool IsOpening { get; set; }

        public FilePath FilePath { get; set; }
    }
}
