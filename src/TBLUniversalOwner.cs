/*
 * Holds one owner row and packs its extra settings into the single Information string, giving them
 * typed properties and loading them back. ClearValue sets defaults and SetValue decodes the
 * string. GetValue writes the string back, and both must use the same slot indexes. Cost-move and
 * kicker-plan changes keep a last-month copy, using doGetThisMonth1st as the month boundary.
 * Static getters run a select through DBTableSQLBase.GetTBL, which calls Creator for each row,
 * then cast the results. Billing and owner attribute settings are looked up from central and
 * system configuration the first time they are read, then kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// Row type for the U01T table; the key column is U01000. Most stored data goes through the
    /// Information string handled by the Set/Get Value overrides.
    /// </summary>
    public class TBLUniversalOwner : TBLUniversalOwner_Base
    {

        public TBLUniversalOwner()
            : base()
        { }

        /// <summary>
        /// Used by Creator when GetTBL materializes rows from a reader.
        /// </summary>
        public TBLUniversalOwner(DBReaderBase inReader)
            : base(inReader)
        { }

        public TBLUniversalOwner(string inEncodedObject)
            : base(inEncodedObject)
        { }

        // Set OwnerID from OwnerCD
        public void SetOwnerIDFromOwnerCD(string inOwnerCD)
        {
            OwnerID = Code_OwnerCD.GetID(inOwnerCD);
        }

        // Key Attribute
        public string PrimaryOwnerAttributeCD
        {
            // Selects the INIOwnerAttribute entry. When Information has fewer than two slots it
            // falls back to the first configured attribute.
            get;
            set;
        }

        // Billing Attribute
        private INIBillingAttribute m_INIBillingAttribute = null; // No Save
        /// <summary>
        /// Built on first read from BillingType: SDE maps to the Online attribute, Sales to Sales
        /// and Internal to Internal. Any other value, Admin included, maps to the Admin attribute.
        /// The result is cached, so changing BillingType on the same object later does not change
        /// what this returns.
        /// </summary>
        public INIBillingAttribute INIBillingAttribute
        {
            get
            {
                if (m_INIBillingAttribute == null)
                {
                    INICentralValues tINICentralValues = INICentralValues.GetInstance();
                    if (this.BillingType == BillingTypeCode.SDE)
                    {
                        m_INIBillingAttribute = tINICentralValues.Owner_BillingAttribute_Online;
                    }
                    else if (this.BillingType == BillingTypeCode.Sales)
                    {
                        m_INIBillingAttribute = tINICentralValues.Owner_BillingAttribute_Sales;
                    }
                    else if (this.BillingType == BillingTypeCode.Internal)
                    {
                        m_INIBillingAttribute = tINICentralValues.Owner_BillingAttribute_Internal;
                    }
                    else
                    {
                        m_INIBillingAttribute = tINICentralValues.Owner_BillingAttribute_Admin;
                    }
                }

                return m_INIBillingAttribute;
            }
        }

        // Owner Attribute
        private INIOwnerAttribute m_INIOwnerAttribute = null; // No Save
        /// <summary>
        /// Looked up on first read by PrimaryOwnerAttributeCD and cached. Assigning
        /// PrimaryOwnerAttributeCD after the first read does not refresh it.
        /// </summary>
        public INIOwnerAttribute INIOwnerAttribute
        {
            get
            {
                if (m_INIOwnerAttribute == null)
                {
                    INISystemValues tINISystemValues = INISystemValues.GetInstance();

                    m_INIOwnerAttribute = tINISystemValues.GetINIOwnerAttribute(this.PrimaryOwnerAttributeCD);
                }

                return m_INIOwnerAttribute;
            }
        }

        /// <summary>
        /// Unlike the phone flags below, this has no OwnerStartTime check and comes straight from
        /// the owner attribute.
        /// </summary>
        public bool AllowAPI
        {
            get { return this.INIOwnerAttribute.AllowAPI; }
        }

        public bool AllowPhoneEntry
        {
            get
            {
                // While the owner's start time is still in the future, phone entry is refused
                // whatever the attribute says. The same gate is repeated in the two call-phone
                // properties.
                if (this.OwnerStartTime.DateTime > UTCDateTime.NowDateTime.DateTime)
                {
                    return false;
                }
                return this.INIOwnerAttribute.AllowPhoneEntry;
            }
        }

        public bool AllowCallPhone_Automatic
        {
            get
            {
                if (this.OwnerStartTime.DateTime > UTCDateTime.NowDateTime.DateTime)
                {
                    return false;
                }
                return this.INIOwnerAttribute.AllowCallPhone_Automatic;
            }
        }

        public bool AllowCallPhone_Automatic_PhoneEntry
        {
            get 
            {
                if (this.OwnerStartTime.DateTime > UTCDateTime.NowDateTime.DateTime)
                {
                    return false;
                }
                return this.INIOwnerAttribute.AllowCallPhone_Automatic_PhoneEntry;
            }
        }

        // Cost
        public bool RequredCostPersonInBillingType
        {
            get
            {
                if (this.BillingType == BillingTypeCode.Internal)
                {
                    return true;
                }
                else if (this.BillingType == BillingTypeCode.Admin)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public CostPerson CostPerson_Manager
        {
            get;
            private set;
        }

        public CostPerson CostPerson_Operator
        {
            get;
            private set;
        }

        /// <summary>
        /// Shared by both cost persons: a change to either the manager or the operator stamps this
        /// time.
        /// </summary>
        public UTCDateTime CostPerson_UpdateTime
        {
            get;
            set;
        }

        public void UpdateCostManager(
            string inCostPerson_DepartmentName,
            string inCostPerson_PersonName,
            string inCostPerson_MailAddr,
            UTCDateTime inNow)
        {
            this.doUpdateCostPerson(
                this.CostPerson_Manager,
                inCostPerson_DepartmentName,
                inCostPerson_PersonName,
                inCostPerson_MailAddr,
                inNow);
        }

        public void UpdateCostOperator(
            string inCostPerson_DepartmentName,
            string inCostPerson_PersonName,
            string inCostPerson_MailAddr,
            UTCDateTime inNow)
        {
            this.doUpdateCostPerson(
                this.CostPerson_Operator,
                inCostPerson_DepartmentName,
                inCostPerson_PersonName,
                inCostPerson_MailAddr,
                inNow);
        }

        /// <summary>
        /// Writes the three values into the given CostPerson and stamps CostPerson_UpdateTime. When
        /// Same reports the values already match, it returns early, so an unchanged save keeps the
        /// old update time.
        /// </summary>
        private void doUpdateCostPerson(
            CostPerson inCostPerson,
            string inCostPerson_DepartmentName,
            string inCostPerson_PersonName,
            string inCostPerson_MailAddr,
            UTCDateTime inNow)
        {
            if (inCostPerson.Same(
                    inCostPerson_DepartmentName,
                    inCostPerson_PersonName,
                    inCostPerson_MailAddr))
            {
                return;
            }

            inCostPerson.DepartmentName = inCostPerson_DepartmentName;
            inCostPerson.PersonName = inCostPerson_PersonName;
            inCostPerson.MailAddr = inCostPerson_MailAddr;

            this.CostPerson_UpdateTime = inNow;
        }

        // CostMove
        public CostMove CostMove
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the value that was in effect before the first change made in the current month. It
        /// is only meaningful together with CostMove_UpdateTime, through
        /// GetCurrentCostMove_LastMonth.
        /// </summary>
        public CostMove CostMove_LastMonth
        {
            get;
            private set;
        }

        /// <summary>
        /// If the last change came before the current month boundary, nothing changed this month,
        /// so the current CostMove was also last month's value. Otherwise the change happened this
        /// month, and the saved CostMove_LastMonth is returned. For example, an update in the
        /// previous month read now returns CostMove.
        /// </summary>
        public CostMove GetCurrentCostMove_LastMonth(UTCDateTime inNow)
        {
            UTCDateTime tThisMonth1st = this.doGetThisMonth1st(inNow);

            if (this.CostMove_UpdateTime.DateTime < tThisMonth1st.DateTime)
            {
                return this.CostMove;
            }
            else
            {
                return this.CostMove_LastMonth;
            }
        }

        public UTCDateTime CostMove_UpdateTime
        {
            get;
            private set;
        }

        public void UpdateCostMove(
            bool inCostMove_Disable,
            string inCostMove_DepartmentName,
            string inCostMove_DestinationNumber,
            string inCostMove_CostCenterNumber,
            UTCDateTime inNow)
        {
            // An identical update returns before any state moves. This keeps the update time and
            // the last-month copy unchanged.
            if (this.CostMove.Same(
                    inCostMove_Disable,
                    inCostMove_DepartmentName,
                    inCostMove_DestinationNumber,
                    inCostMove_CostCenterNumber))
            {
                return;
            }

            UTCDateTime tThisMonth1st = this.doGetThisMonth1st(inNow);

            // The current value is copied into the last-month slot only on the first change in a
            // month. A second change in the same month keeps the value from before the first
            // change, not the intermediate one.
            if (this.CostMove_UpdateTime.DateTime < tThisMonth1st.DateTime)
            {
                this.CostMove_LastMonth = this.CostMove;
            }

            // A fresh CostMove is created instead of editing the old one, because the old one may
            // now be referenced by CostMove_LastMonth.
            this.CostMove = new CostMove();
            this.CostMove.DepartmentName = inCostMove_DepartmentName;
            this.CostMove.DestinationNumber = inCostMove_DestinationNumber;
            this.CostMove.CostCenterNumber = inCostMove_CostCenterNumber;
            this.CostMove.Disable = inCostMove_Disable;

            this.CostMove_UpdateTime = inNow;
        }

        // KickerPlan
        public KickerPlanCode KickerPlan
        {
            get;
            set;
        }

        public KickerPlanCode KickerPlan_LastMonth
        {
            get;
            set;
        }

        /// <summary>
        /// Same rule as GetCurrentCostMove_LastMonth: an update time before the month boundary
        /// means the current plan was also last month's plan.
        /// </summary>
        public KickerPlanCode GetCurrentKickerPlan_LastMonth(UTCDateTime inNow)
        {
            UTCDateTime tThisMonth1st = this.doGetThisMonth1st(inNow);
            if (this.KickerPlan_UpdateTime.DateTime < tThisMonth1st.DateTime)
            {
                return this.KickerPlan;
            }
            else
            {
                return this.KickerPlan_LastMonth;
            }
        }

        public void UpdateKickerPlan(
            KickerPlanCode inKickerPlan,
            UTCDateTime inNow)
        {
            // Repeating the current plan is a no-op, so KickerPlan_UpdateTime and
            // KickerPlan_LastMonth stay as they are.
            if (this.KickerPlan == inKickerPlan)
            {
                return;
            }

            UTCDateTime tThisMonth1st = this.doGetThisMonth1st(inNow);

            // As with CostMove, the last-month plan is overwritten only by the first change after
            // the month boundary.
            if (this.KickerPlan_UpdateTime.DateTime < tThisMonth1st.DateTime)
            {
                this.KickerPlan_LastMonth = this.KickerPlan;
            }

            this.KickerPlan = inKickerPlan;
            this.KickerPlan_UpdateTime = inNow;
        }

        /// <summary>
        /// Builds the boundary that all the last-month logic compares against. It keeps the first
        /// six characters of the local save date and appends 01, which gives the first day of the
        /// month when that date is in year-month-day digit form. The boundary is never earlier than
        /// Owner_CostMove_LastMonthPoint: if the computed first day falls before that configured
        /// point, the point is returned instead.
        /// </summary>
        private UTCDateTime doGetThisMonth1st(UTCDateTime inNow)
        {
            INICentralValues tINICentralValues = INICentralValues.INIInstance;

            UTCDateTime tThisMonth1st = new UTCDateTime(
                inNow.SaveLocalDate.Substring(0,6) + "01",
                true);
            if (tThisMonth1st.DateTime < tINICentralValues.Owner_CostMove_LastMonthPoint.DateTime)
            {
                return tINICentralValues.Owner_CostMove_LastMonthPoint;

            }

            return tThisMonth1st;
        }

        public UTCDateTime KickerPlan_UpdateTime
        {
            get;
            set;
        }

        #region Set/Get Value
        /// <summary>
        /// Resets every derived property to its default. Calling this throws if no owner attributes
        /// are configured, because the default attribute code requires at least one.
        /// </summary>
        protected override void ClearValue()
        {
            this.PrimaryOwnerAttributeCD = doGetDefaultOwnerAttributeCD();
            this.CostPerson_Manager = new CostPerson();
            this.CostPerson_Operator = new CostPerson();
            // InitialDateTime compares earlier than any month boundary. On an owner that has just
            // been cleared, the first CostMove or KickerPlan update therefore copies the default
            // value into the last-month slot.
            this.CostPerson_UpdateTime = UTCDateTime.InitialDateTime;
            this.CostMove = new CostMove();
            this.CostMove_LastMonth = new CostMove();
            this.CostMove_UpdateTime = UTCDateTime.InitialDateTime;
            this.KickerPlan = KickerPlanCode.Plan_A;
            this.KickerPlan_LastMonth = KickerPlanCode.Plan_A;
            this.KickerPlan_UpdateTime = UTCDateTime.InitialDateTime;
        }

        // ClearValueの後に動かすと正しくない
        private string doGetDefaultOwnerAttributeCD()
        {
            INISystemValues tINISystemValues = INISystemValues.GetInstance();
            if (tINISystemValues.INIOwnerAttributes.Length == 0)
            {
                throw new DBUserException("OwnerAttribute Not Define");
            }

            return tINISystemValues.INIOwnerAttributes[0].OwnerAttributeCD;
        }

        protected override void GetValue()
        {
            // Eighteen slots. The indexes must stay in step with SetValue, and SetValue treats
            // anything shorter than 18 slots as having no cost or plan data. Slots 0, 2, 3, 7 to
            // 10 and 12 are always written empty.
            BSTRX tInformation = new BSTRX(18);

            tInformation[0] = string.Empty;
            tInformation[1] = this.PrimaryOwnerAttributeCD;
            tInformation[2] = string.Empty;
            tInformation[3] = string.Empty;
            tInformation[4] = this.CostPerson_Manager.EncodeString;
            tInformation[5] = this.CostPerson_Operator.EncodeString;
            tInformation[6] = this.CostPerson_UpdateTime.SaveDateTimeWithMillisec;
            tInformation[7] = string.Empty;
            tInformation[8] = string.Empty;
            tInformation[9] = string.Empty;
            tInformation[10] = string.Empty;
            tInformation[11] = this.CostMove_UpdateTime.SaveDateTimeWithMillisec;
            tInformation[12] = string.Empty;
            // Plans are stored as their integer enum values; SetValue reads them back with
            // int.Parse and a cast.
            tInformation[13] = ((int)this.KickerPlan).ToString();
            tInformation[14] = ((int)this.KickerPlan_LastMonth).ToString();
            tInformation[15] = this.KickerPlan_UpdateTime.SaveDateTimeWithMillisec;
            tInformation[16] = this.CostMove.EncodeString;
            tInformation[17] = this.CostMove_LastMonth.EncodeString;

            this.Information = tInformation.Plain;
        }
        protected override void SetValue()
        {
            // The same Information string is split with the Dollar style. GetValue's Plain output
            // must round-trip through this.
            BSTRX tInformation = new BSTRX(this.Information, BSTRX.StringStyle.Dollar);

            // ここはめちゃくちゃよー注意
            if (tInformation.Items.Length < 2)
            {
                this.PrimaryOwnerAttributeCD = doGetDefaultOwnerAttributeCD(); // ClearValueの後で動かすと正しくない
            }
            else
            {
                this.PrimaryOwnerAttributeCD = tInformation[1];
            }

            // When there are fewer than 18 slots, cost and plan data are replaced wholesale with
            // defaults, even though individual slots may be present. The plan update time here is
            // a fixed stored value, not InitialDateTime, so it compares differently from the other
            // defaults against the month boundary.
            if (tInformation.Items.Length < 18)
            {
                this.CostPerson_Manager = new CostPerson();
                this.CostPerson_Operator = new CostPerson();
                this.CostPerson_UpdateTime = UTCDateTime.InitialDateTime;
                this.CostMove = new CostMove();
                this.CostMove_LastMonth = new CostMove();
                this.CostMove_UpdateTime = UTCDateTime.InitialDateTime;
                this.KickerPlan = KickerPlanCode.Plan_A;
                this.KickerPlan_LastMonth = KickerPlanCode.Plan_A;
                this.KickerPlan_UpdateTime = new UTCDateTime("20200401000000", true); // SaveDateTime, for Update
            }
            else
            {
                // This path assumes every slot is well formed. A non-numeric slot 13 or 14 makes
                // int.Parse throw, which fails the whole load.
                this.CostPerson_Manager = new CostPerson(tInformation[4]);
                this.CostPerson_Operator = new CostPerson(tInformation[5]);
                this.CostPerson_UpdateTime = new UTCDateTime(tInformation[6]);
                this.CostMove_UpdateTime = new UTCDateTime(tInformation[11]);
                this.KickerPlan = (KickerPlanCode)int.Parse(tInformation[13]);
                this.KickerPlan_LastMonth = (KickerPlanCode)int.Parse(tInformation[14]);
                this.KickerPlan_UpdateTime = new UTCDateTime(tInformation[15]);
                this.CostMove = new CostMove(tInformation[16]);
                this.CostMove_LastMonth = new CostMove(tInformation[17]);
            }
        }
        #endregion

        #region Get TBL
        public static TBLUniversalOwner[] GetTBLUniversalOwners(string inSelect, DBConnectionBase inConnection)
        {
            // The caller supplies the full select text. Each resulting row is built by Creator and
            // cast here.
            return doGetTBLUniversalOwners(DBTableSQLBase.GetTBL(inSelect, inConnection, Creator));
        }

        public static TBLUniversalOwner[] GetTBLUniversalOwners(string inSelect, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return doGetTBLUniversalOwners(DBTableSQLBase.GetTBL(inSelect, inConnection, Creator, inCommandTimeout));
        }

        public static TBLUniversalOwner GetTBLUniversalOwner(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // The key value is passed through SetDBString before it is placed into the query text.
            string tSelect = string.Format(@"Select * From {0} Where {1} = {2}",
                "U01T", "U01000", DBTableSQLBase.SetDBString(inPrimaryKey));
            // Returns null both when no row matches and when more than one row matches.
            return doGetTBLUniversalOwner(DBTableSQLBase.GetTBL(tSelect, inConnection, Creator));
        }

        public static TBLUniversalOwner GetTBLUniversalOwner(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
        {
            string tSelect = string.Format(@"Select * From {0} Where {1} = {2}",
                "U01T", "U01000", DBTableSQLBase.SetDBString(inPrimaryKey));
            return doGetTBLUniversalOwner(DBTableSQLBase.GetTBL(tSelect, inConnection, Creator, inCommandTimeout));
        }

        public static TBLUniversalOwner GetTBLUniversalOwnerWithLock(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // An update lock is only useful inside a transaction, so the call is refused outright
            // when there is none.
            if (!inConnection.InTransaction)
            {
                throw new DBUserException("Transaction Error");
            }
            // The UPDLOCK hint holds an update lock on the selected row until the surrounding
            // transaction ends. Other writers are blocked between this read and the later save.
            string tSelect = string.Format(@"Select * From {0} with (UPDLOCK) Where {1} = {2}",
                "U01T", "U01000", DBTableSQLBase.SetDBString(inPrimaryKey));
            return doGetTBLUniversalOwner(DBTableSQLBase.GetTBL(tSelect, inConnection, Creator));
        }

        public static TBLUniversalOwner GetTBLUniversalOwnerWithLock(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
        {
            if (!inConnection.InTransaction)
            {
                throw new DBUserException("Transaction Error");
            }
            string tSelect = string.Format(@"Select * From {0} with (UPDLOCK) Where {1} = {2}",
                "U01T", "U01000", DBTableSQLBase.SetDBString(inPrimaryKey));
            return doGetTBLUniversalOwner(DBTableSQLBase.GetTBL(tSelect, inConnection, Creator, inCommandTimeout));
        }

        public static TBLUniversalOwner[] GetTBLUniversalOwnersPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection)
        {
            // Row number and offset are passed to GetTBL unchanged. The paging itself is done by
            // GetTBL.
            return doGetTBLUniversalOwners(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator));
        }

        public static TBLUniversalOwner[] GetTBLUniversalOwnersPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return doGetTBLUniversalOwners(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator, inCommandTimeout));
        }

        /// <summary>
        /// Each DBTableBase is cast back to this type. That works because Creator, which is handed
        /// to GetTBL, constructs TBLUniversalOwner instances.
        /// </summary>
        private static TBLUniversalOwner[] doGetTBLUniversalOwners(DBTableBase[] inTableBases)
        {
            List<TBLUniversalOwner> tTBLList = new List<TBLUniversalOwner>();
            foreach (DBTableBase tTable in inTableBases)
            {
                tTBLList.Add((TBLUniversalOwner)tTable);
            }
            return tTBLList.ToArray();
        }

        private static TBLUniversalOwner doGetTBLUniversalOwner(DBTableBase[] inTableBases)
        {
            // Returns a single owner only when exactly one row came back. Zero rows and multiple
            // rows both return null, so a key that unexpectedly matches more than one row looks
            // the same as a missing key.
            if (inTableBases.Length == 1)
            {
                return (TBLUniversalOwner)inTableBases[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Factory passed to GetTBL. It builds each row from the reader through the base
        /// constructor.
        /// </summary>
        private static TBLUniversalOwner Creator(DBReaderBase inReader)
        {
            return new TBLUniversalOwner(inReader);
        }
        #endregion
    }
}
