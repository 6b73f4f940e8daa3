// Replacement for the Bridge framework's INIFile and BRGEnvironments (lorrevia.com.Bridge.Common),
// which can't be had here: settings files of plain Key=Value lines in the folder INI beside the
// running program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Where a system's settings files are.</summary>
    public class BRGEnvironments
    {
        public BRGEnvironments(string inSystemCD)
        {
        }

        /// <summary>The folder INI beside the running program.</summary>
        public string INIFileFolderPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "INI"); }
        }

        /// <summary>The Bridge's own system code.</summary>
        public string BridgeSystemCD
        {
            get { return "BRG"; }
        }
    }

    /// <summary>
    /// One settings file of Key=Value lines; lines starting with ';' are comments. A key missing
    /// from the file gives the default the caller passes.
    /// </summary>
    public class INIFile
    {
        private readonly string m_Path;
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> m_Keys = new List<string>();
        private string m_LoadedText;

        /// <summary>
        /// Opens inFileName in inFolderPath. The two flags of the original are not used by this
        /// replacement.
        /// </summary>
        public INIFile(string inFolderPath, string inFileName, bool inFlag1, bool inFlag2)
        {
            m_Path = Path.Combine(inFolderPath, inFileName);
            Load(ReadText());
        }

        /// <summary>The file itself (Exists tells whether it is there).</summary>
        public FileInfo INIAttribute
        {
            get { return new FileInfo(m_Path); }
        }

        /// <summary>One key of the file.</summary>
        public INIKey this[string inKey]
        {
            get { return new INIKey(this, inKey); }
        }

        /// <summary>Reads the file again when it changed since it was read; true then.</summary>
        public bool Refresh()
        {
            string l_Text = ReadText();
            if (l_Text == m_LoadedText) return false;
            Load(l_Text);
            return true;
        }

        /// <summary>Writes every key held, under a comment naming the system that saved it.</summary>
        public void Save(string inSystemCD)
        {
            StringBuilder l_Text = new StringBuilder();
            l_Text.Append("; ").Append(inSystemCD).Append('\n');
            foreach (string l_Key in m_Keys)
            {
                l_Text.Append(l_Key).Append('=').Append(m_Values[l_Key]).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(m_Path));
            File.WriteAllText(m_Path, l_Text.ToString(), new UTF8Encoding(false));
            m_LoadedText = l_Text.ToString();
        }

        internal bool TryGet(string inKey, out string outValue)
        {
            return m_Values.TryGetValue(inKey, out outValue);
        }

        internal void Set(string inKey, string inValue)
        {
            if (!m_Values.ContainsKey(inKey)) m_Keys.Add(inKey);
            m_Values[inKey] = inValue;
        }

        private string ReadText()
        {
            return File.Exists(m_Path) ? File.ReadAllText(m_Path) : null;
        }

        private void Load(string inText)
        {
            m_LoadedText = inText;
            m_Values.Clear();
            m_Keys.Clear();
            if (inText == null) return;
            foreach (string l_Line in inText.Split('\n'))
            {
                string l_Trimmed = l_Line.Trim();
                int l_Equal = l_Trimmed.IndexOf('=');
                if (l_Trimmed.StartsWith(";") || l_Equal <= 0) continue;
                Set(l_Trimmed.Substring(0, l_Equal).Trim(), l_Trimmed.Substring(l_Equal + 1).Trim());
            }
        }
    }

    /// <summary>One key of an INIFile.</summary>
    public class INIKey
    {
        private readonly INIFile m_File;
        private readonly string m_Key;

        internal INIKey(INIFile inFile, string inKey)
        {
            m_File = inFile;
            m_Key = inKey;
        }

        /// <summary>The value, or inDefault when the key is missing or not a number.</summary>
        public int GetIntSingleValue(int inDefault)
        {
            string l_Value;
            int l_Result;
            if (m_File.TryGet(m_Key, out l_Value) && int.TryParse(l_Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_Result))
            {
                return l_Result;
            }
            return inDefault;
        }

        /// <summary>The value, or inDefault when the key is missing.</summary>
        public string GetStringSingleValue(string inDefault)
        {
            string l_Value;
            return m_File.TryGet(m_Key, out l_Value) ? l_Value : inDefault;
        }

        public void SetIntSingleValue(int inValue)
        {
            m_File.Set(m_Key, inValue.ToString(CultureInfo.InvariantCulture));
        }

        public void SetStringSingleValue(string inValue)
        {
            m_File.Set(m_Key, inValue);
        }
    }
}
