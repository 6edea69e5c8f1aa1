/*
 * Static string checks for input validation. Each regex anchors both ends and uses +, so the whole
 * string must match and an empty string fails. Regex.IsMatch throws on null input, while IsDecimal
 * returns false for null.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace ZENTAVIO.Helper
{
    public class ValidationFun
    {
        public static bool IsEnglishLetter(string input)
        {
            return Regex.IsMatch(input, "^[a-zA-Z]+$");
        }
        public static bool IsEnglishLetterNumber(string input)
        {
            return Regex.IsMatch(input, "^[a-zA-Z0-9]+$");
        }
        public static bool IsEnglishLetterNumberSpace(string input)
        {
            return Regex.IsMatch(input, "^[a-zA-Z0-9 ]+$");
        }
        public static bool IsNumber(string input)
        {
            // ASCII digits only, with no sign or separator, so "-5" and "1.0" both fail.
            return Regex.IsMatch(input, "^[0-9]+$");
        }
        public static bool IsDecimal(string input)
        {
            decimal someDecimal;
            // TryParse uses the current culture, so the accepted decimal and group separators
            // follow the machine's settings.
            return decimal.TryParse(input, out someDecimal);
        }
        private bool IsInputLanguageEnglish()
        {
            var currentInputLanguage = InputLanguageManager.Current.CurrentInputLanguage;
            // Compares only the two-letter ISO code, so any English layout counts, such as en-US
            // or en-GB.
            return currentInputLanguage.TwoLetterISOLanguageName.Equals("en", StringComparison.OrdinalIgnoreCase);
        }
    }
}
