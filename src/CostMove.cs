/*
 * Holds one cost-transfer entry: department, destination number, cost-center number and an exclude
 * flag. It converts the entry to and from one encoded string through a four-slot BSTRX, and Same
 * compares all four values with a given set.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 費用決済依頼申請情報
    /// </summary>
    public class CostMove
    {
        /// <summary>
        /// 部課名
        /// </summary>
        public string DepartmentName { get; set; }

        /// <summary>
        /// 購算送付先
        /// </summary>
        public string DestinationNumber { get; set; }

        /// <summary>
        /// 原価センター
        /// </summary>
        public string CostCenterNumber { get; set; }

        /// <summary>
        /// 除外有無
        /// </summary>
        public bool Disable { get; set; }

        #region コンストラクタ
        /// <summary>
        /// 新規コンストラクタ
        /// </summary>
        internal CostMove()
        {
            // The strings start empty rather than null, so a new entry encodes and compares
            // without null values.
            DepartmentName = string.Empty;
            DestinationNumber = string.Empty;
            CostCenterNumber = string.Empty;
            Disable = false;
        }

        /// <summary>
        /// エンコードの文字列を基にオブジェクトを作成
        /// </summary>
        /// <param name="inEncodeString">エンコードされた文字列</param>
        internal CostMove(string inEncodeString)
        {
            // Decoding goes through the private setter, which assigns all four properties.
            EncodeString = inEncodeString;
        }
        #endregion

        internal string EncodeString
        {
            get
            {
                // Slots 0 to 3 define the encoded format; the setter reads them in the same order,
                // and a mismatch would put values into the wrong properties.
                BSTRX l_BSTRX = new BSTRX(4);

                l_BSTRX[0] = DepartmentName;
                l_BSTRX[1] = DestinationNumber;
                l_BSTRX[2] = CostCenterNumber;
                l_BSTRX[3] = Disable.ToString();

                return l_BSTRX.Plain;
            }

            private set
            {
                BSTRX l_BSTRX = new BSTRX(value, BSTRX.StringStyle.Shift_JIS);

                DepartmentName = l_BSTRX[0];
                DestinationNumber = l_BSTRX[1];
                CostCenterNumber = l_BSTRX[2];
                // bool.Parse accepts the "True"/"False" text that Disable.ToString() writes in the
                // getter; any other text in slot 3 throws FormatException.
                Disable = bool.Parse(l_BSTRX[3]);
                return;
            }
        }

        public bool Same(bool inCostMove_Disable, string inCostMove_DepartmentName,
                    string inCostMove_DestinationNumber, string inCostMove_CostCenterNumber)
        {
            // The strings are compared by value with ordinal, case-sensitive equality. The result
            // is true only when all four values match.
            if (DepartmentName != inCostMove_DepartmentName)
                return false;
            if (DestinationNumber != inCostMove_DestinationNumber)
                return false;
            if (CostCenterNumber != inCostMove_CostCenterNumber)
                return false;
            if (Disable != inCostMove_Disable)
                return false;
            return true;
        }

    }
}
