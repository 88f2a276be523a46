using System;
using System.IO;
using SqliteDatabase;

namespace SqliteIndexExample
{
    /// <summary>
    /// Creates a main index, stages inserts, a rename and a delete, merges them and lists the
    /// result. Usage: SqliteIndex.exe [folder]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string strDir = (args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "SqliteIndexExample")) + "/";
            Directory.CreateDirectory(strDir);
            File.Delete(strDir + "main.ibds");
            int nError = 0;

            // Create the main index.
            DatabaseInterface objMain = new DatabaseInterface(strDir, "main", strDir);
            objMain.InitializeDataBase("example", strDir, "main.ibds", 1, ref nError);
            objMain.UnInitializeDatabase();

            // Stage inserts in a staging (.ibt) file, ending the batch with code 2, and merge it.
            DatabaseInterface objStage = new DatabaseInterface(strDir, "main", strDir);
            objStage.InitializeDataBase("example", strDir, "main.ibds", 0, ref nError);
            foreach (string strFile in new[] { "/C/docs/a.txt", "/C/docs/b.txt", "/C/Photos/p.jpg" })
            {
                objStage.InsertRecord(strFile, "2026/12/01 10:00:00", "100", "", "", 0, 0, 1, "NA", "NA", 0, "NA", 1, 0, ref nError);
            }
            objStage.InsertRecord("", "", "", "", "", 0, 0, 2, "", "", 0, "", 1, 0, ref nError);
            objStage.UnInitializeDatabase();
            objMain.CleanupDataBase("example", strDir, "main.ibds", 0);

            // Stage a file rename and a folder delete in a new staging file.
            objStage = new DatabaseInterface(strDir, "main", strDir);
            objStage.InitializeDataBase("example", strDir, "main.ibds", 0, ref nError);
            objStage.RenameRecord("/C/docs/c.txt", "/C/docs/b.txt", false, ref nError);
            objStage.DeleteRecord("/C/Photos/", true, 1, 0, ref nError);
            objStage.DeleteRecord("", true, 2, 0, ref nError);
            objStage.UnInitializeDatabase();

            // Merge every staging file into the main index, then list it.
            objMain.CleanupDataBase("example", strDir, "main.ibds", 0);
            objMain.OpenDatabase(strDir, "main.ibds");
            string strPath = "", strDate = "", strSize = "", strHash = "";
            bool bFlag = false;
            bool bFound = objMain.FindFirstItem("/", "*", 1, ref strPath, ref strDate, ref strSize, ref bFlag);
            while (bFound)
            {
                Console.WriteLine("{0}  {1}  {2}", strPath, strDate, strSize);
                bFound = objMain.FindNextItem(ref strPath, ref strDate, ref strSize, ref bFlag, ref strHash, ref nError);
            }
            objMain.CloseDatabase();
        }
    }
}
