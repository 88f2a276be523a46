using System;

namespace SqliteDatabase
{
    /// <summary>
    /// Error code plus message text, formatted as "[code]: message" by the three-argument
    /// constructor and stored as given by the two-argument one.
    /// </summary>
    class SqliteException : Exception
    {
        private int nErrCode;
        private string strErrMess;

        public SqliteException(int errorCode, string errorMess, bool deleteMsg)
        {
            this.nErrCode = errorCode;
            this.strErrMess = "[" + errorCode + "]: " + ((errorMess != null) ? errorMess : string.Empty);

            // The message arrives as managed text, so the free targets a new heap copy, not the
            // caller's buffer; that copy belongs to HeapFree. A null message frees nothing.
            if (deleteMsg && !string.IsNullOrEmpty(errorMess))
            {
                SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, CSSqliteDatabase.StringToPointer(errorMess));
            }
        }

        /// <summary>
        /// Initializes the SqliteException object with the specified error code and the error message
        /// </summary>
        /// <param name="errorCode">Error code for the exception generated</param>
        /// <param name="errorMessage">Error message for the exception generated</param>
        public SqliteException(int errorCode, string errorMessage)
        {
            nErrCode = errorCode;
            this.strErrMess = (!String.IsNullOrEmpty(errorMessage)) ? errorMessage : string.Empty;
        }

        public int ErrorCode
        {
            get
            {
                return nErrCode;
            }
        }

        public String ErrorMessage
        {
            get
            {
                return strErrMess;
            }
        }

        public static String ErrorCodeAsString(int nErrCode)
        {
            return null;
        }
    }
}
