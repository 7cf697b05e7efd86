/*
 * Wraps one TextBox in a UserControl and filters keyboard input to digits and dots, blocking space
 * and IME composition.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.UC
{
    /// <summary>
    /// IPv4 주소 입력란 (숫자와 '.' 만 받는다)
    /// </summary>
    public class IPAddressControl : UserControl
    {
        private readonly TextBox _textBox = new TextBox() { MaxLength = 15 };

        public IPAddressControl()
        {
            _textBox.PreviewTextInput += (s, e) => e.Handled = !e.Text.All(c => char.IsDigit(c) || c == '.');
            _textBox.PreviewKeyDown += (s, e) => e.Handled = e.Key == Key.Space || e.Key == Key.ImeProcessed;
            Content = _textBox;
        }

        public string Text
        {
            get { return _textBox.Text; }
            // Null is stored as an empty string.
            set { _textBox.Text = value ?? string.Empty; }
        }

        public void SetFocus()
        {
            _textBox.Focus();
        }
    }
}
