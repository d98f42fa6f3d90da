/*
 * Keys numbered 0 to 7 for input-detail entries such as template name and version, source,
 * destinations and mode.
 */
namespace Ingest.Data
{
    public enum InputDetailsKeys
    {
        ActivityTemplateName = 0,
        dests = 1,
        ActivityTemplateVersion = 2,
        overwrite = 3,
        rollback = 4,
        src = 5,
        mode = 6,
        dest = 7,
    };
}
