/*
 * The native side of SdiObject: release of the listener.
 */
namespace NDCPWrapper.Sdi
{
    public unsafe partial class SdiObject
    {
        private void DisposeUnmanaged ()
        {
            if (listener != null)
            {
                Module1.RegisterObjectListener (object_impl_, null);
                Module1.DeleteListener (listener);
                listener = null;
            }
        }
    }
}
