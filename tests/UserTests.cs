/*
 * Tests TBLUser and TBLUserJunction against a test database opened through TestDB. They check that
 * values survive an insert and a read back, that a shorter stored record reads with defaults, and
 * how login lockout interacts with Enable and AllowWebLogin. Each database test opens its own
 * connection, creates its rows and reads them back with GetTBLUser or GetTBLUserJunction(s), so no
 * test relies on another's data. The lockout test runs in memory only and takes its thresholds
 * from INIWebEnvironments instead of fixed numbers.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class UserTests
    {
        [Fact]
        public void NewEnterpriseAdminKeepsItsSettingsAndPasswordThroughTheDatabase()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                // The password mixes a quote, a backslash, a space and non-ASCII text, and the
                // mail address is mixed case, so the round trip checks escaping and the
                // lower-casing that the read-back assertion expects.
                TBLUser l_User = TBLUser.GetNewEneterpriseAdmin("OWNER", "admin", "管理者", "p'a\\ss 秘密", "Admin@Example.COM", "備考");
                l_User.PhoneNumberStatus = PhoneNumberStatusCode.Ready;
                l_User.PhoneNumber = "+819012345678";
                l_User.CallTimeoutSeconds = 40;
                l_User.AllowDTSDownload = true;
                l_User.UseTwoFactorAuth = true;
                l_User.Insert(l_Connection);
                // After Insert, the Information value must not contain the password text in
                // readable form, yet the read-back below still returns it exactly.
                Assert.DoesNotContain("秘密", l_User.Information);

                TBLUser l_Read = TBLUser.GetTBLUser(l_User.UserID, l_Connection);
                Assert.Equal(UserRoleTypeCode.EnterpriseAdmin, l_Read.UserRoleType);
                Assert.True(l_Read.Enable);
                Assert.Equal("admin@example.com", l_Read.MailAddr);
                Assert.Equal("p'a\\ss 秘密", l_Read.Password);
                Assert.Equal("管理者", l_Read.UserName);
                // The enterprise admin factory is expected to grant web login, all application
                // owners and billing view without these being set here.
                Assert.True(l_Read.AllowWebLogin);
                Assert.True(l_Read.AllowAllApplicationOwner);
                Assert.True(l_Read.AllowViewBillingInfo);
                Assert.Equal(PhoneNumberStatusCode.Ready, l_Read.PhoneNumberStatus);
                Assert.Equal(40, l_Read.CallTimeoutSeconds);
                Assert.True(l_Read.AllowDTSDownload);
                Assert.True(l_Read.UseTwoFactorAuth);
                Assert.Equal("+819012345678", l_Read.EditPhoneNumber());
                // With the flag set, the test expects +819012345678 to come back as 09012345678,
                // with the leading +81 replaced by 0.
                Assert.Equal("09012345678", l_Read.EditPhoneNumber(true));
            }
        }

        [Fact]
        public void ARecordWithFewerSlotsReadsDefaultsAndThePlainPassword()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TBLUser l_User = new TBLUser();
                l_User.UserRoleType = UserRoleTypeCode.Controller;
                l_User.Insert(l_Connection);

                // Only some of the nine slots are filled, and slots 2, 4 and 5 stay unset. The
                // record is written straight into U20800 with the Base64 conversion the reader is
                // expected to undo, bypassing TBLUser. The read must therefore cope with a shorter
                // record and a password stored as given.
                BSTRX l_Old = new BSTRX(9);
                l_Old[0] = "Old@Example.com";
                l_Old[1] = "plain-password";
                l_Old[3] = "100";
                l_Old[6] = "True";
                l_Old[7] = "False";
                l_Old[8] = "False";
                TestDB.Execute("UPDATE U20T SET U20800 = @p0 WHERE U20000 = @p1", ConvertMethod.String2Base64Extension(l_Old.Plain), l_User.UserID);

                TBLUser l_Read = TBLUser.GetTBLUser(l_User.UserID, l_Connection);
                Assert.Equal("plain-password", l_Read.Password);
                Assert.False(l_Read.AllowAllApplicationOwner);
                Assert.True(l_Read.AllowViewBillingInfo);
                // The expected 0 errors and the 15-second call timeout below were not written
                // above, so they come from the reader's defaults or its slot mapping.
                Assert.Equal(0, l_Read.LoginErrorCount);
                Assert.True(l_Read.ReceiveMailNotification);
                Assert.Equal(15, l_Read.CallTimeoutSeconds);
                Assert.False(l_Read.AllowDTSUpload);
            }
        }

        [Fact]
        public void LoginLockoutFollowsTheWebSettingsAndEnablingClearsIt()
        {
            INIWebEnvironments l_Web = INIWebEnvironments.GetInstance();
            TBLUser l_User = TBLUser.GetNewEneterpriseAdmin("OWNER", "u", "u", "pw", "u@example.com", "");

            // One below the border is not a lockout: with a border of 5, four errors and a fresh
            // time leave the user unlocked.
            l_User.LoginErrorCount = l_Web.LoginErrorBorderCount - 1;
            l_User.LoginErrorTime = UTCDateTime.NowDateTime;
            Assert.False(l_User.LoginLockout);

            l_User.LoginErrorCount = l_Web.LoginErrorBorderCount;
            // At the border, but with the last error one minute older than the clear interval, the
            // errors have lapsed and there is no lockout.
            l_User.LoginErrorTime = new UTCDateTime(DateTime.UtcNow.AddMinutes(-l_Web.LoginErrorClearIntervalMinutes - 1));
            Assert.False(l_User.LoginLockout);

            // One minute inside the interval the lockout holds, so Enable reads false while
            // Enable_Strict still reports the stored flag.
            l_User.LoginErrorTime = new UTCDateTime(DateTime.UtcNow.AddMinutes(-l_Web.LoginErrorClearIntervalMinutes + 1));
            Assert.True(l_User.LoginLockout);
            Assert.False(l_User.Enable);
            Assert.True(l_User.Enable_Strict);

            // Setting Enable to true ends the lockout by resetting the error count to zero.
            l_User.Enable = true;
            Assert.False(l_User.LoginLockout);
            Assert.Equal(0, l_User.LoginErrorCount);
            Assert.True(l_User.Enable);

            l_User.LoginErrorCount = l_Web.LoginErrorBorderCount;
            l_User.LoginErrorTime = UTCDateTime.NowDateTime;
            // With web login turned off, the same border count and fresh time no longer count as a
            // lockout.
            l_User.AllowWebLogin = false;
            Assert.False(l_User.LoginLockout);
            Assert.False(l_User.AllowWebLogin);
        }

        [Fact]
        public void RefreshOfALockedOutUserKeepsItsStoredEnable()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TBLUser l_User = TBLUser.GetNewEneterpriseAdmin("OWNER", "u", "u", "pw", "u@example.com", "");
                l_User.LoginErrorCount = INIWebEnvironments.GetInstance().LoginErrorBorderCount;
                l_User.LoginErrorTime = UTCDateTime.NowDateTime;
                l_User.Insert(l_Connection);

                // Refresh reloads the row. Enable_Strict must still be true after Update, so a
                // lockout seen through Enable is never saved as disabled.
                l_User.Refresh(l_Connection);
                Assert.True(l_User.LoginLockout);
                Assert.True(l_User.Enable_Strict);
                l_User.Update(l_Connection);
                Assert.True(TBLUser.GetTBLUser(l_User.UserID, l_Connection).Enable_Strict);
            }
        }

        [Fact]
        public void UserJunctionIsWrittenFoundByOwnerAndDeleted()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                // A unique owner ID limits the owner query to the one junction inserted here.
                string l_OwnerID = TestDB.Unique("OWN");
                TBLUserJunction l_Junction = new TBLUserJunction();
                l_Junction.OwnerID = l_OwnerID;
                l_Junction.UserID = "USER-1";
                l_Junction.Insert(l_Connection);

                TBLUserJunction[] l_Found = TBLUserJunction.GetTBLUserJunctions(
                    "Select * From U21T Where U21001 = " + DBTableSQLBase.SetDBString(l_OwnerID), l_Connection);
                Assert.Single(l_Found);
                Assert.Equal(l_Junction.UserJunctionID, l_Found[0].UserJunctionID);

                l_Found[0].UserID = "USER-2";
                l_Found[0].Update(l_Connection);
                Assert.Equal("USER-2", TBLUserJunction.GetTBLUserJunction(l_Junction.UserJunctionID, l_Connection).UserID);

                l_Found[0].Delete(l_Connection);
                // After Delete, the lookup by ID is expected to return null instead of throwing.
                Assert.Null(TBLUserJunction.GetTBLUserJunction(l_Junction.UserJunctionID, l_Connection));
            }
        }
    }
}
