/*
 * Reads and writes Excel workbooks through one OLE DB connection held in a field, which the query,
 * schema and command methods all use. OpenConnection must succeed before GetAllSheet or ReadData
 * can return data, while WriteFile opens the connection itself when none is open. Export runs in
 * two steps. First a CREATE TABLE statement built from the first DataTable's columns defines the
 * sheet, then one INSERT per row fills it, each run through ExecuteSql. Most errors are caught and
 * reported as null or false rather than thrown, and Dispose closes the connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Linq;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Office
{
    /// <summary>
    /// Excel操作类
    /// </summary>
    public class ExcelHelper : IDisposable
    {
        /// <summary>
        /// 连接对象
        /// </summary>
        private OleDbConnection oleDbConnection = null;

        /// <summary>
        /// 连接状态，是否连接
        /// </summary>
        public bool IsConnection => oleDbConnection != null && oleDbConnection.State == ConnectionState.Open;


        /// <summary>
        /// 打开文件的Connect连接
        /// </summary>
        /// <param name="strFile">Excel文件完整路径名</param>
        /// <returns></returns>
        public bool OpenConnection(string strFile)
        {
            // Two connection strings are tried in order: the Jet provider for Excel 8.0 files,
            // then the ACE provider for Excel 12.0. In both, HDR=Yes makes the first sheet row
            // supply the column names.
            string[] strConns = new string[]
            {
                $"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={strFile};Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=1\"",
                $"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={strFile};Extended Properties=\"Excel 12.0;HDR=Yes;IMEX=1\""
            };
            foreach (string conn in strConns)
            {
                // The first string whose Open succeeds wins and true is returned. A failing string
                // only writes its message to the console, so the next one can be tried.
                try
                {
                    oleDbConnection = new OleDbConnection(conn);
                    oleDbConnection.Open();
                    return true;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            // Reached when both providers fail. The field then holds the last, unopened
            // connection, so IsConnection stays false.
            return false;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void CloseConnection()
        {
            // Only an open connection is closed and released. Setting the field to null lets a
            // later OpenConnection start fresh.
            if (IsConnection)
            {  
                oleDbConnection.Close();
                oleDbConnection.Dispose();
                oleDbConnection = null;
            }
        }

        /// <summary>
        /// 获取所有工作Sheet名
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllSheet()
        {
            // Without an open connection the method yields null instead of querying.
            if (!IsConnection)
            {
                return null;
            }

            // The restriction array filters on the fourth schema column, the table type, so only
            // rows of type "Table" are returned. Each row's TABLE_NAME column holds a name usable
            // in a query.
            DataTable dtSheetName = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] {null, null, null, "Table"});
            return dtSheetName;
        }



        /// <summary>
        /// 根据SQL读取EXCEL数据
        /// </summary>
        /// <param name="tableName">EXCEL工作表名</param>
        /// <param name="sql">SQL语句</param>
        /// <returns></returns>
        private DataSet ReadData(string tableName, string sql)
        {
            DataSet ds = new DataSet();
            try
            {
                // The query result is filled into a temporary DataSet under tableName, and only a
                // copy of its first table is kept in the returned set.
                OleDbDataAdapter oleAdapter = new OleDbDataAdapter();
                oleAdapter.SelectCommand = new OleDbCommand(sql, oleDbConnection);
                var dsTable = new DataSet();
                oleAdapter.Fill(dsTable, tableName);
                ds.Tables.Add(dsTable.Tables[0].Copy());
                dsTable.Dispose();
                dsTable = null;
                return ds;
            }
            catch (Exception)
            {
                // Any failure, such as a bad statement or an unopened connection, returns null, so
                // callers must check for it.
                return null;
            }
        }


        /// <summary>
        /// 执行SQL语句，Insert，Update，Delete
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns>bool</returns>
        private bool ExecuteSql(string sql)
        {
            try
            {
                // Runs a statement that returns no rows. Any exception is turned into false, which
                // WriteFile uses to decide whether to go on.
                OleDbCommand oleCmd = new OleDbCommand(sql, oleDbConnection);
                oleCmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 按条件读取EXCEL数据
        /// </summary>
        /// <returns></returns>
        public  DataSet ReadData(string sheetName, string tableName, string fields, string condition)
        {
            // Any {0} in condition is replaced by tableName on the next line, so other braces in
            // fields or condition must be doubled. For example, fields "*", condition "[{0}$]
            // WHERE Age > 1" and tableName "Sheet1" give SELECT * FROM [Sheet1$] WHERE Age > 1.
            string strSql = "SELECT " + fields + " FROM " + condition; 
            strSql = string.Format(strSql, tableName);
            return ReadData(tableName, strSql);
        }



        /// <summary>
        /// 执行导出，公用类，一定需要使用的列名更换
        /// </summary>
        /// <param name="filePath">被导出路径（带xls文件）</param>
        /// <param name="strSheetName">写入工作表名称</param>
        /// <param name="objDs">被导出数据</param>
        /// <returns></returns>
        public bool WriteFile(string filePath, string strSheetName, DataSet objDs)
        {
            // Without a field list, every column is exported under its trimmed Caption.
            return WriteFile(filePath, strSheetName, objDs, null, null);
        }



        /// <summary>
        /// 导出指定数据到制定位置及制定sheet
        /// </summary>
        /// <param name="filePath">被导出路径（带xls文件）</param>
        /// <param name="strSheetName">写入工作表名称</param>
        /// <param name="objDs">被导出数据</param>
        /// <returns></returns>
        public bool WriteFile(string filePath, string strSheetName, DataSet objDs, List<String> ExportFieldList, List<String> ExportFieldCaptionList)
        {
            // A null DataSet, no tables, no rows or more than 565535 rows all return false before
            // any connection is opened.
            bool blnReturn = false;

            if (objDs == null)
            {
                return blnReturn;
            }
            if (objDs.Tables.Count == 0)
            {
                return blnReturn;
            }

            int intRow = objDs.Tables[0].Rows.Count;//取得DataSet数据表的行数
            if (intRow == 0 || intRow > 565535)
            {
                return blnReturn;
            }

            if (!IsConnection)
            {
                // The result of opening is not checked here. If it fails, the CREATE statement
                // fails inside ExecuteSql and the method returns false.
                OpenConnection(filePath);
            }

            try
            {
                int intCol = objDs.Tables[0].Columns.Count; //取得数据表总列数        
                // {0} is a format placeholder filled with strSheetName only after the statement is
                // built, which is why braces in column names are doubled below.
                string strSql = "CREATE TABLE [{0}] (";
                //组合SQL语句,获取DataSet数据表列名拼成字符串



                for (int i = 0; i < intCol; i++)
                {

                    int idxInKeys = -1;
                    // When a field list is given, only columns whose ColumnName matches an entry,
                    // ignoring case, are exported; the others are skipped.
                    if (ExportFieldList != null && ExportFieldList.Count > 0)
                    {
                        var Same = ExportFieldList.Where(field => field.ToUpper() == (objDs.Tables[0].Columns[i].ColumnName + "").ToUpper()).ToList();
                        if (Same != null && Same.Count() == 0)
                        {
                            continue;
                        }
                        if (ExportFieldCaptionList != null)
                        {
                            // The caption is chosen by position. With fields ["ID","Name"] and
                            // captions ["No","Title"], column "name" matches "Name" at index 1 and
                            // is created as [Title]. The caption list therefore needs at least as
                            // many entries as the field list.
                            idxInKeys = ExportFieldList.IndexOf(Same[0]);
                        }
                    }

                    // Decimal and the three integer types become double columns; every other type
                    // is stored as nvarchar(255) text.
                    string DataTpye = "nvarchar(255)";
                    if (objDs.Tables[0].Columns[i].DataType == Type.GetType("System.Decimal") ||
                        objDs.Tables[0].Columns[i].DataType == Type.GetType("System.Int32") ||
                        objDs.Tables[0].Columns[i].DataType == Type.GetType("System.Int16") ||
                        objDs.Tables[0].Columns[i].DataType == Type.GetType("System.Int64"))
                    {
                        DataTpye = "double";
                    }

                    // Each column definition ends with a comma, except for the table's last
                    // column, which closes the parenthesis.
                    if (i < intCol - 1)
                    {
                        if (idxInKeys >= 0)
                        {
                            strSql += string.Format(@"[{0}] {1},", ExportFieldCaptionList[idxInKeys].Replace("{", "{{").Replace("}", "}}"), DataTpye);
                        }
                        else
                        {
                            strSql += string.Format(@"[{0}] {1},", objDs.Tables[0].Columns[i].Caption.Trim().Replace("{", "{{").Replace("}", "}}"), DataTpye);
                        }
                    }
                    else
                    {
                        if (idxInKeys >= 0)
                        {
                            strSql += string.Format(@"[{0}] {1})", ExportFieldCaptionList[idxInKeys].Replace("{", "{{").Replace("}", "}}"), DataTpye);
                        }
                        else
                        {
                            strSql += string.Format(@"[{0}] {1})", objDs.Tables[0].Columns[i].Caption.Trim().Replace("{", "{{").Replace("}", "}}"), DataTpye);
                        }
                    }

                }

                // If the last column was skipped by the field list, no closing parenthesis was
                // written, so the trailing comma is replaced by one. For example, "[ID] double,"
                // becomes "[ID] double)".
                if (strSql[strSql.Length - 1] == ',')
                {
                    strSql = strSql.Substring(0, strSql.Length - 1) + ")";
                }




                // The sheet name is inserted only after the column text is complete, and this
                // Format call also turns the doubled braces back into single ones.
                strSql = string.Format(strSql, strSheetName);
                blnReturn = ExecuteSql(strSql);
                if (blnReturn)
                {
                    for (int j = 0; j < intRow; j++)
                    {
                        // Rows go into [name$], the sheet created above, with one INSERT statement
                        // per DataRow.
                        strSql = " INSERT INTO [{0}$] VALUES(";
                        for (int i = 0; i < intCol; i++)
                        {
                           

                            // The same case-insensitive filter used for CREATE TABLE keeps the
                            // value list aligned with the created columns.
                            if (ExportFieldList != null && ExportFieldList.Count > 0)
                            {
                                var Same = ExportFieldList.Where(field => field.ToUpper() == (objDs.Tables[0].Columns[i].ColumnName + "").ToUpper()).ToList();
                                if (Same != null && Same.Count() == 0)
                                {
                                    continue;
                                }
                            }


                            if (objDs.Tables[0].Columns[i].DataType == Type.GetType("System.Decimal") ||
                                objDs.Tables[0].Columns[i].DataType == Type.GetType("System.Int32") || objDs.Tables[0].Columns[i].DataType == Type.GetType("System.Int16") ||
                                objDs.Tables[0].Columns[i].DataType == Type.GetType("System.Int64"))
                            {
                                // Numeric values are written unquoted. A value whose text is
                                // empty, such as DBNull, is written as 0.
                                string tmptext = "0";
                                if (objDs.Tables[0].Rows[j].ItemArray[i].ToString() != "")
                                {
                                    tmptext = objDs.Tables[0].Rows[j].ItemArray[i].ToString();
                                }

                                if (i != intCol - 1)
                                {
                                    strSql = strSql + tmptext + ",";
                                }
                                else
                                {
                                    strSql = strSql + tmptext + ")";
                                }
                            }
                            else
                            {
                                // Text values are wrapped in single quotes. Embedded quotes are
                                // doubled for SQL, and braces are doubled for the later
                                // string.Format.
                                if (i != intCol - 1)
                                {
                                    strSql = strSql + "'" + objDs.Tables[0].Rows[j].ItemArray[i].ToString().Replace("'", "''").Replace("{", "{{").Replace("}", "}}") + "',";
                                }
                                else
                                {
                                    strSql = strSql + "'" + objDs.Tables[0].Rows[j].ItemArray[i].ToString().Replace("'", "''").Replace("{", "{{").Replace("}", "}}") + "')";
                                }
                            }
                        }


                        // The same trailing-comma repair as for CREATE TABLE, needed when the last
                        // column is filtered out.
                        if (strSql[strSql.Length - 1] == ',')
                        {
                            strSql = strSql.Substring(0, strSql.Length - 1) + ")";
                        }


                        strSql = string.Format(strSql, strSheetName);
                        blnReturn = ExecuteSql(strSql);

                        // The first failed INSERT ends the export with false, and rows already
                        // inserted stay in the sheet.
                        if (blnReturn == false)
                        {                              
                            return false;
                        }
                    }
                    blnReturn = true;
                }
                else
                {
                    blnReturn = false;
                }
            }
            catch (Exception e)
            {
                // Any other exception is printed to the console and reported as false.
                Console.WriteLine(e.Message);
                blnReturn = false;
            }
            return blnReturn;
        }


        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            // Closes the shared connection if it is open, then forces a garbage collection with
            // GC.Collect.
            CloseConnection();
            GC.Collect();
        }
    }
}
