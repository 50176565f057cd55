/*
 * Checks several library services against small files and values the tests write themselves. These
 * are XML config reading, locale lookup, licence key checks, the service-data table, the method
 * moment at a given time, login, log levels and setting control properties from text. Several
 * tests write files under the program's root through TestHelp, and the log test puts its global
 * settings back at the end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Data.Sqlite;
using UniForm.Views;
using UniLib.Common;
using UniLib.DataDef;
using UniLib.Logger;
using UniLib.Modules;
using Xunit;

namespace UniForm.Tests
{
    public class UniLibTests
    {
        [Fact]
        public void XmlRead_MissingOrBrokenFile_GivesNullOrTheDefault()
        {
            // The document is cut off after an opening tag, so it cannot be parsed.
            TestHelp.Write("config/Broken.xml", "<SysCtrlUsrCfg><DisplayPresUnit>");
            string broken = TestHelp.Root + "/config/Broken.xml";
            string missing = TestHelp.Root + "/config/Missing.xml";

            // A missing file and a broken file both give null; passing true instead gives a
            // default object whose DisplayPresUnit is kPa.
            Assert.Null(mConfig.XmlRead<SysCtrlUsrCfg>(missing));
            Assert.Null(mConfig.XmlRead(broken, typeof(SysCtrlUsrCfg)));
            Assert.Equal(PresUnitDef.kPa, mConfig.XmlRead<SysCtrlUsrCfg>(broken, true).DisplayPresUnit);

            TestHelp.Write("config/Good.xml", "<SysCtrlUsrCfg><DisplayPresUnit>bar</DisplayPresUnit></SysCtrlUsrCfg>");
            // Paths built with forward slashes and with backslashes are both expected to resolve.
            Assert.Equal(PresUnitDef.bar, mConfig.XmlRead<SysCtrlUsrCfg>(TestHelp.Root + "\\config\\Good.xml").DisplayPresUnit);
        }

        [Fact]
        public void Localizer_MissingKeyOrFile_GivesTheKey_AndEnumTextsFallBack()
        {
            // "bad line" has no '=', so it adds no key and GetAllKeys lists only Temp.
            TestHelp.Write("Locale/English/UniLib.DataDef.ModuleDef.txt", "Temp=Oven temperature\nbad line\n");

            var localizer = new UniLibLocalizer(typeof(ModuleDef));
            Assert.Equal("Oven temperature", localizer["Temp"]);
            // A key with no entry comes back as the key itself.
            Assert.Equal("Flow", localizer["Flow"]);
            Assert.Equal(new[] { "Temp" }, localizer.GetAllKeys());
            // A type with no locale file gives no keys at all.
            Assert.Empty(new UniLibLocalizer(typeof(UniLibTests)).GetAllKeys());

            // The test expects DataState's member names in this order as their English texts.
            Assert.Equal(new[] { "State_none", "State_error", "State_normal", "State_warning", "State_ok" },
                EnumExtension.GetDescs<DataState>(LanguageDef.English));
            Assert.Equal("psi", PresUnitDef.psi.GetDescription());
        }

        [Fact]
        public void CheckLicenseKey_RefusesEachFault_AndPassesOnlyAMatchingKey()
        {
            var future = DateTime.Now.AddDays(1);
            LicenseKey Key(string sn, string hwid, DateTime expiry) => new LicenseKey { SN = sn, HWID = hwid, ExpiryDate = expiry };

            // Faults are reported in this order: a null key is invalid, an empty id is refused
            // even when both sides are empty, a different id is refused, then a different serial,
            // then a past expiry date.
            Assert.Equal("The license file is invalid!", SecurityFuncs.CheckLicenseKey(null, "S1", "H1").Info);
            Assert.Equal("The license does not belong to this computer!", SecurityFuncs.CheckLicenseKey(Key("S1", "", future), "S1", "").Info);
            Assert.Equal("The license does not belong to this computer!", SecurityFuncs.CheckLicenseKey(Key("S1", "H2", future), "S1", "H1").Info);
            Assert.Equal("The license does not belong to this instrument!", SecurityFuncs.CheckLicenseKey(Key("S2", "H1", future), "S1", "H1").Info);
            Assert.Equal("The trial period has expired, please purchase the genuine copy!",
                SecurityFuncs.CheckLicenseKey(Key("S1", "H1", DateTime.Now.AddDays(-1)), "S1", "H1").Info);
            // Result is false on any of these faults and true only when serial and id match and
            // the date has not passed.
            Assert.False(SecurityFuncs.CheckLicenseKey(Key("S1", "H2", future), "S1", "H1").Result);
            Assert.True(SecurityFuncs.CheckLicenseKey(Key("S1", "H1", future), "S1", "H1").Result);
        }

        [Fact]
        public void GetServiceData_MakesTheTable_AndReadsTheRowByParameter()
        {
            // A new random folder means the database file does not exist yet.
            string db = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "P5100DB.db");
            SqliteBase.DbPath = db;

            // On a fresh database the call returns an entry whose SN is null and leaves the table
            // in place, which the insert below relies on.
            Assert.Null(Sqliter.GetInstance().GetServiceData("P5100").SN);

            using (var connection = new SqliteConnection("Data Source=" + db))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                // The doubled quote in 'O''Brien' is SQL's escape for one quote, so that row's
                // name is O'Brien.
                command.CommandText = "INSERT INTO ServiceData (Name, SN) VALUES ('P5100', 'SN-1'), ('O''Brien', 'SN-2')";
                command.ExecuteNonQuery();
            }
            Assert.Equal("SN-1", Sqliter.GetInstance().GetServiceData("P5100").SN);
            Assert.Equal("SN-2", Sqliter.GetInstance().GetServiceData("O'Brien").SN);
            // The name is compared as literal text, so this string matches no row and SN is null.
            Assert.Null(Sqliter.GetInstance().GetServiceData("' OR '1'='1").SN);
        }

        [Fact]
        public void GetMtdMoment_TakesEachItemFromTheLastStepStartedByThen()
        {
            MtdItem Item(string name, string value) => new MtdItem { Name = name, Params = { new MtdParam { Name = name, Value = value } } };
            // The steps are not in time order, so the lookup cannot rely on list order.
            var method = new MtdMethod
            {
                Steps =
                {
                    new MtdStep { Time = 5, List = { Item("Oven", "90") } },
                    new MtdStep { Time = 0, List = { Item("Oven", "80"), Item("Valve", "True") } },
                    new MtdStep { Time = 10, List = { Item("Valve", "False") } },
                },
            };

            // At time 7 the steps at 0 and 5 have started and the step at 10 has not. Oven takes
            // 90 from the step at 5, its latest start, and Valve takes True from the step at 0,
            // its only started step.
            var moment = MtdInterface.GetInstance().GetMtdMoment(method, 7);

            Assert.Equal(new[] { "Oven", "Valve" }, moment.List.ConvertAll(i => i.Name));
            Assert.Equal("90", moment.List[0].Params[0].Value);
            Assert.Equal("True", moment.List[1].Params[0].Value);
            // At -1 no step has started, so the moment has no items.
            Assert.Empty(MtdInterface.GetInstance().GetMtdMoment(method, -1).List);
            TestHelp.Delete("config/Method.xml");
            // With a null method and no Method.xml on disk, the moment is null.
            Assert.Null(MtdInterface.GetInstance().GetMtdMoment(null, 0));
        }

        [Fact]
        public void Login_WrongPair_KeepsTheSignedInUser()
        {
            TestHelp.SignIn("op", "pw");

            // eng with op's password fails, and op stays signed in with op's READ permit.
            Assert.False(UserInterface.GetInstance().Login("eng", "pw"));
            Assert.Equal("op", UserInterface.GetInstance().GetCurrentUser().Name);
            Assert.Equal(UserPermitDef.READ, UserInterface.GetInstance().GetCurrentUserPermit(UserPermitItemDef.DeviceDataView));
        }

        [Fact]
        public void Log_DropsMessagesUnderTheLevel()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "\\Log\\";
            try
            {
                // The folder ends in a backslash and is read back with forward slashes, so both
                // separators must lead to the same file.
                Log.SetValue("test.txt", folder);
                Log.SetLevel(LEVELS.ERROR);
                Log.Info("dropped");
                Log.Error("kept");

                string text = File.ReadAllText(Path.Combine(folder.Replace('\\', '/'), "test.txt"));
                Assert.Contains("[ERROR] kept", text);
                Assert.DoesNotContain("dropped", text);
            }
            finally
            {
                // Log settings are global, so the defaults are restored for the other tests.
                Log.SetValue("log.txt", null);
                Log.SetLevel(LEVELS.INFO);
            }
        }

        [Fact]
        public void ViewFunc_SetValue_ConvertsTextToThePropertyType()
        {
            var label = new Label();

            // Each text is converted to the property's type, "5, 6" to a Point and "Arial, 12pt"
            // to a Font.
            ViewFunc.SetValue(label, "Location", "5, 6");
            ViewFunc.SetValue(label, "Visible", "false");
            ViewFunc.SetValue(label, "Font", "Arial, 12pt");
            // An unknown property name is skipped without throwing.
            ViewFunc.SetValue(label, "NoSuchProperty", "x");

            Assert.Equal(new Point(5, 6), label.Location);
            Assert.False(label.Visible);
            Assert.Equal(12, label.Font.Size);
        }
    }
}
