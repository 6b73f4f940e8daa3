/*
 * Runs one department through insert, read, update and delete, checking escaping, the mail list,
 * the update count and Refresh after deletion.
 */
using lorrevia.com.Bridge.DB;
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class DepartmentTests
    {
        [Fact]
        public void DepartmentIsWrittenReadUpdatedAndDeleted()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TBLDepartment l_Department = new TBLDepartment();
                l_Department.DepartmentCD = TestDB.Unique("D");
                // A quote and a backslash in both text fields check that values are escaped on
                // write and read back unchanged.
                l_Department.DepartmentName = "O'Brien \\ 営業部";
                l_Department.MailAddresses = new[] { "a@example.com", "", "b@example.com" };
                l_Department.FilePassword = "p'w\\";
                l_Department.Insert(l_Connection);
                // MailAddressString joins the non-empty addresses, each followed by a semicolon.
                // The empty entry is dropped and does not come back on reading.
                Assert.Equal("a@example.com;b@example.com;", l_Department.MailAddressString);

                TBLDepartment l_Read = TBLDepartment.GetTBLDepartment(l_Department.DepartmentID, l_Connection);
                Assert.Equal("O'Brien \\ 営業部", l_Read.DepartmentName);
                Assert.Equal("p'w\\", l_Read.FilePassword);
                Assert.Equal(new[] { "a@example.com", "b@example.com" }, l_Read.MailAddresses);
                Assert.Equal(l_Department.CreateTime.DateTime, l_Read.CreateTime.DateTime);

                l_Read.DepartmentName = "経理部";
                l_Read.Update(l_Connection);
                Assert.Equal(1, l_Read.UpdateCount);
                // Single shows the update rewrote the row rather than adding one. SetDBString
                // quotes the code for the literal SQL.
                Assert.Single(TBLDepartment.GetTBLDepartments("Select * From U03T Where U03001 = " + DBTableSQLBase.SetDBString(l_Department.DepartmentCD), l_Connection));
                Assert.Equal("経理部", TBLDepartment.GetTBLDepartment(l_Department.DepartmentID, l_Connection).DepartmentName);

                l_Read.Delete(l_Connection);
                Assert.Null(TBLDepartment.GetTBLDepartment(l_Department.DepartmentID, l_Connection));
                // Once the row is deleted, Refresh throws with this message, while
                // RefreshWithCheck only returns false.
                DBUserException l_Error = Assert.Throws<DBUserException>(() => l_Read.Refresh(l_Connection));
                Assert.Equal("Refresh Error -- Data Not Found", l_Error.Message);
                Assert.False(l_Read.RefreshWithCheck(l_Connection));
            }
        }
    }
}
