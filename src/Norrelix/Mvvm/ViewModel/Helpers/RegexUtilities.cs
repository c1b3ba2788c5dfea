/*
 * Checks whether a string looks like an e-mail address by testing it against a fixed regular
 * expression.
 */
using System.Text.RegularExpressions;

namespace Norrelix.Mvvm.ViewModel.Helpers
{
    public static class RegexUtilities
    {
        public static bool IsValidEMail(string eMail)
        {
            return CheckRegex(eMail, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        }

        public static bool CheckRegex(string content, string regex)
        {
            var r = new Regex(regex);
            // Without ^ and $ anchors, a match anywhere in the content counts as success.
            var m = r.Match(content);

            return m.Success;
        }
    }
}
