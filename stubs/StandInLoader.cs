// Shared by the stand-in programs: started through a path joined with backslashes, Mono probes the wrong
// folder for their libraries, so they load them from the program's own folder.
using System;
using System.IO;
using System.Reflection;

namespace StandIn
{
    public static class Loader
    {
        public static void LoadFromProgramFolder()
        {
            string folder = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0].Replace('\\', '/'));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }
    }
}
