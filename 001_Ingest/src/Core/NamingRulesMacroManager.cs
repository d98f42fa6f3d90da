using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Ingest.Device;

namespace Ingest.Core.Utility
{
    /// <summary>
    /// カスタムネーミングルール (CustomNameRuleInfo.RuleExpression) を検証し、ファイル名へ展開します。
    /// </summary>
    public static class NamingRulesMacroManager
    {
        /// <summary>%…% の一つ一つ</summary>
        private static readonly Regex MacroRegex = new Regex("%([^%]*)%");

        /// <summary>連番マクロ (%0001% のように数字だけ)</summary>
        private static readonly Regex NumberRegex = new Regex("^[0-9]{1,9}$");

        /// <summary>
        /// ルールをファイル名へ展開します。機種で使えないマクロはそのまま残します。
        /// </summary>
        /// <param name="ruleExpression">ルール</param>
        /// <param name="serverModel">機種</param>
        /// <param name="ccuNo">CCU 番号</param>
        /// <returns>ファイル名</returns>
        public static string Convert(string ruleExpression, ServerModel serverModel, string ccuNo)
        {
            if (string.IsNullOrEmpty(ruleExpression))
            {
                return string.Empty;
            }
            var now = DateTime.Now;
            var macros = NamingRulesMacro.GetAllMacros(serverModel);
            return MacroRegex.Replace(ruleExpression, m =>
            {
                string name = m.Groups[1].Value;
                if (NumberRegex.IsMatch(name))
                {
                    return name;
                }
                var macro = macros.FirstOrDefault(x => x.Name == name);
                if (macro == NamingRulesMacro.Date)
                {
                    return now.ToString("yyMMdd", CultureInfo.InvariantCulture);
                }
                if (macro == NamingRulesMacro.Time)
                {
                    return now.ToString("HHmmss", CultureInfo.InvariantCulture);
                }
                if (macro == NamingRulesMacro.Ccu)
                {
                    return ccuNo ?? string.Empty;
                }
                return m.Value;
            });
        }

        /// <summary>
        /// ルールが空でなく、% がすべて機種で使えるマクロを囲んでいるときに true を返します。
        /// </summary>
        /// <param name="ruleExpression">ルール</param>
        /// <param name="serverModel">機種</param>
        /// <returns>正しいルールなら true</returns>
        public static bool Validate(string ruleExpression, ServerModel serverModel)
        {
            if (string.IsNullOrWhiteSpace(ruleExpression))
            {
                return false;
            }
            var macros = NamingRulesMacro.GetAllMacros(serverModel);
            foreach (Match m in MacroRegex.Matches(ruleExpression))
            {
                string name = m.Groups[1].Value;
                if (!NumberRegex.IsMatch(name) && !macros.Any(x => x.Name == name))
                {
                    return false;
                }
            }
            return !MacroRegex.Replace(ruleExpression, string.Empty).Contains('%');
        }

        /// <summary>
        /// 新しいルールの、カメラ ID の後ろに付ける既定の部分 (連番と日付) を返します。
        /// </summary>
        public static string GetDefaultSuffix()
        {
            return NamingRulesMacro.Number.NameWithPercent + "_" + NamingRulesMacro.Date.NameWithPercent;
        }

        /// <summary>
        /// ルールの連番マクロを、桁数を変えずに 1 つ進めます。桁を超えたら 1 に戻ります。連番がなければルールをそのまま返します。
        /// </summary>
        /// <param name="ruleExpression">ルール</param>
        /// <returns>連番を進めたルール</returns>
        public static string IncrementMacroNumber(string ruleExpression)
        {
            if (string.IsNullOrEmpty(ruleExpression))
            {
                return ruleExpression;
            }
            return MacroRegex.Replace(ruleExpression, m =>
            {
                string digits = m.Groups[1].Value;
                if (!NumberRegex.IsMatch(digits))
                {
                    return m.Value;
                }
                long next = long.Parse(digits, CultureInfo.InvariantCulture) + 1;
                if (next.ToString(CultureInfo.InvariantCulture).Length > digits.Length)
                {
                    next = 1;
                }
                return "%" + next.ToString(CultureInfo.InvariantCulture).PadLeft(digits.Length, '0') + "%";
            });
        }
    }
}
