// Stand-in for the maker's CysabexStudioClass.CysabexTools. The firewall part only records what it was asked,
// one line per request, in firewall.log of the service-manager stand-in's state folder.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace CysabexStudioClass
{
    public class CysabexTools
    {
        /// <summary>
        /// True when the process runs as root, this system's administrator.
        /// </summary>
        public static bool IsAdministrator()
        {
            return Environment.UserName == "root";
        }

        public static void FireWallSetException(string programPath, string name)
        {
            Directory.CreateDirectory(CysabexSystemServiceTools.StateFolder);
            File.AppendAllText(Path.Combine(CysabexSystemServiceTools.StateFolder, "firewall.log"), name + "\t" + programPath + Environment.NewLine);
        }

        /// <summary>
        /// True when the text is not empty and holds only Chinese characters, letters and digits.
        /// </summary>
        public static bool IsChineseOrLetterOrNumeric(string text)
        {
            return text != null && Regex.IsMatch(text, "^[\u4e00-\u9fa5A-Za-z0-9]+$");
        }
    }
}
