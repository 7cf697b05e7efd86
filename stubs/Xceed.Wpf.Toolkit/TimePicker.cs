// Stand-in for the Extended WPF Toolkit's TimePicker (Xceed.Wpf.Toolkit), which no registry serves.
// A text box that shows Value as HH:mm and takes a typed time (HH:mm, or digits only: HHmm, Hmm, HH, H) back into Value, raising ValueChanged.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class TimePicker : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(TimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(TimePicker));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // the booking popup lets only digits in: "1530", "930" and "15" are taken as well as "15:30"
            var digits = Text.Replace(":", "");
            digits = digits.Length > 2 ? digits.PadLeft(4, '0') : digits.PadLeft(2, '0') + "00";
            DateTime time;
            if (Text.Length > 0 && DateTime.TryParseExact(digits, "HHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                var day = Value ?? DateTime.Today;
                Value = new DateTime(day.Year, day.Month, day.Day, time.Hour, time.Minute, 0);
            }
            else
            {
                Text = Format(Value);
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (TimePicker)d;
            picker.Text = Format((DateTime?)e.NewValue);
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private static string Format(DateTime? value)
        {
            return value.HasValue ? value.Value.ToString("HH:mm", CultureInfo.InvariantCulture) : string.Empty;
        }
    }
}
