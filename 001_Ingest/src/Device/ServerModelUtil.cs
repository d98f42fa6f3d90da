/*
 * Classifies ServerModel values and converts them to and from text. IsUrm picks out the three HDCU
 * models. The converter keeps two tables with the same six keys: display names, where the HDCU
 * entries have no hyphen, and JSON names with hyphens, which match the HDCU ServerDefine classes'
 * JsonName constants. Converting a string back to a model uses only the JSON names.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ingest.Device {
    /// <summary>
    ///     機種名を扱う列挙体のクラスです
    /// </summary>
    public static class ServerModelUtil {

        /// <summary>
        /// 機種はURMか
        /// </summary>
        /// <param name="model">機種</param>
        /// <returns>URMだったらtrue</returns>
        public static bool IsUrm(ServerModel model) {
            // URMだったら
            if (model == ServerModel.HDCU3500 || model == ServerModel.HDCU5500 || model == ServerModel.HDCU5000) {
                // True for exactly the models that ServerFactory builds as UrmServer.
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// ServerModelのJson文字列化を助けるやつ
    /// </summary>
    public class ServerModelForJsonStringConverer {
        /// <summary>
        /// These display names differ from ServerModelStrings only for the HDCU entries; for
        /// example, "HDCU3500" here against "HDCU-3500" there.
        /// </summary>
        private static readonly Dictionary<ServerModel, string> ServerModelNameStrings = new Dictionary<ServerModel, string> {
            { ServerModel.PWS4400,  "PWS-4400"},
            { ServerModel.PWS4500,  "PWS-4500"},
            { ServerModel.BPU4800,  "BPU4800"},
            { ServerModel.HDCU3500, "HDCU3500"},
            { ServerModel.HDCU5500, "HDCU5500"},
            { ServerModel.HDCU5000, "HDCU5000"}
        };

        private static readonly Dictionary<ServerModel, string> ServerModelStrings = new Dictionary<ServerModel, string> {
            { ServerModel.PWS4400,  "PWS-4400"},
            { ServerModel.PWS4500,  "PWS-4500"},
            { ServerModel.BPU4800,  "BPU4800"},
            { ServerModel.HDCU3500, "HDCU-3500"},
            { ServerModel.HDCU5500, "HDCU-5500"},
            { ServerModel.HDCU5000, "HDCU-5000"}
        };
        /// <summary>
        /// ServerModelをString化する
        /// </summary>
        /// <param name="src">変換もと</param>
        /// <returns>発見できれば機種名の文字列になって返る。なかったら列挙子名</returns>
        public static string ConvertServerModelNameToString(ServerModel src) {
            string str = string.Empty;
            // Presence is checked in ServerModelStrings, but the text comes from
            // ServerModelNameStrings; both tables have the same keys. Unlisted values such as NONE
            // return the enum member name.
            if (ServerModelStrings.ContainsKey(src)) {
                str = "" + ServerModelNameStrings[src] + "";
            } else {
                str = src.ToString();
            }

            return str;
        }

        /// <summary>
        /// ServerModelをJson名に変換します
        /// </summary>
        /// <param name="src">変換もと</param>
        /// <returns>発見できればJson名の文字列になって返る。なかったら列挙子名</returns>
        public static string ConvertServerModelToString(ServerModel src) {
            string str = string.Empty;
            if (ServerModelStrings.ContainsKey(src)) {
                str = "" + ServerModelStrings[src] + "";
            } else {
                str = src.ToString();
            }

            return str;
        }

        /// <summary>
        /// 文字列をServerModelに変換する
        /// </summary>
        /// <param name="src">変換もと</param>
        /// <returns>発見できればServerModelになって返る。なかったらNONE</returns>
        public static ServerModel ConvertStringToServerModel(string src) {
            ServerModel model = ServerModel.NONE;
            // Matching is exact and case-sensitive against the hyphenated names, so "HDCU-3500"
            // gives HDCU3500 while "HDCU3500" gives NONE. The six values are distinct, so
            // ConvertServerModelToString output for any listed model converts back to the same
            // model.
            if(ServerModelStrings.ContainsValue(src)) {
                model = ServerModelStrings.FirstOrDefault(x => x.Value.Equals(src)).Key;
            }
            return model;
        }
    }
}
