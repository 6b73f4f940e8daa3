// Replacement for the Bridge framework's BSTRX (lorrevia.com.Bridge.Common), which can't be had
// here: a list of strings with a plain text form and a Base64 extension form.
using System;
using System.Collections.Generic;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// A list of strings. Plain form: each item in double quotes (a quote inside doubled), items
    /// separated by commas, so any text, another Plain list included, round-trips. Base64Extension
    /// form: the Plain form through ConvertMethod.String2Base64Extension.
    /// </summary>
    public class BSTRX
    {
        /// <summary>
        /// How a text is read: the Plain form (Plain, Dollar, Shift_JIS, All) or the Base64
        /// extension form (Base64Extension, Base64).
        /// </summary>
        public enum StringStyle
        {
            Plain,
            Dollar,
            Shift_JIS,
            All,
            Base64Extension,
            Base64,
        }

        private readonly string[] m_Items;

        /// <summary>A list of inCount empty items.</summary>
        public BSTRX(int inCount)
        {
            m_Items = new string[inCount];
            for (int i = 0; i < inCount; i++) m_Items[i] = string.Empty;
        }

        /// <summary>Reads a list from its text form.</summary>
        public BSTRX(string inText, StringStyle inStyle)
        {
            if (inStyle == StringStyle.Base64Extension || inStyle == StringStyle.Base64)
            {
                inText = ConvertMethod.Base64Extension2String(inText);
            }
            m_Items = ParsePlain(inText);
        }

        /// <summary>One item; an index past the end throws.</summary>
        public string this[int inIndex]
        {
            get { return m_Items[inIndex]; }
            set { m_Items[inIndex] = value; }
        }

        /// <summary>The items.</summary>
        public string[] Items
        {
            get { return m_Items; }
        }

        /// <summary>The Plain form.</summary>
        public string Plain
        {
            get
            {
                StringBuilder l_Text = new StringBuilder();
                for (int i = 0; i < m_Items.Length; i++)
                {
                    if (i > 0) l_Text.Append(',');
                    l_Text.Append('"').Append((m_Items[i] ?? string.Empty).Replace("\"", "\"\"")).Append('"');
                }
                return l_Text.ToString();
            }
        }

        /// <summary>The Base64 extension form.</summary>
        public string Base64Extension
        {
            get { return ConvertMethod.String2Base64Extension(Plain); }
        }

        private static string[] ParsePlain(string inText)
        {
            List<string> l_Items = new List<string>();
            if (string.IsNullOrEmpty(inText)) return l_Items.ToArray();

            int l_Position = 0;
            while (true)
            {
                if (inText[l_Position] != '"') throw new FormatException("BSTRX: item must start with a quote");
                StringBuilder l_Item = new StringBuilder();
                l_Position++;
                while (true)
                {
                    if (l_Position >= inText.Length) throw new FormatException("BSTRX: unterminated item");
                    char l_Char = inText[l_Position++];
                    if (l_Char != '"')
                    {
                        l_Item.Append(l_Char);
                    }
                    else if (l_Position < inText.Length && inText[l_Position] == '"')
                    {
                        l_Item.Append('"');
                        l_Position++;
                    }
                    else
                    {
                        break;
                    }
                }
                l_Items.Add(l_Item.ToString());
                if (l_Position == inText.Length) return l_Items.ToArray();
                if (inText[l_Position] != ',' || l_Position + 1 == inText.Length) throw new FormatException("BSTRX: separator expected");
                l_Position++;
            }
        }
    }
}
