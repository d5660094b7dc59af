/*
 * Stores name/value settings as rows of an XML DataTable and appends timestamped lines to one log
 * file per day, both under the application's startup folder. GetConfig and SaveConfig fix the path
 * to SubConfig\SubConfig.xml, and the File variants take any path. Settings reads and saves share
 * one lock, and logging uses its own. Every exception is caught and discarded, so a failed read
 * returns null and a failed save or log write simply has no effect.
 */
using System;
using System.Text;
using System.Data;
using System.IO;
using System.Windows.Forms;
 
namespace IxvaVio
{
    public class IxvaVio
    {
        /// <summary>
        /// Held by both GetConfigFile and SaveConfigFile, so a save's read-modify-replace cannot
        /// interleave with a read in this process.
        /// </summary>
        static object configobj = new object();

        private static string EscapeFilterValue(string value)
        {
            // Doubling quotes keeps the value inside the filter's quoted literal, e.g. O'Neil
            // becomes 'O''Neil'.
            return value == null ? null : value.Replace("'", "''");
        }

        public static string GetConfig(string itemName)
        {
            return GetConfigFile(Application.StartupPath + @"\SubConfig\SubConfig.xml", itemName);
        }

        /// <summary>
        /// 读取SystemConfig格式的配置文件(服务器端各配置文件共用)
        /// </summary>
        public static string GetConfigFile(string address, string itemName)
        {
            // Stays null when the file is absent, the item is missing or reading fails.
            string res = null;
            lock (configobj)
            {
               
                if (File.Exists(address))
                {
                    DataTable serTable = new DataTable();
                    try
                    {
                        serTable.ReadXml(address);
                        // If several rows share the name, the first one returned wins.
                        DataRow[] rows = serTable.Select("ItemName ='" + EscapeFilterValue(itemName) + "'");
                        if (rows.Length > 0)
                        {
                            res = rows[0]["ItemValue"].ToString ();
                        }
                    }
                    catch
                    {
                    }
                    serTable.Dispose();
                }
            }
            return res;
        }

        public static void SaveConfig(string ItemName, string ItemValue)
        {
            SaveConfigFile(Application.StartupPath + @"\SubConfig\SubConfig.xml", ItemName, ItemValue);
        }

        /// <summary>
        /// 写入SystemConfig格式的配置文件(服务器端各配置文件共用)
        /// </summary>
        public static void SaveConfigFile(string addresscls, string ItemName, string ItemValue)
        {
            try
            {
                // Skips the write when the stored value already matches; because a missing item
                // reads as null, saving null for an absent item also writes nothing.
                if (GetConfigFile(addresscls, ItemName) == ItemValue)
                {
                    return;
                }
                lock (configobj)
                {
                    // The folder is the text before the last slash or backslash; a path with
                    // neither makes Substring throw, and the catch below drops the save.
                    Directory.CreateDirectory(addresscls.Substring(0, addresscls.LastIndexOfAny(new char[] { '\\', '/' })));
                    DataTable data = new DataTable("SystemConfig");
                    if (File.Exists(addresscls))
                    {
                        data.ReadXml(addresscls);
                    }
                    // A new file, or one read without these columns, gets them added so Select and
                    // the row assignments work.
                    if (!data.Columns.Contains("ItemName"))
                    {
                        data.Columns.Add("ItemName");
                    }
                    if (!data.Columns.Contains("ItemValue"))
                    {
                        data.Columns.Add("ItemValue");
                    }
                    // An existing row is updated in place, otherwise a new row is appended, so
                    // each save leaves at most one added row per name.
                    DataRow[] drs = data.Select("ItemName ='" + EscapeFilterValue(ItemName) + "'");
                    if (drs.Length > 0)
                    {
                        drs[0]["ItemValue"] = ItemValue;
                    }
                    else
                    {
                        DataRow dr = data.NewRow();
                        dr["ItemName"] = ItemName;
                        dr["ItemValue"] = ItemValue;
                        data.Rows.Add(dr);
                    }

                    data.AcceptChanges();
                    // The settings are written to a temporary file first and replace the old file
                    // only once fully written; if WriteXml fails, the old file stays as it was.
                    // The schema is written with the data so ReadXml can rebuild the columns on
                    // the next load.
                    data.WriteXml(addresscls + ".tmp", XmlWriteMode.WriteSchema);
                    // File.Move throws if the target exists, so the old file is removed first;
                    // Delete on a missing file does not throw.
                    File.Delete(addresscls);
                    File.Move(addresscls + ".tmp", addresscls);
                    data.Dispose();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads the ServerName item from the default settings file.
        /// </summary>
        public static string GetServerName()
        {
            return GetConfig("ServerName");
        }
        /// <summary>
        /// Reads the ServerKeys item from the default settings file.
        /// </summary>
        public static string GetServerKeys()
        {
            return GetConfig("ServerKeys");
        }
        static object logobj = new object();
        /// <summary>
        /// Uses "SubServer" as the log name prefix.
        /// </summary>
        public static void Write_LogFile(string txt)
        {
            Write_LogFile("SubServer", txt);
        }

        /// <summary>
        /// 写入SystemLog下以logName开头的当日日志(服务器端日志共用)
        /// </summary>
        public static void Write_LogFile(string logName, string txt)
        {           
            // The local date in the name starts a new file each day, e.g. SubServer followed by
            // the formatted date and .log.
            string logPath = Application.StartupPath + @"\SystemLog\" + logName + DateTime.Now.ToString("yyyy年MM月dd日") + ".log";
            try
            {
                
                lock (logobj)
                {
                    if (!Directory.Exists(Application.StartupPath + @"\SystemLog"))
                    {
                        Directory.CreateDirectory(Application.StartupPath + @"\SystemLog");
                    }

                    //建立日志               
                    StringBuilder cmd = new StringBuilder("");
                    cmd.Append("系统日志:" + DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒"));
                    cmd.Append("   ");
                    cmd.Append(txt);
                    StreamWriter sr = null;
                    try
                    {
                        //创建日志文件
                        sr = new StreamWriter(logPath, true, System.Text.Encoding.UTF8);
                        sr.WriteLine(cmd.ToString());
                    }
                    catch
                    {
                    }
                    // Disposing flushes the appended line to disk and closes the file.
                    if (sr != null)
                        sr.Dispose();

                }
            }
            catch
            {
            }

        }
    }
}
