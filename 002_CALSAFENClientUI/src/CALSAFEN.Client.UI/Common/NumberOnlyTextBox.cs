using System.Linq;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.Common
{
    /// <summary>
    /// 전화번호 입력란의 입력 검사 (숫자와 '-' 만)
    /// </summary>
    public static class NumberOnlyTextBox
    {
        /// <summary>
        /// 입력한 글자가 전화번호에 쓰이는 글자인지. 아니면 커서를 둘 위치를 돌려준다.
        /// </summary>
        public static bool IsPhoneTextFormat(string currentText, string input, out int caretIndex)
        {
            caretIndex = (currentText ?? string.Empty).Length;
            return input.All(c => char.IsDigit(c) || c == '-');
        }

        /// <summary>
        /// 한글 입력(IME)과 공백은 받지 않는다.
        /// </summary>
        public static bool IsPhoneIMEFormat(string currentText, Key key)
        {
            return key != Key.Space && key != Key.ImeProcessed;
        }
    }
}
