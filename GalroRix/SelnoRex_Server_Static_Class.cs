/*
 * Wraps three XML configuration files and a server log behind static helpers that all delegate to
 * IxvaVio.IxvaVio, each class with one fixed path. Config.xml serves the server,
 * DocumentConfig\DocumentConfig.xml serves documents, and ControlConfig\ControlServiceConfig.xml
 * serves the control service. Every path is built from Application.StartupPath, so the files are
 * found beside the executable whatever the working directory is. A fixed build identifier is kept
 * alongside.
 */
using System.Windows.Forms;

namespace SelnoRex_Server_Static_Class
{
    /// <summary>
    /// 服务器配置(安装目录下的Config.xml，Web端也读取此文件)
    /// </summary>
    public class SelnoRex_Server_Static_ConfigClass
    {
        /// <summary>
        /// Reads one named item from Config.xml; ServerDatabaseClass reads its connection strings
        /// and database type through this method.
        /// </summary>
        public static string GetConfig(string itemName)
        {
            return IxvaVio.IxvaVio.GetConfigFile(Application.StartupPath + "\\Config.xml", itemName);
        }

        /// <summary>
        /// Each save names its item separately, so changing several settings means one call per
        /// item.
        /// </summary>
        public static void SaveConfig(string itemName, string itemValue)
        {
            IxvaVio.IxvaVio.SaveConfigFile(Application.StartupPath + "\\Config.xml", itemName, itemValue);
        }
    }

    /// <summary>
    /// 服务器日志(写入SystemLog目录)
    /// </summary>
    public class SelnoRex_Server_LogFile_Class
    {
        public static void Write_LogFile(string txt)
        {
            // Every server log entry is written under the fixed category "Server".
            IxvaVio.IxvaVio.Write_LogFile("Server", txt);
        }
    }
}

namespace SelnoRex_Document_Static_Class
{
    /// <summary>
    /// 文档服务配置(DocumentConfig\DocumentConfig.xml，DocumentPath为用户文档根目录)
    /// </summary>
    public class SelnoRex_Document_Static_Class
    {
        /// <summary>
        /// Same pattern as the server config, but against the document config file.
        /// </summary>
        public static string GetConfig(string itemName)
        {
            return IxvaVio.IxvaVio.GetConfigFile(Application.StartupPath + "\\DocumentConfig\\DocumentConfig.xml", itemName);
        }

        public static void SaveConfig(string itemName, string itemValue)
        {
            IxvaVio.IxvaVio.SaveConfigFile(Application.StartupPath + "\\DocumentConfig\\DocumentConfig.xml", itemName, itemValue);
        }
    }
}

namespace SelnoRex_Controls_Service_Class
{
    /// <summary>
    /// 控制服务配置(自动重启等，ControlConfig\ControlServiceConfig.xml)
    /// </summary>
    public class SelnoRex_Controls_Service_Static_Class
    {
        public static string GetConfig(string itemName)
        {
            return IxvaVio.IxvaVio.GetConfigFile(Application.StartupPath + "\\ControlConfig\\ControlServiceConfig.xml", itemName);
        }

        public static void SaveConfig(string itemName, string itemValue)
        {
            IxvaVio.IxvaVio.SaveConfigFile(Application.StartupPath + "\\ControlConfig\\ControlServiceConfig.xml", itemName, itemValue);
        }
    }
}

namespace SelnoRex_Custom_Class
{
    /// <summary>
    /// 定制版本编号(标准版不对应任何客户)
    /// </summary>
    public class SelnoRex_Custom_Class
    {
        /// <summary>
        /// Public static field, readable from anywhere without creating an instance.
        /// </summary>
        public static string ID = "SelnoRex-Standard";
    }
}
