/*
 * Strings of the program itself; the texts the user reads come from LangResource.
 */
namespace RecControl.Properties
{
    internal static class Resources
    {
        /// <summary>Caption of a dialog whose action names none.</summary>
        internal static string DialogTitle
        {
            get { return "RecControl"; }
        }
    }
}
