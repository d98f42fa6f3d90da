namespace Ingest.Data
{
    /// <summary>
    /// カスタムネーミングの"ルール"を管理するクラス
    /// </summary>
    public class CustomNameRuleInfo {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CustomNameRuleInfo() {
            
        }
        
        /// <summary>
        /// 指定した値でCustomNameRuleInfoクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="ruleExpression">カスタムネーミングで実際に使用するルール本体である文字列を指定します</param>
        public CustomNameRuleInfo(string ruleExpression) {
            RuleExpression = ruleExpression;
        }


        /// <summary>
        /// カスタムネーミングで実際に使用するルール本体である文字列を取得または設定します
        /// </summary>
        public string RuleExpression { get; set; }


        /// <summary>
        /// 文字列化する
        /// </summary>
        /// <returns>現在のインスタンスを表した文字列</returns>
        public override string ToString()
        {
            return $"RuleExpression: {RuleExpression}";
        }
    }
}
