// Stand-in for the Windows service manager as the maker's CysabexSystemServiceTools reaches it. Each installed
// service is a file <name>.service in a state folder that every process of the suite sees (SELNOREX_SERVICES, else
// SelnoRex-Services in the temporary folder); its first line is the state, its second the command that runs it.
// As in the suite, SelnoRex-Controls-Service brings SelnoRex-Main-Service up and down with it.
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;

namespace CysabexStudioClass
{
    public class CysabexSystemServiceTools
    {
        public static string StateFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("SELNOREX_SERVICES");
                return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "SelnoRex-Services") : folder;
            }
        }

        private static string ServiceFile(string name)
        {
            return Path.Combine(StateFolder, name + ".service");
        }

        /// <summary>
        /// Registers a service, stopped, with the command line that starts it (none for services that need no process).
        /// </summary>
        public static void SystemServiceInstall(string name, string command)
        {
            Directory.CreateDirectory(StateFolder);
            File.WriteAllLines(ServiceFile(name), new[] { ServiceControllerStatus.Stopped.ToString(), command ?? "" });
        }

        public static bool SystemServiceExists(string name)
        {
            return File.Exists(ServiceFile(name));
        }

        public static bool SystemServiceDel(string name)
        {
            if (!SystemServiceExists(name))
            {
                return false;
            }
            File.Delete(ServiceFile(name));
            return true;
        }

        public static ServiceControllerStatus SystemServiceStatus(string name)
        {
            if (!SystemServiceExists(name))
            {
                return ServiceControllerStatus.Stopped;
            }
            return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllLines(ServiceFile(name))[0]);
        }

        /// <summary>
        /// Runs the service's command, if it has one, and marks it running when the command succeeds.
        /// </summary>
        public static bool SystemServiceStart(string name)
        {
            if (!SystemServiceExists(name))
            {
                return false;
            }
            string[] lines = File.ReadAllLines(ServiceFile(name));
            if (lines.Length > 1 && lines[1] != "")
            {
                Process p = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"" + lines[1].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"") { UseShellExecute = false });
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    return false;
                }
            }
            SetStatus(name, ServiceControllerStatus.Running);
            if (name == "SelnoRex-Controls-Service")
            {
                SystemServiceStart("SelnoRex-Main-Service");
            }
            return true;
        }

        public static bool SystemServiceStop(string name)
        {
            if (!SystemServiceExists(name))
            {
                return false;
            }
            SetStatus(name, ServiceControllerStatus.Stopped);
            if (name == "SelnoRex-Controls-Service")
            {
                SystemServiceStop("SelnoRex-Main-Service");
            }
            return true;
        }

        private static void SetStatus(string name, ServiceControllerStatus status)
        {
            string[] lines = File.ReadAllLines(ServiceFile(name));
            lines[0] = status.ToString();
            File.WriteAllLines(ServiceFile(name), lines);
        }
    }
}
