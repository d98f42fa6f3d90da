/*
 * Generic holder for a changed value and an optional property name. It does not derive from
 * EventArgs, and the one-argument constructor leaves Name null.
 */
namespace RecControl.InternalEventArgs
{
    public class InnerPropertyChangedEventArgs<T>
    {
        public InnerPropertyChangedEventArgs(T value)
        {
            Value = value;
        }

        public InnerPropertyChangedEventArgs(string name, T value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// 値
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// プロパティ名
        /// </summary>
        public string Name { get; set; }
    }
}
