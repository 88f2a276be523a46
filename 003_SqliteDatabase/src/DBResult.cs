using System;

namespace SqliteDatabase
{
    /// <summary>
    /// Outcome of a statement run. On success ErrorCode carries the changed row count rather than
    /// an error code, so check IsSuccess first.
    /// </summary>
    public class DBResult
    {                
        private int nErrorCode;
        private string strMessage;
        private SqliteQueryResult udtResult;
        private bool bIsSuccess;
        
        /// <summary>
        /// Parameterized constructor to initialize data object for query as well as non query function
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="messsage"></param>
        /// <param name="result"></param>
        public DBResult( int errorCode, string messsage, bool isSuccess, SqliteQueryResult result)
        {
            this.nErrorCode = errorCode;
            this.strMessage = messsage;
            this.udtResult = result;
            this.bIsSuccess = isSuccess;
        }

        /// <summary>
        /// Parameterized constructor to initialize data object for non query function
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="messsage"></param>
        public DBResult(int errorCode, string messsage, bool isSuccess)
        {
            this.nErrorCode = errorCode;
            this.strMessage = messsage;
            this.bIsSuccess = isSuccess;
        }

        public int ErrorCode
        {
            get
            {
                return this.nErrorCode;
            }
        }

        public String Message
        {
            get
            {
                return strMessage;
            }
        }

        public SqliteQueryResult Result
        {
            get
            {
                return udtResult;
            }
        }
        /// <summary>
        /// The success status of the DBResult. 
        /// Since the base class provides a flag for the success or failure of execution command, this property is public.
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                return this.bIsSuccess;
            }
        }  
    }
}
