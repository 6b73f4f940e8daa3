/*
 * Holds one cost applicant's department, name and mail address, and encodes them to and from a
 * three-slot BSTRX string. EditPersonName builds a display name with the department in parentheses
 * in front of the person's name. Same compares all three fields with the given values.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 費用申請者情報
    /// </summary>
    public class CostPerson
    {

        /// <summary>
        /// 部課名
        /// </summary>
        public string DepartmentName { get; set; }

        /// <summary>
        /// 名前
        /// </summary>
        public string PersonName { get; set; }

        /// <summary>
        /// 主担当者名（括弧）生成
        /// </summary>
        public string EditPersonName()
        {
            // Uses the static overload on this object's own department and name.
            return EditPersonName(DepartmentName, PersonName);
        }

        /// <summary>
        /// 主担当者名 括弧生成
        /// </summary>
        public static string EditPersonName(string inDepartmentName, string inPersonName)
        {
            StringBuilder l_PersonName = new StringBuilder();

            // The department is trimmed before the length check, so a department of only spaces
            // adds no parentheses. A null department or name throws NullReferenceException here.
            string l_DepartmentName = inDepartmentName.Trim();
            if (l_DepartmentName.Length > 0)
            {
                // Full-width parentheses become ASCII ones, so a department already written in
                // full-width parentheses is recognised as wrapped and is not wrapped twice.
                l_DepartmentName = l_DepartmentName.Replace("（", "(");
                l_DepartmentName = l_DepartmentName.Replace("）", ")");

                // The pattern matches text that starts with "(" and ends with ")". For example,
                // "（Sales）" becomes "(Sales)" and is appended as it is, while "Sales" is wrapped
                // to give "(Sales)".
                if (CheckMethod.RegularExpression(l_DepartmentName, @"^\(.*\)$", true))
                {
                    l_PersonName.Append(l_DepartmentName);
                }
                else
                {
                    l_PersonName.Append("(");
                    l_PersonName.Append(l_DepartmentName);
                    l_PersonName.Append(")");
                }
            }
            // No separator is inserted: department "Sales" and name " Ann " give "(Sales)Ann", and
            // an empty department gives just "Ann".
            l_PersonName.Append(inPersonName.Trim());
            return l_PersonName.ToString();
        }

        /// <summary>
        /// メールアドレス(To)
        /// </summary>
        public string MailAddr { get; set; }
        
        #region オブジェクト作成
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CostPerson()
        {
            DepartmentName = string.Empty;
            PersonName = string.Empty;
            MailAddr = string.Empty;
        }

        /// <summary>
        /// エンコードされた文字列から作成
        /// </summary>
        /// <param name="inEncodeString">エンコードされた文字列</param>
        internal CostPerson(string inEncodeString)
        {
            // Decoding goes through the private setter, which fills all three properties.
            EncodeString = inEncodeString;
        }
        #endregion

        /// <summary>
        /// オブジェクトをエンコードした文字列
        /// </summary>
        internal string EncodeString
        {
            get
            {
                // Slots 0 to 2 define the encoded format; the setter below must read them in the
                // same order.
                BSTRX l_BSTRX = new BSTRX(3);

                l_BSTRX[0] = DepartmentName;
                l_BSTRX[1] = PersonName;
                l_BSTRX[2] = MailAddr;

                return l_BSTRX.Plain;
            }

            private set
            {
                BSTRX l_BSTRX = new BSTRX(value, BSTRX.StringStyle.Shift_JIS);

                DepartmentName = l_BSTRX[0];
                PersonName = l_BSTRX[1];
                MailAddr = l_BSTRX[2];
                return;
            }
        }


        /// <summary>
        /// The strings are compared by value, ordinal and case-sensitive. The result is true only
        /// when the department, name and address all match.
        /// </summary>
        public bool Same(string inDepartmentName, string inPersonName, string inMailAddr)
        {
            if (DepartmentName != inDepartmentName)
                return false;
            if (PersonName != inPersonName)
                return false;
            if (MailAddr != inMailAddr)
                return false;
            return true;
        }

    }
}
