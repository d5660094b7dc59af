/*
 * Starts the server management tool: enables visual styles, turns off compatible text rendering,
 * then runs MainHome_Controls_Tools as the main form.
 */
using System;
using System.Windows.Forms;

namespace GalroRix
{
    static class Program
    {
        /// <summary>
        /// 服务器端管理工具入口
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainHome_Controls_Tools());
        }
    }
}
