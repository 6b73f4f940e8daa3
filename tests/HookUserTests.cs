/*
 * Tests the hook user record in three ways: a full round trip with its notification fields and
 * analyse flags, a refresh that picks up another connection's change, and a read of a stored
 * settings value with fewer parts than the record writes.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class HookUserTests
    {
        [Fact]
        public void HookUserWithItsNotificationSettingsIsWrittenReadRefreshedAndDeleted()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            using (BCLDBConnect l_Other = TestDB.Open())
            {
                TBLHookUser l_Hook = new TBLHookUser();
                l_Hook.PrimaryOwnerID = "OWNER";
                l_Hook.UserID = "USER";
                l_Hook.AppOwnerID = "APP";
                l_Hook.NodeID = "NODE";
                // A quote and backslash in the code, plus quotes and a comma in the name, test
                // escaping.
                l_Hook.NotificationCD = "N'1\\";
                l_Hook.NotificationType = TBLHookUser.NotificationTypeCode.Information;
                l_Hook.HookName = "通知 \"A\", B";
                // Only two of the four flags are set, so the reads below also prove the other two
                // stay false.
                l_Hook.UseAnalyze_CloudWatchStateChange = true;
                l_Hook.UseAnalyze_MailBody = true;
                l_Hook.Insert(l_Connection);

                TBLHookUser l_Read = TBLHookUser.GetTBLHookUser(l_Hook.HookID, l_Connection);
                Assert.Equal("OWNER", l_Read.PrimaryOwnerID);
                Assert.Equal("APP", l_Read.AppOwnerID);
                Assert.Equal("NODE", l_Read.NodeID);
                Assert.Equal("N'1\\", l_Read.NotificationCD);
                Assert.Equal(TBLHookUser.NotificationTypeCode.Information, l_Read.NotificationType);
                Assert.Equal("通知 \"A\", B", l_Read.HookName);
                Assert.False(l_Read.UseAnalyze_CloudWatchAlarmName);
                Assert.True(l_Read.UseAnalyze_CloudWatchStateChange);
                Assert.False(l_Read.UseAnalyze_MailSubject);
                Assert.True(l_Read.UseAnalyze_MailBody);

                // A second connection changes the row. Refresh on the first copy must pick up both
                // the new name and the row's UpdateCount of 1.
                TBLHookUser l_Changed = TBLHookUser.GetTBLHookUser(l_Hook.HookID, l_Other);
                l_Changed.HookName = "変更";
                l_Changed.Update(l_Other);
                l_Read.Refresh(l_Connection);
                Assert.Equal("変更", l_Read.HookName);
                Assert.Equal(1, l_Read.UpdateCount);

                l_Read.Delete(l_Connection);
                Assert.Null(TBLHookUser.GetTBLHookUser(l_Hook.HookID, l_Connection));
            }
        }

        [Fact]
        public void ShortInformationKeepsTheCodeAndDefaultsTheRest()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TBLHookUser l_Hook = new TBLHookUser();
                l_Hook.HookName = "x";
                l_Hook.Insert(l_Connection);
                BSTRX l_Old = new BSTRX(1);
                l_Old[0] = "OLD";
                // Writes a one-element BSTRX straight into U22900 with raw SQL, bypassing the
                // record class.
                TestDB.Execute("UPDATE U22T SET U22900 = @p0 WHERE U22000 = @p1", l_Old.Base64Extension, l_Hook.HookID);

                TBLHookUser l_Read = TBLHookUser.GetTBLHookUser(l_Hook.HookID, l_Connection);
                // The single element becomes NotificationCD, while NotificationType falls back to
                // Error and HookName to empty even though "x" was inserted, so those values are
                // held in the same column.
                Assert.Equal("OLD", l_Read.NotificationCD);
                Assert.Equal(TBLHookUser.NotificationTypeCode.Error, l_Read.NotificationType);
                Assert.Equal(string.Empty, l_Read.HookName);
            }
        }
    }
}
