using System.Collections.Generic;
using System.Linq;
using Ingest.Device;

namespace Ingest.Core.Utility
{
    /// <summary>
    /// カスタムネーミングルール (CustomNameRuleInfo.RuleExpression) に書けるマクロ。
    /// ルールの中では %名前% と書き、ファイル名を作るときに値へ置き換えます。
    /// </summary>
    public class NamingRulesMacro
    {
        /// <summary>録画した日付 (yyMMdd)</summary>
        public static readonly NamingRulesMacro Date = new NamingRulesMacro("date");

        /// <summary>録画した時刻 (HHmmss)</summary>
        public static readonly NamingRulesMacro Time = new NamingRulesMacro("time");

        /// <summary>CCU 番号 (CCU の機種だけ)</summary>
        public static readonly NamingRulesMacro Ccu = new NamingRulesMacro("ccu");

        /// <summary>
        /// 連番。数字そのものがルールに書かれ、録画のたびに NamingRulesMacroManager.IncrementMacroNumber で
        /// 同じ桁数のまま 1 ずつ増えます (ShotNo と同じく、桁を超えたら 1 に戻ります)。
        /// </summary>
        public static readonly NamingRulesMacro Number = new NamingRulesMacro("0001");

        private NamingRulesMacro(string name)
        {
            Name = name;
        }

        /// <summary>マクロ名</summary>
        public string Name { get; private set; }

        /// <summary>ルールに書くときの形 (%名前%)</summary>
        public string NameWithPercent
        {
            get { return "%" + Name + "%"; }
        }

        /// <summary>
        /// 機種で使えるマクロをすべて返します。CCU 番号は CCU の機種 (HDCU) だけで使えます。
        /// </summary>
        public static List<NamingRulesMacro> GetAllMacros(ServerModel serverModel)
        {
            var macros = new List<NamingRulesMacro> { Date, Time, Number };
            if (IsCcu(serverModel))
            {
                macros.Add(Ccu);
            }
            return macros;
        }

        internal static bool IsCcu(ServerModel serverModel)
        {
            return new[] { ServerModel.HDCU3500, ServerModel.HDCU5000, ServerModel.HDCU5500 }.Contains(serverModel);
        }
    }
}
