/*
 * Checks config, logging and version reads, and how the library falls back to ini files when its
 * static settings are left null. Both tests write files under Application.StartupPath and remove
 * them afterwards. The second test calls Db.UseHostSettings in a finally block, so the null
 * settings it creates do not reach later tests.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CysabexStudioClass;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace IxvaVio.Tests
{
    public class SettingsTests
    {
        public SettingsTests()
        {
            Db.UseHostSettings();
        }

        [Fact]
        public void ConfigLogAndVersion()
        {
            IxvaVio.SaveConfig("ServerKeys", "k1");
            IxvaVio.SaveConfig("ServerName", Db.ServerName);
            Assert.Equal("k1", IxvaVio.GetServerKeys());
            Assert.Equal(Db.ServerName, IxvaVio.GetServerName());
            Assert.Null(IxvaVio.GetConfig("NoSuchItem"));

            string mark = Guid.NewGuid().ToString("N");
            IxvaVio.Write_LogFile(mark);
            // The log name carries today's date in a year-month-day pattern with unit characters,
            // so the test builds it the same way.
            string log = Path.Combine(Application.StartupPath, "SystemLog", "SubServer" + DateTime.Now.ToString("yyyy年MM月dd日") + ".log");
            Assert.Contains(mark, File.ReadAllText(log));

            string dir = Path.Combine(Application.StartupPath, "SelnoRexUpdate");
            Directory.CreateDirectory(dir);
            IxvaVio.SaveConfig("UpdatePort", "9000");
            File.WriteAllText(Path.Combine(dir, "SelnoRexUpdate.xml"), "<SelnoRexUpdate><Version><UpdateNo>5.1</UpdateNo></Version></SelnoRexUpdate>");
            // The update number comes from the xml file and the port from config, and the third
            // element is null. Once the folder is deleted, the whole result is null.
            Assert.Equal(new[] { "5.1", "9000", null }, Sub.GetSoftwareVersion);
            Directory.Delete(dir, true);
            Assert.Null(Sub.GetSoftwareVersion);
        }

        [Fact]
        public void ConnectionStringsFromIniWhenHostSetNone()
        {
            IxvaVio.SaveConfig("ServerName", Db.ServerName);
            string dir = Path.Combine(Application.StartupPath, "SubConfig");
            File.WriteAllText(Path.Combine(dir, "ConfigDataBaseType.ini"), "MYSQL");
            // The connection string is written through CysabexJM.JMout, with the server name as
            // key.
            File.WriteAllText(Path.Combine(dir, "ConfigUserData.ini"), CysabexJM.JMout(Db.Conn("SelnoRex-User-DataBase"), Db.ServerName));
            try
            {
                Sub._SubServerName = null;
                Sub._DataBaseTypeStr = null;
                Sub._SqlConnStr_UserData = null;
                Assert.Equal(SelnoRex_DataBase_Class.DataBaseType.MYSQL, Sub._DataBaseType);
                Assert.Equal(Db.Conn("SelnoRex-User-DataBase"), Sub.SqlConnStr_UserData);
                // ClientUserTest returns 0 for an unknown user, which shows that the connection
                // string taken from the ini file works.
                Assert.Equal(0, Sub.ClientUserTest(Db.NewId("nobody")));

                Sub._SqlConnStr_UserIcon = null;
                // No icon ini file exists, so the icon connection string stays null and the icon
                // read returns null instead of throwing.
                Assert.Null(Sub.SqlConnStr_UserIcon);
                Assert.Null(Sub.ClientGetUserIcon("x"));
            }
            finally
            {
                File.Delete(Path.Combine(dir, "ConfigDataBaseType.ini"));
                File.Delete(Path.Combine(dir, "ConfigUserData.ini"));
                Db.UseHostSettings();
            }
        }
    }
}
