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

            // errorMess.Length is read after the null check above only guarded the formatting, so
            // deleteMsg with a null message throws. The free targets a new copy, not the caller's
            // buffer.
            if (deleteMsg && (errorMess.Length > 0))
            {
                SqliteDefinitions.sqlite3_free(CSSqliteDatabase.StringToPointer(errorMess));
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
