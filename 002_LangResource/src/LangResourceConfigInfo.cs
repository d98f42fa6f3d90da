namespace LangResource
{
    /// <summary>
    /// LangResource配置模型
    /// </summary>
    public class LangResourceConfigInfo
    {
        /// <summary>
        /// 默认加载的语言类型
        /// </summary>
        public string DefaultLanguageMode { get; set; }

    }
}
