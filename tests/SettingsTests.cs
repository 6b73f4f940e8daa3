/*
 * Tests INIBCLDB settings. With no file, each key falls back to the common BCL access info. Save
 * writes only keys changed to a new value, and Reload or Refresh pick up what the file says.
 */
using System.IO;
using lorrevia.com.Bridge.DB;
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class SettingsTests
    {
        private static string SettingsPath
        {
            // BCLDB.ini in the folder named by the environment settings.
            get { return Path.Combine(INIBCLDB.BRGEnvironments.INIFileFolderPath, "BCLDB.ini"); }
        }

        [Fact]
        public void SettingsFallBackKeyByKeySaveOnlyChangedKeysAndFollowTheFile()
        {
            // The first use of INIBCLDB creates the file when it is missing.
            Assert.NotNull(INIBCLDB.DBName);
            Assert.True(File.Exists(SettingsPath));

            int l_MaxPoolSize = INIBCLDB.MaxPoolSize;
            try
            {
                // Start from no file and no pending change.
                INIBCLDB.Save();
                File.Delete(SettingsPath);
                INIBCLDB.Reload();

                using (INICommonDB_AccessInfo l_Common = new INICommonDB_AccessInfo(INICommonDB_AccessInfo.DatabaseIDCode.BCL))
                {
                    Assert.Equal(l_Common.DBName, INIBCLDB.DBName);
                    Assert.Equal(l_Common.Port, INIBCLDB.DBPort);
                    Assert.Equal(l_Common.CreateDBTimeoutSeconds, INIBCLDB.DBCreateCommandTimeoutSeconds);

                    INIBCLDB.MaxPoolSize = l_MaxPoolSize + 7;
                    // Assigning DBName its current value does not count as a change, so the saved
                    // file holds MaxPoolSize and no DBName line.
                    INIBCLDB.DBName = INIBCLDB.DBName;
                    INIBCLDB.Save();
                    string l_Text = File.ReadAllText(SettingsPath);
                    Assert.Contains("MaxPoolSize=" + (l_MaxPoolSize + 7), l_Text);
                    Assert.DoesNotContain("DBName", l_Text);

                    // After reloading, MaxPoolSize comes from the file, while DBName still falls
                    // back to the common value.
                    INIBCLDB.Reload();
                    Assert.Equal(l_MaxPoolSize + 7, INIBCLDB.MaxPoolSize);
                    Assert.Equal(l_Common.DBName, INIBCLDB.DBName);

                    // A key appended to the file directly is seen after Refresh, without any Save.
                    File.AppendAllText(SettingsPath, "CommandTimeoutSeconds=77\n");
                    INIBCLDB.Refresh();
                    Assert.Equal(77, INIBCLDB.CommandTimeoutSeconds);
                }
            }
            finally
            {
                // Deleting the file and reloading returns every key to its fallback, which is
                // expected to equal the starting MaxPoolSize.
                File.Delete(SettingsPath);
                INIBCLDB.Reload();
            }
            Assert.Equal(l_MaxPoolSize, INIBCLDB.MaxPoolSize);
        }
    }
}
