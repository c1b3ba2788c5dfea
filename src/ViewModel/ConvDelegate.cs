/*
 * Delegate form of a single conversion, with the same parameters as
 * INorrelixValueConverter.Convert.
 */
using System;
using System.Globalization;

namespace ViewModel
{
    public delegate object ConvDelegate(object value, Type targetType, CultureInfo culture);
}
