// Stand-in for the suite's service programs (SelnoRex-Main-Service.exe and the others), which are not in this code.
// Run as "<program> OpenReport" it records, as the firewall stand-in does, that its ports were opened; run as
// "<program> /install" (what the InstallUtil stand-in does) it registers its service, stopped, with the
// service-manager stand-in under the name the first-run setup looks for.
using System;
using System.Collections.Generic;
using System.IO;
using CysabexStudioClass;

namespace SelnoRexService
{
    public class Program
    {
        /// <summary>
        /// Program files whose service has another name.
        /// </summary>
        private static readonly Dictionary<string, string> ServiceNames = new Dictionary<string, string>
        {
            { "SelnoRex-Documents-Service", "SelnoRex-Document-Service" },
            { "SelnoRex-Main-Service-RemotingService", "SelnoRex-Main-Data-Service" },
            { "SelnoRex-Mapping-Port-Service", "SelnoRex-Port-Mapping-Service" }
        };

        public static int Main(string[] args)
        {
            StandIn.Loader.LoadFromProgramFolder();
            return Run(args);
        }

        private static int Run(string[] args)
        {
            string program = Path.GetFileNameWithoutExtension(Environment.GetCommandLineArgs()[0].Replace('\\', '/'));
            string service = ServiceNames.ContainsKey(program) ? ServiceNames[program] : program;
            string command = args.Length > 0 ? args[0] : "";
            switch (command)
            {
                case "OpenReport":
                    CysabexTools.FireWallSetException(program, "OpenReport");
                    return 0;
                case "/install":
                    CysabexSystemServiceTools.SystemServiceInstall(service, "");
                    Console.WriteLine("已安装服务: " + service);
                    return 0;
                default:
                    Console.WriteLine("用法: " + program + " OpenReport | /install");
                    return 1;
            }
        }
    }
}
