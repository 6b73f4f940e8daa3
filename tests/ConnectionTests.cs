/*
 * Tests that the connection classes reach the configured server and that CreateDB builds a
 * database the login can use. TestRecords writes one linked row into every table and checks that
 * each can be read, updated and deleted. The creation test swaps the static INIBCLDB.DBName and
 * BCLDBCreateClass sizes, so every BCLDBConnect opened meanwhile goes to the new database until
 * finally restores them. TestRecords must be filled by InsertOneOfEach before either check, and
 * AssertEachCanBeUpdatedAndDeleted removes every row, so it comes last.
 */
using System;
using System.IO;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void BothConstructorsConnectWithTheSettings()
        {
            // A query whose condition is never true proves the connection runs SQL, while its
            // result stays an empty array.
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                Assert.Equal(INIBCLDB.CommandTimeoutSeconds, l_Connection.CommandTimeout);
                Assert.Empty(TBLDepartment.GetTBLDepartments("Select * From U03T Where 1 = 0", l_Connection));
            }
            using (BCLDBConnect l_Connection = new BCLDBConnect(TestDB.c_AppName, INIBCLDB.DBFQDN, INIBCLDB.DBPort))
            {
                Assert.Empty(TBLDepartment.GetTBLDepartments("Select * From U03T Where 1 = 0", l_Connection));
            }
        }

        [Fact]
        public void HostAndPortPassedToTheConstructorAreUsed()
        {
            // Port 1 is not the configured DBPort, so a failed connect shows the constructor uses
            // its own arguments.
            Assert.ThrowsAny<Exception>(() => new BCLDBConnect(TestDB.c_AppName, INIBCLDB.DBFQDN, 1));
        }

        [Fact]
        public void CreateDBMakesADatabaseThatTheLoginReaches()
        {
            TestDB.Open().Dispose();
            string l_DBName = INIBCLDB.DBName;
            string l_NewName = TestDB.Unique("BCLCreate");
            try
            {
                INIBCLDB.DBName = l_NewName;
                // These sizes differ from the 1024 and 512 restored in finally, so the schema
                // comment checked below can only come from this call.
                BCLDBCreateClass.DBSizeMB = 2048;
                BCLDBCreateClass.DBLosSizeMB = 256;
                BCLDBCreateClass.CreateDB(Path.Combine(AppContext.BaseDirectory, "Data"));

                // The one-argument constructor takes its target from INIBCLDB, so this reaches the
                // database just created.
                using (BCLDBConnect l_Connection = new BCLDBConnect(TestDB.c_AppName))
                {
                    // CreateDB is expected to write the sizes into the schema comment, so 2048 and
                    // 256 appear as "2048 MB" and "256 MB".
                    string l_Comment = (string)TestDB.Scalar("Select SCHEMA_COMMENT From information_schema.SCHEMATA Where SCHEMA_NAME = @p0", l_NewName);
                    Assert.Contains("2048 MB", l_Comment);
                    Assert.Contains("256 MB", l_Comment);

                    TestRecords l_Records = TestRecords.InsertOneOfEach(l_Connection, TestDB.Unique("M"));
                    l_Records.AssertEachCanBeRead(l_Connection);
                    l_Records.AssertEachCanBeUpdatedAndDeleted(l_Connection);

                    TestDB.Execute("DROP DATABASE `" + l_NewName + "`");
                }
            }
            finally
            {
                // Restores the shared static settings so later tests reach the usual database.
                INIBCLDB.DBName = l_DBName;
                BCLDBCreateClass.DBSizeMB = 1024;
                BCLDBCreateClass.DBLosSizeMB = 512;
            }
        }
    }

    /// <summary>One record of every table, written the way a caller writes them.</summary>
    internal class TestRecords
    {
        internal TBLDepartment Department = new TBLDepartment();
        internal TBLUniversalOwner Owner = new TBLUniversalOwner();
        internal TBLOwnerApp OwnerApp = new TBLOwnerApp();
        /// <summary>
        /// Left null here because InsertOneOfEach takes the user from
        /// TBLUser.GetNewEneterpriseAdmin.
        /// </summary>
        internal TBLUser User;
        internal TBLUserJunction UserJunction = new TBLUserJunction();
        internal TBLHookUser HookUser = new TBLHookUser();
        internal TBLMonthlyOwnerBilling Billing = new TBLMonthlyOwnerBilling();
        internal TBLMonthlyBillingDetail Detail = new TBLMonthlyBillingDetail();
        internal TBLMonthlyBillingNode Node = new TBLMonthlyBillingNode();
        internal TBLMonthlyBillingOther Other = new TBLMonthlyBillingOther();

        /// <summary>
        /// Inserts parents before children, since each child copies an ID from a record set up
        /// earlier. Owner feeds OwnerApp, User, UserJunction and Billing; User feeds UserJunction
        /// and HookUser; Billing feeds Detail; Detail feeds Node and Other. inMonth becomes the
        /// billing's UsageMonth.
        /// </summary>
        internal static TestRecords InsertOneOfEach(DBConnectionBase inConnection, string inMonth)
        {
            TestRecords l_Records = new TestRecords();
            l_Records.Department.DepartmentName = "開発部";
            l_Records.Department.Insert(inConnection);
            // The same code always yields the same OwnerID, so a unique code keeps this row from
            // clashing with earlier ones.
            l_Records.Owner.SetOwnerIDFromOwnerCD(TestDB.Unique("OWN"));
            l_Records.Owner.Insert(inConnection);
            l_Records.OwnerApp.OwnerID = l_Records.Owner.OwnerID;
            l_Records.OwnerApp.Insert(inConnection);
            l_Records.User = TBLUser.GetNewEneterpriseAdmin(l_Records.Owner.OwnerID, "admin", "管理者", "pw", "a@example.com", "");
            l_Records.User.Insert(inConnection);
            l_Records.UserJunction.OwnerID = l_Records.Owner.OwnerID;
            l_Records.UserJunction.UserID = l_Records.User.UserID;
            l_Records.UserJunction.Insert(inConnection);
            l_Records.HookUser.UserID = l_Records.User.UserID;
            l_Records.HookUser.Insert(inConnection);
            l_Records.Billing.OwnerID = l_Records.Owner.OwnerID;
            l_Records.Billing.UsageMonth = inMonth;
            l_Records.Billing.Insert(inConnection);
            l_Records.Detail.MonthlyOwnerBillingID = l_Records.Billing.MonthlyOwnerBillingID;
            l_Records.Detail.Insert(inConnection);
            l_Records.Node.MonthlyBillingDetailID = l_Records.Detail.MonthlyBillingDetailID;
            l_Records.Node.Insert(inConnection);
            l_Records.Other.MonthlyBillingDetailID = l_Records.Detail.MonthlyBillingDetailID;
            l_Records.Other.Insert(inConnection);
            return l_Records;
        }

        /// <summary>
        /// Reads each record by its ID and compares one field, mostly the parent ID, which shows
        /// the links set in InsertOneOfEach were stored.
        /// </summary>
        internal void AssertEachCanBeRead(DBConnectionBase inConnection)
        {
            Assert.Equal("開発部", TBLDepartment.GetTBLDepartment(Department.DepartmentID, inConnection).DepartmentName);
            Assert.NotNull(TBLUniversalOwner.GetTBLUniversalOwner(Owner.OwnerID, inConnection));
            Assert.Equal(Owner.OwnerID, TBLOwnerApp.GetTBLOwnerApp(OwnerApp.OwnerAppID, inConnection).OwnerID);
            Assert.Equal("pw", TBLUser.GetTBLUser(User.UserID, inConnection).Password);
            Assert.Equal(User.UserID, TBLUserJunction.GetTBLUserJunction(UserJunction.UserJunctionID, inConnection).UserID);
            Assert.Equal(User.UserID, TBLHookUser.GetTBLHookUser(HookUser.HookID, inConnection).UserID);
            Assert.Equal(Billing.UsageMonth, TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBilling(Billing.MonthlyOwnerBillingID, inConnection).UsageMonth);
            Assert.Equal(Billing.MonthlyOwnerBillingID, TBLMonthlyBillingDetail.GetTBLMonthlyBillingDetail(Detail.MonthlyBillingDetailID, inConnection).MonthlyOwnerBillingID);
            Assert.Equal(Detail.MonthlyBillingDetailID, TBLMonthlyBillingNode.GetTBLMonthlyBillingNode(Node.MonthlyBillingNodeID, inConnection).MonthlyBillingDetailID);
            Assert.Equal(Detail.MonthlyBillingDetailID, TBLMonthlyBillingOther.GetTBLMonthlyBillingOther(Other.MonthlyBillingOtherID, inConnection).MonthlyBillingDetailID);
        }

        internal void AssertEachCanBeUpdatedAndDeleted(DBConnectionBase inConnection)
        {
            // Update raises the object's UpdateCount along with the row's, so the Delete right
            // after still matches the row. An object whose count lags is refused, as the
            // stale-copy test shows.
            DBTableSQL[] l_Records = { Department, Owner, OwnerApp, User, UserJunction, HookUser, Billing, Detail, Node, Other };
            foreach (DBTableSQL l_Record in l_Records)
            {
                l_Record.Update(inConnection);
                l_Record.Delete(inConnection);
            }
            // Every table must end empty, which holds only in a database containing just these ten
            // rows, like the one CreateDB made.
            Assert.Empty(TBLDepartment.GetTBLDepartments("Select * From U03T", inConnection));
            Assert.Empty(TBLUniversalOwner.GetTBLUniversalOwners("Select * From U01T", inConnection));
            Assert.Empty(TBLOwnerApp.GetTBLOwnerApps("Select * From U02T", inConnection));
            Assert.Empty(TBLUser.GetTBLUsers("Select * From U20T", inConnection));
            Assert.Empty(TBLUserJunction.GetTBLUserJunctions("Select * From U21T", inConnection));
            Assert.Empty(TBLHookUser.GetTBLHookUsers("Select * From U22T", inConnection));
            Assert.Empty(TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBillings("Select * From U11T", inConnection));
            Assert.Empty(TBLMonthlyBillingDetail.GetTBLMonthlyBillingDetails("Select * From U12T", inConnection));
            Assert.Empty(TBLMonthlyBillingOther.GetTBLMonthlyBillingOthers("Select * From U14T", inConnection));
            // U13T is checked by a raw Delete that must affect zero rows.
            Assert.Equal(0, TestDB.Execute("Delete From U13T"));
        }
    }
}
