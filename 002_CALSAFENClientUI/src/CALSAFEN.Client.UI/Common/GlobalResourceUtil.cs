/*
 * Switches the UI language in two parts: SetCultureInfo sets the current thread's cultures and
 * MessageConstant.LanguageIndex, and BindGlobalResourceFile swaps a dictionary filled from
 * MessageConstant.Texts into the application resources.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;

namespace CALSAFEN.Client.UI.Common
{
    /// <summary>
    /// 언어 설정: 문화권과 화면 문구 사전
    /// </summary>
    public static class GlobalResourceUtil
    {
        private const string LANGUAGE_KEY = "GlobalLanguage";

        /// <param name="lang">LANG_SETTING ("KO", "EN")</param>
        public static void SetCultureInfo(string lang)
        {
            // Only the exact string EN selects English; anything else, including null or en, falls
            // back to Korean.
            var culture = new CultureInfo(IsEnglish(lang) ? "en-US" : "ko-KR");
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            MessageConstant.LanguageIndex = IsEnglish(lang) ? 1 : 0;
        }

        /// <summary>
        /// 고른 언어의 문구 사전을 프로그램 리소스에 넣는다 (이전 언어 사전은 뺀다).
        /// </summary>
        public static void BindGlobalResourceFile(string lang)
        {
            int index = IsEnglish(lang) ? 1 : 0;
            var dictionary = new ResourceDictionary();
            dictionary[LANGUAGE_KEY] = lang;
            foreach (var text in MessageConstant.Texts)
            {
                dictionary[text.Key] = text.Value[index];
            }

            var merged = Application.Current.Resources.MergedDictionaries;
            // Earlier language dictionaries are found by the GlobalLanguage key set above; ToList
            // copies the matches first because removing from the collection while enumerating it
            // would throw.
            foreach (var old in merged.Where(x => x.Contains(LANGUAGE_KEY)).ToList())
            {
                merged.Remove(old);
            }
            merged.Add(dictionary);
        }

        private static bool IsEnglish(string lang)
        {
            return lang == "EN";
        }
    }
}
