/*
 * Enums for the port screen layout kind and the FPS choices, each starting at zero.
 */
namespace RecControl.ViewModels
{
    public enum LayoutType
    {
        None = 0,
        Home,
        Single,
        Multi,
        Channel,
    }
    public enum FPSItems
    {
        TF = 0,
        HALF,
        NORMAL,
        MULTI,
        SETTING
    }
}
