// Stand-ins for the maker's CysabexStudioClass.Data.SqlDBb (hands on to System.Data.SqlClient) and
// Data.OleDBb. The Jet OLE DB provider can't be had here, so OleDBb reads the .mdb named by the connection
// string's Data Source through mdbtools' mdb-export; it answers "Select * From <table>", the form its callers use.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace CysabexStudioClass.Data
{
    public class SqlDBb
    {
        private readonly string _connStr;

        public SqlDBb(string connStr)
        {
            _connStr = connStr;
        }

        public DataTable DTList(string sqltxt)
        {
            using (SqlConnection conn = new SqlConnection(_connStr))
            using (SqlDataAdapter da = new SqlDataAdapter(sqltxt, conn))
            {
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }
    }

    public class OleDBb
    {
        private readonly string _file;

        public OleDBb(string connStr)
        {
            Match m = Regex.Match(connStr, "Data Source=([^;]+)", RegexOptions.IgnoreCase);
            _file = m.Groups[1].Value.Trim();
        }

        public DataTable DTList(string sqltxt)
        {
            Match m = Regex.Match(sqltxt.Trim(), @"^Select \* From \[?(\w+)\]?$", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                // Only a plain whole-table select is answered here; any other SQL throws, where an
                // OLE DB provider would run it.
                throw new NotSupportedException(sqltxt);
            }
            ProcessStartInfo psi = new ProcessStartInfo("mdb-export", "\"" + _file + "\" \"" + m.Groups[1].Value + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.StandardOutputEncoding = Encoding.UTF8;
            Process p = Process.Start(psi);
            string csv = p.StandardOutput.ReadToEnd();
            string err = p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0)
            {
                throw new InvalidOperationException("mdb-export: " + err.Trim());
            }
            List<string[]> rows = ParseCsv(csv);
            DataTable dt = new DataTable(m.Groups[1].Value);
            foreach (string column in rows[0])
            {
                // Every column here is a string, whereas reading the .mdb through OLE DB gives
                // columns typed by the table's schema.
                dt.Columns.Add(column);
            }
            for (int i = 1; i < rows.Count; i++)
            {
                dt.Rows.Add(rows[i]);
            }
            return dt;
        }

        /// <summary>
        /// Comma-separated rows; quoted fields may hold commas, line breaks and doubled quotes.
        /// </summary>
        private static List<string[]> ParseCsv(string csv)
        {
            List<string[]> rows = new List<string[]>();
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < csv.Length; i++)
            {
                char c = csv[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < csv.Length && csv[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                    rows.Add(fields.ToArray());
                    fields.Clear();
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }
            return rows;
        }
    }
}
