/*
 * Declares the native entry points in the sqlite3 library and in kernel32 that the wrapper classes
 * call, and keeps no state. Connections and statements travel as IntPtr handles. SQL text mostly
 * goes as a pointer to a zero-terminated UTF-8 buffer that CSSqliteDatabase builds with HeapAlloc
 * and releases with HeapFree.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;    // DLLImport namespace

namespace SqliteDatabase
{
    public class SqliteDefinitions
    {
        [DllImport("sqlite3.dll")]
        public static extern int sqlite3_open(IntPtr filename, out IntPtr db);

        [DllImport("sqlite3.dll")]
        public static extern int sqlite3_close(IntPtr db);

        /// <summary>
        /// This overload marshals the SQL as ANSI text by default, so CSSqliteDatabase.Compile uses
        /// the UTF-8 pointer overload further down instead.
        /// </summary>
        [DllImport("sqlite3.dll")]
        public static extern int sqlite3_prepare_v2(IntPtr db, string zSql, int nByte, out IntPtr ppStmpt, IntPtr pzTail);

        [DllImport("sqlite3.dll")]
        public static extern int sqlite3_step(IntPtr stmHandle);


        /// <summary>
        /// Sets every bound parameter back to NULL; SqliteStatement calls it after a reset so that
        /// values from one run do not carry into the next.
        /// </summary>
        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_clear_bindings", CallingConvention = CallingConvention.Cdecl)]
        public static extern int clear_bindings(IntPtr hStm);

        [DllImport("sqlite3.dll")]
        public static extern int sqlite3_finalize(IntPtr stmHandle);

        [DllImport("sqlite3.dll")]
        public static extern int sqlite3_column_count(IntPtr stmHandle);

        /// <summary>
        /// Gives the table column that a result column came from, or a null pointer for an
        /// expression such as count(*); a SELECT alias is not returned, so lookups by name match
        /// source names only.
        /// </summary>
        [DllImport("sqlite3.dll")]
        public static extern IntPtr sqlite3_column_origin_name(IntPtr stmHandle, int iCol);

        [DllImport("sqlite3.dll")]
        public static extern int sqlite3_column_type(IntPtr stmHandle, int iCol);

        [DllImport("sqlite3.dll")]
        public static extern int sqlite3_column_int(IntPtr stmHandle, int iCol);

        /// <summary>
        /// The UTF-8 text belongs to the statement and stays valid only until the next step, reset
        /// or finalize, so callers copy it at once.
        /// </summary>
        [DllImport("sqlite3.dll")]
        public static extern IntPtr sqlite3_column_text(IntPtr stmHandle, int iCol);

        [DllImport("sqlite3.dll")]
        public static extern double sqlite3_column_double(IntPtr stmHandle, int iCol);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_parameter_count")]
        public static extern int bind_parameter_count(IntPtr hStm);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_parameter_name")]
        public static extern IntPtr bind_parameter_name(IntPtr hStm, int n);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_blob")]
        public static extern int bind_blob(IntPtr hStm, int n, Byte[] blob, int length, IntPtr freetype);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_double")]
        public static extern int bind_double(IntPtr hStm, int n, Double value);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_int")]
        public static extern int bind_int(IntPtr hStm, int n, int value);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_int64")]
        public static extern int bind_int64(IntPtr hStm, int n, long value);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_null")]
        public static extern int bind_null(IntPtr hStm, int n);

        /// <summary>
        /// With TRANSIENT (-1) as freetype the engine copies the bytes during the call; length
        /// counts bytes, and the array needs no terminator.
        /// </summary>
        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_text")]
        public static extern int bind_text(IntPtr hStm, int n, Byte[] value, int length, IntPtr freetype);

        [DllImport("sqlite3.dll")]
        public static extern int sqlite3_changes(IntPtr i);

        [DllImport("sqlite3")]
        public static extern IntPtr sqlite3_free(IntPtr error);

        [DllImport("Sqlite3.Dll", EntryPoint = "sqlite3_reset")]
        public static extern int sqlite3reset(IntPtr statementhandle);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetLongPathName(
            [MarshalAsAttribute(UnmanagedType.LPTStr)] string path,
            [MarshalAsAttribute(UnmanagedType.LPTStr)] System.Text.StringBuilder longPath,
            int longPathLength);

        [DllImport("kernel32")]
        public static extern IntPtr HeapAlloc(IntPtr heap, UInt32 flags, UInt32 bytes);

        [DllImport("kernel32")]
        public static extern bool HeapFree(IntPtr heap, UInt32 flags, IntPtr block);

        [DllImport("kernel32")]
        public static extern IntPtr GetProcessHeap();

        /// <summary>
        /// Under the default ANSI char set this binds to the byte-counting form, which gives the
        /// byte length up to the first zero byte, as the UTF-8 callers need.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int lstrlen(IntPtr str);

        /// <summary>
        /// Runs each statement in the string in turn; on failure, error receives engine-allocated
        /// text that must be released with sqlite3_free.
        /// </summary>
        [DllImport("sqlite3")]
        public static extern int sqlite3_exec(IntPtr database, IntPtr query, IntPtr callback, IntPtr arguments, out IntPtr error);

        /// <summary>
        /// Returns the connection's message for its latest failed call; the text belongs to the
        /// connection, and callers do not free it.
        /// </summary>
        [DllImport("sqlite3")]
        public static extern IntPtr sqlite3_errmsg(IntPtr database);

        [DllImport("sqlite3")]
        public static extern int sqlite3_prepare_v2(IntPtr database, IntPtr query, int length, out IntPtr statement, out IntPtr tail);

        [DllImport("sqlite3")]
        private static extern IntPtr sqlite3_column_name(IntPtr statement, int columnNumber);

        [DllImport("sqlite3")]
        private static extern IntPtr sqlite3_column_table_name(IntPtr statement, int columnNumber);

        [DllImport("kernel32.dll")]
        public static extern int WritePrivateProfileString(
            string ApplicationName,
            string KeyName,
            string StrValue,
            string FileName
        );



    }
}
