/*
 * Exposes the rows of one prepared statement that CSSqliteDatabase.ExecuteQuery has already
 * stepped once, so the first row, if any, is current on arrival and isEof reflects that step. A
 * caller reads columns of the current row by index or by source column name, calls NextRow until
 * EOF turns true, and ends with FinalizeStmt. Only the object marked as owner releases the
 * statement. Typed getters turn SQL NULL into a default that the caller passes in.
 */
using System;

namespace SqliteDatabase
{
    public class SqliteQueryResult
    {
        /// <summary>
        /// Native statement handle; it is IntPtr.Zero for an empty result, after NextRow hits an
        /// error, and after an owner's FinalizeStmt runs.
        /// </summary>
        IntPtr virtualMachinePtr;
        IntPtr databasePtr;
        bool isEof;
        /// <summary>
        /// Read once in the constructor, because a prepared statement's column count does not
        /// change between rows.
        /// </summary>
        int nColumnsCount;
        bool isOwnVM;

        /// <summary>
        /// Non-Parameterized constructor to initialize the data object with the specific value member
        /// </summary>
        public SqliteQueryResult()
        {
            // Empty result for a query that failed: EOF, no columns and no ownership, so
            // FinalizeStmt leaves it alone.
            isEof = true;
            nColumnsCount = 0;
            isOwnVM = false;
        }

        /// <summary>
        /// Copy constructor that copies the contents of another SqliteQueryResult object and takes
        /// over its statement, so only the copy finalizes it
        /// </summary>
        /// <param name="rQuery"></param>
        public SqliteQueryResult(SqliteQueryResult rQuery)
        {
            virtualMachinePtr = rQuery.virtualMachinePtr;
            databasePtr = rQuery.databasePtr;
            isEof = rQuery.isEof;
            nColumnsCount = rQuery.nColumnsCount;
            isOwnVM = rQuery.isOwnVM;
            // The source can still read rows through the shared handle, but its FinalizeStmt
            // becomes a no-op.
            rQuery.isOwnVM = false;
        }

        /// <summary>
        /// Parameterized constructor to initialize the data object with database connection and statement pointer
        /// </summary>
        /// <param name="pDB"></param>
        /// <param name="pVM"></param>
        /// <param name="bEof"></param>
        public SqliteQueryResult(IntPtr pDB, IntPtr pVM, bool bEof)
        {
            isOwnVM = true;
            databasePtr = pDB;
            virtualMachinePtr = pVM;
            isEof = bEof;
            // A statement with no result columns, such as ALTER TABLE, gives 0 here;
            // CSSqliteDatabase.TableExists relies on a positive count to tell that its SELECT
            // compiled.
            nColumnsCount = SqliteDefinitions.sqlite3_column_count(virtualMachinePtr);
        }
        public int FieldsCount
        {
            get
            {
                this.CheckVM();
                return this.nColumnsCount;
            }
        }

        public int GetFieldIndex(string field)
        {
            this.CheckVM();
            // A null name throws here; an empty name skips the scan and gives -1, as does a name
            // that matches no column.
            if (field.Length > 0)
            {
                for (int i = 0; i < this.nColumnsCount; i++)
                {
                    // CompareTo is case-sensitive and culture-aware. Expression columns have no
                    // origin name and never match, and when two columns share a source name, as in
                    // a join, the lowest index wins.
                    if (field.CompareTo(CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_column_origin_name(this.virtualMachinePtr, i))) == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public String GetFieldName(int nCol)
        {
            this.CheckVM();
            // Gives the source column name, not a SELECT alias, and null for an expression column.
            return CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_column_origin_name(this.virtualMachinePtr, nCol));
        }

        public string GetFieldDeclType(int nCol)
        {
            return string.Empty;
        }

        public int GetFieldDataType(int nCol)
        {
            this.CheckVM();

            // Type code of the value in the current row, matching SqliteTypes (for example 5 for
            // NULL); a column can change type from row to row.
            return SqliteDefinitions.sqlite3_column_type(this.virtualMachinePtr,nCol);
        }

        public string GetFieldValue(int fieldIndex)
        {
            this.CheckVM();

            int nType = SqliteDefinitions.sqlite3_column_type(this.virtualMachinePtr, fieldIndex);
            // INTEGER and TEXT come back as the engine's text, so 42 becomes "42". BLOB and NULL
            // fall to the default and give "", so NULL and an empty string look the same here.
            switch (nType)
            {
                case (int)SqliteTypes.INTEGER:
                    return CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_column_text(this.virtualMachinePtr, fieldIndex)); 

                case (int)SqliteTypes.FLOAT:
                    // Convert.ToString uses the current culture, so 2.5 can come back as "2,5".
                    return Convert.ToString(SqliteDefinitions.sqlite3_column_double(this.virtualMachinePtr, fieldIndex));

                case (int)SqliteTypes.SQLITE3_TEXT:
                    return CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_column_text(this.virtualMachinePtr, fieldIndex));

                default:
                    return "";
            }
        }

        public string GetFieldValue(string fieldName)
        {
            int fieldIndex = this.GetFieldIndex(fieldName);
            // There is no type check here, so a NULL value gives a null pointer and thus null,
            // unlike the "" of the index overload.
            return CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_column_text(this.virtualMachinePtr, fieldIndex));
        }

        public int GetIntField(int fieldIndex, int nullValue)
        {
            if (this.GetFieldDataType(fieldIndex) == (int)SqliteTypes.NULL)
            {
                return nullValue;
            }
            // The engine converts non-integer values, so REAL 3.7 gives 3 and non-numeric text
            // gives 0.
            return SqliteDefinitions.sqlite3_column_int(this.virtualMachinePtr, fieldIndex);
        }

        public int GetIntField(string fieldName, int nNullValue)
        {
            int fieldIndex = this.GetFieldIndex(fieldName);
            return this.GetIntField(fieldIndex, nNullValue);
        }

        public double GetFloatField(int fieldIndex, Double fNullValue)
        {
            if (this.GetFieldDataType(fieldIndex) == (int)SqliteTypes.NULL)
            {
                return fNullValue;
            }
            return SqliteDefinitions.sqlite3_column_double(this.virtualMachinePtr, fieldIndex);
        }

        public Double GetFloatField(string fieldName, Double fNullValue)
        {
            int fieldIndex = this.GetFieldIndex(fieldName);
            return this.GetFloatField(fieldIndex, fNullValue);
        }

        public string GetStringField(int nField, String szNullValue)
        {
            // Unlike GetFieldValue, this keeps NULL apart from an empty string by returning the
            // caller's default.
            if (this.GetFieldDataType(nField) == (int)SqliteTypes.NULL)
            {
                return szNullValue;
            }
            return CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_column_text(this.virtualMachinePtr, nField));
        }

        public string GetStringField(string fieldName, String szNullValue)
        {
            int nField = this.GetFieldIndex(fieldName);
            return this.GetStringField(nField, szNullValue);
        }

        public string getBlobField(int nField, int nLen)
        {
            return "";
        }

        public string GetBlobField(string fieldName, int nLen)
        {
            return "";
        }

        public bool IsFieldNull(int fieldIndex)
        {
            return (this.GetFieldDataType(fieldIndex) == (int)SqliteTypes.NULL); 
        }

        /// <summary>
        /// Returns 1 when the named column's value is NULL, 0 when it is not, and -1 when no column
        /// has that name.
        /// </summary>
        public int IsFieldNull(string fieldName)
        {
            this.CheckVM();

            // A null name returns -1 without throwing, unlike GetFieldIndex; otherwise the
            // matching rules are the same as there.
            if (fieldName != null)
            {
                for (int i = 0; i < this.nColumnsCount; i++)
                {
                    string strColName = CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_column_origin_name(this.virtualMachinePtr, i));

                    if (fieldName.CompareTo(strColName) == 0)
                    {
                        return this.IsFieldNull(i) ? 1 : 0;
                    }
                }
            }
            return -1; 
        }

        public bool EOF()
        {
            this.CheckVM();
            return this.isEof;
        }

        /// <summary>
        /// Steps one row. DONE sets EOF. Errors finalize the statement, clear the pointer and set
        /// EOF, so the released handle is not used again.
        /// </summary>
        public void NextRow()
        {
            this.CheckVM();
            int result = SqliteDefinitions.sqlite3_step(this.virtualMachinePtr);

            switch (result)
            {
                case (int)Result.DONE:
                    {
                        this.isEof = true;
                        break;
                    }

                case (int)Result.CORRUPT:
                    {
                        result = SqliteDefinitions.sqlite3_finalize(this.virtualMachinePtr);
                        // Clearing the handle keeps a later FinalizeStmt from releasing it twice;
                        // sqlite3_finalize on a null pointer does nothing.
                        this.virtualMachinePtr = IntPtr.Zero;
                        this.isEof = true;
                        break;
                    }

                case (int)Result.ROW:
                    {
                        break;
                    }

                default:
                    {
                        result = SqliteDefinitions.sqlite3_finalize(this.virtualMachinePtr);
                        CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_errmsg(this.databasePtr));
                        this.virtualMachinePtr = IntPtr.Zero;
                        this.isEof = true;
                        break;
                    }
            }

        }
       
        /// <summary>
        /// Finalizes the virtual machine ptr
        /// </summary>
        public void FinalizeStmt()
        {
            // A default-constructed result, or one whose ownership passed to a copy, skips the
            // release.
            if (this.isOwnVM)
            {
                int result;
                SqliteDefinitions.sqlite3reset(this.virtualMachinePtr);
                result = SqliteDefinitions.sqlite3_finalize(this.virtualMachinePtr);
                // Finalize repeats the error of the statement's last failed step, so a non-OK code
                // here can come from an earlier step rather than from the release.
                if (result != (int)Result.OK)
                {
                    string strErrVal = string.Empty;
                    strErrVal = CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_errmsg(this.databasePtr));
                    // The engine releases the statement even when finalize reports an error.
                    this.virtualMachinePtr = IntPtr.Zero;
                    return;
                }
                this.virtualMachinePtr = IntPtr.Zero;
            }
        }

        private void CheckVM()
        {

        }

    }
}
