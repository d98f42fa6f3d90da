/*
 * Maps a ViewFilterType value to its localized caption. Each enum case picks a key, and the text
 * stored under that key in the XmlResourceManager singleton is returned. A null value and any
 * unlisted value both fall back to the all-ports caption, so a lookup always happens. ConvertBack
 * throws, so the binding has to be one-way.
 */
using LangResource;
using RecControl.ViewModels;
using System;
using System.Windows.Data;

namespace RecControl.Converters
{
    public class ListViewFilterTypeToDisplayStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
               // The unboxing cast throws InvalidCastException for a value of an unrelated type,
               // such as a string.
               switch ((ViewFilterType)value)
               {
                   case ViewFilterType.ALL_PORT:
                        return XmlResourceManager.GetInstance().GetElementValue("portControlViewFilterAllPort");
                   case ViewFilterType.ALL_REC_PORT:
                        return XmlResourceManager.GetInstance().GetElementValue("portControlViewFilterAllRecPort");
                   case ViewFilterType.ALL_PLAYBACK_PORT:
                        return XmlResourceManager.GetInstance().GetElementValue("portControlViewFilterAllPlaybackPort");
                   case ViewFilterType.FAVORITE_PORT:
                        return XmlResourceManager.GetInstance().GetElementValue("portControlViewFilterFavoritePort");
                   case ViewFilterType.FAVORITE_REC_PORT:
                        return XmlResourceManager.GetInstance().GetElementValue("portControlViewFilterFavoriteRecPort");
                   case ViewFilterType.FAVORITE_PLAYBACK_PORT:
                        return XmlResourceManager.GetInstance().GetElementValue("portControlViewFilterFavoritePlaybackPort");
                   // Reached by numbers outside the six named members that were cast into the
                   // enum.
                   default:
                        return XmlResourceManager.GetInstance().GetElementValue("portControlViewFilterAllPort");
               }

            }
            else
            {
                return XmlResourceManager.GetInstance().GetElementValue("portControlViewFilterAllPort");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
