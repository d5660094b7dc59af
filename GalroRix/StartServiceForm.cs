/*
 * Shows a marquee dialog while the main service starts: a 500 ms timer polls SelnoRex-Main-Service
 * and closes the form when it reports Running or after the tick limit.
 */
using System;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;
using CysabexStudioClass;

namespace GalroRix
{
    /// <summary>
    /// 启动服务等待窗口：主控服务运行后关闭，最多等待一分钟
    /// </summary>
    public class StartServiceForm : Form
    {
        private Label label1;
        private ProgressBar progressBar1;
        private Timer timer1;
        private int _WaitCount = 0;

        public StartServiceForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.progressBar1 = new ProgressBar();
            this.timer1 = new Timer();
            this.label1.Text = "正在启动服务，请稍候...";
            this.label1.Location = new Point(16, 16);
            this.label1.AutoSize = true;
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            this.progressBar1.Location = new Point(16, 44);
            this.progressBar1.Size = new Size(300, 18);
            this.timer1.Interval = 500;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.ClientSize = new Size(332, 80);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "启动服务";
            this.Load += new EventHandler(this.StartServiceForm_Load);
        }

        private void StartServiceForm_Load(object sender, EventArgs e)
        {
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            _WaitCount++;
            // 120 ticks × 500 ms is 60 seconds; the form closes either way and does not report
            // which case ended it.
            if (CysabexSystemServiceTools.SystemServiceStatus("SelnoRex-Main-Service") == ServiceControllerStatus.Running || _WaitCount >= 120)
            {
                timer1.Stop();
                this.Close();
            }
        }
    }
}
