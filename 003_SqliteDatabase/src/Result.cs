using System;

namespace SqliteDatabase
{
    /// <summary>
    /// The values match the engine's column type codes. TEXT and SQLITE3_TEXT share 3, so either
    /// name compares the same.
    /// </summary>
    public enum SqliteTypes
    {
        INTEGER = 1, 
        FLOAT = 2, 
        BLOB = 4, 
        NULL = 5, 
        TEXT = 3, 
        SQLITE3_TEXT = 3
    }

    public enum Access { EXISTS = 0, READWRITE = 1, READ = 2 }

    /// <summary>
    /// indicats a Database Result
    /// </summary>
    public enum Result 
    { 
        OK = 0, 
        ERROR = 1, 
        INTERNAL = 2, 
        PERM = 3, 
        ABORT = 4, 
        BUSY = 5, 
        LOCKED = 6, 
        NOMEM   = 7, 
        READONLY = 8, 
        INTERRUPT = 9, 
        IOERR = 10, 
        CORRUPT = 11, 
        NOTFOUND = 12, 
        FULL = 13, 
        CANTOPEN = 14,
        PROTOCOL = 15, 
        EMPTY = 16, 
        SCHEMA = 17,
        TOOBIG = 18, 
        CONSTRAINT = 19, 
        MISMATCH = 20, 
        MISUSE = 21, 
        NOLFS = 22,
        AUTH = 23, 
        FORMAT = 24, 
        RANGE = 25, 
        NOTADB = 26,
        ROW = 100, 
        DONE = 101,
        NULL_COLUMN = -2
    }

    /// <summary>
    /// DataType flags for the Column of a SqliteQueryResult result
    /// </summary>
    public enum DataType 
    {
        INTEGER = 1, 
        FLOAT = 2, 
        TEXT = 3, 
        BLOB = 4, 
        NULL = 5 
    }

    /// <summary>
    /// statement parameter constants. static should not be needed and specifies that whatever is being bound is 
    /// unchanged. transient should be used in almost all cases. A cast will be necessary to C type (IntPtr) -1 
    /// and (IntPtr) 0. 
    /// </summary>
    public enum Parameter { TRANSIENT = -1, STATIC = 0 };
}
