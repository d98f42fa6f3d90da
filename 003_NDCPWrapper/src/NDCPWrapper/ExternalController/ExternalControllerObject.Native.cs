/*
 * The native side of ExternalControllerObject: release of the listener.
 */
namespace NDCPWrapper.ExternalController
{
    public partial class ExternalControllerObject
    {
        unsafe void ReleaseNative()
        {
            if (this.listener != null)
            {
                Module1.RegisterObjectListener(this.object_impl_, null);
                Module1.DeleteListener(this.listener);
                this.listener = null;
            }
        }
    }
}
