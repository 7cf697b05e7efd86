/*
 * Input filters that derived controls attach as event handlers to keep number boxes to digits.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.UC
{
    /// <summary>
    /// 화면 UserControl 의 기본 클래스
    /// </summary>
    public class UserControlBase : UserControl
    {
        public void NumberValidationIME(object sender, KeyEventArgs e)
        {
            // ImeProcessed is reported while an IME composes text, so handling it keeps Korean
            // input out.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }

        public void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Any non-digit in the typed text marks the event handled, so '-', '.' and spaces are
            // rejected.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
