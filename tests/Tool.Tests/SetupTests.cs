/*
 * Exercises the tool's first-run setup, starting from the state FreshInstall builds: the ini holds
 * text, the control config and Config.xml are gone, and the document path is cleared. One test
 * lets StartConfig accept its defaults while the tool starts, then checks the installed services,
 * the MySQL settings and the files written. The other picks SQL Server with an address that cannot
 * connect and checks that nothing is saved. Config.xml is backed up before deletion, and each test
 * either restores or discards the backup.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CysabexStudioClass;
using GalroRix;
using IxvaVio.Tests;
using Xunit;
using Config = SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass;

namespace Tool.Tests
{
    /// <summary>
    /// The first-run setup, from the tool's start with text in SelnoRex-Controls-Config.ini.
    /// </summary>
    public class SetupTests
    {
        /// <summary>
        /// Twelve service names that must exist after setup; the MySQL test also checks
        /// SelnoRex-DataBase-Service.
        /// </summary>
        private static readonly string[] Services = { "SelnoRex-Controls-Service", "SelnoRex-Document-Service", "SelnoRex-Document-Info-Service", "SelnoRex-Document-Revise-Service",
            "SelnoRex-Main-Service", "SelnoRex-Main-DataRevise-Service", "SelnoRex-Main-Data-Service", "SelnoRex-Port-Mapping-Service", "SelnoRex-NetRelay-Service",
            "SelnoRex-Sub-Service", "SelnoRex-Sub-Info-Service", "SelnoRex-Remote-Manager-Service" };

        /// <summary>
        /// Resolves a file name against the tool's startup folder.
        /// </summary>
        private static string Install(string file)
        {
            return Path.Combine(Application.StartupPath, file);
        }

        /// <summary>
        /// A fresh install: no services, no settings written by a setup, text in the ini.
        /// </summary>
        private static void FreshInstall()
        {
            // Sets SELNOREX_SERVICES to a temp path named with a new GUID, which differs on every
            // call.
            Environment.SetEnvironmentVariable("SELNOREX_SERVICES", Path.Combine(Path.GetTempPath(), "SelnoRex-Services-" + Guid.NewGuid().ToString("N")));
            File.WriteAllText(Install("SelnoRex-Controls-Config.ini"), "首次运行");
            File.Delete(Install("ControlConfig/ControlConfig.xml"));
            // The copy may overwrite, so a backup left over from an earlier run does not make it
            // throw.
            File.Copy(Install("Config.xml"), Install("Config.xml.bak"), true);
            File.Delete(Install("Config.xml"));
            SelnoRex_Document_Static_Class.SelnoRex_Document_Static_Class.SaveConfig("DocumentPath", "");
        }

        [Fact]
        public void MySqlPathFromTheToolsStart()
        {
            Ui.Run(() =>
            {
                FreshInstall();
                // Clicks StartConfig's OK with its defaults as soon as it opens during the tool's
                // start.
                Ui.OnNextDialog(f => f is StartConfig, f => Ui.Click(f, "btn_OK_Click"));
                MainHome_Controls_Tools tool = new MainHome_Controls_Tools();
                tool.Show();
                // A successful setup writes a new Config.xml, so the backup is only removed.
                File.Delete(Install("Config.xml.bak"));
                Assert.All(Services.Concat(new[] { "SelnoRex-DataBase-Service" }), s => Assert.True(CysabexSystemServiceTools.SystemServiceExists(s), s));
                Assert.Equal("MYSQL", Config.GetConfig("DataBaseType"));
                Assert.Equal("Server=127.0.0.1;Port=9171;database=SelnoRex-User-DataBase;uid=root;pwd=123;Pooling=true;Maximum Pool Size=10000;Connection Lifetime=100;", Config.GetConfig("UserDataBaseSQLConnStr"));
                Assert.All(new[] { "MainServerSQLConnStr", "UserIconDataBaseSQLConnStr", "UserMsgDataBaseSQLConnStr" }, item => Assert.Contains("Port=9171", Config.GetConfig(item)));
                string documents = SelnoRex_Document_Static_Class.SelnoRex_Document_Static_Class.GetConfig("DocumentPath");
                // The document folder sits at the root of the startup drive; a startup path on D:\
                // gives D:\SelnoRex_Documents.
                Assert.Equal(Path.GetPathRoot(Application.StartupPath) + "SelnoRex_Documents", documents);
                Assert.True(Directory.Exists(documents));
                // Setup leaves the ini empty, while the failed SQL Server path keeps its text.
                Assert.Equal("", File.ReadAllText(Install("SelnoRex-Controls-Config.ini")).Trim());
                // The written control config must match the MySQL template byte for byte.
                Assert.Equal(File.ReadAllText(Install("ControlConfig/ControlConfig-MySQL.xml")), File.ReadAllText(Install("ControlConfig/ControlConfig.xml")));
                Assert.Contains("MySQL Server 5.5/data/", File.ReadAllText(Install("MySQL Server 5.5/my.ini")));
                Assert.True(Ui.Get<TabControl>(tool, "tabControl1").Enabled);
                tool.Close();
            });
        }

        [Fact]
        public void SqlServerPathStopsAtItsConnectionMessage()
        {
            Ui.Run(() =>
            {
                FreshInstall();
                try
                {
                    // Message boxes are answered OK and their texts collected. The SQL Server
                    // address uses the server,port form with port 1.
                    var texts = Ui.Answer(DialogResult.OK);
                    StartConfig setup = new StartConfig();
                    setup.Show();
                    Ui.Get<RadioButton>(setup, "rd_SqlServer").Checked = true;
                    Ui.Get<TextBox>(setup, "txtSqlName").Text = "127.0.0.1,1";
                    Ui.Click(setup, "btn_OK_Click");
                    // Waits for the first message instead of assuming the click shows it before
                    // returning.
                    Ui.Until(() => texts.Count > 0);
                    Assert.Equal(new[] { "SQL数据库无法连接！" }, texts);
                    // On failure no database type is saved, the ini keeps its first-run text and
                    // the OK button is enabled again for another try.
                    Assert.Null(Config.GetConfig("DataBaseType"));
                    Assert.Equal("首次运行", File.ReadAllText(Install("SelnoRex-Controls-Config.ini")));
                    Assert.True(Ui.Get<Button>(setup, "btn_OK").Enabled);
                    setup.Dispose();
                }
                finally
                {
                    // This path writes no Config.xml, so the backup is restored even when an
                    // assertion fails.
                    File.Copy(Install("Config.xml.bak"), Install("Config.xml"), true);
                }
            });
        }
    }
}
