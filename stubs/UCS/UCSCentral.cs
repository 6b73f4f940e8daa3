// Replacement for the settings of the sister system UCS (lorrevia.com.UCS.Central), which can't be
// had here: owner attributes, billing attributes and owner codes, read from INI/UCSCentralValues.ini
// and INI/UCSSystemValues.ini.
using System;
using System.Security.Cryptography;
using System.Text;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>The billing attribute of one billing type.</summary>
    public class INIBillingAttribute
    {
    }

    /// <summary>Central values of UCS.</summary>
    public class INICentralValues
    {
        private const string c_FileName = "UCSCentralValues.ini";
        private static INICentralValues s_Instance;

        private INICentralValues()
        {
            INIFile l_INIFile = new INIFile(new BRGEnvironments("UCS").INIFileFolderPath, c_FileName, false, false);
            Owner_CostMove_LastMonthPoint = new UTCDateTime(l_INIFile["Owner_CostMove_LastMonthPoint"].GetStringSingleValue(string.Empty), true);
        }

        public static INICentralValues GetInstance()
        {
            if (s_Instance == null) s_Instance = new INICentralValues();
            return s_Instance;
        }

        public static INICentralValues INIInstance
        {
            get { return GetInstance(); }
        }

        public INIBillingAttribute Owner_BillingAttribute_Online { get; } = new INIBillingAttribute();
        public INIBillingAttribute Owner_BillingAttribute_Sales { get; } = new INIBillingAttribute();
        public INIBillingAttribute Owner_BillingAttribute_Internal { get; } = new INIBillingAttribute();
        public INIBillingAttribute Owner_BillingAttribute_Admin { get; } = new INIBillingAttribute();

        /// <summary>The earliest month boundary of the cost move and plan rules (local date).</summary>
        public UTCDateTime Owner_CostMove_LastMonthPoint { get; }
    }

    /// <summary>What owners of one attribute may do.</summary>
    public class INIOwnerAttribute
    {
        internal INIOwnerAttribute(INIFile inINIFile, string inOwnerAttributeCD)
        {
            OwnerAttributeCD = inOwnerAttributeCD;
            AllowAPI = GetBool(inINIFile, inOwnerAttributeCD + ".AllowAPI");
            AllowPhoneEntry = GetBool(inINIFile, inOwnerAttributeCD + ".AllowPhoneEntry");
            AllowCallPhone_Automatic = GetBool(inINIFile, inOwnerAttributeCD + ".AllowCallPhone_Automatic");
            AllowCallPhone_Automatic_PhoneEntry = GetBool(inINIFile, inOwnerAttributeCD + ".AllowCallPhone_Automatic_PhoneEntry");
        }

        private static bool GetBool(INIFile inINIFile, string inKey)
        {
            return bool.Parse(inINIFile[inKey].GetStringSingleValue(bool.FalseString));
        }

        public string OwnerAttributeCD { get; }
        public bool AllowAPI { get; }
        public bool AllowPhoneEntry { get; }
        public bool AllowCallPhone_Automatic { get; }
        public bool AllowCallPhone_Automatic_PhoneEntry { get; }
    }

    /// <summary>System values of UCS: the owner attributes, the first being the default.</summary>
    public class INISystemValues
    {
        private const string c_FileName = "UCSSystemValues.ini";
        private static INISystemValues s_Instance;

        private INISystemValues()
        {
            INIFile l_INIFile = new INIFile(new BRGEnvironments("UCS").INIFileFolderPath, c_FileName, false, false);
            string[] l_Codes = l_INIFile["OwnerAttributes"].GetStringSingleValue(string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            INIOwnerAttributes = Array.ConvertAll(l_Codes, l_Code => new INIOwnerAttribute(l_INIFile, l_Code));
        }

        public static INISystemValues GetInstance()
        {
            if (s_Instance == null) s_Instance = new INISystemValues();
            return s_Instance;
        }

        public INIOwnerAttribute[] INIOwnerAttributes { get; }

        /// <summary>The attribute of that code; null when none has it.</summary>
        public INIOwnerAttribute GetINIOwnerAttribute(string inOwnerAttributeCD)
        {
            return Array.Find(INIOwnerAttributes, l_Attribute => l_Attribute.OwnerAttributeCD == inOwnerAttributeCD);
        }
    }

    /// <summary>
    /// Owner codes. UCS keeps the ID of each code in its own database, which is not here; this
    /// stand-in derives the ID from the code, so one code always gives one ID.
    /// </summary>
    public static class Code_OwnerCD
    {
        public static string GetID(string inOwnerCD)
        {
            byte[] l_Hash = SHA256.HashData(Encoding.UTF8.GetBytes(inOwnerCD));
            return new Guid(l_Hash.AsSpan(0, 16)).ToString("N");
        }
    }
}
