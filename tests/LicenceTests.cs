/*
 * Drives the hardware-key licence check on a machine with no key, once plainly and twice with the
 * trial route allowed. SetSerial points the database at the program's config folder, writes the
 * serial number for P5100 into the ServiceData table, and returns the path of a trial file named
 * after that serial in the user's application-data folder. Each trial test makes a new random
 * serial, so a trial file left by another run cannot be found.
 */
using System;
using System.IO;
using LorreDor;
using Microsoft.Data.Sqlite;
using UniLib.Common;
using UniLib.DataDef;
using Xunit;

namespace UniForm.Tests
{
    public class LicenceTests
    {
        private static string SetSerial(string sn)
        {
            SqliteBase.DbPath = Path.Combine(TestHelp.Root, "config", "P5100DB.db");
            // GetServiceData runs before the insert so the ServiceData table exists; the
            // UniLibTests case on a fresh database shows the call making it.
            Sqliter.GetInstance().GetServiceData("P5100");
            using (var connection = new SqliteConnection("Data Source=" + SqliteBase.DbPath))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                // The serial is bound through the $sn parameter rather than pasted into the SQL
                // text.
                command.CommandText = "INSERT OR REPLACE INTO ServiceData (Name, SN) VALUES ('P5100', $sn)";
                command.Parameters.AddWithValue("$sn", sn);
                command.ExecuteNonQuery();
            }
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), sn + ".ini");
        }

        [Fact]
        public void RunHasp_WithoutKey_RefusesAndSaysNoLicence()
        {
            bool passed = true;
            // RunHasp(1) is expected to raise exactly one message box, which WithDialogs records
            // and closes so the call can return.
            var said = TestHelp.WithDialogs(() => passed = HaspInterface.GetInstance().RunHasp(1));

            Assert.False(passed);
            Assert.Equal(new[] { "No license available!" }, said);
            Assert.Null(HaspInterface.GetDefaultHasp());
            string hwid = null;
            TestHelp.WithDialogs(() => hwid = HaspInterface.GetInstance().GetHWID());
            // With no key present, GetHWID gives an empty string and shows no message that the
            // test checks.
            Assert.Equal("", hwid);
        }

        [Fact]
        public void RunHasp_TrialAllowed_WithoutTrialFile_SaysContactEngineer()
        {
            string file = SetSerial("T" + Guid.NewGuid().ToString("N"));
            bool passed = true;
            // The two true arguments take the trial route; because no file exists for the new
            // serial, no trial file is created and the engineer message is shown.
            var said = TestHelp.WithDialogs(() => passed = HaspInterface.GetInstance().RunHasp(1, true, true));

            Assert.False(passed);
            Assert.False(File.Exists(file));
            Assert.Equal(new[] { "No license available, please contact the service engineer!" }, said);
        }

        [Fact]
        public void RunHasp_TrialAllowed_TrialFileIsRefusedWithoutHardwareId()
        {
            string sn = "T" + Guid.NewGuid().ToString("N");
            string file = SetSerial(sn);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The serial matches, but the computer's id is empty with no key, and CheckLicenseKey
            // refuses an empty id even when the key's id is also empty, so this key is refused.
            File.WriteAllText(file, $"<LicenseKey><SN>{sn}</SN><HWID>000100020003</HWID><ExpiryDate>2999-01-01T00:00:00</ExpiryDate></LicenseKey>");
            try
            {
                bool passed = true;
                var said = TestHelp.WithDialogs(() => passed = HaspInterface.GetInstance().RunHasp(1, true, true));

                Assert.False(passed);
                // Only the last message is checked, because earlier ones may come before the
                // licence itself is judged.
                Assert.Equal("The license does not belong to this computer!", said[said.Count - 1]);
            }
            finally
            {
                // The file sits in the user's application-data folder, so it is removed even when
                // an assertion fails.
                File.Delete(file);
            }
        }
    }
}
