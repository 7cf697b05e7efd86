/*
 * Turns a ListBoxItem container into its 1-based position in its ListBox as a string, for one-way
 * display; the bound value must be the container, not the data item.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace CALSAFEN.Client.Libs.Converter
{
    public class PositionConverter : IValueConverter
    {
        #region Methods

        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            ListBoxItem item = value as ListBoxItem;
            ListBox listBox = ItemsControl.ItemsControlFromItemContainer(item) as ListBox;
            // IndexFromContainer is 0-based, so the third item (index 2) shows "3", and a
            // container the generator doesn't know gives -1 and shows "0".
            int index = listBox.ItemContainerGenerator.IndexFromContainer(item);

            return (index + 1).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
