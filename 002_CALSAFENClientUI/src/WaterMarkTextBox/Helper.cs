/*
 * Converts two bound booleans into visibility for a watermark. The result is Collapsed when the
 * second value is true or the first is false, and Visible otherwise, including when either value
 * isn't a bool. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WaterMarkTextBox
{
    internal class Helper : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is bool && values[1] is bool)
            {
                bool hasNoText = !(bool)values[0];
                bool hasFocus = (bool)values[1];

                // Example: first true and second false gives Visible; first true and second true
                // gives Collapsed.
                if (hasFocus || hasNoText)
                {
                    return Visibility.Collapsed;
                }
            }

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
