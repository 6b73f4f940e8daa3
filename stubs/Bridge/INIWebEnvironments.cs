// Replacement for the Bridge framework's INIWebEnvironments (lorrevia.com.Bridge.Common), which
// can't be had here: the web settings, from INI/BRGWebEnvironments.ini.
namespace lorrevia.com.Bridge.Common
{
    /// <summary>Web settings; the file is read again when it changed.</summary>
    public class INIWebEnvironments
    {
        private const string c_FileName = "BRGWebEnvironments.ini";
        private static INIWebEnvironments s_Instance;
        private readonly INIFile m_INIFile;

        private INIWebEnvironments()
        {
            BRGEnvironments l_Environments = new BRGEnvironments("BRG");
            m_INIFile = new INIFile(l_Environments.INIFileFolderPath, c_FileName, false, false);
        }

        public static INIWebEnvironments GetInstance()
        {
            if (s_Instance == null) s_Instance = new INIWebEnvironments();
            else s_Instance.m_INIFile.Refresh();
            return s_Instance;
        }

        /// <summary>Login errors in a row that lock an account.</summary>
        public int LoginErrorBorderCount
        {
            get { return m_INIFile["LoginErrorBorderCount"].GetIntSingleValue(0); }
        }

        /// <summary>Minutes after the last login error that a lock lasts.</summary>
        public int LoginErrorClearIntervalMinutes
        {
            get { return m_INIFile["LoginErrorClearIntervalMinutes"].GetIntSingleValue(0); }
        }
    }
}
