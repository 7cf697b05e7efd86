/*
 * Static helpers for time spans, keyboard keys, phone number display, byte length, waiting and
 * sender names. The key helpers go through user32 functions to convert between characters,
 * virtual-key codes and WPF Key values. GetCharFromKey reads the current keyboard state, so its
 * result depends on modifier keys held at the moment of the call. Delay keeps the WinForms message
 * loop running while it waits, so other event handlers can run before it returns.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using CALSAFEN.Client.Libs.Common;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CALSAFEN.Client.Libs.Util
{
    public class CommonLibs
    {
        /// <summary>
        /// VkKeyScan puts the virtual-key code in the low byte and the shift state in the high
        /// byte.
        /// </summary>
        [DllImport("user32.dll")]
        static extern short VkKeyScan(char ch);

        [DllImport("user32.dll")]
        public static extern int ToUnicode(
            uint wVirtKey,
            uint wScanCode,
            byte[] lpKeyState,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszBuff,
            int cchBuff,
            uint wFlags);

        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] lpKeyState);

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(
          uint uCode,
          EnumVars.Map_Type uMapType);

        /// <summary>
        /// 시간차이를 구한다.
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="nowTime"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static double GetTimeGap(DateTime startTime, DateTime nowTime, EnumVars.TIMEGAP_TYPE type)
        {
            // The gap is cut toward zero by the int cast: 90 seconds measured in MINUTE gives 1.5,
            // which becomes 1, and -90 seconds gives -1. An unknown type returns 0.
            if (type == EnumVars.TIMEGAP_TYPE.SECOND)
            {
                TimeSpan timeSpan = nowTime.Subtract(startTime);
                return (int)timeSpan.TotalSeconds;
            }
            else if (type == EnumVars.TIMEGAP_TYPE.MINUTE)
            {
                TimeSpan timeSpan = nowTime.Subtract(startTime);
                return (int)timeSpan.TotalMinutes;
            }
            else if (type == EnumVars.TIMEGAP_TYPE.HOUR)
            {
                TimeSpan timeSpan = nowTime.Subtract(startTime);
                return (int)timeSpan.TotalHours;
            }
            else if (type == EnumVars.TIMEGAP_TYPE.DAY)
            {
                TimeSpan timeSpan = nowTime.Subtract(startTime);
                return (int)timeSpan.TotalDays;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 단위에 맞는 시간구간을 TimeSpan 객체로 바꾼다.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static TimeSpan GetTimespan(int val, EnumVars.TIMEGAP_TYPE type)
        {
            // An unknown type yields a zero TimeSpan.
            if (type == EnumVars.TIMEGAP_TYPE.SECOND)
            {
                return TimeSpan.FromSeconds(val);
            }
            else if (type == EnumVars.TIMEGAP_TYPE.MINUTE)
            {
                return TimeSpan.FromMinutes(val);
            }
            else if (type == EnumVars.TIMEGAP_TYPE.HOUR)
            {
                return TimeSpan.FromHours(val);
            }
            else if (type == EnumVars.TIMEGAP_TYPE.DAY)
            {
                return TimeSpan.FromDays(val);
            }
            else
            {
                return new TimeSpan();
            }
        }
        
        public static Key ResolveKey(char charToResolve)
        {
            // Masking with 0xff drops the shift state, so 'a' and 'A' resolve to the same Key.
            return KeyInterop.KeyFromVirtualKey(VkKeyScan(charToResolve) & 0xff);
        }

        public static char GetCharFromKey(Key key)
        {
            char ch = ' ';

            int virtualKey = KeyInterop.VirtualKeyFromKey(key);
            byte[] keyboardState = new byte[256];
            // The live keyboard state carries Shift, Caps Lock and other modifiers into ToUnicode,
            // so the same key can give 'a' or 'A'.
            CommonLibs.GetKeyboardState(keyboardState);

            uint scanCode = MapVirtualKey((uint)virtualKey, EnumVars.Map_Type.MAPVK_VK_TO_VSC);
            StringBuilder stringBuilder = new StringBuilder(2);

            // ToUnicode returns -1 for a dead key, 0 when the key has no character, and a positive
            // count of characters written into the 2-character buffer. Any positive count keeps
            // only the first character, and every other case keeps the ' ' default.
            int result = ToUnicode((uint)virtualKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0);
            switch (result)
            {
                case -1:
                    break;
                case 0:
                    break;
                case 1:
                    ch = stringBuilder[0];
                    break;
                default:
                    ch = stringBuilder[0];
                    break;
            }
            return ch;
        }

        public static string GetPhoneFormatted(string phone)
        {
            if (string.IsNullOrEmpty(phone))
                return "";

            // The format is chosen by length alone. Each pattern requires digits, so input
            // containing other characters simply does not match and comes back unchanged.
            if (phone.Length == 7)
                return Regex.Replace(phone, @"(\d{3})(\d{4})", "$1-$2");

            else if (phone.Length == 8)
                return Regex.Replace(phone, @"(\d{4})(\d{4})", "$1-$2");

            else if (phone.Length == 9)
                return Regex.Replace(phone, @"(\d{2})(\d{3})(\d{4})", "$1-$2-$3");

            else if (phone.Length == 10)
            {
                // At length 10, numbers starting with 02 get a 2-digit prefix, so 0212345678
                // becomes 02-1234-5678, while 0311234567 becomes 031-123-4567.
                if (phone.StartsWith("02"))
                    return Regex.Replace(phone, @"(\d{2})(\d{4})(\d{4})", "$1-$2-$3");

                return Regex.Replace(phone, @"(\d{3})(\d{3})(\d{4})", "$1-$2-$3");
            }

            else if (phone.Length == 11)
                return Regex.Replace(phone, @"(\d{3})(\d{4})(\d{4})", "$1-$2-$3");

            else if (phone.Length == 12)
                return Regex.Replace(phone, @"(\d{4})(\d{4})(\d{4})", "$1-$2-$3");

            else
                return phone;
        }

        /// <summary>
        /// 문자열 길이를 byte단위로 반환한다. 한글은 2byte이다.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static int GetByteSize(string msg)
        {
            // Encoding.Default is the system ANSI code page on .NET Framework, so on a
            // Korean-locale system each Hangul character counts as 2 bytes. A null msg throws.
            return Encoding.Default.GetBytes(msg).Length;
        }

        /// <summary>
        /// 스레드 딜레이.
        /// </summary>
        /// <param name="MS"></param>
        /// <returns></returns>
        public static DateTime Delay(int MS)
        {
            DateTime ThisMoment = DateTime.Now;
            TimeSpan duration = new TimeSpan(0, 0, 0, 0, MS);
            DateTime AfterWards = ThisMoment.Add(duration);
            // The loop runs at least once when MS is 0 and not at all when MS is negative.
            // DoEvents pumps pending messages, so other handlers may run before this method
            // returns.
            while (AfterWards >= ThisMoment)
            {
                Application.DoEvents();
                ThisMoment = DateTime.Now;
            }

            return DateTime.Now;
        }

        public static string GetSenderFullName(string name, string company_name)
        {
            string value = null;
            // A blank name gives null, even when a company name is present. Otherwise the result
            // is name(company), or just the name when there is no company.
            if (!string.IsNullOrWhiteSpace(name))
            {
                if (!string.IsNullOrWhiteSpace(company_name))
                    value = name + "(" + company_name + ")";
                else
                    value = name;
            }
            return value;
        }
    }
}
