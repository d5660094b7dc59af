/*
 * Wraps ADO.NET access to SQL Server or MySQL behind one class whose connection string and
 * provider are fixed at construction. Every public call builds a fresh connection, command and,
 * where needed, adapter, and disposes them before returning, so no connection outlives a call.
 * Reads go through Fill into a DataTable, optionally paged. Writes go through ModifyDataBase,
 * which ModifyData and InsertData feed with generated text whose values travel as @-named
 * parameters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using MySqlConnector;

namespace SelnoRex_DataBase_Class
{
    /// <summary>
    /// 数据库种类
    /// </summary>
    public enum DataBaseType
    {
        SQL,
        MYSQL
    }

    /// <summary>
    /// 数据库访问类(SQL走System.Data.SqlClient,MYSQL走MySqlConnector)
    /// </summary>
    public class SelnoRex_DataBase_Class
    {
        private string _ConnStr;
        private DataBaseType _DataBaseType;

        public SelnoRex_DataBase_Class(string connStr, DataBaseType dataBaseType)
        {
            _ConnStr = connStr;
            _DataBaseType = dataBaseType;
        }

        #region 连接与命令

        /// <summary>
        /// Any provider value other than MYSQL gets a SQL Server connection. CreateAdapter and
        /// DbUpDate branch the same way, so all objects in one call share a provider.
        /// </summary>
        private DbConnection CreateConnection()
        {
            if (_DataBaseType == DataBaseType.MYSQL)
            {
                return new MySqlConnection(_ConnStr);
            }
            return new SqlConnection(_ConnStr);
        }

        private DbDataAdapter CreateAdapter(DbCommand cmd)
        {
            if (_DataBaseType == DataBaseType.MYSQL)
            {
                // The cast holds because cmd was made by this provider's connection, whose
                // CreateCommand returns this provider's command type.
                return new MySqlDataAdapter((MySqlCommand)cmd);
            }
            return new SqlDataAdapter((SqlCommand)cmd);
        }

        private static DbCommand CreateCommand(DbConnection conn, string sqltxt, string[] items, object[] values)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sqltxt;
            // When items is null, values is ignored. Otherwise values needs at least items.Length
            // entries, and a null entry is sent as DBNull, that is, SQL NULL.
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    DbParameter p = cmd.CreateParameter();
                    p.ParameterName = "@" + items[i];
                    p.Value = values[i] ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }

        #endregion

        #region 查询

        public DataTable DTList(string sqltxt)
        {
            return DTList(sqltxt, null, null);
        }

        public DataTable DTList(string sqltxt, string[] items, object[] values)
        {
            return Fill(sqltxt, items, values, 0, 0);
        }

        /// <summary>
        /// 得到从第startnum条到第endnum条的记录
        /// </summary>
        public DataTable DTList(string sqltxt, int startnum, int endnum)
        {
            // Zero-based and end-exclusive: startnum 10 and endnum 20 skip 10 rows and keep the
            // next 10. If endnum is not above startnum, the count is 0 or less and Fill returns
            // every row.
            return Fill(sqltxt, null, null, startnum, endnum - startnum);
        }

        private DataTable Fill(string sqltxt, string[] items, object[] values, int startRecord, int maxRecords)
        {
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand(conn, sqltxt, items, values))
            using (DbDataAdapter da = CreateAdapter(cmd))
            {
                DataTable dt = new DataTable();
                // The adapter opens and closes the connection itself, so Fill never calls Open.
                // The paged overload still reads the skipped rows and drops them.
                if (maxRecords > 0)
                {
                    da.Fill(startRecord, maxRecords, dt);
                }
                else
                {
                    da.Fill(dt);
                }
                return dt;
            }
        }

        #endregion

        #region 修改

        /// <summary>
        /// 执行SQL,有记录被修改时返回true
        /// </summary>
        public bool ModifyDataBase(string sqltxt)
        {
            return ModifyDataBase(sqltxt, null, null);
        }

        public bool ModifyDataBase(string sqltxt, string[] items, object[] values)
        {
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand(conn, sqltxt, items, values))
            {
                // ExecuteNonQuery, unlike adapter Fill, needs an open connection. A count of 0 or
                // -1 gives false.
                conn.Open();
                return cmd.ExecuteNonQuery() > 0;
            }
        }

        public bool ModifyData(string tableName, string whereName, string whereValue, string[] items, object[] values)
        {
            StringBuilder sql = new StringBuilder("UPDATE " + tableName + " SET ");
            for (int i = 0; i < items.Length; i++)
            {
                // Items {"A","B"}, table T and whereName Id give UPDATE T SET A =@A,B =@B WHERE Id
                // =@Where_Id. The Where_ prefix keeps the key's parameter apart from a SET column
                // with the same name.
                sql.Append((i > 0 ? "," : "") + items[i] + " =@" + items[i]);
            }
            sql.Append(" WHERE " + whereName + " =@Where_" + whereName);
            string[] allItems = new string[items.Length + 1];
            object[] allValues = new object[items.Length + 1];
            items.CopyTo(allItems, 0);
            values.CopyTo(allValues, 0);
            allItems[items.Length] = "Where_" + whereName;
            allValues[items.Length] = whereValue;
            return ModifyDataBase(sql.ToString(), allItems, allValues);
        }

        public bool InsertData(string tableName, string[] items, object[] values)
        {
            // Items {"A","B"} on table T give INSERT INTO T(A,B) VALUES (@A,@B), and the same
            // names bind the values.
            string sql = "INSERT INTO " + tableName + "(" + string.Join(",", items) + ") VALUES (@" + string.Join(",@", items) + ")";
            return ModifyDataBase(sql, items, values);
        }

        /// <summary>
        /// 把DataTable的改动写回数据表(sqlcmdStr为该表的查询语句)
        /// </summary>
        public bool DbUpDate(DataTable dt, string tableName, string sqlcmdStr)
        {
            using (DbConnection conn = CreateConnection())
            using (DbCommand cmd = CreateCommand(conn, sqlcmdStr, null, null))
            using (DbDataAdapter da = CreateAdapter(cmd))
            {
                // The builder derives INSERT, UPDATE and DELETE commands from sqlcmdStr's result
                // columns, so that query must include the table's key. A failed update throws, so
                // the method never returns false.
                DbCommandBuilder cb;
                if (_DataBaseType == DataBaseType.MYSQL)
                {
                    cb = new MySqlCommandBuilder((MySqlDataAdapter)da);
                }
                else
                {
                    cb = new SqlCommandBuilder((SqlDataAdapter)da);
                }
                using (cb)
                {
                    da.Update(dt);
                }
                return true;
            }
        }

        #endregion
    }
}
