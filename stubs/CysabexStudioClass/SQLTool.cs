// Stand-in for the maker's CysabexStudioClass.Data.SQLTool: makes a text safe inside a quoted SQL literal
// (quotes doubled; backslashes doubled too, since MySQL/MariaDB read them as escapes there).
namespace CysabexStudioClass.Data
{
    public class SQLTool
    {
        public static string GetDataStr(string text)
        {
            if (text == null)
            {
                return "";
            }
            return text.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
