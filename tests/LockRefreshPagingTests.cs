/*
 * Tests row locking, the update-count check and paging on department records, using two
 * connections where one must see or wait for the other. Locked reads need an open transaction.
 * Updates and deletes from a copy whose UpdateCount is behind the row are refused until it is
 * refreshed.
 */
using System;
using System.Threading.Tasks;
using lorrevia.com.Bridge.DB;
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class LockRefreshPagingTests
    {
        /// <summary>
        /// Inserts a department with only its code set; callers pass a unique code so runs do not
        /// collide.
        /// </summary>
        private static TBLDepartment InsertDepartment(DBConnectionBase inConnection, string inCD)
        {
            TBLDepartment l_Department = new TBLDepartment();
            l_Department.DepartmentCD = inCD;
            l_Department.Insert(inConnection);
            return l_Department;
        }

        [Fact]
        public void LockedReadOutsideATransactionIsRefused()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TBLDepartment l_Department = InsertDepartment(l_Connection, TestDB.Unique("L"));
                // Without BeginTransaction, a locked read throws with the message "Transaction
                // Error".
                DBUserException l_Error = Assert.Throws<DBUserException>(() => TBLDepartment.GetTBLDepartmentWithLock(l_Department.DepartmentID, l_Connection));
                Assert.Equal("Transaction Error", l_Error.Message);
                Assert.Throws<DBUserException>(() => l_Department.RefreshWithLock(l_Connection));
            }
        }

        [Fact]
        public async Task LockedReadHoldsTheRowUntilCommit()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            using (BCLDBConnect l_Second = TestDB.Open())
            {
                TBLDepartment l_Department = InsertDepartment(l_Connection, TestDB.Unique("L"));
                TBLDepartment l_Copy = TBLDepartment.GetTBLDepartment(l_Department.DepartmentID, l_Second);

                l_Connection.BeginTransaction();
                // Inside the transaction the locked refresh returns true, and the row stays locked
                // until commit.
                Assert.True(l_Department.RefreshWithLockCheck(l_Connection));
                // The second connection's update runs on a worker task because it is expected to
                // block on the lock.
                Task l_Update = Task.Run(() =>
                {
                    l_Copy.DepartmentName = "second";
                    l_Copy.Update(l_Second);
                });
                // For 1.5 seconds the delay must finish first, showing the update is still
                // waiting.
                Assert.NotSame(l_Update, await Task.WhenAny(l_Update, Task.Delay(1500)));
                l_Connection.CommitTransaction();
                // Commit releases the lock, so the update must now complete within ten seconds,
                // and its name wins.
                await l_Update.WaitAsync(TimeSpan.FromSeconds(10));
                Assert.Equal("second", TBLDepartment.GetTBLDepartment(l_Department.DepartmentID, l_Connection).DepartmentName);
            }
        }

        [Fact]
        public void StaleCopyCanNeitherUpdateNorRefreshWithCheck()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            using (BCLDBConnect l_Second = TestDB.Open())
            {
                TBLDepartment l_Department = InsertDepartment(l_Connection, TestDB.Unique("S"));
                TBLDepartment l_Copy = TBLDepartment.GetTBLDepartment(l_Department.DepartmentID, l_Second);
                l_Copy.DepartmentName = "first";
                // The copy's update brings the row's count to 1, while l_Department still holds 0.
                l_Copy.Update(l_Second);

                l_Department.DepartmentName = "stale";
                // With its count behind, Update and Delete both throw and leave UpdateCount at 0.
                // RefreshWithCheck returns false without loading the row, so "stale" stays.
                Assert.Throws<DBUserException>(() => l_Department.Update(l_Connection));
                Assert.Equal(0, l_Department.UpdateCount);
                Assert.Throws<DBUserException>(() => l_Department.Delete(l_Connection));
                Assert.Equal(0, l_Department.UpdateCount);
                Assert.False(l_Department.RefreshWithCheck(l_Connection));
                Assert.Equal("stale", l_Department.DepartmentName);

                // Refresh loads the row and its count of 1, after which the check passes and
                // Update brings the count to 2.
                l_Department.Refresh(l_Connection);
                Assert.Equal("first", l_Department.DepartmentName);
                Assert.True(l_Department.RefreshWithCheck(l_Connection));
                l_Department.Update(l_Connection);
                Assert.Equal(2, l_Department.UpdateCount);

                // A failing statement (the key is taken) also throws and puts the times back.
                TBLDepartment l_Duplicate = new TBLDepartment(l_Department.EncodedObject);
                Assert.Throws<DBUserException>(() => l_Duplicate.Insert(l_Connection));
                Assert.Equal(l_Department.CreateTime.DateTime, l_Duplicate.CreateTime.DateTime);
            }
        }

        [Fact]
        public void PageReturnsTheRowsAfterTheOffset()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                string l_Prefix = TestDB.Unique("P");
                for (int i = 1; i <= 5; i++) InsertDepartment(l_Connection, l_Prefix + "-" + i);

                // Rows are ordered by code, prefix-1 to prefix-5. With 2 and 2, the first two rows
                // are skipped and the next two, -3 and -4, come back.
                TBLDepartment[] l_Page = TBLDepartment.GetTBLDepartmentsPage(
                    "Select * From U03T Where U03001 Like " + DBTableSQLBase.SetDBString(l_Prefix + "%") + " Order By U03001",
                    2, 2, l_Connection);
                Assert.Equal(new[] { l_Prefix + "-3", l_Prefix + "-4" }, Array.ConvertAll(l_Page, l_Department => l_Department.DepartmentCD));
            }
        }
    }
}
