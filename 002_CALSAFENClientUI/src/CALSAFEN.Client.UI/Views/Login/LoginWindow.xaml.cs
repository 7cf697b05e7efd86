/*
 * Input filters for the phone text boxes: typed text and IME keys that NumberOnlyTextBox rejects
 * are marked handled, so they do not reach the box.
 */
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CALSAFEN.Client.UI.Views.Login
{
    /// <summary>
    /// LoginWindow에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginWindow : WindowBase
    {
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            int iStart;
            // On rejection the caret moves to the index iStart that the helper returns.
            if (!NumberOnlyTextBox.IsPhoneTextFormat(((TextBox)sender).Text, e.Text, out iStart))
            {
                ((TextBox)sender).Select(iStart, 0);
                e.Handled = true;
            }
        }

        private void NumberValidationIME(object sender, KeyEventArgs e)
        {
            e.Handled = !NumberOnlyTextBox.IsPhoneIMEFormat(((TextBox)sender).Text, e.Key);
        }
    }
}
