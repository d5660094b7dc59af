/*
 * Shows the server's log files: on load it lists the *.log file names in SystemLog under the start
 * folder, and selecting one reads that file as UTF-8 into a read-only text box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace GalroRix
{
    /// <summary>
    /// 查看日志：列出SystemLog目录下的日志文件，显示所选文件的内容
    /// </summary>
    public class ShowLogInfoForm : Form
    {
        private ListBox listLogFiles;
        private TextBox txtLog;

        public ShowLogInfoForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.listLogFiles = new ListBox();
            this.txtLog = new TextBox();
            this.listLogFiles.Dock = DockStyle.Left;
            this.listLogFiles.Width = 220;
            this.listLogFiles.SelectedIndexChanged += new EventHandler(this.listLogFiles_SelectedIndexChanged);
            this.txtLog.Dock = DockStyle.Fill;
            this.txtLog.Multiline = true;
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = ScrollBars.Both;
            this.ClientSize = new Size(760, 460);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.listLogFiles);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "系统日志";
            this.Load += new EventHandler(this.ShowLogInfoForm_Load);
        }

        private void ShowLogInfoForm_Load(object sender, EventArgs e)
        {
            string logPath = Application.StartupPath + "\\SystemLog";
            // Without the folder the list simply stays empty.
            if (!Directory.Exists(logPath))
            {
                return;
            }
            string[] files = Directory.GetFiles(logPath, "*.log");
            // Sorting and then reversing gives descending name order, for example b.log listed
            // above a.log.
            Array.Sort(files);
            Array.Reverse(files);
            foreach (string file in files)
            {
                this.listLogFiles.Items.Add(Path.GetFileName(file));
            }
        }

        private void listLogFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.listLogFiles.SelectedItem == null)
            {
                return;
            }
            try
            {
                // The path is rebuilt from the displayed name, which holds only the file name.
                this.txtLog.Text = File.ReadAllText(Application.StartupPath + "\\SystemLog\\" + this.listLogFiles.SelectedItem.ToString(), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                // Read errors, such as a file removed after listing, are shown in place of the
                // content.
                this.txtLog.Text = ex.Message;
            }
        }
    }
}
