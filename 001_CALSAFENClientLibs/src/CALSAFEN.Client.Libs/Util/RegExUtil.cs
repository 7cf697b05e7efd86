/*
 * Static regex checks for phone numbers and emails, plus hyphen and HTML tag removal.
 */
using System.Text.RegularExpressions;

namespace CALSAFEN.Client.Libs.Util
{
    public class RegExUtil
    {
        /// <summary>
        /// 전화번호를 체크한다.
        /// </summary>
        /// <param name="phoneNum"></param>
        /// <returns></returns>
        public static bool CheckPhoneNum(string phoneNum)
        {
            if (string.IsNullOrWhiteSpace(phoneNum))
                return false;

            // Hyphens are removed before matching, so 010-1234-5678 is checked as 11 digits and
            // passes. Spaces, parentheses or a leading + make it fail.
            phoneNum = Regex.Replace(phoneNum, "[-]", string.Empty);

            var regex = new Regex(@"^\d{4,12}$"); // 전화번호 정규식
            Match m = regex.Match(phoneNum);
            return m.Success;
        }

        /// <summary>
        /// 전화번호에서 '-'를 제거한다.
        /// </summary>
        /// <param name="phoneNum"></param>
        /// <returns></returns>
        public static string CheckPhoneNumReplace(string phoneNum)
        {
            if (string.IsNullOrWhiteSpace(phoneNum))
                return "";


            // Whitespace-only input also returns "".
            phoneNum = Regex.Replace(phoneNum, "[-]", string.Empty);

            return phoneNum;
        }

        /// <summary>
        /// 이메일을 체크한다.
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static bool CheckEmail(string email)
        {
            if(string.IsNullOrWhiteSpace(email))
                return false;

            string reg = @"^([A-Za-z0-9_.+-]{1,64})(@{1})([A-Za-z0-9_-]{1,63})(\.{1})([A-Za-z0-9_]{2,10})(\.{1}[A-Za-z]{2,10})?(\.{1}[A-Za-z]{2,10})?$";
            var regex = new Regex(reg); // 이메일 정규식
            Match m = regex.Match(email);
            return m.Success;
        }

        /// <summary>
        /// HTML 태그를 제거한다.
        /// </summary>
        /// <param name="Html"></param>
        /// <returns></returns>
        public static string StripHtml(string Html)
        {
            // Anything from < to the next > is removed. An unclosed < stays, and null input
            // throws.
            string parsedText = Regex.Replace(Html, "<[^>]*>", string.Empty);

            return parsedText;
        }
    }
}
