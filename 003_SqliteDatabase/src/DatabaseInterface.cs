/*
 * Keeps a SQLite index of folders (ibfolder) and files (ibfile), fed through time-named staging
 * files whose FILE_TABLE_TEMP rows mark INSERT, UPDATE, THUMBUP, RENAME or DELETE. The Initialize
 * methods open the main file or a new staging file on mDBWrapper, and InsertRecord, DeleteRecord
 * and UpdateRecord stage rows in one exclusive transaction, begun by a call with 1 and committed
 * by a call with 2. CleanupDataBase merges each staging file via MergeTempDBandMasterDB and
 * UpdateMasterDataBaseWorker, one pass per operation. FindFirst calls leave a cursor in mQueryObj
 * for FindNext; other methods search, rebuild the index from disk or migrate an older table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;

namespace SqliteDatabase
{
    /// <summary>
    /// Holds one connection plus the compiled statements and cursor that its methods hand from call
    /// to call, so an instance works on one open database at a time; the static fields below are
    /// shared by every instance in the process.
    /// </summary>
    public class DatabaseInterface
    {
        #region Private Variables
        /// <summary>
        /// Number of loop passes between one-millisecond sleeps in the delete pass of the merge.
        /// </summary>
        private const int MAX_SLEEP_CNT = 10;
        /// <summary>
        /// Name of the file that GetIBWinPath reads from the folder found in the registry; set in
        /// the constructor.
        /// </summary>
        private string IBLOCAL_PATH_FILE_NAME = string.Empty;
        /// <summary>
        /// Open result of the last InitializeDataBase call, 0 on success; static, so a call on any
        /// instance overwrites it.
        /// </summary>
        private static int nResultInitDB = -1;
        private static long timevalue = 0;//To Track file names with identical "LAST MODIFIED DATE" and "FILE  SIZE"
        /// <summary>
        /// Row counter for the one-millisecond pauses of the merge's delete pass; static, so the
        /// count carries over from one merge to the next and a merge's first pause may come before
        /// its tenth row.
        /// </summary>
        private static int nLoopCntUpdtMstr = 0;
        /// <summary>
        /// Running count of merge steps whose statement returned 1; static and only ever increased
        /// in this class, so it totals across merges and instances.
        /// </summary>
        private static long lInsertedFileCount = 0;
        /// <summary>
        /// Kind of the current rename or delete row in the merge, parsed from FILE_OR_FOLDER: 0 for
        /// a file, any other value for a folder.
        /// </summary>
        private static int flagUpdtMstr;
        /// <summary>
        /// Last status seen by the merge worker: first the open result of the main file, then each
        /// bind helper's return code.
        /// </summary>
        private static int nResultUpdtMstr;
        /// <summary>
        /// Public static result of the last MergeTempDBandMasterDB call: the open result, the
        /// close result, or ERROR after a failed merge. It is shared across all instances.
        /// </summary>
        public static int nResultMergeMstrDB = -1;
        /// <summary>
        /// Connection opened by the Initialize and OpenDatabase calls: the main database in mode 1,
        /// or the newest staging file otherwise. The Record, Find and search methods all run on it.
        /// </summary>
        private CSSqliteDatabase mDBWrapper = null;
        /// <summary>
        /// Cursor left by FindFirstItem, FindFirstSyncItem, GetFolderSize and the search methods;
        /// FindNextItem and FindNextSyncItem step it, and starting a new listing replaces it.
        /// </summary>
        private SqliteQueryResult mQueryObj = null;
        /// <summary>
        /// Staging insert statement shared by InsertRecord, DeleteRecord and RenameRecord; the
        /// wrapper's Initialised flag tells whether it is compiled inside an open transaction.
        /// </summary>
        private SqliteStatement mStatement = null;
        /// <summary>
        /// UpdateRecord's own compiled staging insert, kept apart from mStatement but tied to the
        /// same Initialised flag on the wrapper.
        /// </summary>
        private SqliteStatement mStatement_update = null;
        string strDatabasePath;
        string strDatabaseName;
        private string strFinalRec;
        private string strFinalDelRec;
        /// <summary>
        /// Folder under which WriteTrace places its trace file.
        /// </summary>
        private string strAppPath;
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the paths and creates the wrapper objects; no database is opened until an
        /// Initialize or Open method is called.
        /// </summary>
        public DatabaseInterface(string dbPath, string dbName, string sAppPath)
        {
            mDBWrapper = new CSSqliteDatabase();
            mQueryObj = new SqliteQueryResult();
            strDatabasePath = dbPath;
            strDatabaseName = dbName;
            IBLOCAL_PATH_FILE_NAME = "IBLocalAppPath.txt";
            strAppPath = sAppPath;
        }

        public string DatabaseName
        {
            get
            {
                return strDatabaseName;
            }

            set
            {
                strDatabaseName = value;
            }
        }

        public string DatabaseFile
        {
            get
            {
                return (DataBasePath + DatabaseName + @".ibds");
            }
        }

        public string DataBasePath
        {
            get
            {
                return strDatabasePath;
            }

            set
            {
                strDatabasePath = value;
            }
        }

        /// <summary>
        /// Checked by Migrate after each row; setting it true commits the current page and ends the
        /// run, leaving offset at the next row for a later call.
        /// </summary>
        public bool StopMigration
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Mode 1 opens the main database and creates its two tables when missing; any other mode
        /// creates a new staging file in masterDBPath, named by the current time, with ".templdb"
        /// for mode 2 and ".ibt" otherwise. Open and create failures are only traced; false is
        /// returned only when a SqliteException escapes, with errorCode 1, and otherwise errorCode
        /// ends at 0.
        /// </summary>
        public bool InitializeDataBase(string appName, string masterDBPath, string mainDBName, int isListingCGI, ref int errorCode)
        {
            string szTempMasterDBpath = string.Empty;
            string sTraceMessage = string.Empty;
            DBResult Result = null;
            try
            {
                if (isListingCGI == 1)
                {

                    // No separator is inserted, so masterDBPath must end in one.
                    szTempMasterDBpath = string.Format(@"{0}{1}", masterDBPath, mainDBName);

                    nResultInitDB = mDBWrapper.OpenDataBase(szTempMasterDBpath);
                    if (nResultInitDB == 0)
                    {
                        // CreateUserDB leaves a file that already has ibfolder untouched, so
                        // reopening an existing main database keeps its rows.
                        if (!CreateUserDB(szTempMasterDBpath, mDBWrapper))
                        {
                            sTraceMessage = string.Format(@"[ERROR] Unable to open mdb: error string: {0} db path = {1}", mDBWrapper.LastError, szTempMasterDBpath);
                            WriteTrace(sTraceMessage);
                        }
                    }
                    else
                    {
                        sTraceMessage = string.Format(@"[ERROR] Unable to open mdb: error string: {0} db path = {1}", mDBWrapper.LastError, szTempMasterDBpath);
                        WriteTrace(sTraceMessage);
                    }

                    if (nResultInitDB == 0)
                    {
                        // case_sensitive_like makes LIKE compare case, so the path patterns of the
                        // listing queries tell "A.txt" from "a.txt"; a positive cache_size counts
                        // pages, so the cache holds one page.
                        mDBWrapper.ExecuteDML(@"PRAGMA case_sensitive_like = 1;");
                        mDBWrapper.ExecuteDML(@"pragma cache_size = 1;");
                    }
                }
                else
                {
                    szTempMasterDBpath = null;

                    string sDBFileName = string.Empty;

                    // A ".templdb" name contains no ".ibt", so CleanupDataBase never picks such a
                    // file up for merging.
                    if (isListingCGI == 2)
                    {
                        // The file name comes from the date and time to the millisecond, for
                        // example 2026_12_1_14_5_9_250.templdb at 14:05:09.250 on 2026/12/01.
                        sDBFileName = System.DateTime.Now.ToString("yyyy_M_d_H_m_s_fff") + ".templdb";
                    }
                    else
                    {
                        sDBFileName = System.DateTime.Now.ToString("yyyy_M_d_H_m_s_fff") + ".ibt";
                    };

                    szTempMasterDBpath = masterDBPath + sDBFileName;

                    // Two calls in the same millisecond produce the same name; the open then finds
                    // the existing file and the table check below keeps its table.
                    nResultInitDB = mDBWrapper.OpenDataBase(szTempMasterDBpath);
                    // A leftover error text is traced and cleared so the LastError shown in the
                    // messages below reflects only this open.
                    if (!string.IsNullOrEmpty(mDBWrapper.LastError))
                    {
                        WriteTrace("After Execute DML: " + mDBWrapper.LastError);
                        mDBWrapper.LastError = string.Empty;
                    }


                    if (nResultInitDB != 0)
                    {
                        sTraceMessage = string.Format(@"[ERROR] Unable to open ibt: error string: {0}", mDBWrapper.LastError);
                        WriteTrace(sTraceMessage);
                    }
                    else
                    {
                        // A result of 0 from the mode-1 check leads to creating the table; the
                        // mode-2 call on the other branch has its result ignored and the open
                        // counts as a success.
                        if ((mDBWrapper.TableExists("FILE_TABLE_TEMP",1) == 0))
                        {
                            // WAL journal mode is set only on this branch, where the staging table
                            // is new.
                            mDBWrapper.ExecuteDML("PRAGMA journal_mode = WAL;");

                            // The column order matters. The merge reads these 12 columns by
                            // position: 0 path, 1 lmd, 2 size, 5 file/folder flag, 6 operation,
                            // 7–10 backup-set data, 11 thumb.
                            Result = mDBWrapper.ExecuteDML(@"CREATE TABLE FILE_TABLE_TEMP(FILEPATH char(1024)primary key,FILE_LMD char(1024),FILE_SIZE __int64, ENC_METHOD char(3), ENC_PSWD char(300),FILE_OR_FOLDER integer DEFAULT 0,OPERATION_TYPE char(32),BKSET_LMD char(50), SYNC_DATE char(50),BACKUP_STATUS integer DEFAULT 0,BKSET_NAME char(50),THUMB integer DEFAULT 0);");

                            if (!Result.IsSuccess)
                            {
                                sTraceMessage = string.Format(@"[ERROR] Unable to create file tb: error string: {0} for db path: {1}", mDBWrapper.LastError, szTempMasterDBpath);
                                WriteTrace(sTraceMessage);
                            }
                        }
                        else
                        {
                            mDBWrapper.TableExists("FILE_TABLE_TEMP", 2);
                            nResultInitDB = 0;
                        }
                        if (nResultInitDB == 0)
                        {
                            mDBWrapper.ExecuteDML(@"PRAGMA case_sensitive_like = 1;");
                            mDBWrapper.ExecuteDML(@"pragma cache_size = 1;");
                        }
                    }

                }

                // The normal path leaves errorCode at 0 whatever it held on entry.
                if (errorCode != 0)
                    errorCode = 0;

                szTempMasterDBpath = string.Empty;
                sTraceMessage = string.Empty;
                return true;
            }
            catch (SqliteException ex)
            {
                errorCode = 1;
                WriteTrace("[Failed]Error in InitializeDataBase. Reason: " + ex.Message);
                szTempMasterDBpath = string.Empty;
                sTraceMessage = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Like InitializeDataBase, but traces the folder first and sets no cache_size. Mode 1
        /// opens masterDBPath + szMainDBName and adds the main tables when missing; any other mode
        /// opens a new ".ibt" staging file named by the time and creates FILE_TABLE_TEMP with
        /// bool-typed flags, which SQLite stores with numeric affinity.
        /// </summary>
        public bool InitializeLocalDB(string szUserName, string szAppName, string szMasterDBPath, string szMainDBName, int bListingCGI, ref int nErrorCode)
        {
            string szTempMasterDBpath;
            string strCreateTable;

            string sTraceMessage;
            int nResultOpen = -1;

            szTempMasterDBpath = null;
            DBResult Result = null;
            string sDBFileName = string.Empty;
            try
            {
                if (nErrorCode != 0)
                    nErrorCode = 1;

                sTraceMessage = @"[Info] Path of DB folder inside InitializeDB =" + szMasterDBPath; ;
                WriteTrace(sTraceMessage);
                if (bListingCGI == 1)
                {
                    szTempMasterDBpath = szMasterDBPath + szMainDBName;
                    nResultOpen = mDBWrapper.OpenDataBase(szTempMasterDBpath);
                    if (nResultOpen != 0)
                    {
                        sTraceMessage = @"[ERROR] Unable to open mdb: error string: " + mDBWrapper.LastError;
                        WriteTrace(sTraceMessage);
                    }
                    else
                    {
                        if (mDBWrapper.TableExists("ibfile",1) == 0)
                        {
                            if (nResultOpen != 0)
                            {
                                sTraceMessage = @"[ERROR] Unable to open ibt: error string: " + mDBWrapper.LastError + "Path: " + szTempMasterDBpath;
                                WriteTrace(sTraceMessage);
                            }
                        }
                        else
                        {
                            mDBWrapper.TableExists("ibfile", 2);
                            nResultOpen = 0;
                        }
                        if (nResultOpen == 0)
                        {
                            mDBWrapper.ExecuteDML(@"PRAGMA case_sensitive_like = 1;");
                        }
                    }
                    if (nResultOpen == 0)
                    {
                        // Schema creation runs whether or not ibfile was found, since CreateUserDB
                        // itself does nothing when ibfolder exists.
                        if (!CreateUserDB(szTempMasterDBpath, mDBWrapper))
                        {
                            sTraceMessage = @"[ERROR] Unable to open mdb: error string: " + mDBWrapper.LastError;
                            WriteTrace(sTraceMessage);
                        }
                    }
                    else
                    {
                        sTraceMessage = @"[ERROR] Unable to open mdb: error string: " + mDBWrapper.LastError;
                        WriteTrace(sTraceMessage);
                    }
                }
                else
                {
                    szTempMasterDBpath = null;

                    // The date-and-time string is used as a format string with no placeholders, so
                    // the name is just the time, for example 2026_12_1_9_3_7_250.ibt.
                    sDBFileName = string.Format(DateTime.Now.ToString("yyyy_M_d_H_m_s_fff"), "") + ".ibt";

                    szTempMasterDBpath = szMasterDBPath + sDBFileName;

                    nResultOpen = mDBWrapper.OpenDataBase(szTempMasterDBpath);
                    if (nResultOpen != 0)
                    {
                        sTraceMessage = @"[ERROR] Unable to open ibt: error string: " + mDBWrapper.LastError + "Path: " + szTempMasterDBpath;
                        WriteTrace(sTraceMessage);
                    }
                    else
                    {
                        if (mDBWrapper.TableExists("FILE_TABLE_TEMP", 1) == 0)
                        {
                            // FILEPATH is the primary key, so one staging file holds at most one
                            // row per quoted path.
                            strCreateTable = "CREATE TABLE FILE_TABLE_TEMP(FILEPATH char(1024)primary key,FILE_LMD char(1024),FILE_SIZE __int64, ENC_METHOD char(3), ENC_PSWD char(300),FILE_OR_FOLDER bool,OPERATION_TYPE char(32),BKSET_LMD char(50), SYNC_DATE char(50),BACKUP_STATUS bool,BKSET_NAME char(50),THUMB integer DEFAULT 0);";
                            Result = mDBWrapper.ExecuteDML(strCreateTable);

                            if (!Result.IsSuccess)
                            {
                                sTraceMessage = @"[ERROR] Unable to create file tb: error string: " + mDBWrapper.LastError;
                                WriteTrace(sTraceMessage);
                            }

                            sTraceMessage = string.Empty;
                        }
                        else
                        {
                            mDBWrapper.TableExists("FILE_TABLE_TEMP", 2);
                            nResultOpen = 0;
                        }
                        if (nResultOpen == 0)
                        {
                            mDBWrapper.ExecuteDML(@"PRAGMA case_sensitive_like = 1;");
                        }
                    }

                }

                if (nErrorCode != 0)
                    nErrorCode = 0;

                szTempMasterDBpath = string.Empty;
                strCreateTable = string.Empty;
                sTraceMessage = string.Empty;
                return false;
            }
            catch (Exception ex)
            {
                nErrorCode = 1;
                WriteTrace("[Failed]Error in InitializeDataBase. Reason: " + ex.Message);
                sDBFileName = string.Empty;
                szTempMasterDBpath = string.Empty;
                strCreateTable = string.Empty;
                sTraceMessage = string.Empty;
                return true;
            }
        }

        /// <summary>
        /// Stages one INSERT, UPDATE or THUMBUP row, chosen by nInstype 1, 2 or 3. Call with
        /// nTrnBgnCommt 1 for each row and once with 2 to finalize and commit; the first call with
        /// 1 begins an exclusive transaction and compiles mStatement, and other values do nothing.
        /// fileVersion lands in FILE_OR_FOLDER, where -2 makes the merge insert 1 and keep the
        /// stored value on update. Returns false with nErrorCode 1 only when an exception is
        /// thrown.
        /// </summary>
        public bool InsertRecord(string fileName, string lastModifiedDate, string size, string encryptMethod, string encryptPwd, int fileVersion, int bListingCGI, int nTrnBgnCommt, string strBKSetLmd, string strSyncDate, int bStatus, string strBKSetName, int nInstype,int thumb_status, ref int nErrorCode)
        {
            try
            {
                if (nErrorCode != 0)
                    nErrorCode = 0;

                // Empty encryption fields are stored as "NA", the same placeholder the delete and
                // rename rows carry in these columns.
                if (encryptMethod.Length == 0)
                    encryptMethod = "NA";

                if (encryptPwd.Length == 0)
                    encryptPwd = "NA";

                //insert a transaction before the first insert and a commit after the last insert.

                if (nTrnBgnCommt == 1)
                {
                    // The statement is compiled when no batch is open or none exists yet;
                    // DeleteRecord calls in the same batch reuse it, since they see Initialised
                    // already set.
                    if (mDBWrapper.Initialised == 0 || mStatement == null)
                    {
                        mDBWrapper.ExecuteDML(@"begin exclusive transaction;");

                        mStatement = mDBWrapper.CompileStatement(@"INSERT INTO FILE_TABLE_TEMP VALUES(?,?,?,?,?,?,?,?,?,?,?,?);");
                        mDBWrapper.Initialised = 1;

                    }
                    string szFilePath = fileName;
                    // Paths are stored wrapped in single quotes, "/a/x.txt" as "'/a/x.txt'"; the
                    // merge splits at the last "/" and keeps one quote on each part.
                    szFilePath = "'" + szFilePath + "'";

                    mStatement.Bind(1, szFilePath);
                    mStatement.Bind(2, lastModifiedDate);
                    mStatement.Bind(3, size);
                    mStatement.Bind(4, encryptMethod);
                    mStatement.Bind(5, encryptPwd);
                    mStatement.Bind(6, fileVersion);
                    // Any other nInstype leaves parameter 7 without a binding from this call.
                    if(nInstype == 1) //insert
                        mStatement.Bind(7, "INSERT");
                    else if (nInstype == 2) //Update
                        mStatement.Bind(7, "UPDATE");
					else if (nInstype == 3) //thumbnail update
                        mStatement.Bind(7, "THUMBUP");
                    mStatement.Bind(8, strBKSetLmd);
                    mStatement.Bind(9, strSyncDate);
                    mStatement.Bind(10, bStatus);
                    mStatement.Bind(11, strBKSetName);
                    mStatement.Bind(12, thumb_status);
                    // The row is written now but stays uncommitted until the call with 2; Reset
                    // readies the statement for the next row.
                    mStatement.ExecuteDML();
                    mStatement.Reset();
                    mDBWrapper.Initialised = 1;
                    fileName = string.Empty;
                    lastModifiedDate = string.Empty;
                    size = string.Empty;
                    encryptMethod = string.Empty;
                    encryptPwd = string.Empty;
                    strBKSetLmd = string.Empty;
                    strSyncDate = string.Empty;
                    strBKSetName = string.Empty;
                    szFilePath = string.Empty;

                }
                else if (nTrnBgnCommt == 2)
                {
                    // The statement is finalized before the commit, and Initialised returns to 0
                    // so the next call with 1 begins a new transaction and compiles afresh.
                    if (mStatement != null)
                        mStatement.FinalizeStatement();

                    mDBWrapper.ExecuteDML(@"commit transaction;");

                    mDBWrapper.Initialised = 0;
                    fileName = string.Empty;
                    lastModifiedDate = string.Empty;
                    size = string.Empty;
                    encryptMethod = string.Empty;
                    encryptPwd = string.Empty;
                    strBKSetLmd = string.Empty;
                    strSyncDate = string.Empty;
                    strBKSetName = string.Empty;
                }

                if (nErrorCode != 0)
                    nErrorCode = 1;

                return true;
            }
            catch (Exception ex)
            {
                nErrorCode = 1;
                WriteTrace("[Failed]Error in InsertRecord. Reason: " + ex.Message);

                return false;
            }
        }

        /// <summary>
        /// Stages a DELETE row with bFileFlag true → flag 1, false → flag 0. It uses the same
        /// begin/commit protocol as InsertRecord and shares its statement and transaction, so
        /// inserts and deletes can go into one batch. cdp is unused. The merge treats
        /// FILE_OR_FOLDER 0 as a single file and non-zero as a folder prefix, as RenameRecord
        /// does, so flag 1 marks a folder.
        /// </summary>
        public bool DeleteRecord(string szItemPath, bool bFileFlag, int nTrnBgnCommt, int cdp, ref int nErrorCode)
        {
            string sqlCreateStatement = null;
            int flag = 0;

            try
            {
                if (nErrorCode != 0)
                    nErrorCode = 0;

                if (bFileFlag)
                    flag = 1;
                else
                    flag = 0;

                //begin transaction only once and commit after all records are deleted.
                if (nTrnBgnCommt == 1)
                {



                    if (mDBWrapper == null)
                        WriteTrace("DeleteRecord.. mDBWrapper is null");

                    // Only the first row of a batch begins the transaction; after an InsertRecord
                    // row the flag is already 1 and mStatement is reused as it is.
                    if (mDBWrapper.Initialised == 0)
                    {
                        sqlCreateStatement = null;
                        mDBWrapper.ExecuteDML(@"begin exclusive transaction;");

                        if (!string.IsNullOrEmpty(mDBWrapper.LastError))
                        {
                            WriteTrace("Beginning Exclusive Transaction: " + mDBWrapper.LastError);
                            mDBWrapper.LastError = string.Empty;
                        }



                        sqlCreateStatement = @"INSERT INTO FILE_TABLE_TEMP VALUES(?,?,?,?,?,?,?,?,?,?,?,?);";
                        mStatement = mDBWrapper.CompileStatement(sqlCreateStatement);
                        mDBWrapper.Initialised = 1;
                    }

                    if (mStatement == null)
                        WriteTrace("DeleteRecord.. mStatement is null");

                    // A folder is deleted by its prefix, so it must end in "/" as in RenameRecord;
                    // "/C/Photos" would otherwise also match its siblings under "/C/".
                    if (flag == 1 && !szItemPath.EndsWith("/"))
                        szItemPath = szItemPath + "/";
                    // Quoting comes after the trailing "/" is added, giving "'/C/Photos/'" for a
                    // folder and "'/C/x.txt'" for a file.
                    szItemPath = "'" + szItemPath + "'";

                    mStatement.Bind(1, szItemPath);
                    // Unused columns get "NA" or 0; the flag goes to both FILE_OR_FOLDER and
                    // BACKUP_STATUS, and the merge's delete pass reads it from FILE_OR_FOLDER.
                    mStatement.Bind(2, "NA");
                    mStatement.Bind(3, 0);
                    mStatement.Bind(4, "NA");
                    mStatement.Bind(5, "NA");
                    mStatement.Bind(6, flag);
                    mStatement.Bind(7, "DELETE");
                    mStatement.Bind(8, "NA");
                    mStatement.Bind(9, "NA");
                    mStatement.Bind(10, flag);
                    mStatement.Bind(11, "NA");
                    mStatement.Bind(12, 0);

                    mStatement.ExecuteDML();
                    mStatement.Reset();
                }
                else if (nTrnBgnCommt == 2)
                {
                    if (mDBWrapper == null)
                        WriteTrace("DeleteRecord Committing.. mDBWrapper is null");

                    if (mStatement == null)
                        WriteTrace("DeleteRecord Committing.. mStatement is null");

                    // With no compiled statement this line throws, which is traced and gives false
                    // with nErrorCode 1.
                    mStatement.FinalizeStatement();
                    mDBWrapper.Initialised = 0;
                    mDBWrapper.ExecuteDML(@"commit transaction;");

                    if (!string.IsNullOrEmpty(mDBWrapper.LastError))
                    {
                        WriteTrace("After Execute DML: " + mDBWrapper.LastError);
                        mDBWrapper.LastError = string.Empty;
                    }

                }

                if (nErrorCode != 0)
                    nErrorCode = 1;

                return true;
            }
            catch (Exception ex)
            {
                nErrorCode = 1;
                WriteTrace("[Failed]Error in DeleteRecord. Reason: " + ex.Message);

                return false;
            }
        }


        /// <summary>
        /// Stages one RENAME row with the old path in FILEPATH and the new path in FILE_LMD, in a
        /// transaction begun, written and committed within this one call. fileFlag true marks a
        /// folder, and both paths then get a trailing "/". It compiles and finalizes its own
        /// mStatement, replacing the one a batch would use.
        /// </summary>
        public bool RenameRecord(string destinationItemPath, string sourceItemPath, bool fileFlag, ref int errorCode)
        {
            string sqlCreateStatement = null;
            int flag = 0;

            try
            {
                if (errorCode != 0)
                    errorCode = 0;

                if (fileFlag)
                    flag = 1;
                else
                    flag = 0;

                // The trailing "/" lets the merge use "'/a/old/" as a prefix, so renaming "/a/old"
                // does not also touch "/a/older".
                if (flag == 1)
                {
                    if (!sourceItemPath.EndsWith("/"))
                    {
                        sourceItemPath = sourceItemPath + "/";
                    }
                    if (!destinationItemPath.EndsWith("/"))
                    {
                        destinationItemPath = destinationItemPath + "/";
                    }
                }

                destinationItemPath = "'" + destinationItemPath + "'";
                sourceItemPath = "'" + sourceItemPath + "'";


                mDBWrapper.ExecuteDML(@"begin exclusive transaction;");
                sqlCreateStatement = @"INSERT INTO FILE_TABLE_TEMP VALUES(?,?,?,?,?,?,?,?,?,?,?,?);";
                mStatement = mDBWrapper.CompileStatement(sqlCreateStatement);

                mStatement.Bind(1, sourceItemPath);
                // Parameter 2 is FILE_LMD, which the merge's rename pass reads as the new path.
                mStatement.Bind(2, destinationItemPath);
                mStatement.Bind(3, 0);
                mStatement.Bind(4, "NA");
                mStatement.Bind(5, "NA");
                mStatement.Bind(6, flag);
                mStatement.Bind(7, "RENAME");
                mStatement.Bind(8, "NA");
                mStatement.Bind(9, "NA");
                mStatement.Bind(10, flag);
                mStatement.Bind(11, "NA");
                mStatement.Bind(12, 0);

                mStatement.ExecuteDML();
                mStatement.Reset();
                // Initialised is cleared, since the statement is finalized and committed below,
                // so the next InsertRecord or DeleteRecord call compiles a new one.
                mDBWrapper.Initialised = 0;
                mStatement.FinalizeStatement();
                mDBWrapper.ExecuteDML(@"commit transaction;");

                return true;
            }
            catch (Exception ex)
            {
                errorCode = 1;
                WriteTrace("[Failed]Error in Renamerecord. Reason: " + ex.Message);

                return false;
            }


        }

        /// <summary>
        /// Stages UPDATE rows through mStatement_update with the same 1-then-2 call protocol as
        /// InsertRecord. size must parse as a whole number: "1024" is bound as 1024.0, null gives
        /// 0, and text such as "1 KB" throws, giving false with errorCode 1. The encryption columns
        /// get "NA" and the thumb column "0".
        /// </summary>
        public bool UpdateRecord(string itemPath, string lastModifiedDate, string size, int fileVersion, int transcationBgnCommt, string backupsetLastModDate, string syncDate, int status, string backupsetName, ref int errorCode)
        {
            string sqlCreateStatement = string.Empty;


            try
            {
                if (errorCode != 0)
                    errorCode = 0;


                //begin transaction only once and commit after all records are updated.
                if (transcationBgnCommt == 1)
                {
                    if (mDBWrapper.Initialised == 0 || mStatement_update == null)
                    {
                        mDBWrapper.ExecuteDML(@"begin exclusive transaction;");


                        sqlCreateStatement = "INSERT INTO FILE_TABLE_TEMP VALUES(?,?,?,?,?,?,?,?,?,?,?,?);";
                        mStatement_update = mDBWrapper.CompileStatement(sqlCreateStatement);

                        mDBWrapper.Initialised = 1;
                    }
                    itemPath = "'" + itemPath + "'";
                    mStatement_update.Bind(1, itemPath);
                    mStatement_update.Bind(2, lastModifiedDate);
                    Int64 temp = Convert.ToInt64(size);
                    mStatement_update.Bind(3, (double)temp);
                    mStatement_update.Bind(4, "NA");
                    mStatement_update.Bind(5, "NA");
                    mStatement_update.Bind(6, fileVersion);
                    mStatement_update.Bind(7, "UPDATE");
                    mStatement_update.Bind(8, backupsetLastModDate);
                    mStatement_update.Bind(9, syncDate);
                    mStatement_update.Bind(10, status);
                    mStatement_update.Bind(11, backupsetName);
                    mStatement_update.Bind(12, "0");

                    mStatement_update.ExecuteDML();
                    mStatement_update.Reset();

                    itemPath = string.Empty;
                    lastModifiedDate = string.Empty;
                    size = string.Empty;
                    backupsetLastModDate = string.Empty;
                    syncDate = string.Empty;
                    backupsetName = string.Empty;

                }
                else if (transcationBgnCommt == 2)
                {
                    // The commit ends whatever transaction is open on the connection, including
                    // one that InsertRecord or DeleteRecord began, and Initialised is cleared for
                    // the next batch.
                    if (mStatement_update != null)
                        mStatement_update.FinalizeStatement();

                    mDBWrapper.ExecuteDML(@"commit transaction;");
                    mDBWrapper.Initialised = 0;

                    itemPath = string.Empty;
                    lastModifiedDate = string.Empty;
                    size = string.Empty;
                    backupsetLastModDate = string.Empty;
                    syncDate = string.Empty;
                    backupsetName = string.Empty;
                }

                return true;
            }
            catch (Exception ex)
            {
                errorCode = 1;
                WriteTrace("[Failed]Error in UpdateRecord. Reason: " + ex.Message);


                return false;
            }
        }

        /// <summary>
        /// Closes the connection without finalizing mQueryObj, unlike CloseDatabase, then pauses
        /// two milliseconds.
        /// </summary>
        public bool UnInitializeDatabase()
        {
            try
            {
                mDBWrapper.CloseDataBase();

                Thread.Sleep(2);

                return true;
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in UnInitializeDatabase. Reason: " + ex.Message);

                return false;
            }

        }

        /// <summary>
        /// Opens masterDBPath + mainDBName on mDBWrapper when that path exists, a path ending in
        /// "/" being tested as a folder. Returns false only when the path is missing or an
        /// exception is thrown; an open error is only traced. Each message is written once, from
        /// the finally block.
        /// </summary>
        public bool OpenDatabase(string masterDBPath, string mainDBName)
        {
            string szTempMasterDBpath = string.Empty;
            string sTraceMessage = string.Empty;
            bool Exists = false;
            try
            {
                szTempMasterDBpath = string.Format(@"{0}{1}", masterDBPath, mainDBName);
                sTraceMessage = string.Format(@"[Info]OpenDB path: {0} ", szTempMasterDBpath);
                WriteTrace(sTraceMessage);
                if (szTempMasterDBpath.Trim().EndsWith(@"/"))
                {
                    Exists = new DirectoryInfo(szTempMasterDBpath).Exists;
                }
                else
                {
                    Exists = new FileInfo(szTempMasterDBpath).Exists;
                }
                if (!Exists)
                {
                    sTraceMessage = "[ERROR][ db does not exit ";
                    return false;
                }

                int nResultOpen = mDBWrapper.OpenDataBase(szTempMasterDBpath);
                if (nResultOpen != 0)
                {
                    sTraceMessage = string.Format(@"[ERROR] Unable to open master db: error string: {0}", mDBWrapper.LastError);
                }

                return true;
            }
            catch (Exception ex)
            {
                sTraceMessage = "[Failed]Error in OpenDatabase. Reason: " + ex.Message;
                return false;
            }

            finally
            {
                if (!string.IsNullOrEmpty(sTraceMessage))
                {
                    WriteTrace(sTraceMessage);
                }
            }
        }

        /// <summary>
        /// Starts a file listing on mDBWrapper and returns its first row; FindNextItem returns the
        /// rest from the cursor left in mQueryObj. isValaidLDB 0 limits the rows to folders whose
        /// quoted name starts with relativePath and drops rows whose FILE_LMD is the all-zero
        /// placeholder; any other value lists every file. Rows come sorted by folder name.
        /// </summary>
        public bool FindFirstItem(string relativePath,string searchPattern,int isValaidLDB,ref string itemPath,ref string lastModifiedDate,ref string size,ref bool fileFlag)
        {
            string szSearchString = string.Empty;
            string szParentPath=string.Empty;

            try
            {
                // The pattern opens with the quote that stored names begin with: "/a/" becomes
                // "'/a/%", matching "'/a/'" and every folder below it.
                relativePath = "'" + relativePath + "%";
                if (isValaidLDB == 0)
                {
                    szSearchString = string.Format("SELECT ibfile.*,ibfolder.NAME FROM ibfile inner join ibfolder on ibfile.DIRID = ibfolder.DIRID WHERE ibfolder.NAME like \"{0}\" and ibfile.FILE_LMD <> '0000/00/00 00:00:00' order by ibfolder.NAME;", EscapeDoubleQuotes(relativePath));
                }
                else
                {
                    szSearchString = "SELECT ibfile.*,ibfolder.NAME FROM ibfile inner join ibfolder on ibfile.DIRID = ibfolder.DIRID order by ibfolder.NAME;";
                }

                mDBWrapper.ExecuteDML("begin exclusive transaction;");

                mQueryObj = mDBWrapper.ExecuteQuery(szSearchString);

                mDBWrapper.ExecuteDML("commit transaction;");

                if (!mQueryObj.EOF())
                {
                    // Field 12 is the folder name that follows ibfile's 12 columns. Dropping the
                    // folder's closing quote and the name's opening quote joins them: "'/a/'" and
                    // "'x.txt'" give "'/a/x.txt'", which keeps its outer quotes.
                    szParentPath = mQueryObj.GetFieldValue(12);
                    szParentPath = szParentPath.Substring(0, szParentPath.Length - 1);
                    itemPath = mQueryObj.GetFieldValue(2);
                    itemPath = szParentPath + itemPath.Substring(1);
                    szParentPath = itemPath;
                    int nLength = szParentPath.Length;
                    lastModifiedDate = string.Copy(mQueryObj.GetFieldValue(3));
                    size = string.Copy(mQueryObj.GetFieldValue(4));
                    // FILE_OR_FOLDER 0 gives false; any other value, a stored version number
                    // included, gives true.
                    int nOPType = Convert.ToInt32(mQueryObj.GetFieldValue(5));
                    if (nOPType == 0)
                        fileFlag = false;
                    else
                        fileFlag = true;

                    // The cursor moves past the returned row and stays open for FindNextItem.
                    mQueryObj.NextRow();
                }
                else
                {
                    WriteTrace("[Info]Record is not present FindFirstItem");
                    // An empty result finalizes the cursor here before returning false.
                    mQueryObj.FinalizeStmt();
                    return false;
                }


                return true;
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in FindFirstItem. Reason: " + ex.Message);
                mQueryObj.FinalizeStmt();
                return false;
            }
            finally
            {
                szSearchString = string.Empty;
                szParentPath = string.Empty;
            }
        }

        /// <summary>
        /// Emits one XML item per folder and file at one level of the tree through
        /// AuthListOutputReceived. Folders come from the disk: GetLevelList lists the subfolders of
        /// rootPath + relativePath, and each is looked up in ibfolder; files are the ibfile rows of
        /// the folder relativePath. Rows with the all-zero FILE_LMD placeholder are skipped.
        /// Returns false with errorCode 1 when no row is found or an exception is thrown.
        /// </summary>
        public bool FindLevelItem(string relativePath, string outputPath, string rootPath, ref int errorCode)
        {
            string szSearchString = null;
            string szDirectory = null;
            string szFilename = null;
            string szParentPath = string.Empty;
            string itemString = null;
            string szSearchdir = null;
            string szEscapedName = string.Empty;
            string strDirOut = "";
            string strFileOut = "";

            int searchFlag = 1;// search folders -1, search files -2.
            int nItemCount = 0;

            int lastSlash, secondlastSlash;

            System.Collections.Generic.List<SqliteQueryResult> listSearchResults;

            StreamWriter fOutputFile = null;

            try
            {
                if (errorCode != 0)
                    errorCode = 0;

                // strDirOut comes back as a comma list of quoted folder names, each wrapped in
                // double quotes, ready to drop into the SQL below.
                GetLevelList(relativePath, out strDirOut, strFileOut, rootPath);

                if (strDirOut != null)
                {
                    strDirOut = strDirOut.Replace("\\", "/");
                    strDirOut = strDirOut.Replace("//", "/");

                }

                // Brings the path to the stored form: "C:\Photos" becomes "C\Photos", then
                // "C/Photos", then "/C/Photos/", and is quoted as "'/C/Photos/'".
                relativePath = relativePath.Replace(":", "");
                relativePath = relativePath.Replace("\\", "/");
                relativePath = relativePath.Replace("//", "/");

                if (!relativePath.StartsWith(@"/"))
                    relativePath = @"/" + relativePath;
                    
                if (!relativePath.EndsWith(@"/"))
                    relativePath = relativePath + "/";

                relativePath = "'" + relativePath + "'";
                string[] strDirList = null;

                if (!string.IsNullOrEmpty(strDirOut))
                {
                    strDirList = (strDirOut).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                }


                string[] strFileList = null;
                if (!string.IsNullOrEmpty(strFileOut))
                {
                    strFileList = (strFileOut).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                }

                // Pass 1 reads folders and pass 2 files; each pass first gathers its cursors, then
                // streams their rows.
                while (searchFlag <= 2)
                {
                    listSearchResults = new System.Collections.Generic.List<SqliteQueryResult>();

                    // search folders

                    if ((searchFlag == 1) && (strDirList != null) && (strDirList.Length > 0))
                    {
                        foreach (string folder in strDirList)
                        {
                            // A name holding "%" is matched with "=", since "%" would act as a
                            // LIKE wildcard; other names go through LIKE.
                            if (folder.Contains("%"))
                            {
                                szSearchString = string.Format(@"SELECT * FROM ibfolder WHERE NAME = ({0}) AND FILE_LMD <> '0000/00/00 00:00:00';", folder);
                            }
                            else
                            {
                                szSearchString = string.Format(@"SELECT * FROM ibfolder WHERE NAME like ({0}) AND FILE_LMD <> '0000/00/00 00:00:00';", folder);
                            }

                            mDBWrapper.ExecuteDML("begin exclusive transaction;");

                            listSearchResults.Add(mDBWrapper.ExecuteQuery(szSearchString));

                            mDBWrapper.ExecuteDML("commit transaction;");
                        }
                    }

                    // search files
                    else if (searchFlag == 2)
                    {
                        if (relativePath.Contains("%"))
                            szSearchString = string.Format(@"SELECT * FROM ibfile where DIRID= (select ibfolder.dirid from ibfolder where NAME = ""{0}"") AND FILE_LMD <> '0000/00/00 00:00:00';", EscapeDoubleQuotes(relativePath));
                        else
                            szSearchString = string.Format(@"SELECT * FROM ibfile where DIRID= (select ibfolder.dirid from ibfolder where NAME like ""{0}"") AND FILE_LMD <> '0000/00/00 00:00:00';", EscapeDoubleQuotes(relativePath));


                        mDBWrapper.ExecuteDML("begin exclusive transaction;");

                        listSearchResults.Add(mDBWrapper.ExecuteQuery(szSearchString));

                        mDBWrapper.ExecuteDML("commit transaction;");
                    }

                    foreach (SqliteQueryResult item in listSearchResults)
                    {
                        mQueryObj = item;

                        while (!mQueryObj.EOF())
                        {
                            nItemCount = 1;
                            // ibfolder's columns are DIRID, NAME, FILE_LMD and FILE_SIZE, so here
                            // szFilename holds the folder's date and szParentPath its size.
                            if (searchFlag == 1)
                            {
                                szDirectory = string.Copy(mQueryObj.GetFieldValue(1));
                                szFilename = string.Copy(mQueryObj.GetFieldValue(2));
                                szParentPath = mQueryObj.GetFieldValue(3);

                                if (szDirectory.Trim().EndsWith("/"))
                                {
                                    szSearchdir = null;
                                }
                                else
                                {
                                    // For "'/C/Photos/2020/'" lastSlash is 15 and secondlastSlash
                                    // 10, so the length is 5 and szSearchdir becomes "2020", the
                                    // last folder name without slashes or quotes.
                                    lastSlash = szDirectory.LastIndexOf('/');
                                    secondlastSlash = (szDirectory.Substring(0, lastSlash - 1)).LastIndexOf('/');
                                    lastSlash = lastSlash - secondlastSlash;
                                    if ((lastSlash != -1) && (secondlastSlash != -1))
                                    {
                                        szSearchdir = szDirectory.Substring(secondlastSlash + 1, lastSlash - 1);
                                    }
                                }
                            }
                            else if (searchFlag == 2)
                            {
                                // ibfile fields 2 to 5 are NAME, FILE_LMD, FILE_SIZE and
                                // FILE_OR_FOLDER; the quotes are cut from the name, "'x.txt'"
                                // giving "x.txt".
                                szDirectory = string.Copy(mQueryObj.GetFieldValue(2));
                                szFilename = string.Copy(mQueryObj.GetFieldValue(3));
                                szParentPath = mQueryObj.GetFieldValue(4);
                                itemString = string.Copy(mQueryObj.GetFieldValue(5));


                                szSearchdir = szDirectory.Substring(1, szDirectory.Length - 2);
                            }

                            szEscapedName = string.Empty;
                            // The bare name is escaped for the XML attribute, "a&b" becoming
                            // "a&amp;b".
                            ReplaceItemsForXML(szSearchdir, out szEscapedName);

                            if (searchFlag == 1)
                            {
                                // Folders report size "0" and their FILE_LMD as mod_time.
                                itemString = string.Format(@"<item restype=""D"" size=""{0}"" mod_time=""{1}"" fname=""{2}""/>", "0", szFilename, szEscapedName);
                            }
                            else if (searchFlag == 2)
                            {
                                // Files report FILE_SIZE as size, FILE_LMD as mod_time, the bare
                                // name, and the FILE_OR_FOLDER value as file_ver.
                                itemString = string.Format(@"<item restype=""F"" size=""{0}"" mod_time=""{1}"" fname=""{2}"" file_ver=""{3}""/>", szParentPath, szFilename, szEscapedName, itemString);

                            }

                            if (AuthListOutputReceived != null && !string.IsNullOrEmpty(itemString))
                                AuthListOutputReceived(itemString);

                            mQueryObj.NextRow();
                        }

                        mQueryObj.FinalizeStmt();
                    }

                    searchFlag++;
                }

                if (nItemCount == 0)
                {
                    errorCode = 1;
                    WriteTrace("[Info]Record is not present FindFirstLevelItem");
                    mQueryObj.FinalizeStmt();
                    return false;
                }

                if (errorCode != 0)
                    errorCode = 1;

                return true;
            }
            catch (Exception ex)
            {
                errorCode = 1;
                if (fOutputFile != null)
                    fOutputFile.Close();
                WriteTrace("[Failed]Error in FindLevelItem. Reason: " + ex.Message);
                mQueryObj.FinalizeStmt();
                return false;
            }

        }


        /// <summary>
        /// Raised once per XML item line that FindLevelItem builds; with no handler attached the
        /// lines are dropped.
        /// </summary>
        public event AuthListOutputHandler AuthListOutputReceived;

        public delegate void AuthListOutputHandler(string authlist);

        /// <summary>
        /// Returns the next row of the cursor that FindFirstItem left in mQueryObj, joining the
        /// path and setting the flag the same way. At the end it finalizes the cursor and returns
        /// false with nErrorCode 1; a returned row sets nErrorCode to 0.
        /// </summary>
        public bool FindNextItem(ref string szItemPath, ref string szLastModifiedDate, ref string szSize, ref bool bFileFlag, ref string szHashValue, ref int nErrorCode)
        {
            string szParentPath = string.Empty;
            int nLength = 0;

            try
            {
                if (nErrorCode != 0)
                    nErrorCode = 1;

                if (!mQueryObj.EOF())
                {
                    FileDetails itemDetails = new FileDetails();

                    szParentPath = mQueryObj.GetFieldValue(12);
                    szParentPath = szParentPath.Substring(0, szParentPath.Length - 1);
                    szItemPath = mQueryObj.GetFieldValue(2);
                    szItemPath = szParentPath + szItemPath.Substring(1);
                    szParentPath = szItemPath;
                    nLength = szParentPath.Length;

                    szLastModifiedDate = string.Copy(mQueryObj.GetFieldValue(3));
                    szSize = string.Copy(mQueryObj.GetFieldValue(4));
                    int nFileFlag = Convert.ToInt32(mQueryObj.GetFieldValue(5));
                    if (nFileFlag != 0)
                        bFileFlag = true;
                    else
                        bFileFlag = false;
                    // A HASH_VALUE that does not parse as a whole number throws, which finalizes
                    // the cursor and returns false.
                    long lTempHashVal = Convert.ToInt64(mQueryObj.GetFieldValue(10));

                    mQueryObj.NextRow();

                }
                else
                {
                    if(nErrorCode == 0)
                        nErrorCode = 1;

                    mQueryObj.FinalizeStmt();
                    return false;
                }

                if (nLength > 0)
                    nErrorCode = 0;

                szParentPath = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                nErrorCode = 1;
                mQueryObj.FinalizeStmt();
                WriteTrace("[Failed]Error in FindNextItem. Reason: " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Finalizes the shared cursor before closing, so no listing statement is still open at the
        /// close.
        /// </summary>
        public bool CloseDatabase()
        {
            try
            {
                mQueryObj.FinalizeStmt();

                mDBWrapper.CloseDataBase();

                Thread.Sleep(2);

                return true;
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in CloseDatabase. Reason: " + ex.Message);

                return false;
            }
        }

        /// <summary>
        /// Applies one staging file's rows, read through m_DBWrapper, to the main database, which
        /// it opens on its own connection and closes in the finally block. Four passes run in
        /// order, each in its own exclusive transaction: INSERT and UPDATE rows, THUMBUP rows,
        /// RENAME rows, then DELETE rows, so renames and deletes act on rows inserted earlier in
        /// the same merge. Returns false when the main file will not open, its schema cannot be
        /// made, or any pass throws.
        /// </summary>
        public bool UpdateMasterDataBaseWorker(string masterDBPath, string mainDBName, int cdp, CSSqliteDatabase m_DBWrapper)
        {
            string szTempMasterDBpath = string.Empty;
            string szTempLocalPath = string.Empty;
            string szParent = string.Empty;
            string szTempLocalPathRename = string.Empty;
            string szParent_1 = string.Empty;
            string szDirPath = string.Empty;
            int flag = 0;
            string szTraceMessage = string.Empty;
            bool flagcreateStmt = false;
            long loopcount =0;
            bool bSelectThreadStatus = true;
            CSSqliteDatabase m_dbMaster = null;
            SqliteQueryResult m_QueryObjRs = null;
            SqliteStatement stmtFileIns = null;
            SqliteStatement stmtDirIns = null;
            SqliteStatement stmtDirUp = null;
            SqliteStatement stmtFileUp = null;
            SqliteStatement stmtFileUp_2 = null;
            SqliteStatement stmtDirDel_1 = null;
            SqliteStatement stmtFileDel_1 = null;
            SqliteStatement stmtFileDel_2 = null;



            try
            {
                m_dbMaster = new CSSqliteDatabase();

                szTempMasterDBpath = string.Format(@"{0}{1}", masterDBPath, mainDBName);

                timevalue = 1;

                nResultUpdtMstr = m_dbMaster.OpenDataBase(szTempMasterDBpath);
                if (nResultUpdtMstr != 0)
                {
                    szTraceMessage = string.Format("[ERROR] Unable to open mdb: error string: {0} for path {1}", m_dbMaster.LastError, szTempMasterDBpath);
                    WriteTrace(szTraceMessage);
                    bSelectThreadStatus = false;
                    return false;
                }
                // A main file without ibfile gets the schema; CreateUserDB itself does nothing
                // when ibfolder already exists.
                if (m_dbMaster.TableExists("ibfile",1) == 0)
                {
                    if (!CreateUserDB(szTempMasterDBpath, m_dbMaster))
                    {
                        szTraceMessage = string.Format("[ERROR] Unable to open mdb: error string: {0} for path {1}", m_dbMaster.LastError, szTempMasterDBpath);
                        WriteTrace(szTraceMessage);
                        m_dbMaster.CloseDataBase();
                        bSelectThreadStatus = false;
                        return false;
                    }
                }
                m_dbMaster.ExecuteDML(@"PRAGMA case_sensitive_like = 1;");
                m_dbMaster.ExecuteDML(@"pragma cache_size = 1;");

                /****************************insert operations starts here*********************************************/

                m_QueryObjRs = m_DBWrapper.ExecuteQuery(@"SELECT * FROM FILE_TABLE_TEMP WHERE (OPERATION_TYPE like 'INSERT' OR OPERATION_TYPE like 'UPDATE') ORDER BY FILEPATH ASC;");
                
                    // A main database that another connection holds locked fails here, and the
                    // merge stops and reports failure, so the staging file is kept.
                    DBResult beginResult = m_dbMaster.ExecuteDML(@"begin exclusive transaction;");
                    // Only this begin is checked. Each pass commits on its own, so a throw in a
                    // later pass leaves earlier passes committed; the whole staging file is then
                    // replayed by the next cleanup, where repeated inserts turn into updates
                    // through the unique keys.
                    if (!beginResult.IsSuccess)
                        throw new Exception(beginResult.Message);

                    // Rows come sorted by FILEPATH, so files of one folder are adjacent and the
                    // folder chain is written only when the folder differs from the previous
                    // row's.
                    while (!m_QueryObjRs.EOF())
                    {
                        // The five statements are compiled on the first row only, so an empty pass
                        // compiles nothing and the finalize block below is skipped.
                        if (!flagcreateStmt)
                        {
                            //insert into folder table
                            szTempLocalPath = @"INSERT INTO ibfolder (NAME, FILE_LMD, FILE_SIZE) VALUES(?,?,?)";
                            stmtDirIns = m_dbMaster.CompileStatement(szTempLocalPath);

                            //update into folder table
                            szTempLocalPath = @"UPDATE ibfolder SET FILE_LMD=?,FILE_SIZE=? WHERE NAME=?";
                            stmtDirUp = m_dbMaster.CompileStatement(szTempLocalPath);

                            //insert into file table
                            szTempLocalPath = @"INSERT INTO ibfile (DIRID, NAME, FILE_LMD, FILE_SIZE, FILE_OR_FOLDER, BKSET_LMD, SYNC_DATE, BACKUP_STATUS, BKSET_NAME, HASH_VALUE,THUMB) VALUES((select DIRID from ibfolder where NAME=?),?,?,?,?,?,?,?,?,?,?)";
                       
                            stmtFileIns = m_dbMaster.CompileStatement(szTempLocalPath);

                            //update into file table
                            szTempLocalPath = @"UPDATE ibfile SET FILE_LMD=?,FILE_SIZE=?,BKSET_LMD=?,SYNC_DATE=?,BACKUP_STATUS=?,BKSET_NAME=?,THUMB=? WHERE NAME=? AND DIRID=(select DIRID  from ibfolder where NAME=?)";
                            stmtFileUp = m_dbMaster.CompileStatement(szTempLocalPath);

                            //update into file table together with the file/folder flag
                            szTempLocalPath = @"UPDATE ibfile SET FILE_LMD=?,FILE_SIZE=?,FILE_OR_FOLDER=?,BKSET_LMD=?,SYNC_DATE=?,BACKUP_STATUS=?,BKSET_NAME=?,THUMB=? WHERE NAME=? AND DIRID=(select DIRID  from ibfolder where NAME=?)";
                            stmtFileUp_2 = m_dbMaster.CompileStatement(szTempLocalPath);

                            flagcreateStmt = true;
                        }

                        // Field 0 is FILEPATH and field 5 FILE_OR_FOLDER; for "'/a/b/x.txt'"
                        // szDirPath becomes "'/a/b", the folder without its trailing slash.
                        szTempLocalPath = m_QueryObjRs.GetFieldValue(0);
                        szParent = m_QueryObjRs.GetFieldValue(5);
                        szDirPath = szTempLocalPath;
                        if (!szDirPath.Trim().EndsWith("/"))
                        {
                            int lastSlash;
                            lastSlash = szDirPath.LastIndexOf('/');
                            if (lastSlash != -1)
                            {
                                szDirPath = szDirPath.Substring(0, lastSlash);
                            }
                        }
                        SqliteStatement stmt;
                        // A staged FILE_OR_FOLDER of -2 picks the update that leaves the stored
                        // value alone; any other value is written through stmtFileUp_2.
                        if (string.Compare(szParent, "-2") == 0) {
                            stmt = stmtFileUp;
                        } else {
                            stmt = stmtFileUp_2;
                        }
                        // flag 1 asks BindDataToMainDB to write every folder of the path from the
                        // root down, and flag 0 skips that for a repeat of the previous folder:
                        // "'/a/x'", "'/a/y'", "'/b/z'" give flags 1, 0, 1.
                        if (string.Compare(szParent_1, szDirPath) == 0)
                        {

                            flag = 0;
                        }
                        else
                        {
                            szParent_1 = szDirPath;
                            flag = 1;
                        }
                        nResultUpdtMstr = BindDataToMainDB(m_QueryObjRs, stmtDirIns, stmtDirUp, stmtFileIns, stmt, flag, szTempLocalPath, m_dbMaster);

                        if (nResultUpdtMstr == 1)
                        {
                            lInsertedFileCount = lInsertedFileCount + nResultUpdtMstr;
                        }

                        // A one-millisecond pause every ten rows; loopcount is reset at each
                        // pause.
                        loopcount++;

                        if (loopcount % 10 == 0)
                        {
                            System.Threading.Thread.Sleep(1);
                            loopcount = 0;
                        }

                        m_QueryObjRs.NextRow();
                    }

                    if (flagcreateStmt)
                    {

                        if (stmtDirIns != null)
                            stmtDirIns.FinalizeStatement();
                        if (stmtFileIns != null)
                            stmtFileIns.FinalizeStatement();
                        if (stmtDirUp != null)
                            stmtDirUp.FinalizeStatement();
                        if (stmtFileUp != null)
                            stmtFileUp.FinalizeStatement();
                        if (stmtFileUp_2 != null)
                            stmtFileUp_2.FinalizeStatement();
                    }
                    m_dbMaster.ExecuteDML(@"commit transaction;");
                    if (m_QueryObjRs != null)
                        m_QueryObjRs.FinalizeStmt();
                

                    flagcreateStmt = false;
                    loopcount = 0;

                /****************************thumb operations starts here*********************************************/

                m_QueryObjRs = m_DBWrapper.ExecuteQuery(@"SELECT * FROM FILE_TABLE_TEMP WHERE OPERATION_TYPE='THUMBUP' ORDER BY FILEPATH ASC;");

                // The thumb pass sets only THUMB on existing ibfile rows, matching name and folder
                // with LIKE; a THUMBUP row for a file that ibfile lacks changes nothing.
                m_dbMaster.ExecuteDML(@"begin exclusive transaction;");

                while (!m_QueryObjRs.EOF())
                {
                    if (!flagcreateStmt)
                    {
                        szTempLocalPath = @"UPDATE ibfile SET THUMB=? WHERE NAME like ? AND DIRID=(select DIRID  from ibfolder where NAME like ?)";
                        stmtFileUp = m_dbMaster.CompileStatement(szTempLocalPath);
                        flagcreateStmt = true;
                    }

                    szTempLocalPath = m_QueryObjRs.GetFieldValue(0);

                    nResultUpdtMstr = BindThumbInfoToMainDB(m_QueryObjRs, stmtFileUp, szTempLocalPath);

                    if (nResultUpdtMstr == 1)
                    {
                        lInsertedFileCount = lInsertedFileCount + nResultUpdtMstr;
                    }

                    loopcount++;

                    if (loopcount % 10 == 0)
                    {
                        System.Threading.Thread.Sleep(1);
                        loopcount = 0;
                    }

                    m_QueryObjRs.NextRow();
                }

                if (flagcreateStmt)
                {
                    if (stmtFileUp != null)
                        stmtFileUp.FinalizeStatement();
                }

                m_dbMaster.ExecuteDML(@"commit transaction;");
                if (m_QueryObjRs != null)
                    m_QueryObjRs.FinalizeStmt();

                flagcreateStmt = false;
                loopcount = 0;

                /****************************rename operations starts here*********************************************/

                m_QueryObjRs = m_DBWrapper.ExecuteQuery(@"SELECT FILEPATH,FILE_LMD, FILE_OR_FOLDER,ENC_METHOD,ENC_PSWD,BKSET_LMD,SYNC_DATE from FILE_TABLE_TEMP WHERE OPERATION_TYPE like 'RENAME';");

                // The rename pass reads FILEPATH as the old path, FILE_LMD as the new path and
                // FILE_OR_FOLDER as the kind, as RenameRecord stored them; its query has no ORDER
                // BY.
                m_dbMaster.ExecuteDML(@"begin  exclusive transaction;");
                // The insert pass finalized its statements; these two are compiled anew here.
                stmtFileIns = null;
                stmtDirIns = null;
                while (!m_QueryObjRs.EOF())
                {
                    // 0 means a file rename and any other value a folder rename.
                    szTempLocalPathRename = m_QueryObjRs.GetFieldValue(2);
                    flagUpdtMstr = Convert.ToInt32(szTempLocalPathRename);
                    // Each kind's rename statement is compiled when its first row arrives, so a
                    // batch may mix file and folder renames.
                    if (flagUpdtMstr == 0 ? stmtFileIns == null : stmtDirIns == null)
                    {
                        if (flagUpdtMstr==0)
                        {
                            szTempLocalPathRename = @"UPDATE ibfile SET NAME=? WHERE NAME = ? AND DIRID=(select DIRID  from ibfolder where NAME = ?)";
                            stmtFileIns = m_dbMaster.CompileStatement(szTempLocalPathRename);
                        }
                        else
                        {
                            szTempLocalPathRename = @"UPDATE ibfolder SET NAME = REPLACE(NAME,?,?) WHERE NAME LIKE ?";
                            stmtDirIns = m_dbMaster.CompileStatement(szTempLocalPathRename);
                        }

                        flagcreateStmt = true;
                    }
						
                   szTempLocalPath = m_QueryObjRs.GetFieldValue(0);
                    szParent = m_QueryObjRs.GetFieldValue(1);

                    szTempLocalPathRename = szParent;

                    // "'/a/old.txt'" splits into szName "'old.txt'" and szDirPath "'/a/'"; from
                    // the new path "'/b/new.txt'" only szNameRename "'new.txt'" is used, so the
                    // file keeps its folder and changes only its name.
                    if (flagUpdtMstr == 0)
                    {
                        string szName = null;
                        string szNameRename = null;
                        szDirPath = szTempLocalPath;
                        if (!szDirPath.Trim().EndsWith("/"))
                        {
                            int lastSlash;
                            lastSlash = szDirPath.LastIndexOf('/');
                            if (lastSlash != -1)
                            {
                                szName = "'" + szDirPath.Substring(lastSlash + 1);
                                szDirPath = szDirPath.Substring(0, lastSlash + 1) + "'";
                            }
                        }

                        // After the split szDirPath ends in a quote, so this check passes and the
                        // new name is taken from the last "/" of the new path.
                        if (!szDirPath.Trim().EndsWith("/"))
                        {
                            int lastSlash;
                            lastSlash = szTempLocalPathRename.LastIndexOf('/');
                            if (lastSlash != -1)
                            {
                                szNameRename = "'" + szTempLocalPathRename.Substring(lastSlash + 1);
                            }
                        }

                        nResultUpdtMstr = RenameInMainDB(szName, szNameRename, stmtFileIns, szDirPath);
                        if (nResultUpdtMstr == 1)
                        {
                            lInsertedFileCount = lInsertedFileCount + nResultUpdtMstr;
                        }
                    }
                    else {
                        // "'/a/old/'" and "'/a/new/'" lose their closing quotes, and
                        // RenameFolderInMainDB rewrites every folder name starting "'/a/old/", so
                        // "'/a/old/sub/'" becomes "'/a/new/sub/'"; files follow through their
                        // DIRID.
                        szTempLocalPath=szTempLocalPath.TrimEnd('\'');
                        szTempLocalPathRename = szTempLocalPathRename.TrimEnd('\'');
                        nResultUpdtMstr = RenameFolderInMainDB(szTempLocalPath, szTempLocalPathRename, stmtDirIns);
                        // Folder renames add any positive return code to the counter, file renames
                        // only a 1.
                        if (nResultUpdtMstr > 0)
                        {
                            lInsertedFileCount = lInsertedFileCount + nResultUpdtMstr;
                        }
                    }

                    loopcount++;

                    if (loopcount % 10 == 0)
                    {
                        System.Threading.Thread.Sleep(1);
                        loopcount = 0;
                    }

                    m_QueryObjRs.NextRow();
                }

                if (flagcreateStmt)
                {
                    if (stmtFileIns != null)
                        stmtFileIns.FinalizeStatement();
                    if (stmtDirIns != null)
                        stmtDirIns.FinalizeStatement();
                }

                m_dbMaster.ExecuteDML(@"commit transaction;");
                flagcreateStmt = false;
                if (m_QueryObjRs != null)
                    m_QueryObjRs.FinalizeStmt();

                loopcount = 0;
                /****************************delete operations starts here*********************************************/


                m_QueryObjRs = m_DBWrapper.ExecuteQuery(@"SELECT FILEPATH,FILE_OR_FOLDER FROM FILE_TABLE_TEMP WHERE OPERATION_TYPE like 'DELETE';");


                // FILE_OR_FOLDER 0 deletes one file; any other value deletes every file and
                // emptied folder under a folder prefix.
                m_dbMaster.ExecuteDML(@"begin exclusive transaction;");

                while (!m_QueryObjRs.EOF())
                {
                    szTempLocalPathRename = m_QueryObjRs.GetFieldValue(1);
                    flagUpdtMstr = Convert.ToInt32(szTempLocalPathRename);
                    // Three statements are compiled on the first row: one file by name and folder,
                    // all files in folders matching a prefix, and the matching folders that no
                    // longer hold a file.
                    if (!flagcreateStmt)
                    {
                        szTempLocalPath = @"DELETE FROM ibfile where NAME=? and DIRID IN (SELECT DIRID from ibfolder where NAME = ?)";
                        stmtFileDel_1 = m_dbMaster.CompileStatement(szTempLocalPath);

                        szTempLocalPath = @"DELETE FROM ibfile where DIRID IN (SELECT DIRID from ibfolder where NAME like ?)";
                        stmtFileDel_2 = m_dbMaster.CompileStatement(szTempLocalPath);

                        szTempLocalPath = @"DELETE FROM ibfolder WHERE DIRID IN (SELECT DIRID from ibfolder where NAME like ?) AND DIRID NOT IN (SELECT distinct(DIRID) from ibfile)";
                        stmtDirDel_1 = m_dbMaster.CompileStatement(szTempLocalPath);

                        flagcreateStmt = true;
                    }
                    if (flagUpdtMstr == 0)
                    {
                        DeleteRecordsFromDB(m_QueryObjRs.GetFieldValue(0), stmtFileDel_1, stmtDirDel_1, flagUpdtMstr);
                    }
                    else
                    {
                        DeleteRecordsFromDB(m_QueryObjRs.GetFieldValue(0), stmtFileDel_2, stmtDirDel_1, flagUpdtMstr);
                    }

                    // nLoopCntUpdtMstr is static, so the count toward the next pause carries over
                    // between merges.
                    if (++nLoopCntUpdtMstr%MAX_SLEEP_CNT == 0)
                    {
                        Thread.Sleep(1);
                        nLoopCntUpdtMstr=0;
                    }

                   

                    m_QueryObjRs.NextRow();



                }

                if (flagcreateStmt)
                {

                    if (stmtFileDel_1 != null)
                        stmtFileDel_1.FinalizeStatement();
                    if (stmtDirDel_1 != null)
                        stmtDirDel_1.FinalizeStatement();
                    if (stmtFileDel_2 != null)
                        stmtFileDel_2.FinalizeStatement();
                }

                m_dbMaster.ExecuteDML(@"commit transaction;");
                if (m_QueryObjRs != null)
                    m_QueryObjRs.FinalizeStmt();


                Thread.Sleep(2);

                timevalue = 0;
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in UpdateMasterDataBaseWorker. Reason: " + ex.Message);
                bSelectThreadStatus = false;

            }
            finally
            {
                // Runs on success, failure and early return alike, finalizing the last cursor and
                // closing the main connection.
                if (m_QueryObjRs != null)
                    m_QueryObjRs.FinalizeStmt();
                m_dbMaster.CloseDataBase();
                
                m_dbMaster = null;
                szTempMasterDBpath = string.Empty;
                szTempLocalPath = string.Empty;
                szParent = string.Empty;
                szTempLocalPathRename = string.Empty;
                szParent_1 = string.Empty;
                szDirPath = string.Empty;
                flag = 0;
                szTraceMessage = string.Empty;
                flagcreateStmt = false;
                szTempMasterDBpath = string.Empty;
            }

            return bSelectThreadStatus;
        }

        /// <summary>
        /// Merges and then deletes every staging file in szMasterDBPath whose name contains ".ibt".
        /// The check is a substring match, so a name like "x.ibt.bak" also matches. A staging file
        /// is deleted only when its merge returned 0, so a failed merge is tried again on the next
        /// cleanup. It returns true when at least one file was found.
        /// </summary>
        public bool CleanupDataBase(string userName, string szMasterDBPath, string szMainDBName, int cdp)
        {
            string szTempMasterDBpath = string.Empty;
            string szTraceMessage;
            long lTempFileCount = 0;

            try
            {
                szTraceMessage = "[Info] Cleanup operation started ";
                szTraceMessage += Environment.NewLine ;
                szTraceMessage += string.Format("[Info] CleanupDB Root folder path = {0}", szMasterDBPath);
                szTraceMessage += Environment.NewLine;
                szTraceMessage += string.Format("[Info]CleanupDB Searching path = {0}", szMasterDBPath);
                WriteTrace(szTraceMessage);


                // szMasterDBPath must end in a separator, since file names are appended to it
                // directly.
                DirectoryInfo di = new DirectoryInfo(szMasterDBPath);
                if (di.Exists)
                {
                    FileInfo[] fileList = di.GetFiles();
                    foreach (var file in fileList)
                    {
                        if ((string.Compare(file.Name, ".") != 0) && string.Compare(file.Name, "..") != 0)
                        {
                            if (file.Name.IndexOf(".ibt") != -1)
                            {
                                szTempMasterDBpath = string.Format("{0}{1}", szMasterDBPath, file.Name);
                                int nMerge = MergeTempDBandMasterDB(szTempMasterDBpath, userName, szMasterDBPath, szMainDBName, cdp);
                                try
                                {
                                    // A failed delete is swallowed; the file stays in place and is
                                    // merged again on the next cleanup.
                                    if (nMerge == 0 && File.Exists(szTempMasterDBpath))
                                    {
                                        File.Delete(szTempMasterDBpath);
                                    }
                                }
                                catch
                                {
                                }
                                // Counted whether or not the merge or the delete succeeded.
                                lTempFileCount++;
                            }
                        }
                    }
                }

                szTraceMessage = string.Format("[Info] Total number of files found for cleanup {0}", lTempFileCount);
                WriteTrace(szTraceMessage);
                WriteTrace("[Info] Cleanup operation completed");
                

                if (lTempFileCount > 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in cleanupDataBase. Reason: " + ex.Message);
                return false;

            }
            finally
            {
                szTempMasterDBpath = string.Empty;
                szTraceMessage = string.Empty;
            }


        }

        /// <summary>
        /// Get Used Quota Size
        /// </summary>
        /// <param name="masterDBPath">as input</param>
        /// <param name="mainDBName">as input</param>
        /// <param name="rootPath">as input</param>
        /// <param name="errorCode">as input output</param>
        /// <returns>returns used space</returns>
        public long GetUsedQuota(string masterDBPath, string mainDBName, string rootPath, ref int errorCode)
        {
            string iniFilePath = string.Empty;
            string sTraceMessage = string.Empty;
            string sQuery = string.Empty;
            long lGetSize = 0;

            DBResult Result = null;
            CSSqliteDatabase m_dbMaster = null;

            try
            {

                // TOTAL returns a floating-point sum, and 0.0 rather than NULL when no rows match.
                sQuery = @"SELECT TOTAL(FILE_SIZE) FROM ibfile;";
                //subaccount check
                if (rootPath.Length >= 1)
                {
                    // ExecuteSqliteQuery only checks that mainDBName exists; the sum comes from
                    // the connection already open in mDBWrapper.
                    Result = ExecuteSqliteQuery(mainDBName, sQuery, true);
                    lGetSize = Int64.Parse(Result.Result.GetFieldValue(0));
                    sTraceMessage = string.Format("[Info] Used quota in Sub-Account: {0}", lGetSize);
                    WriteTrace(sTraceMessage);
                }
                else
                {
                    m_dbMaster = new CSSqliteDatabase();
                    lGetSize = m_dbMaster.ExecuteScalar(@"SELECT TOTAL(FILE_SIZE) FROM ibfile;");
                    Result = ExecuteSqliteQuery(mainDBName, sQuery, true);
                    lGetSize = Int64.Parse(Result.Result.GetFieldValue(0));
                    sTraceMessage = string.Format("[Info] Used quota in Main Account: {0}", lGetSize);
                    WriteTrace(sTraceMessage);
                }

                // A negative total is stored and returned as 0.
                if (lGetSize < 0)
                {
                    lGetSize = 0;
                }

                if (SqliteDefinitions.WritePrivateProfileString("LDB", "Quota", lGetSize.ToString(), iniFilePath) != 0)
                {
                    WriteTrace("[Info] WritePrivateProfileString Failed in GetUsedQuota");
                    return lGetSize;
                }
                else
                {
                    return lGetSize;
                }
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in GetUsedQuota. Reason: " + ex.Message);
                return lGetSize;
            }
            finally
            {
                if (Result.Result != null)
                    Result.Result.FinalizeStmt();

                if (m_dbMaster != null)
                    m_dbMaster.CloseDataBase();

            }
        }

        /// <summary>
        /// Gets the backup usage size
        /// </summary>
        /// <param name="folderPath">as input</param>
        /// <param name="outputPath">as input</param>
        /// <param name="dFolderSize">as output</param>
        /// <param name="dFileCount">as output</param>
        /// <param name="errorCode">as input output</param>
        /// <returns>result of the size query</returns>
        public DBResult GetFolderSize(string folderPath, string outputPath, out string dFolderSize, out string dFileCount, ref int errorCode)
        {
            string szQuery = string.Empty;
            string szTempSize = string.Empty, szTempCnt = string.Empty;
            string sStatus = string.Empty;
            FileStream fsFile = null;
            DBResult Result = null;

            try
            {
                if (errorCode != 0)
                    errorCode = 0;

                if (!folderPath.EndsWith(("/")))
                    folderPath += '/';

                // Sums FILE_SIZE and counts files in the folder and every folder below it: "/a"
                // becomes "/a/" and the pattern "'/a/%"; rows with the all-zero FILE_LMD
                // placeholder are left out.
                szQuery = string.Format(@"SELECT TOTAL(ibfile.FILE_SIZE), count(*) FROM ibfile where ibfile.dirid IN (select ibfolder.dirid from ibfolder where ibfolder.name LIKE ""'{0}{1}"") AND ibfile.FILE_LMD <> '0000/00/00 00:00:00';", EscapeDoubleQuotes(folderPath), "%");


                // DatabaseFile is only checked for existence; the query runs on mDBWrapper's open
                // connection.
                Result = ExecuteSqliteQuery(DatabaseFile, szQuery, false);
                if (Result != null)
                {
                    mQueryObj = Result.Result;
                }

                if ((mQueryObj != null) && !mQueryObj.EOF())
                {
                    szTempSize = string.Copy(mQueryObj.GetFieldValue(0));
                    szTempCnt = string.Copy(mQueryObj.GetFieldValue(1));
                }
                mQueryObj.FinalizeStmt();

                // Missing values become "0", so both outputs are set on the normal path.
                if (string.IsNullOrEmpty(szTempSize))
                {
                    szTempSize = "0";
                }

                if (string.IsNullOrEmpty(szTempCnt))
                {
                    szTempCnt = "0";
                }

                dFolderSize = szTempSize;
                dFileCount = szTempCnt;

                if (!string.IsNullOrEmpty(outputPath))
                {
                    // Create truncates, so no tail of an older, longer file stays.
                    fsFile = new FileStream(outputPath, FileMode.Create, FileAccess.ReadWrite);

                    if (fsFile != null)
                    {
                        // Two lines go to outputPath, the size as the query returned it followed
                        // by " Bytes", then the file count.
                        sStatus = string.Format("<item folder_size=\"{0} Bytes\"/>\n", szTempSize);
                        sStatus += string.Format("<item files_count=\"{0}\"/>\n", szTempCnt);

                        fsFile.Write(UTF8Encoding.UTF8.GetBytes(sStatus), 0, sStatus.Length);

                    }
                }
                
                return Result;

            }
            catch (Exception ex)
            {
                Result = new DBResult(1, ex.Message, false);
                    
                WriteTrace("[Failed]Error in GetFolderSize. Reason: " + ex.Message);
                mQueryObj.FinalizeStmt();
                dFolderSize = "0";
                dFileCount = "0";
                errorCode = 1;

                return Result;
            }
            finally
            {
                if (Result.Result != null)
                {
                    Result.Result.FinalizeStmt();
                }

                if (fsFile != null)
                {
                    fsFile.Close();
                }

            }
        }

        /// <summary>
        /// Updates Database along with the cgi listing DB to reflect changes in bk_set_lmd and sync_date
        /// </summary>
        /// <param name="sourceDBPathName">as input</param>
        /// <param name="destinationDBPathName">as input</param>
        /// <param name="rootPath">as input</param>
        /// <param name="errorCode">as input output</param>
        /// <returns>true or false depending on success or failure</returns>
        public bool UpdateDatabaseWithCGIListing(string sourceDBPathName, string destinationDBPathName, string rootPath, ref int errorCode)
        {
            string szQuery = string.Empty;
            int nCounter = 0;
            string szTraceMessage = string.Empty;
            int retValue = -1;
            string sQuery = string.Empty;
            string updateStmt = string.Empty;
            CSSqliteDatabase m_dbSrcMaster = null;
            CSSqliteDatabase m_dbDestMaster = null;
            SqliteQueryResult m_QueryObjRs1 = null;

            try
            {
                bool exists = false;
                if (sourceDBPathName.Trim().EndsWith(@"/"))
                {
                    exists = new DirectoryInfo(sourceDBPathName).Exists;
                }
                else
                {
                    exists = new FileInfo(sourceDBPathName).Exists;
                }
                if (!exists)
                {
                    // errorCode is set to MASTER_DATABASE_DOESNOT_EXITS only when it was non-zero on
                    // entry.
                    if (errorCode != 0)
                        errorCode = DBConstants.MASTER_DATABASE_DOESNOT_EXITS;

                    szTraceMessage = @"[ERROR]..db does not exist";
                    WriteTrace(szTraceMessage);

                    return false;
                }

                m_dbSrcMaster = new CSSqliteDatabase();
                retValue = m_dbSrcMaster.OpenDataBase(sourceDBPathName);
                if (retValue != 0)
                {
                    szTraceMessage = string.Format(@"[ERROR] Unable to open source mdb: error string: {0}", mDBWrapper.LastError);
                    WriteTrace(szTraceMessage);
                    return false;
                }

                // A source without the tables gets the schema, after which the query below finds
                // no rows to copy.
                if (m_dbSrcMaster.TableExists("ibfile",1) == 0)
                {
                    if (!CreateUserDB(sourceDBPathName, m_dbSrcMaster))
                    {
                        szTraceMessage = string.Format(@"[ERROR] Unable to create file tb: error string: {0}", m_dbSrcMaster.LastError);
                        WriteTrace(szTraceMessage);
                        m_dbSrcMaster.CloseDataBase();
                        return false;
                    }
                }
                else
                {
                    // A -1 from the mode-2 check ends the call with true and nothing copied.
                    if (m_dbSrcMaster.TableExists("ibfile", 2) == -1)
                    {
                        m_dbSrcMaster.CloseDataBase();
                        return true;
                    }
                }

                // Only rows whose backup-set date or sync date is something other than "NA" are
                // copied.
                sQuery = @"SELECT * FROM ibfile WHERE BKSET_LMD <> 'NA' OR SYNC_DATE <> 'NA';";
                m_dbSrcMaster.ExecuteDML("begin exclusive transaction;");
                m_QueryObjRs1 = m_dbSrcMaster.ExecuteQuery(sQuery);
                m_dbSrcMaster.ExecuteDML("commit transaction;;");
                m_dbDestMaster = new CSSqliteDatabase();
                retValue = m_dbDestMaster.OpenDataBase(destinationDBPathName);
                if (retValue != 0)
                {
                    szTraceMessage = string.Format(@"[ERROR] Unable to open destination mdb: error string: {0}", mDBWrapper.LastError);
                    WriteTrace(szTraceMessage);
                    return false;
                }

                while (!m_QueryObjRs1.EOF())
                {
                    // Both branches build the same statement; each value passes through
                    // EscapeSingleQuotes, so "it's" is written as 'it''s'.
                    if ((m_QueryObjRs1.GetFieldValue(0).IndexOf("'")) == -1)
                    {//for db update
                        // Rows are matched by fileid alone, so both files must share FILEIDs for
                        // the values to land on the same entries; the source's fields 3 to 7 and 0
                        // are FILE_LMD, FILE_SIZE, FILE_OR_FOLDER, BKSET_LMD, SYNC_DATE and
                        // FILEID.
                        updateStmt = string.Format(@"UPDATE ibfile SET FILE_LMD ='{0}',FILE_SIZE = '{1}',FILE_OR_FOLDER = '{2}',BKSET_LMD = '{3}',SYNC_DATE = '{4}'  WHERE fileid = '{5}';",
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(3)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(4)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(5)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(6)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(7)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(0))
                                                                    );
                    }
                    else
                    {
                        updateStmt = string.Format(@"UPDATE ibfile SET FILE_LMD ='{0}',FILE_SIZE = '{1}',FILE_OR_FOLDER = '{2}',BKSET_LMD = '{3}',SYNC_DATE = '{4}'  WHERE fileid = '{5}';",
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(3)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(4)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(5)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(6)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(7)),
                                                                    EscapeSingleQuotes(m_QueryObjRs1.GetFieldValue(0))
                                                                    );
                    }
                    nCounter++;
                    szQuery += updateStmt;
                    // Statements are joined into one string and sent 2000 at a time, each batch in
                    // one transaction: 4500 rows make batches of 2000, 2000 and a final 500.
                    if (nCounter == 2000)
                    {
                        m_dbDestMaster.ExecuteDML("begin exclusive transaction;");
                        m_dbDestMaster.ExecuteDML(szQuery);
                        m_dbDestMaster.ExecuteDML("commit transaction;");
                        nCounter = 0;
                        szQuery = string.Empty;

                    }

                    m_QueryObjRs1.NextRow();
                }

                // execute the updates left over from the last batch
                if (szQuery.Length > 0)
                {
                    m_dbDestMaster.ExecuteDML("begin exclusive transaction;");
                    m_dbDestMaster.ExecuteDML(szQuery);
                    m_dbDestMaster.ExecuteDML("commit transaction;");
                    nCounter = 0;
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in UpdateDatabaseWithCGIListing. Reason: " + ex.Message);
                return false;
            }
            finally
            {
                if (m_QueryObjRs1 != null)
                {
                    m_QueryObjRs1.FinalizeStmt();
                }

                if (m_dbSrcMaster != null)
                {
                    retValue = m_dbSrcMaster.CloseDataBase();
                    if (retValue == -1)
                        WriteTrace(@"[ERROR] ..UpdateDatabaseWithCGIListing.. db doesn't closed");
                }
                if (m_dbDestMaster != null)
                {
                    retValue = m_dbDestMaster.CloseDataBase();
                    if (retValue == -1)
                        WriteTrace(@"[ERROR] ..UpdateDatabaseWithCGIListing.. db doesn't closed");
                }
                System.Threading.Thread.Sleep(2);
            }
        }

        /// <summary>
        /// Starts a listing of files in folders matching sRelativePath followed by sSearchPattern,
        /// with "*" turned into "%", sorted by FILEID; FindNextSyncItem returns the rest. "/a/"
        /// with "*" gives "'/a/%'", matching "/a/" and every folder below it. Returned paths lose
        /// their quotes, "'/a/x.txt'" becoming "/a/x.txt". The query runs on mDBWrapper's
        /// connection once DatabaseFile is found to exist.
        /// </summary>
        public bool FindFirstSyncItem(string sRelativePath, string sSearchPattern, ref string itemPath, ref string sSize, ref string lastModifiedDate, ref string syncDate, ref int errorCode)
        {

            string szSearchString = string.Empty;
            string szParentPath = string.Empty;

            try
            {

                sSearchPattern = sSearchPattern.Replace('*', '%');
                // The BKSET_LMD test is a plain comparison, not LIKE, so it leaves out only rows
                // whose value is exactly "%".
                szSearchString = string.Format(@"SELECT ibfile.*,ibfolder.name, ibfolder.dirid FROM ibfile inner join  ibfolder on ibfile.dirid = ibfolder.dirid WHERE ibfile.dirid in (select dirid from ibfolder where name like ""'{0}{1}'"") AND BKSET_LMD <> '%' order by 1;", EscapeDoubleQuotes(sRelativePath), EscapeDoubleQuotes(sSearchPattern));

                DBResult Result = ExecuteSqliteQuery(DatabaseFile, szSearchString, true);

                mQueryObj = Result.Result;                
                if (!mQueryObj.EOF())
                {
                    szParentPath = mQueryObj.GetFieldValue(12);
                    szParentPath = szParentPath.Remove(szParentPath.Length - 1);
                    itemPath = mQueryObj.GetFieldValue(2);
                    itemPath = szParentPath + itemPath.Remove(0, 1);
                    szParentPath = itemPath;
                    int nLength = szParentPath.Length;

                    // Removes the outer quotes of the joined path.
                    itemPath = itemPath.Remove(itemPath.Length - 1).Remove(0, 1);
                    sSize = mQueryObj.GetFieldValue(4);

                    lastModifiedDate = mQueryObj.GetFieldValue(3);
                    // Field 7 is SYNC_DATE, and field 4 above is FILE_SIZE.
                    syncDate = mQueryObj.GetFieldValue(7);
                    mQueryObj.NextRow();
                }
                else
                {
                    if (errorCode != 0)
                        errorCode = 1;
                    WriteTrace("[ElmeRa Info ]Record is not present FindFirstItem");
                    mQueryObj.FinalizeStmt();
                    return false;
                }


                return true;
            }
            catch (Exception ex)
            {
                errorCode = 1;
                WriteTrace("[Failed]Error in FindFirstItem. Reason: " + ex.Message);
                mQueryObj.FinalizeStmt();
                return false;
            }
            finally
            {
                szSearchString = string.Empty;
                szParentPath = string.Empty;
            }
        }

        /// <summary>
        /// Continues the cursor of FindFirstSyncItem; at the end it finalizes the cursor and
        /// returns false with errorCode 1.
        /// </summary>
        public bool FindNextSyncItem(ref string itemPath, ref string sSize, ref string sLastModifiedDate, ref string syncDate, ref int errorCode)
        {
            string szParentPath = string.Empty;
            int nLength = 0;
            try
            {
                if (errorCode != 0)
                    errorCode = 0;

                if (!mQueryObj.EOF())
                {
                    szParentPath = mQueryObj.GetFieldValue(12);
                    szParentPath = szParentPath.Remove(szParentPath.Length - 1);
                    itemPath = mQueryObj.GetFieldValue(2);
                    itemPath = szParentPath + itemPath.Remove(0, 1);
                    szParentPath = itemPath;
                    nLength = szParentPath.Length;

                    itemPath = itemPath.Remove(itemPath.Length - 1).Remove(0, 1);
                    sSize = mQueryObj.GetFieldValue(4);

                    sLastModifiedDate = mQueryObj.GetFieldValue(3);
                    syncDate = mQueryObj.GetFieldValue(7);
                    mQueryObj.NextRow();
                }
                else
                {
                    errorCode = 1;
                    mQueryObj.FinalizeStmt();
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                errorCode = 1;
                WriteTrace("[Failed]Error in FindNextSyncItem. Reason: " + ex.Message);
                mQueryObj.FinalizeStmt();
                return false;
            }

        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Builds a DBResult carrying only a code, a message and a success flag, with no query
        /// rows.
        /// </summary>
        private DBResult ExecuteSqliteScalar(string dataBase, string query, bool checkForTable)
        {
            string sTraceMessage = string.Empty;
            int retValue = -1;
            int nErrorCode = 0;
            bool ifSuccess = true;
            CSSqliteDatabase m_dbMaster = null;

            try
            {
                bool exists = false;
                if (dataBase.Trim().EndsWith(@"/"))
                {
                    exists = new DirectoryInfo(dataBase).Exists;
                }
                else
                {
                    exists = new FileInfo(dataBase).Exists;
                }
                if (!exists)
                {
                    if (nErrorCode != 0)
                        nErrorCode = DBConstants.MASTER_DATABASE_DOESNOT_EXITS;

                    sTraceMessage = @"[ERROR]..ExecuteSqliteQuery.. db does not exist";
                    WriteTrace(sTraceMessage);

                    ifSuccess = false;
                }

                retValue = m_dbMaster.OpenDataBase(dataBase);
                if (retValue != 0)
                {
                    sTraceMessage = string.Format(@"[ERROR]..ExecuteSqliteQuery .. Unable to open master db: error string: {0}", m_dbMaster.LastError);
                    WriteTrace(sTraceMessage);
                    ifSuccess = false;
                }
                if (checkForTable)
                {
                    if (m_dbMaster.TableExists("ibfile", 1) == 0)
                    {
                        if (nErrorCode != 0)
                            nErrorCode = DBConstants.MASTER_DATABASE_SCHEMA_DOESNOT_EXITS;

                        mDBWrapper.ExecuteDML(@"PRAGMA journal_mode = WAL;");
                        
                        m_dbMaster.CloseDataBase();

                        ifSuccess = true;
                    }
                }                

                m_dbMaster.ExecuteDML("begin exclusive transaction;");
                m_dbMaster.ExecuteDML(query);
                m_dbMaster.ExecuteDML("commit transaction;");
                
            }
            catch (Exception ex)
            {
                nErrorCode = 1;
                WriteTrace("[Failed]Error in ExecuteSqliteQuery. Reason: " + ex.Message);
                ifSuccess = false;
            }
            finally
            {
                if (m_dbMaster != null)
                {
                    retValue = m_dbMaster.CloseDataBase();
                    if (retValue != 0)
                        WriteTrace(@"[ERROR] ..ExecuteSqliteQuery.. db doesn't closed");
                }
            }

            return new DBResult(nErrorCode, sTraceMessage, ifSuccess, null);
        }

        /// <summary>
        /// Checks that dataBase exists, a path ending in "/" being tested as a folder, then runs
        /// query on the connection already open in mDBWrapper, not on dataBase itself. Returns the
        /// rows inside the DBResult, for the caller to finalize, or null after an exception.
        /// </summary>
        private DBResult ExecuteSqliteQuery(string dataBase, string query, bool checkForTable)
        {
            string sTraceMessage = string.Empty;
            int nErrorCode = 0;
            bool ifSuccess = true;
            SqliteQueryResult m_queryObject = null;
            DBResult Result = null;
            try
            {
                bool exists = false;
                if (dataBase.Trim().EndsWith(@"/"))
                {
                    exists = new DirectoryInfo(dataBase).Exists;
                }
                else
                {
                    exists = new FileInfo(dataBase).Exists;
                }
                if (!exists)
                {
                    if (nErrorCode != 0)
                        nErrorCode = DBConstants.MASTER_DATABASE_DOESNOT_EXITS;

                    sTraceMessage = @"[ERROR]..ExecuteSqliteQuery.. db does not exist";
                    WriteTrace(sTraceMessage);

                    ifSuccess = false;
                }

                mDBWrapper.ExecuteDML("begin exclusive transaction;");

                m_queryObject = mDBWrapper.ExecuteQuery(query);
                mDBWrapper.ExecuteDML("commit transaction;");
                Result = new DBResult(nErrorCode, sTraceMessage, ifSuccess, m_queryObject);

            }
            catch (Exception ex)
            {
                nErrorCode = 1;
                WriteTrace("[Failed]Error in ExecuteSqliteQuery. Reason: " + ex.Message);
                ifSuccess = false;
            }

            return Result;
        }

        /// <summary>
        /// Doubles each double quote so a value can sit inside a double-quoted SQL string: a"b
        /// becomes a""b. Null is returned as null.
        /// </summary>
        private static string EscapeDoubleQuotes(string value)
        {
            if (value == null)
                return value;

            return value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Doubles each single quote for a single-quoted SQL string: it's becomes it''s. Null is
        /// returned as null.
        /// </summary>
        private static string EscapeSingleQuotes(string value)
        {
            if (value == null)
                return value;

            return value.Replace("'", "''");
        }

        /// <summary>
        /// Reads a folder from a value under the current user's registry, then the first line of
        /// the file named IBLOCAL_PATH_FILE_NAME in that folder, and returns it in appPath. Returns
        /// false when either value is empty or anything throws, including a missing key.
        /// </summary>
        private bool GetIBWinPath(ref string appPath)
        {
            string sStrTemp = string.Empty;
            StreamReader IfileStream = null;
            try
            {

                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\IDRIVEW\");
                sStrTemp = (string)regKey.GetValue("Path");
                if (regKey != null)
                    regKey.Close();
                if (sStrTemp == "")
                {
                    return false;
                }
                else
                {
                    sStrTemp = sStrTemp + "\\" + IBLOCAL_PATH_FILE_NAME;

                    using (IfileStream = new StreamReader(sStrTemp))
                    {
                        sStrTemp = IfileStream.ReadLine();
                    }

                    if (sStrTemp == "")
                    {
                        return false;
                    }
                    else
                    {
                        appPath = string.Copy(sStrTemp);
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (IfileStream != null)
                {
                    IfileStream.Close();
                }
            }
        }

        /// <summary>
        /// Deletes the file at lpszPath once it grows past 204800 bytes (200 KiB), so the trace
        /// file starts over; a missing file or a failed delete is ignored.
        /// </summary>
        private void GetFileSize_LDB(string lpszPath)
        {
            try
            {
                FileInfo finfo = new FileInfo(lpszPath);
                if (finfo == null)
                    return;

                uint lResult = Convert.ToUInt32(finfo.Length);
                if (lResult > 204800)
                {
                    try
                    {
                        File.Delete(lpszPath);
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Creates the main schema when ibfolder is missing: ibfolder with a unique NAME and ibfile
        /// with a unique (DIRID, NAME) pair, each with a NAME index, in WAL mode. These unique keys
        /// drive the insert-then-update fallback of the merge and the rebuild: a second insert of
        /// the same folder or file fails with a constraint error and the row is updated instead.
        /// The steps stop at the first failure; with ibfolder present it returns true without
        /// checking ibfile.
        /// </summary>
        private bool CreateUserDB(string szMasterDBpath_temp, CSSqliteDatabase m_DBWrapper)
        {

            string sQuery = string.Empty;
            string sTraceMessage = string.Empty;
            DBResult Result = null;
            try
            {
                if (m_DBWrapper.TableExists("ibfolder",1) == 0)
                {
                    sTraceMessage = string.Format(@"[Info] DB path for open db = {0}", szMasterDBpath_temp);
                    WriteTrace(sTraceMessage);

                    m_DBWrapper.ExecuteDML(@"PRAGMA journal_mode = WAL;");

                    sQuery = @"CREATE table if not exists ibfolder (DIRID integer primary key autoincrement, NAME char(1024) not null,FILE_LMD char(256),FILE_SIZE __int64,LEVEL_NO integer DEFAULT 0,constraint U_Name UNIQUE(NAME));";
                    Result = m_DBWrapper.ExecuteDML(sQuery);
                    if (Result.IsSuccess)
                    {
                        sQuery = @"CREATE index ibfolder_indx ON ibfolder (NAME);";
                        Result = m_DBWrapper.ExecuteDML(sQuery);
                        if (Result.IsSuccess)
                        {
                            sQuery = @"CREATE table if not exists ibfile (FILEID integer primary key autoincrement, DIRID integer not null, NAME char(1024) not null,FILE_LMD char(256),FILE_SIZE __int64,FILE_OR_FOLDER integer DEFAULT 0,BKSET_LMD char(50), SYNC_DATE char(50),BACKUP_STATUS integer DEFAULT 0,BKSET_NAME char(50),HASH_VALUE __int64,THUMB integer DEFAULT 0,foreign key (DIRID) references ibfolder (DIRID),UNIQUE(DIRID, NAME));";
                            Result = m_DBWrapper.ExecuteDML(sQuery);
                            if (Result.IsSuccess)
                            {
                                sQuery = @"CREATE index ibfile_indx ON ibfile (NAME);";
                                Result = m_DBWrapper.ExecuteDML(sQuery);
                            }

                        }
                    }                   

                    if (!Result.IsSuccess)
                    {
                        sTraceMessage = string.Format(@"[ERROR] Unable to create file db(CreateUserDB-1): error string: {0}", m_DBWrapper.LastError);
                        WriteTrace(sTraceMessage);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                sTraceMessage = string.Format(@"[ERROR] Unable to create file db(CreateUserDB): error string: {0} ", m_DBWrapper.LastError);
                WriteTrace(sTraceMessage + ex.Message);
                return false;
            }
            finally
            {
                sQuery = string.Empty;
                sTraceMessage = string.Empty;
            }
        }

        /// <summary>
        /// Inserts one folder, quoting folderPath so "/a/" is stored as "'/a/'", with the staged
        /// row's FILE_LMD as its date and size 0. A constraint error means the folder already
        /// exists; with mergeOp false it is then updated, and with mergeOp true, as the merge
        /// passes, the existing row is left unchanged.
        /// </summary>
        private int BindPathToDB(string folderPath, SqliteQueryResult m_QueryObjRs, SqliteStatement stmtDirIns, SqliteStatement stmtDirUp, bool mergeOp)
        {
            int retCode = 0;

            stmtDirIns.Bind(1, @"'" + folderPath + @"'");
            stmtDirIns.Bind(2, m_QueryObjRs.GetFieldValue(1));
            stmtDirIns.Bind(3, 0);
                retCode = stmtDirIns.ExecuteDML();
                stmtDirIns.Reset();
                if (retCode == DBConstants.SQLITE_CONSTRAINT && !mergeOp)
                {
                    stmtDirUp.Bind(1, m_QueryObjRs.GetFieldValue(1));
                    stmtDirUp.Bind(2, 0);
                    stmtDirUp.Bind(3, folderPath);
                    retCode = stmtDirUp.ExecuteDML();
                    stmtDirUp.Reset();
                }

            return retCode;
        }

        /// <summary>
        /// Inserts one staged file into ibfile under the folder named by dirPath, falling back to
        /// an update when the (DIRID, NAME) pair already exists. Returns the insert's code, -2 as
        /// it is without the update, or the update's code; an exception returns the last code seen.
        /// </summary>
        private int BindPathToDB(string fileName, string dirPath, SqliteQueryResult m_QueryObjRs, SqliteStatement stmtFileIns, SqliteStatement stmtFileUp,int dirid)
        {
            Int64 size = 0;
            int retCode = 0;
            int nSqliteCnst = 6;

            try
            {
                stmtFileIns.Bind(1, dirPath);
                timevalue = timevalue + 1;
                stmtFileIns.Bind(2, fileName);
                timevalue = timevalue + 1;
                stmtFileIns.Bind(3, m_QueryObjRs.GetFieldValue(1));
                stmtFileIns.Bind(4, m_QueryObjRs.GetFieldValue(2));
                // A staged -2 is stored as 1 on insert; any other value is copied.
                if (string.Compare(m_QueryObjRs.GetFieldValue(5), "-2") != 0)
                {
                    stmtFileIns.Bind(5, m_QueryObjRs.GetFieldValue(5));
                }
                else
                {
                    stmtFileIns.Bind(5, 1);
                }

                // A 12-column staging row starts the read at field 7, the backup-set columns, and
                // takes THUMB from field 11 with HASH_VALUE 0; a shorter row reads fields 6 to 10
                // and stores THUMB "0".
                if (m_QueryObjRs.FieldsCount > 11) {
                    nSqliteCnst = nSqliteCnst + 1;
                }

                stmtFileIns.Bind(6, m_QueryObjRs.GetFieldValue(nSqliteCnst++));
                stmtFileIns.Bind(7, m_QueryObjRs.GetFieldValue(nSqliteCnst++));
                stmtFileIns.Bind(8, m_QueryObjRs.GetFieldValue(nSqliteCnst++));
                stmtFileIns.Bind(9, m_QueryObjRs.GetFieldValue(nSqliteCnst++));

                if (m_QueryObjRs.FieldsCount > 11)
                {
                    stmtFileIns.Bind(10, size);
                    stmtFileIns.Bind(11, m_QueryObjRs.GetFieldValue(nSqliteCnst++));
                }
                else
                {
                    stmtFileIns.Bind(10, m_QueryObjRs.GetFieldValue(nSqliteCnst++));
                    stmtFileIns.Bind(11, "0");
                }

                retCode = stmtFileIns.ExecuteDML();
                stmtFileIns.Reset();

                if (retCode == -2)
                {
                    return -2;
                }


                nSqliteCnst = 1;

                // The update binds in the same field order but skips FILE_OR_FOLDER for -2, which
                // lines up with the caller's choice of statement: nine parameters for -2, ten
                // otherwise.
                if (retCode == DBConstants.SQLITE_CONSTRAINT)
                {
                    stmtFileUp.Bind(nSqliteCnst++, m_QueryObjRs.GetFieldValue(1));
                    stmtFileUp.Bind(nSqliteCnst++, m_QueryObjRs.GetFieldValue(2));
                    if (string.Compare(m_QueryObjRs.GetFieldValue(5), "-2") != 0)
                    {
                        stmtFileUp.Bind(nSqliteCnst++, m_QueryObjRs.GetFieldValue(5));
                    }
 
                    stmtFileUp.Bind(nSqliteCnst++, m_QueryObjRs.GetFieldValue(7));
                    stmtFileUp.Bind(nSqliteCnst++, m_QueryObjRs.GetFieldValue(8));
                    stmtFileUp.Bind(nSqliteCnst++, m_QueryObjRs.GetFieldValue(9));
                    // Field 10 is BKSET_NAME.
                    stmtFileUp.Bind(nSqliteCnst++, m_QueryObjRs.GetFieldValue(10));
                    stmtFileUp.Bind(nSqliteCnst++, m_QueryObjRs.GetFieldValue(11));
                    stmtFileUp.Bind(nSqliteCnst++, fileName);
                    stmtFileUp.Bind(nSqliteCnst++, dirPath);

                    retCode = stmtFileUp.ExecuteDML();
                    stmtFileUp.Reset();
                }

                return retCode;
            }
            catch (Exception ex)
            {
                return retCode;
            }
        }


        /// <summary>
        /// Splits a quoted staged path into the file name and its folder, writes the folder chain
        /// when skip_dirmerge is 1 or more, then inserts or updates the file. For "'/a/b/x.txt'"
        /// the name is "'x.txt'", dirPath "'/a/b/'", and the folders "'/a/'" and "'/a/b/'" are
        /// written. A root file "'/x.txt'" gets folder "'/'", which is written only for such files.
        /// Returns the file step's code, or 0 after an exception.
        /// </summary>
        private int BindDataToMainDB(SqliteQueryResult m_QueryObjRs, SqliteStatement stmtDirIns, SqliteStatement stmtDirUp, SqliteStatement stmtFileIns, SqliteStatement stmtFileUp, int skip_dirmerge, string tempstring, CSSqliteDatabase m_dbMaster)
        {
            string sPath = string.Empty;
            string name = string.Empty;
            string completedPath = string.Empty;
            string backupTempBuffer = string.Empty;
            string dirPath = string.Empty;
            int retcode = 0;
            
            try
            {

                backupTempBuffer = tempstring;
                if (!backupTempBuffer.Trim().EndsWith("/"))
                {
                    int lastSlash = backupTempBuffer.LastIndexOf('/');
                    if (lastSlash != -1)
                    {
                        name = "'" + backupTempBuffer.Substring(lastSlash + 1);
                        // skip_dirmerge 2 or more closes the name's quote and adds a leading "/";
                        // UpdateMasterDataBaseWorker passes 0 or 1, whose paths already carry
                        // both.
                        if (skip_dirmerge >= 2)
                        {
                            name = name + "'";
                            dirPath = "'";
                            if (backupTempBuffer[0] != '/')
                                dirPath = dirPath + "/";
                        }
                        dirPath = dirPath + backupTempBuffer.Substring(0, lastSlash) + "/'";

                        backupTempBuffer = backupTempBuffer.Substring(0, lastSlash);
                    }
                }
                if (skip_dirmerge >= 1)
                {
                    string[] dirs = backupTempBuffer.Split('/');
                    foreach (string dir in dirs)
                    {
                        // The leading quote of "'/a/b" splits off as its own piece and becomes the
                        // root "/"; each later piece extends the path, giving "/a/" and then
                        // "/a/b/".
                        if (completedPath == string.Empty && string.Compare(dir, "'") == 0)
                        {
                            completedPath = @"/" + completedPath;
                        }
                        else
                            completedPath = completedPath + dir + "/";

                        // The root folder is written only for a file directly in it: Substring(2)
                        // of "'/a/b/x.txt'" still holds a "/", while that of "'/x.txt'" does not.
                        if (!(completedPath.CompareTo(@"/") == 0 && tempstring.Substring(2).Contains("/")))
                            retcode = BindPathToDB(completedPath, m_QueryObjRs, stmtDirIns, stmtDirUp, true);

                    }
                }
                retcode = BindPathToDB(name, dirPath, m_QueryObjRs, stmtFileIns, stmtFileUp, -1);

                return retcode;
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in BindDataToMainDB. Reason: " + ex.Message);
                return 0;
            }
            finally
            {
                sPath = string.Empty;
                name = string.Empty;
                completedPath = string.Empty;
                backupTempBuffer = string.Empty;
                dirPath = string.Empty;
            }

        }


        /// <summary>
        /// Binds the old prefix, the new prefix and the old prefix plus "%" to the REPLACE update,
        /// so every folder name starting with the old prefix is rewritten.
        /// </summary>
        private int RenameFolderInMainDB(string srcname, string destname, SqliteStatement stmtDirUp)
        {
            string searchPattern = string.Empty;
            int retCode = 0;

            searchPattern = string.Format(@"{0}{1}", srcname, @"%");
            stmtDirUp.Bind(1, srcname);
            stmtDirUp.Bind(2, destname);
            stmtDirUp.Bind(3, searchPattern);


            retCode = stmtDirUp.ExecuteDML();
            stmtDirUp.Reset();
            return retCode;
        }

        /// <summary>
        /// Renames one file within its folder: parameter 1 is the new name, 2 the old name and 3
        /// the folder. An empty folder falls back to the old name plus "%".
        /// </summary>
        private int RenameInMainDB(string sourceName, string destinationName, SqliteStatement updateStatement, string directoryPath)
        {
            int retCode = 0;            

            if (string.IsNullOrEmpty(directoryPath.Trim()))
            {
                directoryPath = string.Format("{0}{1}", sourceName, '%');
            }

            updateStatement.Bind(1, destinationName);
            updateStatement.Bind(2, sourceName);
            updateStatement.Bind(3, directoryPath);

            retCode = updateStatement.ExecuteDML();
            updateStatement.Reset();

            return retCode;            
        }

        /// <summary>
        /// Lists the subfolders on disk under strRootPath + strRelativePath into strDirOut as a
        /// comma list of SQL-ready literals: subfolder "b" of "/a/" adds "'/a/b/'" wrapped in
        /// double quotes, with any inner double quote doubled. A missing folder or any error gives
        /// an empty list and false.
        /// </summary>
        private bool GetLevelList(string strRelativePath, out string strDirOut, string strFileOut, string strRootPath)
        {
            string szSearchString = string.Empty;
            string szTempPath = string.Empty;

            try
            {
                strDirOut = string.Empty;

                szSearchString = string.Format("{0}{1}", strRootPath, strRelativePath);

                DirectoryInfo di = new DirectoryInfo(szSearchString);
                DirectoryInfo[] di_list = di.GetDirectories();
                foreach (var dnfolder in di_list)
                {
                    if ((string.Compare(dnfolder.Name, ".") != 0) && string.Compare(dnfolder.Name, "..") != 0)
                    {
                        szTempPath = strRelativePath + dnfolder.Name + "/";
                        if (strDirOut != string.Empty)
                            strDirOut = strDirOut + ",";

                        strDirOut = strDirOut + "\"\'" + EscapeDoubleQuotes(szTempPath) + "\'\"";
                    }
                }
            }
            catch (Exception ex)
            {
                strDirOut = string.Empty;
                WriteTrace("[Failed]Error in get_level_list. Reason: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the same list as GetLevelList, but leaves double quotes in names as they are.
        /// </summary>
        private bool GetLevelList_Backup(string strRelativePath, out string strDirOut, string strFileOut, string strRootPath)
        {
            string szSearchString = string.Empty;
            string szTempPath = string.Empty;

            try
            {
                strDirOut = string.Empty;

                szSearchString = string.Format("{0}{1}", strRootPath, strRelativePath);

                DirectoryInfo di = new DirectoryInfo(szSearchString);
                DirectoryInfo[] di_list = di.GetDirectories();
                foreach (var dnfolder in di_list)
                {
                    if ((string.Compare(dnfolder.Name, ".") != 0) && string.Compare(dnfolder.Name, "..") != 0)
                    {
                        szTempPath = strRelativePath + dnfolder.Name + "/";
                        if (strDirOut != string.Empty)
                            strDirOut = strDirOut + ",";

                        strDirOut = strDirOut + "\"\'" + szTempPath + "\'\"";
                    }
                }
            }
            catch (Exception ex)
            {
                strDirOut = string.Empty;
                WriteTrace("[Failed]Error in get_level_list. Reason: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the records based on srcname from tables 
        /// </summary>
        /// <param name="srcname">as input</param>
        /// <param name="stmtFileDel">as input</param>
        /// <param name="stmtDirDel">as input</param>
        /// <param name="flag">as input. 0 for file 1 for dir</param>
        /// <returns></returns>
        private int DeleteRecordsFromDB(string srcname, SqliteStatement stmtFileDel, SqliteStatement stmtDirDel, int flag)
        {
            int retCode = 0;
            string searchName = string.Empty;
            string delname = string.Empty;

            try
            {
                // For a file, "'/a/x.txt'" splits into delname "'x.txt'" and searchName "'/a/",
                // closed below as "'/a/'". For a folder, "'/a/old/'" splits at its trailing "/",
                // leaving searchName "'/a/old/", which becomes the prefix "'/a/old/%".
                searchName = srcname;
                if (!searchName.Trim().EndsWith("/"))
                {
                    int lastSlash;
                    lastSlash = searchName.LastIndexOf('/');
                    if (lastSlash != -1)
                    {
                        delname = "'" + searchName.Substring(lastSlash + 1);
                        searchName = searchName.Substring(0, lastSlash + 1);
                    }
                }
                // Files in the matching folders go first, so the folder statement, which keeps any
                // folder still holding a file, can then remove those folders.
                if (flag != 0)
                {
                    searchName = searchName + "%";
                    stmtFileDel.Bind(1, searchName);
                    retCode = stmtFileDel.ExecuteDML();

                    stmtDirDel.Bind(1, searchName);
                    stmtDirDel.ExecuteDML();
                }
                else
                {//is file
                    searchName = searchName + "'";
                    stmtFileDel.Bind(1, delname);
                    stmtFileDel.Bind(2, searchName);
                    retCode = stmtFileDel.ExecuteDML();
                }

                stmtFileDel.Reset();

                return retCode;
            }
            catch
            {
                return 0;
            }
            finally
            {
                searchName = string.Empty;
                delname = string.Empty;
            }
        }

        /// <summary>
        /// Escapes the characters that are special in XML
        /// </summary>
        private void ReplaceItemsForXML(string source, out string outStr)
        {
            outStr = source;

            // "&" is replaced first so the "&" of the entities added after it is not escaped a
            // second time.
            outStr = outStr.Replace("&", "&amp;");
            outStr = outStr.Replace("<", "&lt;");
            outStr = outStr.Replace(">", "&gt;");
            outStr = outStr.Replace("'", "&apos;");
            outStr = outStr.Replace("\"", "&quot;");
        }

        /// <summary>
        /// Binds seven values to stmtFileUp: the all-zero date that the listing queries skip, size
        /// and status 0, "NA" text fields, and a folder pattern. The quoted name is cut one
        /// character before its closing quote, so "'/a/b/'" gives "'/a/b" and the pattern "'/a/b%".
        /// </summary>
        private int BindDelFolderSubchild(string srcname, SqliteStatement stmtFileUp)
        {
            int retcode = 0;
            string searchName = string.Empty;
            string sDelVal = string.Empty;

            sDelVal = srcname;
            int sLastSlash = sDelVal.LastIndexOf('\'');
            if (sLastSlash != -1)
            {
                sDelVal = sDelVal.Substring(0, sLastSlash - 1);
            }

            searchName = string.Format("{0}{1}", sDelVal, '%');

            stmtFileUp.Bind(1, @"0000/00/00 00:00:00");
            stmtFileUp.Bind(2, 0);
            stmtFileUp.Bind(3, @"NA");
            stmtFileUp.Bind(4, @"NA");
            stmtFileUp.Bind(5, 0);
            stmtFileUp.Bind(6, @"NA");
            stmtFileUp.Bind(7, searchName);
            retcode = stmtFileUp.ExecuteDML();

            stmtFileUp.Reset();

            return retcode;
        }

        /// <summary>
        /// Compiles the folder insert, file insert, folder update and file update that the rebuild
        /// uses; the caller finalizes all four.
        /// </summary>
        private bool InitialiseStmtHandles(ref SqliteStatement stmtFileIns, ref SqliteStatement stmtDirIns, CSSqliteDatabase dbMaster, ref SqliteStatement stmtDirUp, ref SqliteStatement stmtFileUp)
        {
            string szTempPath = string.Empty;

            //insert into dir table
            szTempPath = @"INSERT INTO ibfolder (NAME, FILE_LMD, FILE_SIZE) VALUES(?,?,?)";
            stmtDirIns = dbMaster.CompileStatement(szTempPath);

            //insert into file table
            szTempPath = @"INSERT INTO ibfile (DIRID, NAME, FILE_LMD, FILE_SIZE, FILE_OR_FOLDER, BKSET_LMD, SYNC_DATE, BACKUP_STATUS, BKSET_NAME, HASH_VALUE,THUMB) VALUES((select DIRID from ibfolder where NAME=?),?,?,?,?,?,?,?,?,?,?)";
            stmtFileIns = dbMaster.CompileStatement(szTempPath);

            //update into folder table
            szTempPath = @"UPDATE ibfolder SET FILE_LMD=?,FILE_SIZE=? WHERE NAME=?";
            stmtDirUp = dbMaster.CompileStatement(szTempPath);

            //update into file table
            szTempPath = @"UPDATE ibfile SET FILE_LMD=?,FILE_SIZE=?,BKSET_LMD=?,SYNC_DATE=?,BACKUP_STATUS=?,BKSET_NAME=?,THUMB=? WHERE NAME=? AND DIRID=(select DIRID  from ibfolder where NAME=?)";
            stmtFileUp = dbMaster.CompileStatement(szTempPath);

            return true;
        }

        /// <summary>
        /// Walks a folder tree on disk depth first, adding each folder to ibfolder and each file
        /// that passes the filters to ibfile through FillFileInfoToDB, all on the caller's
        /// statements and transaction. Before each file it reads the first line of the status file
        /// at filepath, and "2" stops the file loop of the current folder; its subfolders are still
        /// walked. Returns false when listing a folder throws.
        /// </summary>
        private bool EnumAndCreateDB(string PortableRoot, string userName, string szDatabaseDirPath, string szPortablePath, string szMainDBName, SqliteStatement stmtFileIns, SqliteStatement stmtDirIns, SqliteStatement stmtDirUp, SqliteStatement stmtFileUp, string filepath)
        {
            DirectoryInfo dir;
            string szTempPath = string.Empty;
            string szTemp;
            string szItemPath = string.Empty;
            string szLocalFName = string.Empty;
            string szFTime;
            FileInfo[] fileInfos;
            DirectoryInfo[] di_list;
            string szTimecheck;
            string szExtension = string.Empty;
            int count = 0;
            string szChkExt = string.Empty;
            string filestatus;
            string szUserVerPath;

            try
            {
                szLocalFName = szPortablePath;
                szTemp = string.Format(@"{0}*.*", szPortablePath);
                dir = new DirectoryInfo(szPortablePath);
                fileInfos = dir.GetFiles();

                szChkExt = string.Empty;
                if ((fileInfos) != null)
                {
                    foreach (var fninfo in fileInfos)
                    {
                        if ((string.Compare(fninfo.Name, ".") != 0 && string.Compare(fninfo.Name, "..") != 0))
                        {
                            if (count % 100 == 0)
                            {
                                Thread.Sleep(1);
                                count = 0;
                                using (StreamReader stufile = new StreamReader(filepath))
                                {
                                    filestatus = stufile.ReadLine();
                                }
                                if (filestatus != string.Empty)
                                {
                                    if (string.Compare(filestatus, "2") == 0)//status
                                    {
                                        break;
                                    }
                                }

                            }
                            szItemPath = string.Format("{0}{1}", szLocalFName, fninfo.Name);
                            szUserVerPath = string.Format(@"{0}{1}{2}", szLocalFName, userName, @".ver");
                            // The user's ".ver" entry is skipped.
                            if (string.Compare(szUserVerPath, szItemPath) != 0)
                            {
                                // The extension runs from the first dot, so "a.tar.gz" gives
                                // ".tar.gz"; the four index suffixes are skipped only on an exact
                                // match, along with names holding the checkpoint or version
                                // markers and thumbnail files.
                                int dotpos = fninfo.Name.IndexOf('.');
                                if (dotpos != -1)
                                {
                                    szExtension = fninfo.Name.Substring(dotpos);
                                }
                                if (szExtension.CompareTo(".ib") != 0 &&
                                    szExtension.CompareTo(".ibd") != 0 &&
                                    szExtension.CompareTo(".ibds") != 0 &&
                                    szExtension.CompareTo(".ibds_temp") != 0 &&
                                    szExtension.IndexOf(DBConstants.POSTFIX_BACKUP_CHK) == -1 &&
                                    szExtension.IndexOf(DBConstants.IB_VERSION) == -1 && !IsThumbnailFile(szItemPath))
                                {
                                    int chkdotpos = fninfo.Name.IndexOf(DBConstants.POSTFIX_BACKUP_CHK);
                                    if (chkdotpos != -1)
                                    {
                                        szChkExt = fninfo.Name.Substring(chkdotpos);
                                    }
                                    // Normal files are stamped with their last write time, as
                                    // folders are. Checkpoint copies use the last write time in the
                                    // current culture's format, so the two date formats can differ.
                                    szFTime = fninfo.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss");
                                    if (szChkExt == string.Empty)
                                    {//normal file
                                        FillFileInfoToDB(PortableRoot, szItemPath, userName, stmtFileIns, stmtFileUp, stmtDirIns, stmtDirUp, szFTime);
                                    }
                                    else if (szChkExt != string.Empty && string.Compare(szChkExt, DBConstants.POSTFIX_BACKUP_CHK) == 0)
                                    {//checkpoint copy
                                        FillFileInfoToDB(PortableRoot, szItemPath, userName, stmtFileIns, stmtFileUp, stmtDirIns, stmtDirUp, fninfo.LastWriteTime.ToString());
                                    }
                                }
                            }
                        }
                    }
                }

                di_list = dir.GetDirectories();
                if (di_list != null)
                {
                    foreach (var dnfolder in di_list)
                    {
                        // LDBNEW folders are skipped at any depth, IBCOMMON only directly under
                        // the root.
                        if (string.Compare(dnfolder.Name, ".") != 0 &&
                            string.Compare(dnfolder.Name, "..") != 0 &&
                            string.Compare(dnfolder.Name, "LDBNEW") != 0)
                        {
                            // The folder path ends with a backslash, and so do the names that the
                            // user.ver, LDBNEW and IBCOMMON checks below compare it with.
                            szItemPath = string.Format(@"{0}{1}\", szLocalFName, dnfolder.Name);
                            szUserVerPath = string.Format(@"{0}{1}{2}\", szLocalFName, userName, @".ver");
                            if (string.Compare(szUserVerPath, szItemPath) != 0)
                            {
                                szTimecheck = string.Format(@"{0}{1}\", PortableRoot, "LDBNEW");
                                if (string.Compare(szTimecheck, szItemPath) != 0)
                                {
                                    szTimecheck = string.Format(@"{0}{1}\", PortableRoot, "IBCOMMON");
                                    if (string.Compare(szTimecheck, szItemPath) != 0)
                                    {
                                        szTimecheck = dnfolder.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss");
                                        // The folder path is made relative to the root and stored
                                        // in Unix form: with root "D:\Backup\",
                                        // "D:\Backup\C\Photos\" becomes "C\Photos\" and then
                                        // "/C/Photos/".
                                        string szDirName = szItemPath.Substring(PortableRoot.Length);

                                        szDirName = ConvertToUnixPath(szDirName);

                                        InsertInToDatabase(szDirName, szTimecheck, 0, stmtDirIns, stmtDirUp, String.Empty, false, -1);

                                        // The folder row is added before its contents, so the file
                                        // inserts below can find its DIRID through their subquery.
                                        EnumAndCreateDB(PortableRoot, userName, szDatabaseDirPath, szItemPath, szMainDBName, stmtFileIns, stmtDirIns, stmtDirUp, stmtFileUp, filepath);
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in Enum_and_create_db. Reason: " + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Splits the staged path into the quoted name and folder for a thumbnail update, matched
        /// with the LIKE statement of the caller.
        /// </summary>
        private int BindThumbInfoToMainDB(SqliteQueryResult m_QueryObjRs, SqliteStatement stmtFileUp, string tempstring)
        {
            string sPath = string.Empty;
            string name = string.Empty;
            string dirPath = string.Empty;
            int retcode = 0;
            try
            {

                sPath = tempstring;
                if (!sPath.Trim().EndsWith("/"))
                {
                    int lastSlash = sPath.LastIndexOf('/');
                    if (lastSlash != -1)
                    {
                        // "'/a/x.jpg'" gives the name "'x.jpg'" and the folder "'/a/'", as stored.
                        name = string.Concat("'", sPath.Substring(lastSlash + 1));
                        dirPath = string.Concat(sPath.Substring(0, lastSlash + 1), "'");
                    }
                }

                retcode = BindThumbAttrToDB(name, dirPath, m_QueryObjRs, stmtFileUp);

                return retcode;
            }
            catch
            {
                return 0;
            }
            finally
            {
                sPath = string.Empty;
                name = string.Empty;
                dirPath = string.Empty;
            }

        }

        /// <summary>
        /// Binds the staged THUMB from field 11, then the quoted name and folder, and returns the
        /// update's code.
        /// </summary>
        private int BindThumbAttrToDB(string name, string dirpath, SqliteQueryResult m_QueryObjRs, SqliteStatement stmtFileUp)
        {
            int retcode = 0;

            stmtFileUp.Bind(1, m_QueryObjRs.GetFieldValue(11));
            stmtFileUp.Bind(2, name);
            stmtFileUp.Bind(3, dirpath);

            retcode = stmtFileUp.ExecuteDML();
            stmtFileUp.Reset();

            return retcode;
        }

        /// <summary>
        /// Adds a folder or a file through the given insert statement and falls back to the update
        /// when a unique key rejects it. An empty dirpath or "'/'" means a folder: the quoted name,
        /// or "'/'" itself, goes in with size 0. Otherwise a file goes in under dirpath with
        /// versionNum in FILE_OR_FOLDER, BACKUP_STATUS 1, backup set "Default BackupSet", hash 0
        /// and thumb 1 or 0.
        /// </summary>
        private int InsertInToDatabase(string name, string modtime, Int64 size, SqliteStatement insertStatement, SqliteStatement updateStatement, string dirpath, bool thumb,int versionNum)
        {
            Int64 hashValue = 0;
            int retcode = 0;
            String sFileExt = string.Empty;

            if (string.IsNullOrEmpty(dirpath) || dirpath.Equals("'/'"))
            {
                if (dirpath.Equals("'/'"))
                {
                    insertStatement.Bind(1, dirpath);
                }
                else
                {
                    insertStatement.Bind(1, "'" + name + "'");
                }
                insertStatement.Bind(2, modtime);
                insertStatement.Bind(3, 0);
                retcode = insertStatement.ExecuteDML();
                insertStatement.Reset();
                if (retcode == DBConstants.SQLITE_CONSTRAINT)
                {
                    updateStatement.Bind(1, modtime);
                    updateStatement.Bind(2, 0);
                    updateStatement.Bind(3, name);
                    retcode = updateStatement.ExecuteDML();
                    updateStatement.Reset();
                }
            }
            else
            {
                // A "\" folder stands for the root and becomes "'/'"; FillFileInfoToDB passes it
                // so that a root file is not taken for a folder by the check above.
                if (dirpath.Equals(@"\"))
                {
                    dirpath = "'/'";
                }

                    insertStatement.Bind(1, dirpath);
                    timevalue = timevalue + 1;
                    insertStatement.Bind(2, name);
                    timevalue = timevalue + 1;
                    insertStatement.Bind(3, modtime);
                    insertStatement.Bind(4, size);
                    insertStatement.Bind(5, versionNum);
                    insertStatement.Bind(6, "NA");
                    insertStatement.Bind(7, "NA");
                    insertStatement.Bind(8, 1);
                    insertStatement.Bind(9, "Default BackupSet");
                    insertStatement.Bind(10, hashValue);
                    insertStatement.Bind(11, thumb ? 1 : 0);
                    retcode = insertStatement.ExecuteDML();
                    insertStatement.Reset();
                    if (retcode == DBConstants.SQLITE_CONSTRAINT)
                    {
                        updateStatement.Bind(1, modtime);
                        updateStatement.Bind(2, size);
                        updateStatement.Bind(3, "NA");
                        updateStatement.Bind(4, "NA");
                        updateStatement.Bind(5, 1);
                        updateStatement.Bind(6, "Default BackupSet");
                        updateStatement.Bind(7, 0);
                        updateStatement.Bind(8, name);
                        updateStatement.Bind(9, dirpath);
                        retcode = updateStatement.ExecuteDML();
                        updateStatement.Reset();
                    }
            }

            return retcode;
        }

        /// <summary>
        /// Reads a stored file's size and version from its own bytes and adds it under its folder.
        /// Without a companion checkpoint file the size comes from a trailer at the end of the
        /// file; with one, from that file's header. The version sits at a fixed offset past the
        /// header, and 1 is used when its tag is absent. Returns 1 when the file was added and 0
        /// when it is missing, too short or its size cannot be read; exceptions are swallowed.
        /// </summary>
        private int FillFileInfoToDB(string PortableRoot, string local_fname, string usrname, SqliteStatement stmtFileIns, SqliteStatement stmtFileUp, SqliteStatement stmtDirIns, SqliteStatement stmtDirUp, string ftLastWriteTime)
        {
            string szTemp = string.Empty;
            string szWrittenUserName = string.Empty;
            string szTempPath = string.Empty;
            string szFileName = string.Empty;
            string szDirPath = string.Empty;
            int status = 0;
            int j = 0;
            FileStream pfile = null;
            FileStream pchkfile = null;

            Int64 file_size = -1;
            Int64 size_chk = 0;

            Int64 header_size = 0;
            Int64 start_offset = 0;
            Int64 bytesread = 0;
            long lVersionNo = 0;

            try
            {
                /*read small file header*/
                System.IO.FileInfo check = new System.IO.FileInfo(local_fname);

                if (!check.Exists)
                    return 0;

                szTemp = string.Format(@"{0}{1}", local_fname, DBConstants.POSTFIX_BACKUP_CHK_FILE);

                if (File.Exists(szTemp))
                {
                    pchkfile = new FileStream(szTemp, FileMode.Open, FileAccess.Read);
                }
                if (File.Exists(local_fname))
                {
                    pfile = new FileStream(local_fname, FileMode.Open, FileAccess.Read);
                }


                /************* FOR COMPLETED FILE ***********************/
                if (pchkfile == null)
                {

                    // Opens the file a second time, so the stream opened above is closed first.
                    if (pfile != null)
                        pfile.Close();
                    if ((pfile = new FileStream(local_fname, FileMode.Open, FileAccess.Read)) == null)
                    {
                        return 0;
                    }

                    if (pfile == null)
                    {
                        return 0;
                    }

                    bytesread = pfile.Length;
                    // The trailer starts SMALL_FILE_HEADER.Length + 20 bytes before the end, and
                    // the 10 characters after the header text are the size; a shorter file returns
                    // 0.
                    start_offset = bytesread - (DBConstants.SMALL_FILE_HEADER.Length + 20);
                    if (start_offset < 0)
                        return 0;
                    header_size = DBConstants.SMALL_FILE_HEADER.Length + 10 + 10;
                    byte[] bin1 = new byte[header_size];

                    if (pfile.Seek(start_offset, SeekOrigin.Begin) == start_offset)
                    {
                        if (pfile.Read(bin1, 0, (int)header_size) > 0)
                        {
                            szTemp = Encoding.Default.GetString(bin1);
                            if (szTemp.Contains(DBConstants.SMALL_FILE_HEADER))
                            {
                                file_size = System.Convert.ToInt64(szTemp.Substring(DBConstants.SMALL_FILE_HEADER.Length, 10));
                            }
                        }
                    }

                    if (file_size < 0)
                    {
                        return 0;
                    }

                    /****Small file -> read version number inside small file ***/
                    start_offset = DBConstants.HEAD_TAG.Length + usrname.Length + 20 + 20 + 3;
                    start_offset = start_offset + (2 * 84);
                    header_size = DBConstants.VER_HEAD.Length + 3;
                    byte[] bin2 = new byte[header_size];
                    if ((pfile.Seek(start_offset, SeekOrigin.Begin) == start_offset))
                    {
                        if (pfile.Read(bin2, 0, (int)header_size) == header_size)
                        {
                            szTemp = Encoding.UTF8.GetString(bin2);
                            if (!szTemp.Contains(DBConstants.VER_HEAD))
                            {
                                lVersionNo = 1;
                            }
                            else
                            {
                                lVersionNo = Int64.Parse(szTemp.Substring(DBConstants.VER_HEAD.Length));
                            }
                        }
                    }
                    j = 1;
                }
                else
                {/*************file will be present in incremental folder **************/

                    status = 0;
                    /* read the content of chk file */

                    header_size = DBConstants.HEAD_TAG.Length + usrname.Length + 20 + 20 + 3;
                    byte[] bin = new byte[header_size];

                    if (pchkfile != null)
                    {
                        if ((pchkfile.Read(bin, 0, (int)header_size) == header_size))
                        {
                            szTemp = Encoding.UTF8.GetString(bin);
                            if (szTemp.Contains(DBConstants.HEAD_TAG))
                            {
                                // GetHeaderDetailsForPortable splits the header on ":"; status
                                // stays 0, returning 0, when the read falls short or the tag is
                                // absent.
                                if (GetHeaderDetailsForPortable(szTemp, szWrittenUserName, ref file_size, ref size_chk))
                                    status = 1;
                            }
                        }
                    }

                    if (status == 0)
                    {
                        return 0;
                    }

                    j = 1;
                    start_offset = DBConstants.HEAD_TAG.Length + usrname.Length + 20 + 20 + 3;
                    start_offset = start_offset + (2 * 84);
                    header_size = DBConstants.VER_HEAD.Length + 3;
                    byte[] bin1 = new byte[header_size];
                    if ((pfile.Seek(start_offset, SeekOrigin.Begin) == start_offset))
                    {
                        if ((pfile.Read(bin1, 0, (int)header_size) == header_size))
                        {
                            szTemp = Encoding.UTF8.GetString(bin1);
                            if (!szTemp.Contains(DBConstants.VER_HEAD))
                            {
                                lVersionNo = 1;
                            }
                            else
                            {
                                lVersionNo = Int64.Parse(szTemp.Substring(DBConstants.VER_HEAD.Length));
                            }
                        }
                    }
                    j = 1;
                }

                if (j == 1)
                {
                    bool bImageFlag = false;
                    //if filename found supported image file extensions then check if thumbnail is exits
                    if (IsImageFile(local_fname))
                    {
                        bImageFlag = IsThumbExists(local_fname);
                    }
                    // Cutting at PortableRoot.Length - 1 keeps the root's last separator as a
                    // leading slash: root "D:\Backup\" and "D:\Backup\C\x.txt" give "\C\x.txt",
                    // then "/C/x.txt", the name "'x.txt'" and the folder "'/C/'".
                    szFileName = local_fname.Substring(PortableRoot.Length - 1);
                    szTempPath = szFileName;
                    string szPRoot = ConvertToUnixPath(szTempPath);
                    if (!szPRoot.Trim().EndsWith("/"))
                    {
                        int lastSlash = szPRoot.LastIndexOf('/');
                        if (lastSlash != -1)
                        {
                            szFileName = "'" + szPRoot.Substring(lastSlash + 1) + "'";
                            szDirPath = szPRoot.Substring(0, lastSlash);
                            szDirPath = "'" + szDirPath + "/'";
                        }
                    }

                    // A root file first adds the "'/'" folder row, then passes "\" so that
                    // InsertInToDatabase takes the file branch and maps it back to "'/'".
                    if (szDirPath.Equals("'/'"))
                    {
                        InsertInToDatabase(szFileName, ftLastWriteTime, file_size, stmtDirIns, stmtDirUp, szDirPath, bImageFlag, Convert.ToInt32(lVersionNo));
                        szDirPath = @"\";
                    }

                    InsertInToDatabase(szFileName, ftLastWriteTime, file_size, stmtFileIns, stmtFileUp, szDirPath, bImageFlag, Convert.ToInt32(lVersionNo));
                }

                if (pfile != null)
                {
                    pfile.Close();
                    pfile = null;
                }
                if (pchkfile != null)
                {
                    pchkfile.Close();
                    pchkfile = null;
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (pfile != null)
                {
                    pfile.Close();
                    pfile.Dispose();
                    pfile = null;
                }

                if (pchkfile != null)
                {
                    pchkfile.Close();
                    pchkfile.Dispose();
                    pchkfile = null;
                }
            }


            return j;

        }


        /// <summary>
        /// Splits the header on ":" and parses parts 2 and 3 as the file size and the checkpoint
        /// size: "TAG:user:1024:512" gives 1024 and 512. Fewer than four parts or non-numeric parts
        /// throw. written_username is a by-value copy, so the caller's string is not changed.
        /// </summary>
        public bool GetHeaderDetailsForPortable(string strsize, string written_username, ref Int64 filesize, ref Int64 size_chk)
        {
            string szTempString1 = string.Empty;
            string szTempString2 = string.Empty;

            string[] tempPathList = strsize.Split(new char[] { ':' });

            written_username = tempPathList[1];

            szTempString1 = tempPathList[2];
            szTempString2 = tempPathList[3];

            filesize = Int64.Parse(szTempString1);
            size_chk = Convert.ToInt64(szTempString2);

            return true;
        }

        /// <summary>
        /// True when the name ends with a thumbnail suffix (_THINT, _THSML, _THTIN, _THVID). The
        /// suffix must close the name: "a_THINT" matches, "a_THINT.x" does not. Only the first
        /// match of each suffix is checked, and suffix is not cleared between checks.
        /// </summary>
        private bool IsThumbnailFile(string fname)
        {
            string suffix = string.Empty;

            int val = fname.IndexOf(DBConstants.INTERMEDIATE_THUMB_STRING);
            if (val != -1)
            {
                suffix = fname.Substring(val);
            }
            if (suffix != string.Empty && suffix.Length == DBConstants.INTERMEDIATE_THUMB_STRING.Length)
            {
                return true;
            }
            val = fname.IndexOf(DBConstants.SMALL_THUMB_STRING);
            if (val != -1)
            {
                suffix = fname.Substring(val);
            }
            if (suffix != string.Empty && suffix.Length == DBConstants.SMALL_THUMB_STRING.Length)
            {
                return true;
            }
            val = fname.IndexOf(DBConstants.TINY_THUMB_STRING);
            if (val != -1)
            {
                suffix = fname.Substring(val);
            }
            if (suffix != string.Empty && suffix.Length == DBConstants.TINY_THUMB_STRING.Length)
            {
                return true;
            }
            val = fname.IndexOf(DBConstants.VIDEO_THUMB_STRING);
            if (val != -1)
            {
                suffix = fname.Substring(val);
            }
            if (suffix != string.Empty && suffix.Length == DBConstants.VIDEO_THUMB_STRING.Length)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the text after the last dot, ignoring case, with thirteen image extensions:
        /// "Photo.JPG" matches, while "photo" and "photo.jpg.bak" do not.
        /// </summary>
        private bool IsImageFile(string fname)
        {
            string extn = string.Empty;


            int val = fname.LastIndexOf('.');
            if (val != -1)
            {
                extn = fname.Substring(val + 1);
            }
            if (extn != string.Empty)
            {
                if ((string.Compare(extn, "wmf", true) == 0) ||
                    (string.Compare(extn, "emf", true) == 0) ||
                    (string.Compare(extn, "jfif", true) == 0) ||
                    (string.Compare(extn, "jpe", true) == 0) ||
                    (string.Compare(extn, "jpeg", true) == 0) ||
                    (string.Compare(extn, "png", true) == 0) ||
                    (string.Compare(extn, "jpg", true) == 0) ||
                    (string.Compare(extn, "bmp", true) == 0) ||
                    (string.Compare(extn, "dib", true) == 0) ||
                    (string.Compare(extn, "rle", true) == 0) ||
                    (string.Compare(extn, "tif", true) == 0) ||
                    (string.Compare(extn, "tiff", true) == 0) ||
                    (string.Compare(extn, "gif", true) == 0)
                    )
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// True when the file name plus one of the four thumbnail suffixes exists on disk, checked
        /// in the order intermediate, small, tiny, video.
        /// </summary>
        public bool IsThumbExists(string fname)
        {
            string fullname = string.Empty;

            fullname = string.Format("{0}{1}", fname, DBConstants.INTERMEDIATE_THUMB_STRING);
            System.IO.FileInfo check = new System.IO.FileInfo(fullname);
            if (check.Exists)
            {
                return true;
            }

            fullname = string.Format("{0}{1}", fname, DBConstants.SMALL_THUMB_STRING);
            check = new System.IO.FileInfo(fullname);
            if (check.Exists)
            {
                return true;
            }

            fullname = string.Format("{0}{1}", fname, DBConstants.TINY_THUMB_STRING);
            check = new System.IO.FileInfo(fullname);
            if (check.Exists)
            {
                return true;
            }

            fullname = string.Format("{0}{1}", fname, DBConstants.VIDEO_THUMB_STRING);
            check = new System.IO.FileInfo(fullname);
            if (check.Exists)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appends one time-stamped line, day/month/year first, to TraceLdb.txt: under the IBCOMMON
        /// subfolder when strAppPath ends in "\" and exists as a folder, otherwise directly after
        /// strAppPath. GetFileSize_LDB first deletes a file over 200 KiB. Failures are swallowed,
        /// and 1 is returned in every case.
        /// </summary>
        private int WriteTrace(string traceMessage)
        {

            string strTraceLine = string.Empty;
            string strTraceFile = string.Empty;
            int retValue;

            try
            {
                strTraceLine = string.Format("[{0:D2}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}] ", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                // The message ends in "\n" and WriteLine adds another line break, so entries are
                // separated by an empty line.
                strTraceLine = string.Format("{0} {1} \n", strTraceLine, traceMessage);

                strTraceFile = strAppPath;
                if (strTraceFile.Trim().EndsWith(@"\"))
                {
                    DirectoryInfo di = new DirectoryInfo(strAppPath);
                    if (di.Exists)
                    {
                        strTraceFile = string.Format(@"{0}IBCOMMON\TraceLdb.txt", strAppPath);
                    }
                    else
                    {
                        strTraceFile = string.Format(@"{0}TraceLdb.txt", strAppPath);
                    }
                }
                else
                {
                    FileInfo di = new FileInfo(strAppPath);
                    if (di.Exists)
                    {
                        strTraceFile = string.Format(@"{0}IBCOMMON\TraceLdb.txt", strAppPath);
                    }
                    else
                    {
                        strTraceFile = string.Format(@"{0}TraceLdb.txt", strAppPath);
                    }
                }

                GetFileSize_LDB(strTraceFile);

                StreamWriter writer = new StreamWriter(strTraceFile, true, Encoding.UTF8);
                writer.WriteLine(strTraceLine);
                writer.Close();
                retValue = 1;

                return retValue;
            }
            catch (Exception ex)
            {
                retValue = 1;

                return retValue;
            }
            finally
            {
                strTraceLine = string.Empty;
                strTraceFile = string.Empty;
            }

        }

        /// <summary>
        /// Opens one staging file and merges it into the main database. It returns 0 when the
        /// staging table is missing (mode 2 returns -1), the open error code, the close result, or
        /// ERROR when the merge failed.
        /// </summary>
        public int MergeTempDBandMasterDB(string tempDBPath, string userName, string masterDBPath, string mainDBName, int isCDPActive)
        {
            string szTraceMessage = string.Empty;

            CSSqliteDatabase m_MergeDB = null;

            m_MergeDB = new CSSqliteDatabase();

            try
            {
                // The staging file gets its own connection, apart from mDBWrapper, and is closed
                // on each path below before returning.
                nResultMergeMstrDB = m_MergeDB.OpenDataBase(tempDBPath);

                m_MergeDB.ExecuteDML(@"pragma cache_size = 1;");

                if ((m_MergeDB.TableExists("FILE_TABLE_TEMP", 1) != 0) && (m_MergeDB.TableExists("FILE_TABLE_TEMP", 2) == -1))
                {
                    m_MergeDB.CloseDataBase();
                    return 0;
                }

                if (nResultMergeMstrDB != 0)
                {
                    szTraceMessage = string.Format(@"[ERROR] Unable to open mdb: error string: {0}", m_MergeDB.LastError);
                    WriteTrace(szTraceMessage);
                    return nResultMergeMstrDB;

                }

                bool bMerged = UpdateMasterDataBaseWorker(masterDBPath, mainDBName, isCDPActive, m_MergeDB);

                nResultMergeMstrDB = m_MergeDB.CloseDataBase();
                // A failed merge replaces a good close result with ERROR, so CleanupDataBase keeps
                // the staging file.
                if (!bMerged)
                    nResultMergeMstrDB = (int)Result.ERROR;

                Thread.Sleep(10);

                return nResultMergeMstrDB;
            }
            catch (Exception ex)
            {
                mQueryObj.FinalizeStmt();
                nResultMergeMstrDB = m_MergeDB.CloseDataBase();
                WriteTrace("[Failed]Error in MergeTempDBandMasterDB. Reason: " + ex.Message);
                return nResultMergeMstrDB;
            }
            finally
            {
                szTraceMessage = string.Empty;
                m_MergeDB = null;
            }

        }


        /// <summary>
        /// Rebuilds the main database from the folder tree at portableAppPath. A new file named
        /// mainDBName + "_temp" is built in one exclusive transaction, then the old main file is
        /// deleted and the new one moved into its place. If the old file cannot be deleted, the new
        /// one stays under its _temp name and no error is set. Returns false only when the temp
        /// file cannot be cleared, opened or given its schema, or an exception escapes; a failed
        /// move sets errorCode 1 and still returns true.
        /// </summary>
        public bool ReCreateDataBase(string userName, string databaseDirPath, string portableAppPath, string mainDBName,string filePath, ref int errorCode)
        {

            int retValue = -1;
            string szTraceMessage = string.Empty;
            string szDBpath = string.Empty;
            string szSrcDBpath = string.Empty;
            SqliteStatement stmtFileIns = null;
            SqliteStatement stmtDirIns = null;
            SqliteStatement stmtDirUp = null;
            SqliteStatement stmtFileUp = null;
            CSSqliteDatabase m_dbMaster = null;

            try
            {
                WriteTrace("[Info] Recreate operation started ");

                m_dbMaster = new CSSqliteDatabase();


                szDBpath = string.Format(@"{0}{1}", databaseDirPath, mainDBName);
                szSrcDBpath += szDBpath; //backup
                szDBpath = string.Format(@"{0}_temp", szDBpath);



                FileInfo finfo = new FileInfo(szDBpath);
                if (finfo.Exists)
                {
                    try
                    {
                        System.IO.File.Delete(szDBpath);
                    }
                    catch
                    {
                        szTraceMessage = string.Format(@"[ERROR] Unable to delete old db : {0}", szDBpath);
                        WriteTrace(szTraceMessage);
                        return false;
                    }
                }

                retValue = m_dbMaster.OpenDataBase(szDBpath);
                if (retValue != 0)
                {
                    szTraceMessage = string.Format(@"[ERROR] Unable to open mdb during recreate: error string: {0}", m_dbMaster.LastError);
                    WriteTrace(szTraceMessage);
                    try
                    {
                        System.IO.File.Delete(szDBpath);
                    }
                    catch
                    {
                    }
                    return false;
                }

                if (m_dbMaster.TableExists("ibfolder",1) == 0)
                {
                    if (!CreateUserDB(szDBpath, m_dbMaster))
                    {

                        szTraceMessage = string.Format(@"[ERROR] Unable to open mdb: error string: {0}", mDBWrapper.LastError);
                        WriteTrace(szTraceMessage);
                        m_dbMaster.CloseDataBase();
                        try
                        {
                            System.IO.File.Delete(szDBpath);
                        }
                        catch
                        {
                        }
                        return false;
                    }
                }

                InitialiseStmtHandles(ref stmtFileIns, ref stmtDirIns, m_dbMaster, ref stmtDirUp, ref stmtFileUp);

                // The whole walk runs in one transaction, committed after all four statements are
                // finalized.
                m_dbMaster.ExecuteDML(@"begin exclusive transaction;");
                EnumAndCreateDB(portableAppPath, userName, databaseDirPath, portableAppPath, mainDBName, stmtFileIns, stmtDirIns, stmtDirUp, stmtFileUp, filePath);

                stmtFileIns.FinalizeStatement();
                stmtDirIns.FinalizeStatement();
                stmtDirUp.FinalizeStatement();
                stmtFileUp.FinalizeStatement();
                m_dbMaster.ExecuteDML(@"commit transaction;");
                m_dbMaster.CloseDataBase();

                FileInfo finfosrc = new FileInfo(szSrcDBpath);
                if (finfosrc.Exists)
                {
                    try
                    {
                        try
                        {
                            System.IO.File.Delete(szSrcDBpath);
                        }
                        catch
                        {
                        }
                        if (!File.Exists(szSrcDBpath))
                        {
                            File.Move(szDBpath, szSrcDBpath);
                        }

                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            WriteTrace("[Error] Recreate operation failed. Reason: " + ex.Message);
                            errorCode = 1;
                        }
                        catch (Exception exx)
                        {
                            WriteTrace("[Error] Recreate operation failed. Reason: " + exx.Message);
                            errorCode = 1;
                        }
                    }
                }
                else
                {
                    try
                    {
                        File.Move(szDBpath, szSrcDBpath);
                        WriteTrace("[Info] Recreate operation completed ");
                        errorCode = 0;
                    }
                    catch (Exception exx)
                    {
                        WriteTrace("[Error] Recreate operation failed " + exx.Message);
                        errorCode = 1;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                errorCode = 1;
                WriteTrace("[Failed]Error in ReCreateDataBase. Reason: " + ex.Message);

                return false;
            }
        }

        /// <summary>
        /// Tells whether pattern, in lower case, appears in the part of s1 that differs from s2,
        /// both being quoted folder names whose first and last characters are dropped. When s1
        /// extends s2, the extra tail is checked: "'/a/'" then "'/a/photos/'" with "photo" gives
        /// true. Otherwise a halving search finds how long a prefix the two share, and the check
        /// runs from one character before its end. An empty s2 checks the whole of s1; an exception
        /// gives false.
        /// </summary>
        public bool ScanSubfolderName(string s1, string s2, string pattern)
        {
            int len1 = 0;
            int len2 = 0;
            int mid = 0;
            string temp = string.Empty;
            string tempsrc = string.Empty;
            string temppattern = string.Empty;

            try
            {

                temp = s1.ToLower();
                tempsrc = s2.ToLower();
                temppattern = pattern.ToLower();
                temp = temp.Substring(1, temp.Length - 2);
                if (tempsrc.Length > 0)
                    tempsrc = tempsrc.Substring(1, tempsrc.Length - 2);
                len1 = temp.Length;
                len2 = tempsrc.Length;
                if (len1 > len2)
                {
                    if (tempsrc.CompareTo(temp.Substring(0, len2)) == 0)
                    {
                        return (temp.Substring(len2, len1 - len2).Contains(temppattern));
                    }
                    else
                    {
                        len2 = len2 / 2;
                    }
                }
                else
                {
                    len2 = len1;
                }

                mid = 0;
                // Bisection over prefix length: mid is the longest length known to match and len1
                // the shortest known to differ, and the loop stops when they are one apart.
                while ((len1 - mid) > 1)
                {
                    if (temp.Substring(0, len2).CompareTo(tempsrc.Substring(0, len2)) == 0)
                    {
                        mid = len2;
                    }
                    else
                    {
                        len1 = len2;
                    }

                    len2 = ((mid + len1) / 2) > tempsrc.Length ? tempsrc.Length : ((mid + len1) / 2);
                }
                len2--;

                if (!temp.Substring(len2, temp.Length - len2).Contains(temppattern))
                {

                    temp = temp.Substring(len2, len1 - len2);
                    if (temp.CompareTo(tempsrc.Substring(len2, tempsrc.Length - len2)) != 0)
                    {
                        if (temp.Contains(temppattern))
                        {

                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes matching folders and then files as XML lines appended to outputPath, up to
        /// sizeLimit items, starting from rowIndex. searchPattern turns "*" into "%" and "?" into
        /// "_" and is padded with "%" at both ends, so "*.jpg" becomes "%.jpg%". Every hundredth
        /// item it reads the cancel file and stops on '3'. Returns true when nothing was written or
        /// an exception was thrown, false otherwise.
        /// </summary>
        public bool ProcessSearchResults(string sAppPath, string relativePath, string searchPattern, string rowIndex, string sTermFile, string outputPath, string sizeLimit, int directoryList, ref int errorCode)
        {
            string szSearchString = string.Empty;
            string szDirectory = string.Empty;
            string szFilename = string.Empty;
            string szParentPath = string.Empty;
            string storedDir = string.Empty;
            string szItemName = string.Empty;
            string szEscapedName = string.Empty;

            string itemString = null;

            string szSearchdir = null;
            string likePattern = searchPattern;
            string searchPath = relativePath;
            string strResultLimit = sizeLimit;

            int nItemCount = 0;
            int iResultsCount = int.Parse(sizeLimit);
            int processedCount = 0;
            int maxRowId = 0;
            int itemStatus = 0;
            int currentMaxRowId = int.Parse(rowIndex);

            StreamWriter fOutputFile = null;

            try
            {
                errorCode = 1;

                likePattern = likePattern.Replace("*", "%");
                likePattern = likePattern.Replace('?', '_');

                // An empty searchPattern throws here, which is traced and returns true.
                if(likePattern[0] != '%')
                    likePattern = "%" + likePattern;
                if(likePattern[likePattern.Length-1] != '%')
                    likePattern = likePattern + "%";

                // LIKE ignores case for the search and is made case-sensitive again at the end of
                // the normal path.
                mDBWrapper.ExecuteDML(@"PRAGMA case_sensitive_like =0;");
               
                    // directoryList 1 adds folder items first, in pages of sizeLimit rows by
                    // OFFSET; the offset grows by the full limit each page, however many rows were
                    // kept.
                    if (directoryList == 1)
                    {
                        while (processedCount < iResultsCount)
                        {
                          // The folder pattern is the quote, relativePath, then the LIKE pattern:
                          // "/a/" with "*.jpg" gives "'/a/%.jpg%".
                          szSearchString = "SELECT NAME,FILE_SIZE,FILE_LMD,rowid FROM ibfolder where NAME LIKE \"\'" + EscapeDoubleQuotes(relativePath) + EscapeDoubleQuotes(likePattern) + "\" ORDER BY NAME LIMIT " + sizeLimit + " OFFSET " + currentMaxRowId.ToString();
                            mDBWrapper.ExecuteDML("begin exclusive transaction;");

                            mQueryObj = mDBWrapper.ExecuteQuery(szSearchString);

                            mDBWrapper.ExecuteDML("commit transaction;");

                            currentMaxRowId += iResultsCount;
                            WriteTrace(szSearchString);
                            if (mQueryObj.EOF())
                            {
                                mQueryObj.FinalizeStmt();
                                break;
                            }

                            fOutputFile = new StreamWriter(outputPath, true, System.Text.Encoding.UTF8);

                            while (!mQueryObj.EOF() && processedCount < iResultsCount)
                            {
                                if (processedCount % 100 == 0)
                                {
                                    if (verifyForLDBOperCancel(sAppPath, '3', sTermFile))
                                    {
                                        processedCount = iResultsCount;
                                        break;
                                    }
                                }
                                nItemCount = 1;
                                szDirectory = mQueryObj.GetFieldValue(0);
                                szFilename = mQueryObj.GetFieldValue(1);
                                szParentPath = mQueryObj.GetFieldValue(2);
                                szSearchdir = mQueryObj.GetFieldValue(3);

                                //copy row id
                                if (maxRowId < int.Parse(mQueryObj.GetFieldValue(3)))
                                    maxRowId = int.Parse(mQueryObj.GetFieldValue(3));

                                // A folder is kept only when the pattern, as given, appears in the
                                // part of its name that differs from the previously kept folder;
                                // "*" keeps every folder.
                                if ((nItemCount != 0) && (searchPattern.CompareTo(@"*") != 0) && (!ScanSubfolderName(szDirectory, storedDir, searchPattern)))
                                {
                                    mQueryObj.NextRow();
                                    continue;
                                }

                                storedDir = szDirectory;

                                ++processedCount;
                               szItemName = szDirectory.Substring(1, szDirectory.Length-2);
                                szEscapedName = string.Empty;
                                ReplaceItemsForXML(szItemName, out szEscapedName);
                               // Folder items carry FILE_SIZE as size, FILE_LMD as mod_time, the
                               // rowid as ref_id and the name without its quotes.
                               itemString = @"<item restype=""D"" size=""" + szFilename + @""" mod_time=""" + szParentPath + @""" ref_id="""+szSearchdir+ @""" fname=""" + szEscapedName + @"""/>" + '\n';
 

                                if (fOutputFile != null)
                                {
                                    fOutputFile.WriteLine(itemString);
                                }
                                mQueryObj.NextRow();
                            }

                            mQueryObj.FinalizeStmt();
                            fOutputFile.Close();
                        }
                    }


                    // Files fill what the folder pass left of the limit, paging by ibfile.rowid
                    // greater than the largest rowid seen, which starts at rowIndex.
                    iResultsCount -= processedCount;
                    maxRowId = int.Parse(rowIndex);

                    while (iResultsCount > 0)
                    {
                    szSearchString = @"SELECT ibfolder.NAME, ibfile.NAME, ibfile.FILE_SIZE, ibfile.FILE_LMD, ibfile.rowid, ibfile.FILE_OR_FOLDER FROM ibfolder INNER JOIN ibfile on ibfile.DIRID = ibfolder.DIRID where (ibfile.NAME LIKE """ + EscapeDoubleQuotes(likePattern) + @""" AND ibfolder.DIRID IN (select DIRID from ibfolder WHERE NAME LIKE ""'" + EscapeDoubleQuotes(searchPath) + @"%"")) AND ibfile.FILE_LMD <> '0000/00/00 00:00:00' AND ibfile.rowid >" + maxRowId + " ORDER BY ibfile.rowid LIMIT " + strResultLimit;

                        mDBWrapper.ExecuteDML("begin exclusive transaction;");

                        mQueryObj = mDBWrapper.ExecuteQuery(szSearchString);

                        mDBWrapper.ExecuteDML("commit transaction;");
                        WriteTrace(szSearchString);
                        if (mQueryObj.EOF())
                        {
                            mQueryObj.FinalizeStmt();
                            break;
                        }
                        fOutputFile = new StreamWriter(outputPath, true, System.Text.Encoding.UTF8);

                        while (!mQueryObj.EOF() && iResultsCount > 0)
                        {
                            // The counter is tested before it drops, so the cancel check runs when
                            // the remaining count is a multiple of 100, such as 200 and then 100.
                            if (iResultsCount-- % 100 == 0)
                            {
                                if (verifyForLDBOperCancel(sAppPath, '3', sTermFile))
                                {
                                    iResultsCount = 0;
                                    break;
                                }
                            }
                            nItemCount = 1;
                            szDirectory = mQueryObj.GetFieldValue(0);

                            // Files under a folder whose name contains
                            // backup_restore_logs_do_not_delete are left out but still count
                            // against the limit.
                            if (szDirectory.Contains("backup_restore_logs_do_not_delete"))
                            {
                                mQueryObj.NextRow();
                                continue;
                            }

                            szFilename = mQueryObj.GetFieldValue(1);
                            szSearchString = szFilename;
                            szFilename = mQueryObj.GetFieldValue(2);
                            szParentPath = mQueryObj.GetFieldValue(3);
                            szSearchdir = mQueryObj.GetFieldValue(4);
                            itemStatus = int.Parse(mQueryObj.GetFieldValue(5));
                            //copy row id
                            if (maxRowId < int.Parse(mQueryObj.GetFieldValue(4)))
                                maxRowId = int.Parse(mQueryObj.GetFieldValue(4));

                            if (maxRowId < int.Parse(szSearchdir))
                                maxRowId = int.Parse(szSearchdir);

                            // Joins folder and name without quotes and drops the leading "/":
                            // "'/a/'" and "'x.txt'" give the fname "a/x.txt".
                            szDirectory = szDirectory.Substring(1, szDirectory.Length-2) + szSearchString.Substring(1, szSearchString.Length-2);


                            szSearchString = szDirectory.Substring(1, szDirectory.Length-1);
                            szEscapedName = string.Empty;

                            ReplaceItemsForXML(szSearchString, out szEscapedName);

                           // file_ver carries the file's FILE_OR_FOLDER value.
                           itemString = @"<item restype=""F"" size=""" + szFilename + @""" mod_time=""" + szParentPath + @""" ref_id="""+szSearchdir+@""" fname=""" + szEscapedName + @""" file_ver=""" + itemStatus + @"""/>" + '\n';

                            fOutputFile.WriteLine(itemString);

                            mQueryObj.NextRow();
                        }

                        mQueryObj.FinalizeStmt();
                    }

                mDBWrapper.ExecuteDML(@"PRAGMA case_sensitive_like =1;");

                if (nItemCount == 0)
                {
                    WriteTrace("[Info]In ProcessSearchResults no result found");
                    mQueryObj.FinalizeStmt();
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                WriteTrace("[Failed]Error in ProcessSearchResults. Reason: " + ex.Message);
                mQueryObj.FinalizeStmt();

                return true;
            }
            finally
            {
                if (fOutputFile != null)
                    fOutputFile.Close();
            }
        }


        /// <summary>
        /// Looks up one live file by its full unquoted path, for example "/a/x.txt", split at the
        /// last "/", so "/top.txt" is looked up in the root folder "/". It returns false when the
        /// file is not found or the path has no "/". An
        /// exception is only traced, and true is returned with the outputs unchanged.
        /// </summary>
        public bool Findfile(string FileName, ref string itemPath, ref string sSize, ref string lastModifiedDate, ref string syncDate)
        {
            string szSearchString = string.Empty;
            string path = string.Empty;

            int i = -1;

            SqliteQueryResult queryResult = null;

            try
            {

                i = FileName.LastIndexOf('/');
                if (i >= 0)
                {
                    // Both parts are quoted as stored and compared with "=", so no wildcard
                    // applies.
                    path = "'" + FileName.Substring(0, i+1) + "'";
                    FileName = "'" + FileName.Substring(i + 1) + "'";
                    szSearchString = @"SELECT ibfolder.NAME, ibfile.NAME, ibfile.FILE_SIZE, ibfile.FILE_LMD, ibfile.SYNC_DATE FROM ibfolder INNER JOIN ibfile on ibfile.DIRID = ibfolder.DIRID where (ibfile.NAME = " + '\"' + EscapeDoubleQuotes(FileName) + '\"' + " AND ibfolder.DIRID IN (select DIRID from ibfolder WHERE NAME = " + '\"' + EscapeDoubleQuotes(path) + '\"' + ")) AND ibfile.FILE_LMD <> '0000/00/00 00:00:00';";

                    mDBWrapper.ExecuteDML("begin exclusive transaction;");

                    queryResult = mDBWrapper.ExecuteQuery(szSearchString);

                    mDBWrapper.ExecuteDML("commit transaction;");
                    if (queryResult.EOF())
                    {
                        return false;
                    }
                    else
                    {
                        // The joined "'/a/x.txt'" loses its outer quotes, giving "/a/x.txt".
                        itemPath = queryResult.GetFieldValue(0).Remove(queryResult.GetFieldValue(0).Length - 1) + queryResult.GetFieldValue(1).Remove(0, 1);
                        itemPath = itemPath.Remove(itemPath.Length - 1).Remove(0, 1);
                        sSize = queryResult.GetFieldValue(2);
                        lastModifiedDate = queryResult.GetFieldValue(3);
                        syncDate = queryResult.GetFieldValue(4);
                    }

                }
                else
                {
                    WriteTrace("Incorrect File Name: " + FileName);
                    return false;
                }
            }
            catch (Exception ex)
            {
                WriteTrace("Error in Findfile. Reason: " + ex.Message);
            }
            finally
            {
                if (queryResult != null)
                    queryResult.FinalizeStmt();
            }

            return true;
        }

        /// <summary>
        /// Reads the first character of the file sFilePath + sTermFile and returns true when it
        /// equals CompareStatusVal. A missing or unreadable file is traced and counts as not
        /// cancelled; an empty file reads as -1 cast to a char, which matches no digit.
        /// </summary>
        public bool verifyForLDBOperCancel(string sFilePath, char CompareStatusVal, string sTermFile)
        {
            char cVal;
            StreamReader cancelCheck = null;

            try
            {
                cancelCheck = new StreamReader(sFilePath + sTermFile);
                cVal = (char)cancelCheck.Read();
                cancelCheck.Close();

                if (cVal == CompareStatusVal)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                WriteTrace(@"[Info] Error in verifyForLDBOperCancel: " + ex.Message);
            }
            finally
            {
                if (cancelCheck != null)
                    cancelCheck.Close();
            }

            return false;
        }

        /// <summary>
        /// A path starting with "\\" keeps that prefix and turns its other backslashes into "/":
        /// "\\srv\share\a" gives "\\srv/share/a". Other paths: ":" and "\" become "/", doubled
        /// slashes collapse, and a leading "/" is added: "C:\Photos" passes through "C/\Photos",
        /// "C//Photos" and "C/Photos" to "/C/Photos". An exception gives an empty string.
        /// </summary>
        private string ConvertToUnixPath(string sFilePath)
        {
            try
            {
                //check for network drives, if exists just strip off extra "\" and replace rest with "/"
                if (sFilePath.StartsWith("\\\\"))
                {
                    sFilePath = sFilePath.Substring(2);
                    sFilePath = sFilePath.Replace('\\', '/');
                    sFilePath = (@"\\") + sFilePath;
                }
                else
                {
                    sFilePath = sFilePath.Replace(':', '/');

                    sFilePath = sFilePath.Replace('\\', '/');
                    sFilePath = sFilePath.Replace("//", "/");
                    sFilePath = sFilePath.Replace("////", "/");
                    sFilePath = sFilePath.Replace(@"\\", "/");
                    if (!sFilePath.StartsWith(@"/"))
                    {
                        sFilePath = @"/" + sFilePath;
                    }
                }

                return sFilePath;
            }
            catch
            {
                return ("");
            }
        }
        #endregion

        public delegate void MigrationProgressHandler(int progress);

        /// <summary>
        /// Raised once at the end of a Migrate run with the offset reached.
        /// </summary>
        public event MigrationProgressHandler MigrationProgressChanged;

        /// <summary>
        /// Copies an older FILE_TABLE into ibfolder and ibfile on mDBWrapper, 5000 rows a page
        /// ordered by FILEPATH, starting at offset. offset rises by one per row read and is passed
        /// back, so a stopped run can resume there. Returns true when the mode-1 table check gives
        /// 0 or no rows remain from offset, and false when an exception is thrown.
        /// </summary>
        public bool Migrate(string oldDBPath, string CompName, ref int offset)
        {
            CSSqliteDatabase oldDB = null;
            SqliteStatement insertFolderStatement = null;
            SqliteStatement insertFileStatement = null;
            SqliteQueryResult mQueryObjRs = null;

            bool flagcreatestmt = false;
            string queryStatement = string.Empty;
            string sDBPath = string.Empty;
            string sFilePath = string.Empty;
            string sPrevPath = string.Empty;
            int lastSlashIndex = -1;


            try
            {
                oldDB = new CSSqliteDatabase();

                oldDB.OpenDataBase(oldDBPath);

                if (oldDB.TableExists("FILE_TABLE", 1) == 0)
                {
                    oldDB.CloseDataBase();
                    return true;
                }


                queryStatement = "SELECT * from FILE_TABLE ORDER BY FILEPATH LIMIT 5000 OFFSET ";

                mQueryObjRs = oldDB.ExecuteQuery(queryStatement + offset.ToString() + ";");

                if (mQueryObjRs.EOF())
                {
                    return true;
                }

                mDBWrapper.ExecuteDML(@"begin exclusive transaction");
                while (!mQueryObjRs.EOF())
                {
                    offset = offset + 1;

                    if (!flagcreatestmt)
                    {
                        insertFolderStatement = mDBWrapper.CompileStatement(@"INSERT INTO ibfolder (NAME, FILE_LMD, FILE_SIZE) VALUES(?,?,?)");

                        insertFileStatement = mDBWrapper.CompileStatement(@"INSERT INTO ibfile (DIRID, NAME, FILE_LMD, FILE_SIZE, FILE_OR_FOLDER, BKSET_LMD, SYNC_DATE, BACKUP_STATUS, BKSET_NAME, HASH_VALUE,THUMB) VALUES((select DIRID from ibfolder where NAME = ?),?,?,?,?,?,?,?,?,?,?)");

                        flagcreatestmt = true;
                    }

                    
                    // Paths are normalized: one not starting with "/" gets CompName in front, four
                    // quotes collapse to one and backslashes become "/"; with CompName "HOST",
                    // "C:\Photos\x.jpg" gives "HOST/C/Photos/x.jpg".
                    sFilePath = mQueryObjRs.GetFieldValue(0);
                    
                    if (!sFilePath.StartsWith("/"))
                    {
                        sFilePath = CompName + "/" + sFilePath;
                    }

                    sFilePath = sFilePath.Replace("''''", "'");
                    sFilePath = sFilePath.Replace("\\\\", "/");
                    sFilePath = sFilePath.Replace(":\\", "/");
                    sFilePath = sFilePath.Replace('\\', '/');

                    // getting folder name
                    lastSlashIndex = sFilePath.LastIndexOf(@"/");
                    if (lastSlashIndex >= 0)
                    {
                        // sDBPath keeps the folder with its trailing "/" and loses any leading
                        // quote or "/", here "HOST/C/Photos/"; the name becomes "'x.jpg'".
                        sDBPath = sFilePath.Substring(0, lastSlashIndex + 1);
                    }
                    
                    sDBPath = sDBPath.TrimStart(new char[] { '\'' });
                    sDBPath = sDBPath.TrimStart(new char[] { '/' });
                    sDBPath = sDBPath.TrimEnd(new char[] { '\'' });

                    // filename without directory path
                    sFilePath = "'" + sFilePath.Substring(lastSlashIndex + 1);
                    
                    if (!sFilePath.EndsWith("'"))
                    {
                        sFilePath += "'";
                    }


                    // Rows come in FILEPATH order, so each folder chain is inserted once per run
                    // of rows in it; levels already present are rejected by the unique NAME, and
                    // the result is not checked.
                    if (!sDBPath.Equals(sPrevPath))
                    {
                        sPrevPath = sDBPath;
                        // add folder details to folder table
                        InsertIntoFolderTable(mQueryObjRs, sDBPath, insertFolderStatement);
                    }
                    // The file's folder is looked up as "'/HOST/C/Photos/'".
                    sDBPath = "'/" + sDBPath + "'";

                    // add file details to file table
                    InsertIntoFileTable(mQueryObjRs, sFilePath, sDBPath, insertFileStatement);


                    mQueryObjRs.NextRow();

                    // At the end of a page, or when StopMigration is set, the transaction is
                    // committed and the next page is read from the new offset; a stop resets both
                    // statements and leaves the loop.
                    if (mQueryObjRs.EOF() || this.StopMigration)
                    {
                        mQueryObjRs.FinalizeStmt();
                        mDBWrapper.ExecuteDML(@"commit transaction");

                        if (!this.StopMigration)
                        {
                            mQueryObjRs = oldDB.ExecuteQuery(queryStatement+offset.ToString() + ";");
                        }
                        else
                        {
                            insertFolderStatement.Reset();
                            insertFileStatement.Reset();

                            break;
                        }

                        Thread.Sleep(2);
                    }
                }

                if (mQueryObjRs != null)
                {
                    mQueryObjRs.FinalizeStmt();
                }

                if (insertFolderStatement != null)
                {
                    insertFolderStatement.FinalizeStatement();
                }
                if (insertFileStatement != null)
                {
                    insertFileStatement.FinalizeStatement();
                }

                oldDB.CloseDataBase();

                if (this.MigrationProgressChanged != null)
                {
                    this.MigrationProgressChanged(offset);
                }

            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inserts one migrated file under DirPath, with FILE_LMD and FILE_SIZE from fields 1 and
        /// 2, FILE_OR_FOLDER "1", status 1, backup set "Default BackupSet", hash "0" and thumb 0.
        /// The insert's result is not checked; an exception gives false.
        /// </summary>
        private bool InsertIntoFileTable(SqliteQueryResult queryResult, string FilePath, string DirPath, SqliteStatement insertStatement)
        {
            string thumbStatus = string.Empty;
            bool bImageFlag = false;

            try
            {

                insertStatement.Bind(1, DirPath);
                insertStatement.Bind(2, FilePath);
                insertStatement.Bind(3, queryResult.GetFieldValue(1));
                insertStatement.Bind(4, queryResult.GetFieldValue(2));
                insertStatement.Bind(5, "1");
                insertStatement.Bind(6, "NA");
                insertStatement.Bind(7, "NA");
                insertStatement.Bind(8, 1);
                insertStatement.Bind(9, "Default BackupSet");
                insertStatement.Bind(10, "0");
                insertStatement.Bind(11, bImageFlag ? 1 : 0);

                insertStatement.ExecuteDML();
                insertStatement.Reset();
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inserts each level of DirPath from the top down: "HOST/C/Photos/" gives "'/HOST/'",
        /// "'/HOST/C/'" and "'/HOST/C/Photos/'", each with the row's fields 1 and 2 as date and
        /// size. The closing quote is trimmed and put back around each new level.
        /// </summary>
        private bool InsertIntoFolderTable(SqliteQueryResult queryResult, string DirPath, SqliteStatement insertStatement)
        {
            string[] arrDirTemp = null;

            try
            {
                arrDirTemp = DirPath.Split('/');
                if (arrDirTemp != null)
                {
                    DirPath = @"'/";
                    foreach (String path in arrDirTemp)
                    {
                        if (!string.IsNullOrEmpty(path))
                        {
                            DirPath = DirPath.TrimEnd(new char[] { '\'' });
                            DirPath = DirPath + path + "/'";

                            insertStatement.Bind(1, DirPath);
                            insertStatement.Bind(2, queryResult.GetFieldValue(1));
                            insertStatement.Bind(3, queryResult.GetFieldValue(2));
             
                            insertStatement.ExecuteDML();
                            insertStatement.Reset();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }
    }


}
