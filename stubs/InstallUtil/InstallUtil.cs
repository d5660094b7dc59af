// Stand-in for .NET's InstallUtil.exe: "InstallUtil <service program>" has the service program register the
// service it installs ("<program> /install"), as InstallUtil runs a program's installers.
using System;
using System.Diagnostics;

namespace InstallUtil
{
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("用法: InstallUtil <服务程序>");
                return 1;
            }
            Process p = Process.Start(new ProcessStartInfo("mono", "\"" + args[0].Replace('\\', '/') + "\" /install") { UseShellExecute = false });
            p.WaitForExit();
            return p.ExitCode;
        }
    }
}
