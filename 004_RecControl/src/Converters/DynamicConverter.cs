/*
 * Base for value converters that take their extra argument from a bindable DynamicParameter rather
 * than the fixed ConverterParameter. Deriving from DependencyObject lets XAML bind that property.
 * Convert and ConvertBack drop their parameter argument and call the abstract Internal methods,
 * which read DynamicParameter themselves.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RecControl.Converters
{
    public abstract class DynamicConverter<T> : DependencyObject, IValueConverter
    {
        /// <summary>
        /// The registered name must stay "DynamicParameter" to match the wrapper property below.
        /// Each closed type DynamicConverter&lt;T&gt; registers its own property.
        /// </summary>
        public static readonly DependencyProperty DynamicParameterProperty =
            DependencyProperty.Register("DynamicParameter", typeof(T), typeof(DynamicConverter<T>), new UIPropertyMetadata());

        public T DynamicParameter
        {
            get { return (T)GetValue(DynamicParameterProperty); }
            set { SetValue(DynamicParameterProperty, value); }
        }

        protected abstract object InternalConvert(object value, Type targetType, CultureInfo culture);

        protected abstract object InternalConvertBack(object value, Type targetType, CultureInfo culture);

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return InternalConvert(value, targetType, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return InternalConvertBack(value, targetType, culture);
        }
    }
}
