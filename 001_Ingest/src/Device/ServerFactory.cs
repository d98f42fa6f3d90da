/*
 * Maps a server model to the IngestServer subclass that handles it, passing the id and WebSocket
 * client through unchanged.
 */
using NDCPWrapper;

namespace Ingest.Device {
    internal static class ServerFactory {
        /// <summary>
        /// 機種に応じたIngestServerを作成する
        /// </summary>
        /// <param name="model">機種</param>
        /// <param name="serverId">サーバID</param>
        /// <param name="client">引数により渡される"Ingest.Device.Connection"のメンバ変数<br />
        /// Connect処理（"IngestServer.Connect"の内部処理, "Ingest.Device.Connection"の内部処理<br />
        /// → "NDCPWrapper.WSClient"の"GetClient"メソッドから）で作成されたインスタンスのクローン。<br />
        /// 作成に失敗した場合はnullを返す。</param>
        /// <returns>作成したサーバ。対応しない機種ならnull</returns>
        public static IngestServer Create(ServerModel model, int serverId, WSClient client) {
            // The three PWS/BPU models share PWS4400Server. The three HDCU models share UrmServer,
            // which is the same set that ServerModelUtil.IsUrm accepts.
            switch (model) {
                // PWS-4400, -4500, BPU4800は、同じものを使う
                case ServerModel.PWS4400:
                case ServerModel.PWS4500:
                case ServerModel.BPU4800:
                    return new PWS4400Server(serverId, client);
                case ServerModel.HDCU3500:
                case ServerModel.HDCU5500:
                case ServerModel.HDCU5000:
                    return new UrmServer(serverId, client);
                default:
                    // Any other value, including NONE, returns null, so callers must check the
                    // result before use.
                    return null;
            }
        }
    }
}
