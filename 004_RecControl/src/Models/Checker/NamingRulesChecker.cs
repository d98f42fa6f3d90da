/*
 * Adds a container extension rule on top of the PWS4400 name rules. A name that passes those rules
 * is still refused if it contains .mxf or .mov anywhere, ignoring case.
 */
using System.Collections.Generic;
using System.Linq;

namespace RecControl.Models.Checker
{
    /// <summary>
    /// MXF対応チェッカ
    /// </summary>
    public class NamingRulesChecker : PWS4400RenameChecker
    {
        public List<string> InvalidExtensions { get; protected set; }

        public NamingRulesChecker()
        {
            InvalidExtensions = new List<string>() { ".mxf", ".mov" };
        }

        public override bool IsValidName(string checkName)
        {
            if (!base.IsValidName(checkName))
            {
                return false;
            }

            if (HasInvalidExtensions(checkName))
            {
                // Each extension gets a leading space and the results are joined with a space,
                // which gives " .mxf  .mov" in the message.
                var list = InvalidExtensions.Select(x => " " + x.ToString()).ToList();
                ErrorMessages.Add(string.Format(LangResource.XmlResources.GetXmlResources().ServerFileInvalidCharErrorMessage, string.Join(" ", list)));
                return false;
            }

            return true;
        }

        protected bool HasInvalidExtensions(string value)
        {
            // This is a substring match, so "take.MXF_old" is refused as well.
            return InvalidExtensions.Any(x => value.ToLowerInvariant().Contains(x.ToLowerInvariant()));
        }
    }
}
