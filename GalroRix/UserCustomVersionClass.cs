/*
 * Holds a lazily built, shared in-memory table of per-customer branding rows keyed by customer ID,
 * and answers lookups for the ID in SelnoRex_Custom_Class.ID. GetCustomDataRow finds the matching
 * row. GetCustomString reads one column from that row and turns a missing row or any exception
 * into an empty string. GetCustomTitle and GetCompany replace that empty string with built-in
 * defaults. GetIsCustomVersion reports whether a row matched.
 */
using System.Data;
using SelnoRex_Custom_Class;

namespace GalroRix
{
    public class UserCustomVersionClass
    {
        /// <summary>
        /// Cached table shared by every lookup; it stays null until the first GetCustomDataTable
        /// call fills it.
        /// </summary>
        private static DataTable _CusDt;

        /// <summary>
        /// Fills the table only on the first call and returns the same instance afterwards. Its
        /// columns have no type, so every cell is a string. Nothing in this class reads 特别授权 or
        /// 有效期.
        /// </summary>
        private static DataTable GetCustomDataTable()
        {
            if (_CusDt == null)
            {
                _CusDt = new DataTable("定制用户");

                _CusDt.Columns.Add("客户编号");
                _CusDt.Columns.Add("客户名称");
                _CusDt.Columns.Add("客户端名称");
                _CusDt.Columns.Add("特别授权");
                _CusDt.Columns.Add("显示名称");
                _CusDt.Columns.Add("有效期");

                // One variable is reused for every row: NewRow creates a fresh row each time, and
                // Rows.Add stores it before the next reassignment.
                DataRow row = null;

                row = _CusDt.NewRow();

                row["客户编号"] = "25bc85d4-b74d-4043-842c-967fc2cbb881";
                row["客户名称"] = "示例客户A";
                row["客户端名称"] = "警航";
                row["显示名称"] = "示例客户A警航服务端";
                row["有效期"] = "2013-05-17";
                row["特别授权"] = "N";
                _CusDt.Rows.Add(row);

                row = _CusDt.NewRow();
                row["客户编号"] = "362bdf8e-5a02-48d8-abd3-bfaf85e125e4";
                row["客户名称"] = "示例客户B";
                row["客户端名称"] = "示例客户B通讯系统";
                row["显示名称"] = "示例客户B通讯系统服务端";
                row["有效期"] = "2013-08-17";
                row["特别授权"] = "N";
                _CusDt.Rows.Add(row);

                row = _CusDt.NewRow();
                row["客户编号"] = "01b8848c-2dc0-48c6-ad06-63514eae1ea9";
                row["客户名称"] = "校内即时通讯系统";
                row["客户端名称"] = "校务通2012";
                row["显示名称"] = "校内即时通讯系统服务端";
                row["有效期"] = "2013-08-17";
                row["特别授权"] = "N";
                _CusDt.Rows.Add(row);

                row = _CusDt.NewRow();
                row["客户编号"] = "a0b46edc-68d7-40e9-bb89-58dd3c82bbb2";
                row["客户名称"] = "示例客户D";
                row["客户端名称"] = "示例客户D-网上办公平台";
                row["显示名称"] = "示例客户D-网上办公平台服务器端";
                row["有效期"] = "2013-09-17";
                row["特别授权"] = "Y";
                _CusDt.Rows.Add(row);

                row = _CusDt.NewRow();
                row["客户编号"] = "a1aa6792-5297-4c9b-bcd7-e3bb19942e2f";
                row["客户名称"] = "示例客户E";
                row["客户端名称"] = "首问责任信息管理系统";
                row["显示名称"] = "首问责任信息管理系统服务器端管理工具";
                row["有效期"] = "2014-09-17";
                row["特别授权"] = "Y";
                _CusDt.Rows.Add(row);

                row = _CusDt.NewRow();
                row["客户编号"] = "65518593-71f4-44b6-ad21-855746144886";
                row["客户名称"] = "示例客户F";
                row["客户端名称"] = "示例客户F作战指挥系统";
                row["显示名称"] = "示例客户F作战指挥系统服务器端管理工具";
                row["有效期"] = "2014-10-17";
                row["特别授权"] = "Y";
                _CusDt.Rows.Add(row);

                row = _CusDt.NewRow();
                row["客户编号"] = "3f82ee86-2cbc-4c22-b1bb-78cba5cb1638";
                row["客户名称"] = "示例客户G";
                row["客户端名称"] = "示例客户G即时通";
                row["显示名称"] = "示例客户G即时通服务器端管理工具";
                row["有效期"] = "2014-12-17";
                row["特别授权"] = "Y";
                _CusDt.Rows.Add(row);

                // Marks every added row as Unchanged, so the cached table carries no pending
                // changes.
                _CusDt.AcceptChanges();

            }

            return _CusDt;
        }

        private static DataRow GetCustomDataRow()
        {
            DataRow[] curRows;

            // The filter compares the ID text inside single quotes. Exceptions from Select
            // propagate to the public callers, which catch them.
            curRows = GetCustomDataTable().Select("客户编号='" + SelnoRex_Custom_Class.SelnoRex_Custom_Class.ID + "'");

            // If several rows shared an ID, only the first would be used; no match returns null.
            if (curRows.Length > 0)
            {
                return curRows[0];
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// name must be a column name, and an unknown name throws inside the try. An unset cell
        /// holds DBNull, whose ToString is empty, so it also yields "".
        /// </summary>
        public static string GetCustomString(string name)
        {
            DataRow row;

            try
            {
                row = GetCustomDataRow();
                if (row != null)
                {
                    return row[name].ToString();
                }
            }
            catch
            {
            }

            return "";
        }

        public static string GetCustomTitle()
        {
            var Title = GetCustomString("显示名称");

            // The empty string covers three cases: no matching ID, an unset display name, or any
            // lookup error.
            if (Title == "")
            {
                Title = "布谷鸟2023 服务器端管理工具";
            }

            return Title;
        }

        public static string GetCompany()
        {
            var company = GetCustomString("客户名称");

            // Same fallback rule as GetCustomTitle, applied to the customer name column.
            if (company == "")
            {
                company = "示例软件公司";
            }

            return company;
        }

        /// <summary>
        /// Returns true only when a row matches the current ID; a lookup error counts as not
        /// custom.
        /// </summary>
        public static bool GetIsCustomVersion()
        {
            DataRow row;

            try
            {
                row = GetCustomDataRow();
                if (row != null)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }


    }
}
