using System.Collections.Generic;

namespace RecControl.Models.Checker
{
    /// <summary>
    /// 名前チェッカ
    /// </summary>
    public abstract class NameChecker
    {
        /// <summary>
        /// 使用禁止文字リスト
        /// </summary>
        public List<char> InvalidChars { get; protected set; }

        /// <summary>
        /// 利用可能な最大長
        /// </summary>
        public int MaxLength { get; protected set; }

        public List<string> ErrorMessages { get; protected set; }

        /// <summary>
        /// 存在する名前か判断する
        /// </summary>
        /// <param name="checkName">確認名</param>
        /// <returns>利用可とならば true</returns>
        public abstract bool IsValidName(string checkName);
    }
}
