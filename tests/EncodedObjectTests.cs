/*
 * Checks that each record type's EncodedObject rebuilds an equal record, either through a
 * constructor or through the EncodedObject setter, and that a rebuilt record can update its
 * database row. Fields are changed in memory after insert without calling Update. The checks
 * therefore show that EncodedObject carries the object's current state rather than the stored row.
 */
using lorrevia.com.Bridge.Common;
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class EncodedObjectTests
    {
        [Fact]
        public void EncodedObjectsRebuildTheSameRecords()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TestRecords l_Records = TestRecords.InsertOneOfEach(l_Connection, TestDB.Unique("M"));

                // Quotes, a comma and apostrophes test that the encoding keeps text intact.
                l_Records.Department.DepartmentName = "部\"署\", 'A'";
                TBLDepartment l_Department = new TBLDepartment(l_Records.Department.EncodedObject);
                Assert.Equal(l_Records.Department.DepartmentID, l_Department.DepartmentID);
                Assert.Equal("部\"署\", 'A'", l_Department.DepartmentName);
                Assert.Equal(l_Records.Department.CreateTime.DateTime, l_Department.CreateTime.DateTime);

                l_Records.Owner.OwnerName = "オーナー";
                // The encoded owner must carry both NoCharge and the cost move, which are compared
                // after decoding.
                l_Records.Owner.UpdateCostMove(false, "経理", "D1", "C1", UTCDateTime.NowDateTime);
                TBLUniversalOwner l_Owner = new TBLUniversalOwner(l_Records.Owner.EncodedObject);
                Assert.Equal(l_Records.Owner.OwnerID, l_Owner.OwnerID);
                Assert.Equal("オーナー", l_Owner.OwnerName);
                Assert.True(l_Owner.NoCharge);
                Assert.True(l_Owner.CostMove.Same(false, "経理", "D1", "C1"));

                l_Records.OwnerApp.AppOwnerCD = "CD";
                TBLOwnerApp l_OwnerApp = new TBLOwnerApp(l_Records.OwnerApp.EncodedObject);
                Assert.Equal(l_Records.OwnerApp.OwnerAppID, l_OwnerApp.OwnerAppID);
                Assert.Equal("CD", l_OwnerApp.AppOwnerCD);

                TBLUser l_User = new TBLUser(l_Records.User.EncodedObject);
                Assert.Equal(l_Records.User.UserID, l_User.UserID);
                Assert.Equal("pw", l_User.Password);
                Assert.Equal(UserRoleTypeCode.EnterpriseAdmin, l_User.UserRoleType);

                TBLUserJunction l_Junction = new TBLUserJunction(l_Records.UserJunction.EncodedObject);
                Assert.Equal(l_Records.UserJunction.UserJunctionID, l_Junction.UserJunctionID);
                Assert.Equal(l_Records.User.UserID, l_Junction.UserID);

                // The billing takes the decoded owner's cost move, so this chains two encode and
                // decode passes.
                l_Records.Billing.SetCostMove(l_Owner.CostMove);
                TBLMonthlyOwnerBilling l_Billing = new TBLMonthlyOwnerBilling(l_Records.Billing.EncodedObject);
                Assert.Equal(l_Records.Billing.MonthlyOwnerBillingID, l_Billing.MonthlyOwnerBillingID);
                Assert.True(l_Billing.GetCostMove().Same(false, "経理", "D1", "C1"));

                l_Records.HookUser.HookName = "フック";
                TBLHookUser l_Hook = new TBLHookUser();
                // The hook is decoded by assigning EncodedObject on a new instance instead of
                // passing it to a constructor.
                l_Hook.EncodedObject = l_Records.HookUser.EncodedObject;
                Assert.Equal(l_Records.HookUser.HookID, l_Hook.HookID);
                Assert.Equal("フック", l_Hook.HookName);

                // A decoded record writes the row it came from.
                l_Department.Update(l_Connection);
                // Update succeeds only if the decoded copy carries the row's ID and update count.
                // The name set before encoding is what the database now holds.
                Assert.Equal("部\"署\", 'A'", TBLDepartment.GetTBLDepartment(l_Department.DepartmentID, l_Connection).DepartmentName);
            }
        }
    }
}
