/*
 * Holds integer and string constants shared by the library's callers. Because they are declared
 * const, each value is compiled into every place that reads it, so a changed value only takes
 * effect in code that is rebuilt.
 */
namespace SqliteDatabase
{
    public class DBConstants
    {
        public const int ID_PORTABLE = 2;
        public const int MAX_UNI_PATH = 1024;
        public const int LDB_NOERROR = 0;
        public const int CRC_OFFSET_INFO_MAX_SIZE = 40;
        public const int MD4_SUM_LENGTH = 16;
        // Master database error codes
        public const int MASTER_DATABASE_DOESNOT_EXITS = -1001;
        /// <summary>
        /// Together with the -1001 code above, these codes sit in a negative range apart from the
        /// engine's positive Result codes.
        /// </summary>
        public const int MASTER_DATABASE_SCHEMA_DOESNOT_EXITS = -1002;

        // Constants
        public const int SQLITE_CONSTRAINT = 19;
        public const string SMALL_FILE_HEADER = "IB_SMALL:";
        public const string HEAD_TAG = "IB_HEAD";
        public const string POSTFIX_BACKUP_CHK = ".chk";
        public const string POSTFIX_BACKUP_CHK_FILE = "_.chk";
        public const string INTERMEDIATE_THUMB_STRING = "_THINT";
        public const string SMALL_THUMB_STRING = "_THSML";
        public const string TINY_THUMB_STRING = "_THTIN";
        public const string VIDEO_THUMB_STRING = "_THVID";
        public const string VER_HEAD = ":IBVER";
        public const string IB_VERSION = ".ibvn";
    }
}
