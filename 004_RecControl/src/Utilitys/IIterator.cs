/*
 * Generic stepping contract that declares only the two checks and no member for reading the
 * current element.
 */
namespace RecControl.Utilitys
{
    public interface IIterator<T>
    {
        /// <summary>
        /// もし次の子要素があればtrue、それ以外はfalse
        /// </summary>
        /// <returns></returns>
        bool HasNext();

        /// <summary>
        /// インデックスをすすめると、trueを返す
        /// </summary>
        /// <returns></returns>
        bool MoveNext();
    }
}
