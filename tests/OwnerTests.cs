/*
 * Tests the universal owner record: a database round trip of its names, billing, cost persons,
 * cost move and plan; how unusual stored values are read; the attribute and billing settings taken
 * from configuration; the OwnerID derived from a code; and the month rules deciding what counts as
 * last month's cost move and plan. The month tests run in memory on times built by Local.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class OwnerTests
    {
        /// <summary>
        /// Uses noon local time on the given day, so converting to UTC does not move the day for
        /// offsets under twelve hours.
        /// </summary>
        private static UTCDateTime Local(int inYear, int inMonth, int inDay)
        {
            return new UTCDateTime(new DateTime(inYear, inMonth, inDay, 12, 0, 0, DateTimeKind.Local));
        }

        [Fact]
        public void OwnerWithCostPersonsCostMoveAndPlanSurvivesTheDatabase()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                UTCDateTime l_Now = UTCDateTime.NowDateTime;
                TBLUniversalOwner l_Owner = new TBLUniversalOwner();
                l_Owner.SetOwnerIDFromOwnerCD(TestDB.Unique("OWN"));
                // Quotes, apostrophes and a backslash here, and commas in the cost person and cost
                // move values, test escaping.
                l_Owner.OwnerName = "株式会社 \"テスト\" 'A\\B'";
                l_Owner.BillingType = BillingTypeCode.Internal;
                l_Owner.BillingCD = "BC-1";
                l_Owner.NoCharge = false;
                // Index 1 is used because a new owner defaults to index 0, so only a stored value
                // can make the read match.
                l_Owner.PrimaryOwnerAttributeCD = INISystemValues.GetInstance().INIOwnerAttributes[1].OwnerAttributeCD;
                l_Owner.UpdateCostManager("営業部", "山田, \"太郎\"", "yamada@example.com", l_Now);
                l_Owner.UpdateCostOperator("経理部", "佐藤", "sato@example.com", l_Now);
                l_Owner.UpdateCostMove(false, "部\"課\"", "DEST,01", "CC-100", l_Now);
                l_Owner.UpdateKickerPlan(KickerPlanCode.Plan_C, l_Now);
                l_Owner.Insert(l_Connection);

                TBLUniversalOwner l_Read = TBLUniversalOwner.GetTBLUniversalOwner(l_Owner.OwnerID, l_Connection);
                Assert.Equal(l_Owner.OwnerName, l_Read.OwnerName);
                Assert.Equal(BillingTypeCode.Internal, l_Read.BillingType);
                Assert.Equal("BC-1", l_Read.BillingCD);
                Assert.False(l_Read.NoCharge);
                Assert.Equal(l_Owner.PrimaryOwnerAttributeCD, l_Read.PrimaryOwnerAttributeCD);
                Assert.True(l_Read.CostPerson_Manager.Same("営業部", "山田, \"太郎\"", "yamada@example.com"));
                Assert.True(l_Read.CostPerson_Operator.Same("経理部", "佐藤", "sato@example.com"));
                Assert.Equal(l_Now.DateTime, l_Read.CostPerson_UpdateTime.DateTime);
                Assert.True(l_Read.CostMove.Same(false, "部\"課\"", "DEST,01", "CC-100"));
                // Only one cost move update and one plan update were made, so last month keeps the
                // empty cost move and the default Plan_A.
                Assert.True(l_Read.CostMove_LastMonth.Same(false, string.Empty, string.Empty, string.Empty));
                Assert.Equal(l_Now.DateTime, l_Read.CostMove_UpdateTime.DateTime);
                Assert.Equal(KickerPlanCode.Plan_C, l_Read.KickerPlan);
                Assert.Equal(KickerPlanCode.Plan_A, l_Read.KickerPlan_LastMonth);
            }
        }

        [Fact]
        public void OldRowsFoldTheNoChargeCodesAndDefaultTheirSettings()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TBLUniversalOwner l_Owner = new TBLUniversalOwner();
                l_Owner.SetOwnerIDFromOwnerCD(TestDB.Unique("OWN"));
                l_Owner.UpdateKickerPlan(KickerPlanCode.Plan_D, UTCDateTime.NowDateTime);
                l_Owner.Insert(l_Connection);
                // Overwrites four columns with raw SQL, bypassing the record class, and sets
                // U01800 to NULL.
                TestDB.Execute("UPDATE U01T SET U01201 = @p0, U01801 = @p1, U01800 = NULL, U01002 = @p2 WHERE U01000 = @p3",
                    9910, "0", "plain name", l_Owner.OwnerID);

                TBLUniversalOwner l_Read = TBLUniversalOwner.GetTBLUniversalOwner(l_Owner.OwnerID, l_Connection);
                // The raw billing value reads back as BillingType SDE with NoCharge set, and the
                // plain name is taken as it is. The attribute falls back to index 0, and the
                // Plan_D set before insert reads as Plan_A with a fixed update time, so the
                // overwritten columns held the plan.
                Assert.Equal(BillingTypeCode.SDE, l_Read.BillingType);
                Assert.True(l_Read.NoCharge);
                Assert.Equal("plain name", l_Read.OwnerName);
                Assert.Equal(INISystemValues.GetInstance().INIOwnerAttributes[0].OwnerAttributeCD, l_Read.PrimaryOwnerAttributeCD);
                Assert.Equal(KickerPlanCode.Plan_A, l_Read.KickerPlan);
                Assert.Equal(new UTCDateTime("20200401000000", true).DateTime, l_Read.KickerPlan_UpdateTime.DateTime);
            }
        }

        [Fact]
        public void AttributesFollowTheOwnerAttributeAndTheStartTime()
        {
            INIOwnerAttribute[] l_Attributes = INISystemValues.GetInstance().INIOwnerAttributes;
            // With no attribute set, a new owner takes the first configured attribute.
            Assert.Equal(l_Attributes[0].OwnerAttributeCD, new TBLUniversalOwner().PrimaryOwnerAttributeCD);

            foreach (INIOwnerAttribute l_Attribute in l_Attributes)
            {
                TBLUniversalOwner l_Owner = new TBLUniversalOwner();
                l_Owner.PrimaryOwnerAttributeCD = l_Attribute.OwnerAttributeCD;
                // With the start time a day in the past, each Allow flag mirrors the chosen
                // attribute.
                l_Owner.OwnerStartTime = new UTCDateTime(DateTime.UtcNow.AddDays(-1));
                Assert.Equal(l_Attribute.AllowAPI, l_Owner.AllowAPI);
                Assert.Equal(l_Attribute.AllowPhoneEntry, l_Owner.AllowPhoneEntry);
                Assert.Equal(l_Attribute.AllowCallPhone_Automatic, l_Owner.AllowCallPhone_Automatic);
                Assert.Equal(l_Attribute.AllowCallPhone_Automatic_PhoneEntry, l_Owner.AllowCallPhone_Automatic_PhoneEntry);

                // A start time a day ahead forces the three phone flags false whatever the
                // attribute says; AllowAPI is not checked against it.
                l_Owner.OwnerStartTime = new UTCDateTime(DateTime.UtcNow.AddDays(1));
                Assert.False(l_Owner.AllowPhoneEntry);
                Assert.False(l_Owner.AllowCallPhone_Automatic);
                Assert.False(l_Owner.AllowCallPhone_Automatic_PhoneEntry);
            }
            // The first two attributes differ in AllowAPI, so the loop compares at least one true
            // and one false value.
            Assert.NotEqual(l_Attributes[0].AllowAPI, l_Attributes[1].AllowAPI);
        }

        [Fact]
        public void BillingAttributeFollowsTheBillingType()
        {
            INICentralValues l_Central = INICentralValues.GetInstance();
            // Assert.Same checks that each billing type returns the very object held by
            // INICentralValues, not an equal copy.
            Assert.Same(l_Central.Owner_BillingAttribute_Online, new TBLUniversalOwner { BillingType = BillingTypeCode.SDE }.INIBillingAttribute);
            Assert.Same(l_Central.Owner_BillingAttribute_Sales, new TBLUniversalOwner { BillingType = BillingTypeCode.Sales }.INIBillingAttribute);
            Assert.Same(l_Central.Owner_BillingAttribute_Internal, new TBLUniversalOwner { BillingType = BillingTypeCode.Internal }.INIBillingAttribute);
            Assert.Same(l_Central.Owner_BillingAttribute_Admin, new TBLUniversalOwner { BillingType = BillingTypeCode.Admin }.INIBillingAttribute);
            Assert.True(new TBLUniversalOwner { BillingType = BillingTypeCode.Admin }.RequredCostPersonInBillingType);
            Assert.False(new TBLUniversalOwner { BillingType = BillingTypeCode.SDE }.RequredCostPersonInBillingType);
        }

        [Fact]
        public void OwnerIDFromOwnerCDIsOneIDPerCode()
        {
            // The ID is derived from the code alone: equal codes give equal non-empty IDs, and
            // different codes give different ones.
            TBLUniversalOwner l_First = new TBLUniversalOwner();
            TBLUniversalOwner l_Second = new TBLUniversalOwner();
            l_First.SetOwnerIDFromOwnerCD("OWNER-A");
            l_Second.SetOwnerIDFromOwnerCD("OWNER-A");
            Assert.False(string.IsNullOrEmpty(l_First.OwnerID));
            Assert.Equal(l_First.OwnerID, l_Second.OwnerID);
            l_Second.SetOwnerIDFromOwnerCD("OWNER-B");
            Assert.NotEqual(l_First.OwnerID, l_Second.OwnerID);
        }

        [Fact]
        public void CostMoveKeepsLastMonthByTheMonthRule()
        {
            TBLUniversalOwner l_Owner = new TBLUniversalOwner();
            // Two updates on the 10th and 20th of one month leave last month's cost move empty,
            // since no month boundary was crossed.
            l_Owner.UpdateCostMove(false, "A", "1", "C1", Local(2026, 5, 10));
            l_Owner.UpdateCostMove(false, "B", "2", "C2", Local(2026, 5, 20));
            Assert.True(l_Owner.CostMove_LastMonth.Same(false, string.Empty, string.Empty, string.Empty));
            // Later in that month the stored last-month value comes back. On the 2nd of the next
            // month, the current cost move itself counts as last month's.
            Assert.Same(l_Owner.CostMove_LastMonth, l_Owner.GetCurrentCostMove_LastMonth(Local(2026, 5, 25)));
            Assert.Same(l_Owner.CostMove, l_Owner.GetCurrentCostMove_LastMonth(Local(2026, 6, 2)));

            // An update in the new month, which changes only the flag, first moves the previous
            // setting into last month.
            l_Owner.UpdateCostMove(true, "B", "2", "C2", Local(2026, 6, 2));
            Assert.True(l_Owner.CostMove_LastMonth.Same(false, "B", "2", "C2"));
            UTCDateTime l_Time = l_Owner.CostMove_UpdateTime;
            // Repeating identical values leaves CostMove_UpdateTime as the same object, so an
            // unchanged cost move sets no new time.
            l_Owner.UpdateCostMove(true, "B", "2", "C2", Local(2026, 6, 9));
            Assert.Same(l_Time, l_Owner.CostMove_UpdateTime);
        }

        [Fact]
        public void PlanKeepsLastMonthWithTheConfiguredPointAsTheEarliestBoundary()
        {
            TBLUniversalOwner l_Owner = new TBLUniversalOwner();
            // The plan follows the same rule: two same-month changes leave last month at the
            // default Plan_A until the next month begins, when Plan_C counts as last month's.
            l_Owner.UpdateKickerPlan(KickerPlanCode.Plan_B, Local(2026, 5, 10));
            l_Owner.UpdateKickerPlan(KickerPlanCode.Plan_C, Local(2026, 5, 20));
            Assert.Equal(KickerPlanCode.Plan_A, l_Owner.KickerPlan_LastMonth);
            Assert.Equal(KickerPlanCode.Plan_A, l_Owner.GetCurrentKickerPlan_LastMonth(Local(2026, 5, 25)));
            Assert.Equal(KickerPlanCode.Plan_C, l_Owner.GetCurrentKickerPlan_LastMonth(Local(2026, 6, 1)));

            // Before Owner_CostMove_LastMonthPoint (2020-04-01) the boundary is that point.
            TBLUniversalOwner l_Early = new TBLUniversalOwner();
            // Both the change and the query fall before the configured point, so Plan_B already
            // counts as last month's, unlike the same-month case above.
            l_Early.UpdateKickerPlan(KickerPlanCode.Plan_B, Local(2019, 3, 10));
            Assert.Equal(KickerPlanCode.Plan_B, l_Early.GetCurrentKickerPlan_LastMonth(Local(2019, 3, 20)));
        }

        [Fact]
        public void OwnerAppIsWrittenReadAndUpdated()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TBLOwnerApp l_App = new TBLOwnerApp();
                // AppOwnerCD starts empty and stays empty when read back without being set.
                Assert.Equal(string.Empty, l_App.AppOwnerCD);
                l_App.OwnerID = TestDB.Unique("OWN");
                l_App.AppType = AppTypeCode.BOC;
                l_App.AppOwnerID = "APP-OWNER";
                l_App.AppStartTime = UTCDateTime.NowDateTime;
                l_App.AppEndTime = new UTCDateTime(l_App.AppStartTime.DateTime.AddMonths(1));
                l_App.Insert(l_Connection);

                // The owner ID is unique to this run, so the query finds just this row.
                TBLOwnerApp l_Read = TBLOwnerApp.GetTBLOwnerApps("Select * From U02T Where U02001 = " + DBTableSQLBase.SetDBString(l_App.OwnerID), l_Connection)[0];
                Assert.Equal(l_App.OwnerAppID, l_Read.OwnerAppID);
                Assert.Equal(AppTypeCode.BOC, l_Read.AppType);
                Assert.Equal(string.Empty, l_Read.AppOwnerCD);
                Assert.Equal(l_App.AppEndTime.DateTime, l_Read.AppEndTime.DateTime);

                l_Read.AppOwnerCD = "CD-1";
                l_Read.Update(l_Connection);
                Assert.Equal("CD-1", TBLOwnerApp.GetTBLOwnerApp(l_App.OwnerAppID, l_Connection).AppOwnerCD);
            }
        }
    }
}
