/*
 * Carries one audio level update for a server and port: a unit string, a map of float levels keyed
 * by int, and the ClassType flag that tells which process sent it.
 */
using System.Collections.Generic;

namespace Ingest.Device
{
    public class AudioLevelChangedEventArgs : PortInfoEventArgs
    {
        #region コンストラクタ
        public AudioLevelChangedEventArgs(int serverId, int portId, string unit, Dictionary<int, float> dic, ClassType classType)
            : base(serverId, portId)
        {
            this.Unit = unit;
            // The caller's dictionary reference is kept as is, not copied.
            this.AudioList = dic;

            this.ClassType = classType;
        }
        #endregion

        #region プロパティ ===============================================================================================
        public string Unit { get; private set; }
        public Dictionary<int, float> AudioList { get; private set; }

        /// <summary>
        /// MWA or MCA プロセスが送信元を特定するフラグ
        /// </summary>
        public ClassType ClassType { get; private set; }
        #endregion
    }
}
