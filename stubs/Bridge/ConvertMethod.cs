// Replacement for the Bridge framework's ConvertMethod, CheckMethod and GUID
// (lorrevia.com.Bridge.Common), which can't be had here.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Base64 extension form of one string: "[U]" + Base64 of UTF-16LE, or "[8]" + Base64 of UTF-8.
    /// </summary>
    public static class ConvertMethod
    {
        private const string c_Unicode = "[U]";
        private const string c_UTF8 = "[8]";

        /// <summary>"[8]" + Base64 of the UTF-8 bytes.</summary>
        public static string String2Base64Extension(string inText)
        {
            if (inText == null) return null;
            return c_UTF8 + Convert.ToBase64String(Encoding.UTF8.GetBytes(inText));
        }

        /// <summary>"[U]" + Base64 of the UTF-16LE bytes.</summary>
        internal static string String2Base64Extension_UNICODE(string inText)
        {
            if (inText == null) return null;
            return c_Unicode + Convert.ToBase64String(Encoding.Unicode.GetBytes(inText));
        }

        /// <summary>Decodes either prefix; any other text is returned as it is.</summary>
        public static string Base64Extension2String(string inText)
        {
            if (inText == null) return null;
            if (inText.StartsWith(c_Unicode, StringComparison.Ordinal))
            {
                return Encoding.Unicode.GetString(Convert.FromBase64String(inText.Substring(c_Unicode.Length)));
            }
            if (inText.StartsWith(c_UTF8, StringComparison.Ordinal))
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(inText.Substring(c_UTF8.Length)));
            }
            return inText;
        }
    }

    /// <summary>Checks on text.</summary>
    public static class CheckMethod
    {
        /// <summary>True when inPattern matches inText.</summary>
        public static bool RegularExpression(string inText, string inPattern, bool inIgnoreCase)
        {
            return Regex.IsMatch(inText, inPattern, inIgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
        }
    }

    /// <summary>Record keys.</summary>
    public static class GUID
    {
        /// <summary>A new GUID as 32 hex digits.</summary>
        public static string GetGUID()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
