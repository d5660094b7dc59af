// Stand-in for MySQL Server 5.5's mysqld.exe. "mysqld --install NAME --defaults-file=<my.ini>" registers the
// service NAME with the service-manager stand-in; starting that service runs MariaDB through the project's
// database script (start-db.sh beside this program) with the port and data folder of that my.ini.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace mysqld
{
    public class Program
    {
        public static int Main(string[] args)
        {
            StandIn.Loader.LoadFromProgramFolder();
            return Run(args);
        }

        private static int Run(string[] args)
        {
            string name = null, defaults = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--install" && i + 1 < args.Length)
                {
                    name = args[++i];
                }
                else if (args[i].StartsWith("--defaults-file="))
                {
                    defaults = args[i].Substring("--defaults-file=".Length).Trim('"').Replace('\\', '/');
                }
            }
            if (name == null || defaults == null)
            {
                Console.WriteLine("用法: mysqld --install NAME --defaults-file=my.ini");
                return 1;
            }
            string ini = File.ReadAllText(defaults);
            string port = Regex.Match(ini, @"^\s*port\s*=\s*(\d+)", RegexOptions.Multiline).Groups[1].Value;
            string datadir = Regex.Match(ini, @"^\s*datadir\s*=\s*""?([^""\r\n]+)", RegexOptions.Multiline).Groups[1].Value.Trim();
            string script = Path.Combine(Path.GetDirectoryName(Environment.GetCommandLineArgs()[0].Replace('\\', '/')), "start-db.sh");
            CysabexStudioClass.CysabexSystemServiceTools.SystemServiceInstall(name, "bash '" + script + "' " + port + " '" + datadir + "'");
            Console.WriteLine("Service successfully installed.");
            return 0;
        }
    }
}
