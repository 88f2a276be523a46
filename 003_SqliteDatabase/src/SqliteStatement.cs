/*
 * Runs one compiled statement repeatedly with different parameter values. A caller binds values by
 * 1-based parameter index with the Bind overloads or BindNull, then calls ExecuteDML. After a
 * successful run the statement is reset and its bindings cleared, ready for the next set, and
 * FinalizeStatement releases it at the end. Binding failures are thrown as SqliteException, while
 * ExecuteDML, Reset and FinalizeStatement report through return codes or swallow errors.
 */
using System;
using System.Text;
using System.Runtime.InteropServices; // DLLImport namespace

namespace SqliteDatabase
{
    public class SqliteStatement
    {
        private IntPtr mDatabasePtr;
        private IntPtr mVirtualMachinePtr;

        /// <summary>
        /// Both objects then hold the same native statement, and nothing records which one
        /// finalizes it.
        /// </summary>
        public SqliteStatement(SqliteStatement statement)
        {
            mDatabasePtr = statement.mDatabasePtr;
            mVirtualMachinePtr = statement.mVirtualMachinePtr;
        }
        public SqliteStatement(IntPtr databasePtr, IntPtr virtualMachinePtr)
        {
            this.mDatabasePtr = databasePtr;
            this.mVirtualMachinePtr = virtualMachinePtr;
        }
        public int ExecuteDML()
        {
            string strErrVal = string.Empty;
            int result = (int)Result.ERROR;
            try
            {
                result = SqliteDefinitions.sqlite3_step(this.mVirtualMachinePtr);
                if (result == (int)Result.DONE)
                {
                    // Count of rows changed by the latest INSERT, UPDATE or DELETE on this
                    // connection, for example 3 for an UPDATE that touched three rows.
                    int nChanges = SqliteDefinitions.sqlite3_changes(this.mDatabasePtr);

                    result = SqliteDefinitions.sqlite3reset(this.mVirtualMachinePtr);
                    if (result != (int)Result.OK)
                    {
                        strErrVal = CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_errmsg(this.mDatabasePtr));
                    }
                    SqliteDefinitions.clear_bindings(this.mVirtualMachinePtr);
                    return nChanges;
                }

                // Reached when the step gave ROW or an error. After ROW the reset returns 0, and
                // after a failed step it returns that step's code, for example 19 for a constraint
                // failure. Bindings are kept on this path.
                result = SqliteDefinitions.sqlite3reset(this.mVirtualMachinePtr);
                strErrVal = CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_errmsg(this.mDatabasePtr));
                // Only this exact message text maps to -2; any other message returns the reset
                // code.
                if (strErrVal.CompareTo("ibfile.DIRID may not be NULL") == 0)
                {
                    return -2;
                }

                return result;
            }
            catch (Exception ex)
            {
                // Returns the last stored code, which is Result.ERROR (1) if the step never
                // returned.
                return result;
            }
        }
        /// <summary>
        /// TRANSIENT makes the engine copy the bytes, so the managed array can be collected after
        /// the call. Bind errors are thrown to the caller, so no statement runs with a missing
        /// binding.
        /// </summary>
        public void Bind(int param, string text)
        {
            // A null text throws from GetBytes before any binding. The length passed is in bytes,
            // for example 2 for "é".
            Byte[] chars = Encoding.UTF8.GetBytes(text);
            int utfLength = Encoding.UTF8.GetByteCount(text);
            try
            {
                int result = SqliteDefinitions.bind_text(this.mVirtualMachinePtr, param, chars, utfLength, new IntPtr((int)Parameter.TRANSIENT));
                if (result != (int)Result.OK)
                {
                    throw new SqliteException(result, "Error binding text param", false);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public void Bind(int param, int number)
        {
            try
            {
                int result = SqliteDefinitions.bind_int(this.mVirtualMachinePtr, param, number);
                if (result != (int)Result.OK)
                {
                    throw new SqliteException(result, "Error binding int param", false);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public void Bind(int param, double doubleValue)
        {
            try
            {
                int result = SqliteDefinitions.bind_double(this.mVirtualMachinePtr, param, doubleValue);
                if (result != (int)Result.OK)
                {
                    throw new SqliteException(result, "Error binding double param", false);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public void Bind(int param, ref string blobValue, int length)
        {
            try
            {
                int utfLength = Encoding.UTF8.GetByteCount(blobValue);
                
                // Stores the string's UTF-8 bytes as a BLOB value, with the byte count computed
                // from the string.
                int ret = SqliteDefinitions.bind_blob(this.mVirtualMachinePtr, param, Encoding.UTF8.GetBytes(blobValue), utfLength, new IntPtr((int)Parameter.TRANSIENT));

                if (ret != (int)Result.OK)
                {
                    throw new SqliteException(ret, "Error binding blob param", false);
                }
            }
            catch
            {
                throw;
            }
        }

        public void BindNull(int param)
        {
            try
            {
                // Binds SQL NULL, the same value that clear_bindings leaves behind.
                int result = SqliteDefinitions.bind_null(this.mVirtualMachinePtr, param);
                if (result != (int)Result.OK)
                {
                    throw new SqliteException(result, "Error binding NULL param", false);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public void Reset()
        {
            try
            {
                // A failed reset, which repeats the last step's error, is thrown and then caught
                // below, so callers never see it; bindings are cleared only when the reset
                // succeeds.
                int result = SqliteDefinitions.sqlite3reset(this.mVirtualMachinePtr);
                if (result != (int)Result.OK)
                {
                    string strError = CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_errmsg(this.mDatabasePtr));
                    throw new SqliteException(result, strError, false);
                }
                SqliteDefinitions.clear_bindings(this.mVirtualMachinePtr);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Finalizes the statement
        /// </summary>
        public void FinalizeStatement()
        {
            try
            {
                // A second call finds the handle zero and throws internally; the catch swallows
                // that exception, so repeat calls have no effect.
                if (this.mVirtualMachinePtr != IntPtr.Zero)
                {
                    int result = SqliteDefinitions.sqlite3_finalize(this.mVirtualMachinePtr);
                    if (result != (int)Result.OK)
                    {
                        string strErrVal = string.Empty;
                        strErrVal = CSSqliteDatabase.PointerToString(SqliteDefinitions.sqlite3_errmsg(this.mDatabasePtr));
                    }
                    // Cleared whatever finalize returned, since the engine releases the statement
                    // even when it reports an error.
                    this.mVirtualMachinePtr = IntPtr.Zero;
                }
                else
                {
                    throw new SqliteException(1, "Null Virtual Machine pointer", false);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void CheckDB()
        {
        }

        private void CheckVM()
        {
        }

    }
}
