using System;
using System.Text;
using System.Runtime.InteropServices; // DLLImport namespace

namespace SqliteDatabase
{
    public class CSSqliteDatabase
    
    {
        private string                  strLastError;
        private IntPtr                 m_DB = IntPtr.Zero;
        private int                     initialised;

        
        /// <summary>
        /// Converts the query to a NUL-terminated UTF-8 buffer on the process heap and prepares it
        /// against the open connection. The buffer is freed right after prepare, so the statement
        /// must not depend on it. A failed prepare leaves pStmt as whatever the engine wrote, which
        /// callers then step or finalize unchecked.
        /// </summary>
        private IntPtr Compile(string query)
        {
            IntPtr pStmt = IntPtr.Zero;
            // Length passed to prepare is the byte count up to the first zero byte, as returned by
            // lstrlen, not the managed string length; for a query of 10 ASCII characters this is
            // 10.
            IntPtr queryPtr = StringToPointer(query);

            IntPtr tailPtr = IntPtr.Zero;
            SqliteDefinitions.sqlite3_prepare_v2(
                m_DB,
                queryPtr,
                GetPointerLength(queryPtr),
                out pStmt,
                out tailPtr);
            SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, queryPtr);
            queryPtr = IntPtr.Zero;
            return pStmt;
        }

        /// <summary>
        /// Mode 1 returns the count of tables with this name in sqlite_master (0 or 1), or -1 when
        /// no column comes back. Mode 2 selects from the table and, when its column count is
        /// exactly 6, or 7 for FILE_TABLE_TEMP, adds the BKSET_LMD and SYNC_DATE columns. Any other
        /// mode returns 1 without touching the database.
        /// </summary>
        public int TableExists(string tableName, int nCheckExtraColumn)
        {
            string szSQL = string.Empty;
            int nFieldValue = -1;

            SqliteQueryResult selectQueryResult = null;
            if (nCheckExtraColumn == 1)
            {
                // Single quotes are doubled so the name stays inside the string literal; a null
                // name becomes an empty name.
                szSQL = "select count(*) from sqlite_master where type ='table' and name ='" + (tableName ?? string.Empty).Replace("'", "''") + "';";
                selectQueryResult = this.ExecuteQuery(szSQL);

                // Both checks must hold to bail out, so an empty result that still reports a
                // column goes on to read field 0.
                if (selectQueryResult.EOF() && selectQueryResult.FieldsCount < 1)
                {
                    selectQueryResult.FinalizeStmt();
                    return -1;
                }
                string value = selectQueryResult.GetFieldValue(0);
                selectQueryResult.FinalizeStmt();

                // The count comes back as text and is parsed here; an empty value makes
                // Convert.ToInt32 throw.
                return Convert.ToInt32(value);
            }
            else if (nCheckExtraColumn == 2)
            {
                // Double quotes are doubled and the name wrapped in them so it is used as a quoted
                // identifier in both the select and the ALTER statements.
                string quotedName = "\"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\"";
                szSQL = "select * from " + quotedName + ";";
                selectQueryResult = this.ExecuteQuery(szSQL);

                // A failed select returns the default result, whose column count is 0, so a
                // missing table returns -1 here.
                if (selectQueryResult.FieldsCount < 1)
                {
                    selectQueryResult.FinalizeStmt();
                    return -1;
                }

                // This compares the raw tableName, so a null name throws here even though the
                // quoting above tolerated null.
                nFieldValue = tableName.CompareTo("FILE_TABLE_TEMP") == 0 ? 7 : 6;
                // Only the exact pre-upgrade column count triggers the ALTERs; once the two
                // columns exist the count is 8 or 9 and nothing is added again.
                if (selectQueryResult.FieldsCount == nFieldValue)
                {
                    // The select is finalized first, so the table is not locked by it. ALTER is
                    // run through ExecuteQuery, so it runs on the first step; the returned
                    // result is finalized at once to release the statement.
                    selectQueryResult.FinalizeStmt();
                    szSQL = string.Format("ALTER TABLE {0} ADD COLUMN BKSET_LMD char(50) " +
                    "DEFAULT 'NA';", quotedName);
                    selectQueryResult = this.ExecuteQuery(szSQL);
                    selectQueryResult.FinalizeStmt();

                    szSQL = string.Format("ALTER TABLE {0} ADD COLUMN SYNC_DATE char(50) " +
                        "DEFAULT 'NA';", quotedName);
                    selectQueryResult = this.ExecuteQuery(szSQL);
                    selectQueryResult.FinalizeStmt();

                    return 1;
                }
                selectQueryResult.FinalizeStmt();
            }
            return 1;
        }

        /// <summary>
        /// Execute the insert,update or deletet query
        /// </summary>
        /// <param name="query">insert,update or deletet query</param>
        /// <returns>DBResult data object containing the execution result</returns>
        public DBResult ExecuteDML(string query)
        {
            IntPtr error = IntPtr.Zero;
            IntPtr queryPtr = StringToPointer(query);
            int result = -1;
            DBResult sqlResult = null;
            bool bIsSuccess = false;
            string strError = string.Empty;

            try
            {
                if (m_DB != IntPtr.Zero)
                {
                    result = SqliteDefinitions.sqlite3_exec(m_DB, queryPtr, IntPtr.Zero, IntPtr.Zero, out error);
                    // The buffer is freed before the result is checked so it is released whether
                    // exec succeeded or not.
                    SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, queryPtr);
                    queryPtr = IntPtr.Zero;
                    if (result == (int)Result.OK)
                    {
                        bIsSuccess = true;
                        result = SqliteDefinitions.sqlite3_changes(m_DB);
                    }
                    else
                    {
                        bIsSuccess = false;
                        result = (int)Result.ERROR;
                        // The engine allocated the message, so it is freed with sqlite3_free.
                        strError = CSSqliteDatabase.PointerToString(error);
                        SqliteDefinitions.sqlite3_free(error);
                    }
                }
                else
                {
                    SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, queryPtr);
                    queryPtr = IntPtr.Zero;
                    result = (int)Result.MISUSE;
                    bIsSuccess = false;
                }
                sqlResult = new DBResult(result, strError, bIsSuccess);
            }
            catch (Exception ex)
            {
                sqlResult = new DBResult((int)Result.ERROR, ex.Message, false);
            }
            return sqlResult;

        }

        /// <summary>
        /// Execute the select query
        /// </summary>
        /// <param name="query">the select query</param>
        /// <returns>DBResult data object containing the execution result</returns>
        public SqliteQueryResult ExecuteQuery(string query)
        {
            int nRetval = -1;

            IntPtr pStatement = Compile(query);

            nRetval = SqliteDefinitions.sqlite3_step(pStatement);
            // A statement that finished with DONE, such as DDL or an empty select, is returned
            // already at EOF.
            bool isEof = nRetval != (int)Result.ROW;
            if (nRetval == (int)Result.DONE || nRetval == (int)Result.ROW)
            {
                return new SqliteQueryResult(m_DB, pStatement, isEof);
                
            }
            else
            {
                nRetval = SqliteDefinitions.sqlite3_finalize(pStatement);
                this.LastError = CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_errmsg(m_DB));
            }

            return new SqliteQueryResult();
        }

        /// <summary>
        /// Returns the first column of the first row parsed as int, or 0 when there is no row or
        /// the value is NULL or not a whole number; the statement is always finalized.
        /// </summary>
        public int ExecuteScalar(string query)
        {
            SqliteQueryResult result = this.ExecuteQuery(query);

            int value = 0;
            if (!result.EOF())
            {
                Int32.TryParse(result.GetFieldValue(0), out value);
            }
            result.FinalizeStmt();
            return value;
        }

        /// <summary>
        /// Closes the database
        /// </summary>
        /// <returns></returns>
        public int CloseDataBase()
        {
            try
            {
                
                int   retval = SqliteDefinitions.sqlite3_close(m_DB);
                
                if (retval == (int)Result.OK)
                {
                    m_DB = IntPtr.Zero;
                }
                else
                {
                    this.LastError = CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_errmsg(m_DB));
                }
                return retval;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns the last error message
        /// </summary>
        /// <returns></returns>
        public string GetLastError()
        {
            if  (strLastError != null )
            {
                return strLastError;
            }

            return null;
        }

        /// <summary>
        /// Replacing the message hands a fresh heap copy of the old text to HeapFree, which owns
        /// such buffers; exceptions from that are swallowed.
        /// </summary>
        public string LastError
        {
            get
            {
                return strLastError;
            }
            set
            {
                try
                {
                    if (strLastError != null)
                    {
                        SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, StringToPointer(strLastError));
                    }                    
                }
                catch ( Exception )
                {                    
                }
                strLastError = value;
            }
        }
       
        /// <summary>
        /// Same as the LastError setter, except it reports -1 and keeps the old message when
        /// freeing throws, and 1 otherwise.
        /// </summary>
        public int SetLastError(string lastErr)
        {
            try
            {
                if (strLastError != null)
                {
                    SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, StringToPointer(strLastError));
                }                
            }
            catch (Exception )
            {
                return -1;
            }
            strLastError = lastErr;
            return 1;
        }

        /// <summary>
        /// Opens a database connection for the specified database path
        /// </summary>
        /// <param name="databasePath">Path of the database to be connected with</param>
        /// <returns>Database connection status</returns>
        public int OpenDataBase(string databasePath)
        {
            IntPtr databasePathPtr = CSSqliteDatabase.StringToPointer(databasePath);

            int result = SqliteDefinitions.sqlite3_open(databasePathPtr, out m_DB);

            SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, databasePathPtr);
            databasePathPtr = IntPtr.Zero;

            if (result != (int)Result.OK)
            {
                this.LastError = CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_errmsg(m_DB));
                // The engine hands back a handle even when the open fails; it is closed so that
                // later calls see no open connection.
                SqliteDefinitions.sqlite3_close(m_DB);
                m_DB = IntPtr.Zero;
            }
            return result;
        }

        public int Initialised
        {
            get { return initialised; }
            set { initialised = value; }
        }

        public SqliteStatement CompileStatement(string query)
        {
            CheckDB();
            IntPtr pStmt = Compile(query);

            return new SqliteStatement(m_DB, pStmt);
        }

        public void CheckDB()
        {
        }

        /// <summary>
        /// Returns a heap buffer of UTF-8 bytes plus one trailing zero that the caller must free
        /// with HeapFree on the process heap, or IntPtr.Zero for null. For "abc" it allocates 4
        /// bytes.
        /// </summary>
        public static IntPtr StringToPointer(string stringToConvert)
        {
            if (stringToConvert == null)
            {
                return IntPtr.Zero;
            }

            // Get the byte length of string to convert to UTF-8
            Encoding encoding = Encoding.UTF8;
            Byte[] stringBytes = encoding.GetBytes(stringToConvert);
            int convertedStringLength = stringBytes.Length + 1;

            // Allocate a heap space to hold the new string and its bytes and its null terminating string
            IntPtr convertedStringPtr = SqliteDefinitions.HeapAlloc(SqliteDefinitions.GetProcessHeap(), 0, (uint)convertedStringLength);

            // Copy the bytes of the string onto its allocated heap memory
            Marshal.Copy(stringBytes, 0, convertedStringPtr, stringBytes.Length);

            // Now write the null string
            Marshal.WriteByte(convertedStringPtr, stringBytes.Length, 0);

            // Return the heap address of the converted string
            return convertedStringPtr;
        }

        /// <summary>
        /// Counts bytes before the first zero with lstrlen; zero for a null pointer.
        /// </summary>
        private static int GetPointerLength(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return 0;
            }
            return SqliteDefinitions.lstrlen(ptr);
        }

        /// <summary>
        /// Copies a NUL-terminated UTF-8 string from native memory without freeing it; null in
        /// gives null out. The source stays owned by the engine and may be overwritten by the next
        /// call on the same connection.
        /// </summary>
        public static string PointerToString(IntPtr pointerToConvert)
        {
            if (pointerToConvert == IntPtr.Zero)
            {
                return null;
            }

            Encoding encoding = Encoding.UTF8;

            int stringLength = GetPointerLength(pointerToConvert);
            byte[] stringBytes = new byte[stringLength];

            Marshal.Copy(pointerToConvert, stringBytes, 0, stringLength);

            return encoding.GetString(stringBytes, 0, stringLength);
        }

    }
}
