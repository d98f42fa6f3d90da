/*
 * Wraps an IEnumerable's enumerator in an iterator that can look ahead. HasNext advances the
 * enumerator once and caches the answer. MoveNext returns that answer and clears it so the next
 * check advances again, while Current reads straight from the enumerator.
 */
using System.Collections.Generic;
using System.Collections;

namespace RecControl.Utilitys
{
    /// <summary>
    /// Iteratorパターンを実装するクラスです。
    /// IEnumeratorからReportてきなアダプタ―です。
    /// </summary>
    public class IEnumeratorAdapter<T> : IIterator<T>
    {
        private readonly IEnumerator<T> e;
        /// <summary>
        /// Null means the enumerator hasn't been asked yet. True or false is a look-ahead result
        /// that MoveNext hasn't consumed yet.
        /// </summary>
        private bool? hasNext = null;

        /// <summary>
        /// 引数で指定したIEnumerable<T>のインスタンスで
        /// IEnumeratorAdapterクラスの新しいインスタンスを初期化します。
        /// <param type="IEnumerable<T>">要素をIIteratorアクセスするためのデータ構造</param>
        /// </summary>
        public IEnumeratorAdapter(IEnumerable< T> e)
        {
            this.e = e.GetEnumerator(); 
        }

        /// <summary>
        /// 次の要素に移動する。
        /// </summary>
        /// <returns>次の要素が存在するならtrue, そうでなければ(次の要素が存在しないならfalse。)</returns>
        public bool MoveNext()
        {
            if (!this.HasNext())
            {
                return false;
            }
            this.hasNext = null;
            return true;
        }

        /// <summary>
        /// 次の要素が存在しているかどうかを示す値を取得します。
        /// </summary>
        /// <returns>次の要素が存在するならtrue, そうでなければ(次の要素が存在しないならfalse。)</returns>
        public bool HasNext() 
        {
            if (this.hasNext == null)
            {
                this.hasNext = this.e.MoveNext();
            }
            return this.hasNext.Value;
        }

        /// <summary>
        /// 記憶している現在の要素に対してアクセスする。
        /// </summary>
        public T Current
        {
            // HasNext already advances the enumerator, so after it returns true, Current shows the
            // next element even before MoveNext is called.
            get { return this.e.Current; }
        }
    }
}
