/*
 * Runs the first-start setup dialog: the OK button disables the form and hands the work to a
 * thread-pool thread, which registers a fixed list of Windows services and then configures either
 * the bundled MySQL server or an existing SQL Server instance. Every change to the window from
 * that worker thread goes through Invoke, using the two delegate types or anonymous MethodInvoker
 * blocks. Both database paths save four connection strings and a database-type key, check that the
 * database answers, set up the document folder and copy the matching control XML. Success sets
 * DialogResult to OK; most failures re-enable the form and show a message box.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using CysabexStudioClass;
using SelnoRex_Server_Static_Class;
using SelnoRex_Main_DataBase_Class;
using SelnoRex_Document_Static_Class;
using System.IO;
using System.Threading;

namespace GalroRix
{
    public partial class StartConfig : Form
    {
        /// <summary>
        /// Delegate type for marshalling SetControlEnabled onto the UI thread with Invoke, since
        /// the config methods run on a thread-pool thread.
        /// </summary>
        private delegate void SetControlEnabledVoid(bool enabled);

        /// <summary>
        /// Delegate type for marshalling ShowMsg onto the UI thread, so that message boxes are
        /// raised by the thread that owns the form.
        /// </summary>
        private delegate void ShowMsgVoid(string txt, MessageBoxButtons btn, MessageBoxIcon icon);

        public StartConfig()
        {
            InitializeComponent();
        }

        private void StartConfig_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both database radio buttons share this handler. The SQL Server group box is enabled and
        /// shown only while SQL Server is checked, so choosing MySQL hides the instance and
        /// credential fields.
        /// </summary>
        private void rd_Mysql_CheckedChanged(object sender, EventArgs e)
        {
            groupBox1.Enabled = rd_SqlServer.Checked;
			if (groupBox1.Enabled)
			{
				groupBox1.Visible = true;
			}
			else
			{
				groupBox1.Visible = false;
			}
        }

        /// <summary>
        /// Shared by both authentication radio buttons. The user and password box is enabled only
        /// while user/password authentication is checked.
        /// </summary>
        private void rad_Windows_CheckedChanged(object sender, EventArgs e)
        {
            groupBox3.Enabled = rad_UserNo.Checked;
        }

        /// <summary>
        /// Locks the form before queuing the work, so the disabled OK button cannot start a second
        /// run. Running on the thread pool leaves the UI thread free to animate the marquee
        /// progress bar.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            SetControlEnabled(false);
            ThreadPool.QueueUserWorkItem(RunConfigFun);
        }

        /// <summary>
        /// The services are installed one after another, and a failed install only shows a message,
        /// so the database step always runs after all twelve attempts. The obj argument is the
        /// unused thread-pool state.
        /// </summary>
        private void RunConfigFun(object obj)
        {
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Controls-Service.exe", "SelnoRex-Controls-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Documents-Service.exe", "SelnoRex-Document-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Document-Info-Service.exe", "SelnoRex-Document-Info-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Document-Revise-Service.exe", "SelnoRex-Document-Revise-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Main-Service.exe", "SelnoRex-Main-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Main-DataRevise-Service.exe", "SelnoRex-Main-DataRevise-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Main-Service-RemotingService.exe", "SelnoRex-Main-Data-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Mapping-Port-Service.exe", "SelnoRex-Port-Mapping-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-NetRelay-Service.exe", "SelnoRex-NetRelay-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Sub-Service.exe", "SelnoRex-Sub-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Sub-Info-Service.exe", "SelnoRex-Sub-Info-Service");
            ServiceInstall(System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Remote-Manager-Service.exe", "SelnoRex-Remote-Manager-Service");
            // Switches the status label from the per-service text set in ServiceInstall to the
            // database stage.
            this.Invoke(new MethodInvoker(delegate { label3.Text = "正在进行数据库配置。请稍候..."; }));
            if (rd_Mysql.Checked)
            {
                DoMysqlConfig(null);
            }
            else
            {
                DoSQLConfig(null);
            }
        }

        /// <summary>
        /// false disables the option panel and OK, and shows the progress bar and status label;
        /// true reverses all four. The Cancel button is not touched and stays usable.
        /// </summary>
        private void SetControlEnabled(bool enabled)
        {
            panel1.Enabled = enabled;
            progressBar1.Visible = !enabled;
            btn_OK.Enabled=enabled;
            label3.Visible=!enabled;
        }

        private void ShowMsg(string txt,MessageBoxButtons btn,MessageBoxIcon icon)
        {
            Dialog.ShowMsgBox(txt, btn, icon);
        }

        /// <summary>
        /// The MySQL path runs in stages: edit my.ini, register and start the server as a service,
        /// save connection strings, create the document folder and reset the control config. Any
        /// exception thrown inside lands in the outer catch, which re-enables the form and shows
        /// the exception message.
        /// </summary>
        private void DoMysqlConfig(object obj)
        {
            try
            {
                #region 更改MySql配置文件

                string myfilepath = Application.StartupPath + "\\MySQL Server 5.5\\my.ini";
                // Clearing the attributes removes a read-only flag so the later write can succeed.
                // A missing my.ini throws here and goes to the outer catch.
                File.SetAttributes(myfilepath, FileAttributes.Normal);
                string txt = null;
                StreamReader sr1 = null;
                try
                {
                    // Read and written with the same Encoding.Default code page, so any non-ASCII
                    // bytes in the file come back unchanged. A failed read leaves txt null, which
                    // is handled below.
                    sr1 = new StreamReader(myfilepath, Encoding.Default);
                    txt = sr1.ReadToEnd();
                }
                catch
                {
                }
                if (sr1 != null)
                {
                    sr1.Dispose();
                }
                if (txt == null)
                {
                    this.Invoke(new SetControlEnabledVoid(SetControlEnabled), new object[] { true });
                    this.Invoke(new ShowMsgVoid(ShowMsg), new object[] { "MySQL数据库安装失败!", MessageBoxButtons.OK, MessageBoxIcon.Hand });
                    return;
                }
                // Fills in the placeholder with the startup path, with backslashes changed to
                // forward slashes; for example C:\App\Suite becomes C:/App/Suite.
                txt = txt.Replace("{sisenstudiodatabasepath}", Application.StartupPath.Replace("\\", "/"));
                StreamWriter sw1 = null;
                try
                {
                    sw1 = new StreamWriter(myfilepath, false, Encoding.Default);
                    sw1.Write(txt);
                }
                catch
                {
                    // A my.ini that cannot be written stops the installation; the catch below
                    // shows the error.
                    if (sw1 != null)
                    {
                        sw1.Dispose();
                    }
                    throw;
                }
                if (sw1 != null)
                {
                    sw1.Dispose();
                }
                // Registers mysqld as a service that uses the edited my.ini. The process is not
                // awaited, so the fixed ten-second sleep gives it time before the service is
                // checked.
                Process.Start(Application.StartupPath + "\\MySQL Server 5.5\\bin\\mysqld.exe", "--install SelnoRex-DataBase-Service --defaults-file=\"" + Application.StartupPath + "\\MySQL Server 5.5\\my.ini\"");
                Thread.Sleep(10000);
                if (!CysabexSystemServiceTools.SystemServiceExists("SelnoRex-DataBase-Service"))
                {
                    this.Invoke(new SetControlEnabledVoid(SetControlEnabled), new object[] { true });
                    this.Invoke(new ShowMsgVoid(ShowMsg), new object[] { "MySQL数据库安装失败!", MessageBoxButtons.OK, MessageBoxIcon.Hand });
                    return;
                }

                #endregion

                #region 更改数据库连接字符串

                // All four connection strings point at the local server on port 9171 and differ
                // only in database name and in the key they are saved under.
                string connstr = "Server=127.0.0.1;Port=9171;database=SelnoRex-Main-Service-DataBase;uid=root;pwd=123;Pooling=true;Maximum Pool Size=10000;Connection Lifetime=100;";
                SelnoRex_Server_Static_ConfigClass.SaveConfig("MainServerSQLConnStr", connstr);

                connstr = "Server=127.0.0.1;Port=9171;database=SelnoRex-User-DataBase;uid=root;pwd=123;Pooling=true;Maximum Pool Size=10000;Connection Lifetime=100;";
                SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass.SaveConfig("UserDataBaseSQLConnStr", connstr);

                connstr = "Server=127.0.0.1;Port=9171;database=SelnoRex-UserIcon-DataBase;uid=root;pwd=123;Pooling=true;Maximum Pool Size=10000;Connection Lifetime=100;";
                SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass.SaveConfig("UserIconDataBaseSQLConnStr", connstr);

                connstr = "Server=127.0.0.1;Port=9171;database=SelnoRex-UserMsg-DataBase;uid=root;pwd=123;Pooling=true;Maximum Pool Size=10000;Connection Lifetime=100;";
                SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass.SaveConfig("UserMsgDataBaseSQLConnStr", connstr);

                // Records which engine was chosen; the SQL Server path saves "SQL" under the same
                // key.
                SelnoRex_Server_Static_ConfigClass.SaveConfig("DataBaseType", "MYSQL");

                // The service is given twenty seconds to start before the first query. A null
                // result from GetSubServerList is treated as the database being unreachable.
                CysabexSystemServiceTools.SystemServiceStart("SelnoRex-DataBase-Service");
                Thread.Sleep(20000);
                DataTable dt1 = ServerDatabaseClass.GetSubServerList();
                if (dt1 == null)
                {
                    this.Invoke(new SetControlEnabledVoid(SetControlEnabled), new object[] { true });
                    this.Invoke(new ShowMsgVoid(ShowMsg), new object[] { "MySQL数据库配置错误或未附加数据库!" + "\n" + "可能产生错误的原因如下:" + "\n" + "1.计算机可分配内存小于512M;" + "\n" + "2.计算机网络使用了IPv6或IPX协议，需要在网络属性中将其排除。", MessageBoxButtons.OK,MessageBoxIcon.Hand });
                    return;
                }

                dt1.Dispose();
                #endregion

                #region 创建默认文档路径

                string path = SelnoRex_Document_Static_Class.SelnoRex_Document_Static_Class.GetConfig("DocumentPath");
                // If the path is null or empty, it defaults to the root of the startup drive, e.g.
                // D:\Suite gives D:\SelnoRex_Documents. CreateDirectory does nothing if the folder
                // already exists.
                if ((path == "") || (path == null))
                {
                    path = Path.GetPathRoot(Application.StartupPath) + "SelnoRex_Documents";
                }
                Directory.CreateDirectory(path);
                SelnoRex_Document_Static_Class.SelnoRex_Document_Static_Class.SaveConfig("DocumentPath", path);

                #endregion

                #region 复制XML界面配置文件

                // Deleting and then appending empty text leaves an empty controls ini file,
                // whether or not it existed before.
                string IniPath = Application.StartupPath + "\\SelnoRex-Controls-Config.ini";
                File.Delete(IniPath);
                File.AppendAllText(IniPath, "", Encoding.Default);

                // Overwrites ControlConfig.xml with the MySQL variant; the SQL Server path copies
                // its own variant to the same target.
                File.Copy(System.Windows.Forms.Application.StartupPath + "\\ControlConfig\\ControlConfig-MySQL.xml", System.Windows.Forms.Application.StartupPath + "\\ControlConfig\\ControlConfig.xml", true);

                #endregion

                // Setting DialogResult closes the form when it is shown modally, which makes this
                // the success exit.
                this.Invoke(new MethodInvoker(delegate { this.DialogResult = DialogResult.OK; }));
            }
            catch (Exception msg)
            {
                this.Invoke(new SetControlEnabledVoid(SetControlEnabled), new object[] { true });
                this.Invoke(new ShowMsgVoid(ShowMsg), new object[] { msg.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand });
            }
        }

        /// <summary>
        /// Unlike the MySQL path, connection failures here are handled by return values rather than
        /// by the outer catch. The connection and query steps sit outside the try block, which
        /// covers only the folder and file steps.
        /// </summary>
        private void DoSQLConfig(object obj)
        {
            // A blank instance name is reset to "(local)". Invoke waits for the UI thread, so the
            // reads that follow already see the new text.
            if (txtSqlName.Text.Trim() == "")
            {
                this.Invoke(new MethodInvoker(delegate { txtSqlName.Text = "(local)"; }));
            }
            // IsConnected tries the same server, credentials and main database before any setting
            // is saved, so nothing is written when the server cannot be reached.
            if (!IsConnected())
            {
                this.Invoke(new SetControlEnabledVoid(SetControlEnabled), new object[] { true });
                this.Invoke(new ShowMsgVoid(ShowMsg), new object[] { "SQL数据库无法连接！", MessageBoxButtons.OK, MessageBoxIcon.Hand });
                return;
            }
            // Each string starts with Windows integrated security and is replaced by uid and pwd
            // from the text boxes when user/password authentication is checked. The same pattern
            // repeats for all four databases.
            string mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-Main-Service-DataBase;Integrated Security=SSPI;Pooling=true;Max Pool Size=30000;";
            if (rad_UserNo.Checked)
            {
                mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-Main-Service-DataBase;uid=" + txtMainUser.Text + ";pwd=" + txtMainPass.Text + ";Pooling=true;Max Pool Size=30000;";
            }
            SelnoRex_Server_Static_ConfigClass.SaveConfig("MainServerSQLConnStr", mainconnstr);

            mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-User-DataBase;Integrated Security=SSPI;Pooling=true;Max Pool Size=30000;";
            if (rad_UserNo.Checked)
            {
                mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-User-DataBase;uid=" + txtMainUser.Text + ";pwd=" + txtMainPass.Text + ";Pooling=true;Max Pool Size=30000;";
            }
            SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass.SaveConfig("UserDataBaseSQLConnStr", mainconnstr);

            mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-UserIcon-DataBase;Integrated Security=SSPI;Pooling=true;Max Pool Size=30000;";
            if (rad_UserNo.Checked)
            {
                mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-UserIcon-DataBase;uid=" + txtMainUser.Text + ";pwd=" + txtMainPass.Text + ";Pooling=true;Max Pool Size=30000;";
            }
            SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass.SaveConfig("UserIconDataBaseSQLConnStr", mainconnstr);

            mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-UserMsg-DataBase;Integrated Security=SSPI;Pooling=true;Max Pool Size=30000;";
            if (rad_UserNo.Checked)
            {
                mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-UserMsg-DataBase;uid=" + txtMainUser.Text + ";pwd=" + txtMainPass.Text + ";Pooling=true;Max Pool Size=30000;";
            }
            SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass.SaveConfig("UserMsgDataBaseSQLConnStr", mainconnstr);
            SelnoRex_Server_Static_ConfigClass.SaveConfig("DataBaseType", "SQL");
            DataTable dt1 = ServerDatabaseClass.GetSubServerList();
            // On this failure the dialog closes with Cancel instead of re-enabling the form as the
            // other failures do.
            if (dt1 == null)
            {
                this.Invoke(new ShowMsgVoid(ShowMsg), new object[] { "SQL数据库配置错误或未附加数据库!", MessageBoxButtons.OK, MessageBoxIcon.Hand });
                this.Invoke(new MethodInvoker(delegate { this.DialogResult = DialogResult.Cancel; }));
                return;
            }
            dt1.Dispose();

            try
            {
                // Same document folder defaulting as on the MySQL path: a null or empty setting
                // becomes SelnoRex_Documents at the root of the startup drive.
                string path = SelnoRex_Document_Static_Class.SelnoRex_Document_Static_Class.GetConfig("DocumentPath");
                if ((path == "") || (path == null))
                {
                    path = Path.GetPathRoot(Application.StartupPath) + "SelnoRex_Documents";
                }
                Directory.CreateDirectory(path);
                SelnoRex_Document_Static_Class.SelnoRex_Document_Static_Class.SaveConfig("DocumentPath", path);
                string IniPath = Application.StartupPath + "\\SelnoRex-Controls-Config.ini";
                File.Delete(IniPath);
                File.AppendAllText(IniPath, "", Encoding.Default);
                File.Copy(System.Windows.Forms.Application.StartupPath + "\\ControlConfig\\ControlConfig-SQL.xml", System.Windows.Forms.Application.StartupPath + "\\ControlConfig\\ControlConfig.xml", true);
                this.Invoke(new MethodInvoker(delegate { this.DialogResult = DialogResult.OK; }));
            }
            catch (Exception msg)
            {
                // As on the MySQL path, a failed step re-enables the form and shows the error.
                this.Invoke(new SetControlEnabledVoid(SetControlEnabled), new object[] { true });
                this.Invoke(new ShowMsgVoid(ShowMsg), new object[] { msg.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand });
            }
        }

        /// <summary>
        /// Returns true only if the query runs and returns a table with columns. The filter on an
        /// empty SubServerName makes the result mostly or fully empty, so the query only shows that
        /// the database and table are there. Any exception gives false.
        /// </summary>
        private bool IsConnected()
        {
            string mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-Main-Service-DataBase;Integrated Security=SSPI;Pooling=true;Max Pool Size=30000;Min Pool Size=0;";
            if (rad_UserNo.Checked)
            {
                // The user/password variant leaves out the pool settings that the
                // integrated-security string carries.
                mainconnstr = "Server=" + txtSqlName.Text.Trim() + ";database=SelnoRex-Main-Service-DataBase;uid=" + txtMainUser.Text + ";pwd=" + txtMainPass.Text;
            }
            bool flag = false;
            try
            {
                DataTable dt1 = new CysabexStudioClass.Data.SqlDBb(mainconnstr).DTList("Select SubServerName,SubServerNetAddress From SubServerList Where SubServerName=''");
                if (dt1 != null)
                {
                    if (dt1.Columns.Count > 0)
                    {
                        flag = true;
                    }
                    dt1.Dispose();
                }
            }
            catch
            {
            }
            return flag;
        }

        /// <summary>
        /// Reinstalls one service with InstallUtil and then polls for it. The first pass deletes
        /// any existing service of that name, waits two seconds and starts InstallUtil hidden
        /// without waiting for it. Each pass then checks for the service and sleeps three seconds
        /// if it is missing, giving up to ten checks and about thirty seconds of waiting.
        /// </summary>
        private void ServiceInstall(string service_path,string serviceName)
        {
            this.Invoke(new MethodInvoker(delegate { label3.Text = "配置服务:" + serviceName; }));
            for (int i = 0; i < 10; i++)
            {
                if (i==0)
                {
                    if (CysabexSystemServiceTools.SystemServiceExists(serviceName))
                    {
                        CysabexSystemServiceTools.SystemServiceDel(serviceName);
                        Thread.Sleep(2000);
                    }
                    Process.Start(new ProcessStartInfo(Application.StartupPath + "\\InstallUtil.exe", "\"" + service_path + "\"") { WindowStyle = ProcessWindowStyle.Hidden });
                }
                if (CysabexSystemServiceTools.SystemServiceExists(serviceName))
                {
                    break;
                }
                Thread.Sleep(3000);
            }
            // After the loop a missing service only produces a message; the method returns
            // normally and the caller moves on.
            if (!CysabexSystemServiceTools.SystemServiceExists(serviceName))
            {
                this.Invoke(new ShowMsgVoid(ShowMsg), new object[] { "系统服务:" + serviceName + " 启用失败!", MessageBoxButtons.OK, MessageBoxIcon.Hand });
            }
        }

    }
}
