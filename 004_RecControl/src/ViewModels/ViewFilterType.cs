/*
 * Lists the port filters of the tree view: all ports, recording ports only or playback ports only,
 * each over every port or over favourites alone.
 */
using System.Runtime.CompilerServices;

namespace RecControl.ViewModels
{
    /// <summary>
    /// Members take the implicit values 0 to 5 and there is no None member, so the default value is
    /// ALL_PORT.
    /// </summary>
    public enum ViewFilterType
    {
        /// <summary>
        /// すべてのポートをフィルタリングする
        /// </summary>
        ALL_PORT,

        /// <summary>
        /// すべてのRECポートをフィルタリングする
        /// </summary>
        ALL_REC_PORT,

        /// <summary>
        /// すべてのPLAYBACKポートをフィルタリングする
        /// </summary>
        ALL_PLAYBACK_PORT,

        /// <summary>
        /// お気に入り指定したすべてのポートをフィルタリングする
        /// </summary>
        FAVORITE_PORT,

        /// <summary>
        /// お気に入り指定したすべてのRECポートをフィルタリングする
        /// </summary>
        FAVORITE_REC_PORT,

        /// <summary>
        /// お気に入り指定したすべてのPLAYBACKポートをフィルタリングする
        /// </summary>
        FAVORITE_PLAYBACK_PORT
    }
}
