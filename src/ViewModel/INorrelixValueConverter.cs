using System;
using System.Globalization;

namespace ViewModel
{
    /// <summary>
    /// Convert runs from source to target, ConvertBack from target to source.
    /// </summary>
    public interface INorrelixValueConverter
    {
        object Convert(object value, Type targetType, CultureInfo culture);
        object ConvertBack(object value, Type targetType, CultureInfo culture);
    }
}
