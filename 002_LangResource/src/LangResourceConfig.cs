/*
 * Exposes a read-only default language name, taken from a configuration model each time it is
 * read.
 */
namespace LangResource
{
    /// <summary>
    /// LangResource配置类
    /// </summary>
    public class LangResourceConfig
    {
        /// <summary>
        /// 默认初始的语言类型
        /// </summary>
        public string DefaultLanguageMode
        {
            get
            {
                // A new model instance is built on every read, so no value is cached between
                // calls.
                return new LangResourceConfigInfo().DefaultLanguageMode;
            }
        }
    }
}
