/*
 * Builds a fresh SQLite index in its own folder for every test and drives DatabaseInterface
 * against it. Changes are staged through an instance opened in mode 0 or 2 and reach the main
 * index only when a merge runs. The result is then read back with FindFirstItem/FindNextItem or
 * with raw queries through CSSqliteDatabase. Beyond merging, the tests cover listings, search,
 * folder totals, migration from a one-table database, rebuilding from a portable folder, and the
 * wrapper's error paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using SqliteDatabase;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The local index through DatabaseInterface, on indexes made here; paths are stored in the
    /// '/C/docs/a.txt' form and the main index is &lt;dir&gt;/main.ibds.
    /// </summary>
    public class DatabaseInterfaceTests
    {
        /// <summary>
        /// Every row the helpers insert gets this modification date, and the FindLevelItem and
        /// Findfile tests expect it back unchanged.
        /// </summary>
        private const string Date = "2026/12/01 10:00:00";
        private readonly string Dir;

        public DatabaseInterfaceTests()
        {
            // Each test instance gets a unique folder, ending in '/' so that Dir plus a file name
            // gives a full path.
            Dir = Path.Combine(TestEnvironment.Root, "db-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(Dir);
            int nError = 0;
            DatabaseInterface db = Open();
            // Mode 1 creates the main index with its ibfile and ibfolder tables, so every test
            // starts from this empty index.
            db.InitializeDataBase("test", Dir, "main.ibds", 1, ref nError);
            db.UnInitializeDatabase();
        }

        private DatabaseInterface Open()
        {
            return new DatabaseInterface(Dir, "main", Dir);
        }

        /// <summary>Stages changes in a new staging file, then merges every staging file.</summary>
        private void StageAndMerge(Action<DatabaseInterface> stage)
        {
            int nError = 0;
            DatabaseInterface db = Open();
            // Mode 0 opens a new .ibt staging file. Its changes reach main.ibds only when
            // CleanupDataBase runs, after UnInitializeDatabase has closed the staging file.
            db.InitializeDataBase("test", Dir, "main.ibds", 0, ref nError);
            stage(db);
            db.UnInitializeDatabase();
            Assert.True(Open().CleanupDataBase("test", Dir, "main.ibds", 0));
            // A successful merge deletes every staging file, so none may remain.
            Assert.Empty(Directory.GetFiles(Dir, "*.ibt*"));
        }

        private static void Insert(DatabaseInterface db, string strPath, string strSize = "100", int nType = 1, int nThumb = 0)
        {
            int nError = 0;
            // The 1 in the eighth argument stages this row; EndInserts sends 2 in that place, with
            // empty values, to close the batch.
            Assert.True(db.InsertRecord(strPath, Date, strSize, "", "", 0, 0, 1, "NA", "NA", 0, "NA", nType, nThumb, ref nError));
        }

        private static void EndInserts(DatabaseInterface db)
        {
            int nError = 0;
            // Every batch of inserts in these tests ends with this call.
            db.InsertRecord("", "", "", "", "", 0, 0, 2, "", "", 0, "", 1, 0, ref nError);
        }

        private void InsertFiles(params string[] paths)
        {
            StageAndMerge(db =>
            {
                foreach (string p in paths)
                {
                    Insert(db, p);
                }
                EndInserts(db);
            });
        }

        /// <summary>Stages /C/docs/a.txt in a staging file of the mode given; returns its path.</summary>
        private string StageOneFile(int nMode, string strPattern)
        {
            int nError = 0;
            DatabaseInterface db = Open();
            db.InitializeDataBase("test", Dir, "main.ibds", nMode, ref nError);
            Insert(db, "/C/docs/a.txt");
            EndInserts(db);
            db.UnInitializeDatabase();
            // Single throws unless exactly one file matches, so the folder must hold no other
            // staging file of that kind. The file returned is left unmerged.
            return Directory.GetFiles(Dir, strPattern).Single();
        }

        /// <summary>Lists the main index with FindFirstItem/FindNextItem.</summary>
        private List<string> List()
        {
            List<string> items = new List<string>();
            DatabaseInterface db = Open();
            Assert.True(db.OpenDatabase(Dir, "main.ibds"));
            string strPath = "", strDate = "", strSize = "", strHash = "";
            bool bFlag = false;
            int nError = 0;
            // Mode 1 with '/' and '*' lists every live file. Paths come back wrapped in single
            // quotes, which are trimmed before comparison.
            bool bFound = db.FindFirstItem("/", "*", 1, ref strPath, ref strDate, ref strSize, ref bFlag);
            while (bFound)
            {
                items.Add(strPath.Trim('\'') + " " + strSize);
                bFound = db.FindNextItem(ref strPath, ref strDate, ref strSize, ref bFlag, ref strHash, ref nError);
            }
            db.CloseDatabase();
            return items;
        }

        /// <summary>First column of each row of a query on a database file.</summary>
        private static List<string> Query(string strFile, string strQuery)
        {
            CSSqliteDatabase db = new CSSqliteDatabase();
            // OpenDataBase returns 0 on success.
            Assert.Equal(0, db.OpenDataBase(strFile));
            List<string> rows = new List<string>();
            SqliteQueryResult result = db.ExecuteQuery(strQuery);
            while (!result.EOF())
            {
                rows.Add(result.GetFieldValue(0));
                result.NextRow();
            }
            // The result is finalised before CloseDataBase, as every statement must be for the
            // connection to close.
            result.FinalizeStmt();
            db.CloseDataBase();
            return rows;
        }

        [Fact]
        public void MainIndexAndStagingFilesOpenAndClose()
        {
            Assert.Equal(new[] { "ibfile", "ibfolder" }, Query(Dir + "main.ibds", "SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite%' ORDER BY name"));
            // nError is preset to 5 so the check below shows that InitializeLocalDB resets it to
            // 0.
            int nError = 5;
            DatabaseInterface db = Open();
            // InitializeLocalDB returns false on its normal path.
            Assert.False(db.InitializeLocalDB("user", "test", Dir, "main.ibds", 1, ref nError));
            Assert.Equal(0, nError);
            Assert.True(db.UnInitializeDatabase());
            Assert.True(db.OpenDatabase(Dir, "main.ibds"));
            Assert.True(db.CloseDatabase());
            // A missing index file makes OpenDatabase return false.
            Assert.False(Open().OpenDatabase(Dir, "missing.ibds"));

            db = Open();
            Assert.True(db.InitializeDataBase("test", Dir, "main.ibds", 2, ref nError));
            db.UnInitializeDatabase();
            // Mode 2 leaves one .templdb staging file behind after UnInitializeDatabase.
            Assert.Single(Directory.GetFiles(Dir, "*.templdb"));
            db = Open();
            Assert.False(db.InitializeLocalDB("user", "test", Dir, "main.ibds", 0, ref nError));
            db.UnInitializeDatabase();
            string strStaging = Directory.GetFiles(Dir, "*.ibt").Single();
            // InitializeLocalDB in mode 0 creates an .ibt staging file whose only table is
            // FILE_TABLE_TEMP.
            Assert.Equal(new[] { "FILE_TABLE_TEMP" }, Query(strStaging, "SELECT name FROM sqlite_master WHERE type='table'"));
        }

        [Fact]
        public void StagedChangesAreMergedIntoTheMainIndex()
        {
            InsertFiles("/C/docs/a.txt", "/C/docs/b.txt", "/C/Photos/p.jpg", "/C/Old/o.txt", "/C/Old/sub/s.txt", "/C/x.txt", "/C/y.txt");
            // The listing is grouped by folder in ordinal order of the folder path. So '/C/' comes
            // first, 'Old' and 'Photos' come before 'docs', and each folder's files follow in name
            // order.
            Assert.Equal(new[] { "/C/x.txt 100", "/C/y.txt 100", "/C/Old/o.txt 100", "/C/Old/sub/s.txt 100", "/C/Photos/p.jpg 100", "/C/docs/a.txt 100", "/C/docs/b.txt 100" }, List());

            int nError = 0;
            StageAndMerge(db =>
            {
                // Staging an existing path again with a new size replaces its size, so a.txt ends
                // at 150.
                Insert(db, "/C/docs/a.txt", "150", 2);
                EndInserts(db);
                Assert.True(db.UpdateRecord("/C/x.txt", Date, "250", 0, 1, "NA", "NA", 0, "NA", ref nError));
                // This empty call with 2 closes the update batch, as EndInserts does for inserts;
                // the deletes below are closed the same way.
                Assert.True(db.UpdateRecord("", "", "0", 0, 2, "", "", 0, "", ref nError));
                // The new name comes first and the old name second, so b.txt becomes c.txt.
                Assert.True(db.RenameRecord("/C/docs/c.txt", "/C/docs/b.txt", false, ref nError));
                // A folder rename carries its whole subtree, so /C/Old/sub/s.txt ends as
                // /C/New/sub/s.txt.
                Assert.True(db.RenameRecord("/C/New", "/C/Old", true, ref nError));
                // With the folder flag and a trailing slash, everything under /C/Photos/ is
                // removed.
                Assert.True(db.DeleteRecord("/C/Photos/", true, 1, 0, ref nError));
                Assert.True(db.DeleteRecord("/C/y.txt", false, 1, 0, ref nError));
                Assert.True(db.DeleteRecord("", true, 2, 0, ref nError));
            });
            Assert.Equal(new[] { "/C/x.txt 250", "/C/New/o.txt 100", "/C/New/sub/s.txt 100", "/C/docs/a.txt 150", "/C/docs/c.txt 100" }, List());
        }

        [Fact]
        public void MergeTempDBandMasterDBMergesOneStagingFile()
        {
            // Mode 2 stages into a .templdb file, which this test merges itself instead of through
            // CleanupDataBase. A return of 0 from MergeTempDBandMasterDB means the merge worked.
            string strStaging = StageOneFile(2, "*.templdb");
            Assert.Equal(0, Open().MergeTempDBandMasterDB(strStaging, "test", Dir, "main.ibds", 0));
            Assert.Equal(new[] { "/C/docs/a.txt 100" }, List());
        }

        [Fact]
        public void RenameThenInsertOnOneInstanceStagesBoth()
        {
            InsertFiles("/C/docs/a.txt");
            int nError = 0;
            StageAndMerge(db =>
            {
                // The rename and the later insert share one staging file, and the merge applies
                // both.
                Assert.True(db.RenameRecord("/C/docs/b.txt", "/C/docs/a.txt", false, ref nError));
                Insert(db, "/C/docs/n.txt");
                EndInserts(db);
            });
            Assert.Equal(new[] { "/C/docs/b.txt 100", "/C/docs/n.txt 100" }, List());
        }

        [Fact]
        public void OneBatchWithFileAndFolderRenamesInsertsAndDeletesAppliesAll()
        {
            InsertFiles("/C/docs/a.txt", "/C/Pics/p.jpg", "/C/Tmp/t.txt");
            int nError = 0;
            StageAndMerge(db =>
            {
                Insert(db, "/C/docs/new.txt");
                EndInserts(db);
                // These return values are not checked; only the merged result below is.
                db.RenameRecord("/C/docs/c.txt", "/C/docs/a.txt", false, ref nError);
                db.RenameRecord("/C/Photos", "/C/Pics", true, ref nError);
                db.DeleteRecord("/C/Tmp/", true, 1, 0, ref nError);
                db.DeleteRecord("", true, 2, 0, ref nError);
            });
            Assert.Equal(new[] { "/C/Photos/p.jpg 100", "/C/docs/c.txt 100", "/C/docs/new.txt 100" }, List());
        }

        [Fact]
        public void DeletingAFolderWithoutItsSlashKeepsItsSiblings()
        {
            InsertFiles("/C/Photos/p.jpg", "/C/Photos2/q.jpg", "/C/docs/a.txt");
            int nError = 0;
            StageAndMerge(db =>
            {
                // Even without the trailing slash the folder is matched as a whole name, so
                // /C/Photos2, which shares the text prefix, is kept.
                db.DeleteRecord("/C/Photos", true, 1, 0, ref nError);
                db.DeleteRecord("", true, 2, 0, ref nError);
            });
            Assert.Equal(new[] { "/C/Photos2/q.jpg 100", "/C/docs/a.txt 100" }, List());
        }

        [Fact]
        public void ThumbnailRowsSetTheThumbFlag()
        {
            InsertFiles("/C/Photos/p.jpg", "/C/Photos/q.jpg");
            StageAndMerge(db =>
            {
                // Type 3 with a thumb flag of 1 sets THUMB on p.jpg only, and q.jpg keeps 0. NAME
                // is stored quoted, as the query result shows.
                Insert(db, "/C/Photos/p.jpg", "100", 3, 1);
                EndInserts(db);
            });
            Assert.Equal(new[] { "'p.jpg' 1", "'q.jpg' 0" }, Query(Dir + "main.ibds", "SELECT NAME || ' ' || THUMB FROM ibfile ORDER BY NAME"));
        }

        [Fact]
        public void MergeWorkerEndsWhenTheMainIndexCannotOpen()
        {
            CSSqliteDatabase staging = new CSSqliteDatabase();
            staging.OpenDataBase(StageOneFile(0, "*.ibt"));
            // The first call fails because the main index folder does not exist. The same open
            // staging handle is then merged into the real index.
            Assert.False(Open().UpdateMasterDataBaseWorker(Dir + "no-such-folder/", "main.ibds", 0, staging));
            Assert.True(Open().UpdateMasterDataBaseWorker(Dir, "main.ibds", 0, staging));
            staging.CloseDataBase();
            Assert.Equal(new[] { "/C/docs/a.txt 100" }, List());
        }

        [Fact]
        public void FindFirstItemWithAValidIndexListsOnlyLiveFilesUnderThePath()
        {
            InsertFiles("/C/docs/a.txt", "/D/b.txt");
            StageAndMerge(db =>
            {
                Insert(db, "/C/docs/gone.txt");
                EndInserts(db);
            });
            int nError = 0;
            StageAndMerge(db =>
            {
                // A tombstone: the date of a deleted file.
                db.InsertRecord("/C/docs/gone.txt", "0000/00/00 00:00:00", "0", "", "", 0, 0, 1, "NA", "NA", 0, "NA", 2, 0, ref nError);
                EndInserts(db);
            });
            DatabaseInterface index = Open();
            index.OpenDatabase(Dir, "main.ibds");
            string strPath = "", strDate = "", strSize = "", strHash = "";
            // bFlag is set to true so the check below shows that FindFirstItem writes false.
            bool bFlag = true;
            // Mode 0 under /C/ skips /D/b.txt, which lies outside the path, and gone.txt, whose
            // latest row is the tombstone, leaving a.txt alone.
            Assert.True(index.FindFirstItem("/C/", "*", 0, ref strPath, ref strDate, ref strSize, ref bFlag));
            Assert.Equal("'/C/docs/a.txt'", strPath);
            Assert.False(bFlag);
            Assert.False(index.FindNextItem(ref strPath, ref strDate, ref strSize, ref bFlag, ref strHash, ref nError));
            // With no indexed file under /E/, FindFirstItem returns false.
            Assert.False(index.FindFirstItem("/E/", "*", 0, ref strPath, ref strDate, ref strSize, ref bFlag));
            index.CloseDatabase();
        }

        [Fact]
        public void FindLevelItemReportsTheFoldersAndFilesOfOneLevel()
        {
            InsertFiles("/C/top.txt", "/C/docs/a.txt", "/C/Photos/p.jpg");
            string strRoot = Path.Combine(TestEnvironment.Root, "level-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strRoot + "/C/docs");
            // These folders also exist on disk under strRoot, which is the third argument of
            // FindLevelItem.
            Directory.CreateDirectory(strRoot + "/C/Photos");
            List<string> items = new List<string>();
            DatabaseInterface db = Open();
            db.OpenDatabase(Dir, "main.ibds");
            // FindLevelItem reports each entry of the level as one XML string through this event.
            db.AuthListOutputReceived += items.Add;
            int nError = 0;
            Assert.True(db.FindLevelItem("/C/", "", strRoot, ref nError));
            db.CloseDatabase();
            Assert.Equal(3, items.Count);
            XElement[] xml = items.Select(XElement.Parse).ToArray();
            // The level /C/ gives two folder items and one file item. Folders are reported by name
            // only, and ordinal sorting puts 'Photos' before 'docs'.
            Assert.Equal(new[] { "D Photos", "D docs" }, xml.Where(x => (string)x.Attribute("restype") == "D").Select(x => "D " + (string)x.Attribute("fname")).OrderBy(s => s, StringComparer.Ordinal));
            XElement file = xml.Single(x => (string)x.Attribute("restype") == "F");
            Assert.Equal("top.txt", (string)file.Attribute("fname"));
            Assert.Equal("100", (string)file.Attribute("size"));
            Assert.Equal(Date, (string)file.Attribute("mod_time"));

            // A fresh instance that was never opened, asked for /E/ where nothing is indexed,
            // returns false.
            Assert.False(Open().FindLevelItem("/E/", "", strRoot, ref nError));
        }

        [Fact]
        public void SyncListingGivesTheFilesOfAFolderWithTheirSyncDate()
        {
            int nError = 0;
            StageAndMerge(db =>
            {
                // The tenth argument is the sync date. Insert passes "NA" there, so b.txt reports
                // NA below.
                db.InsertRecord("/C/docs/a.txt", Date, "100", "", "", 0, 0, 1, "NA", "2026/12/02 08:00:00", 0, "NA", 1, 0, ref nError);
                Insert(db, "/C/docs/b.txt", "200");
                Insert(db, "/C/other/c.txt");
                EndInserts(db);
            });
            DatabaseInterface index = Open();
            index.OpenDatabase(Dir, "main.ibds");
            string strPath = "", strSize = "", strDate = "", strSync = "";
            List<string> items = new List<string>();
            // Only files directly in /C/docs/ are listed, so /C/other/c.txt is left out, and the
            // paths come back without quotes.
            bool bFound = index.FindFirstSyncItem("/C/docs/", "", ref strPath, ref strSize, ref strDate, ref strSync, ref nError);
            while (bFound)
            {
                items.Add(strPath + " " + strSize + " " + strSync);
                bFound = index.FindNextSyncItem(ref strPath, ref strSize, ref strDate, ref strSync, ref nError);
            }
            index.CloseDatabase();
            Assert.Equal(new[] { "/C/docs/a.txt 100 2026/12/02 08:00:00", "/C/docs/b.txt 200 NA" }, items);
        }

        [Fact]
        public void FindfileFindsAFileAlsoInTheRootFolder()
        {
            InsertFiles("/C/docs/a.txt", "/top.txt");
            DatabaseInterface index = Open();
            index.OpenDatabase(Dir, "main.ibds");
            string strPath = "", strSize = "", strDate = "", strSync = "";
            Assert.True(index.Findfile("/C/docs/a.txt", ref strPath, ref strSize, ref strDate, ref strSync));
            Assert.Equal("/C/docs/a.txt", strPath);
            Assert.Equal(Date, strDate);
            Assert.True(index.Findfile("/top.txt", ref strPath, ref strSize, ref strDate, ref strSync));
            Assert.Equal("/top.txt", strPath);
            Assert.False(index.Findfile("/C/docs/none.txt", ref strPath, ref strSize, ref strDate, ref strSync));
            // A path with no folder part is not found.
            Assert.False(index.Findfile("nofolder", ref strPath, ref strSize, ref strDate, ref strSync));
            index.CloseDatabase();
        }

        [Fact]
        public void SearchWritesWellFormedItemsOfMatchingFoldersAndFiles()
        {
            InsertFiles("/C/docs/report.txt", "/C/docs/photo.jpg", "/C/reports/r.jpg", "/D/report2.txt");
            string strOut = Dir + "search.xml";
            DatabaseInterface index = Open();
            index.OpenDatabase(Dir, "main.ibds");
            int nError = 0;
            // ProcessSearchResults returns false when it found something.
            Assert.False(index.ProcessSearchResults(Dir, "/C/", "report", "0", "term.txt", strOut, "100", 1, ref nError));
            // The output has one XML element per non-blank line. Under /C/, 'report' matches the
            // folder /C/reports/ and the file docs/report.txt. photo.jpg has no match, and
            // /D/report2.txt lies outside the path.
            XElement[] items = File.ReadAllLines(strOut).Where(l => l.Trim() != "").Select(XElement.Parse).ToArray();
            // Folder names keep both slashes, while file names lose the leading one.
            Assert.Equal(new[] { "D /C/reports/", "F C/docs/report.txt" }, items.Select(x => (string)x.Attribute("restype") + " " + (string)x.Attribute("fname")));
            // When nothing is found, ProcessSearchResults returns true.
            Assert.True(index.ProcessSearchResults(Dir, "/C/", "nothing", "0", "term.txt", Dir + "none.xml", "100", 1, ref nError));
            index.CloseDatabase();
        }

        [Fact]
        public void SearchStopsWhenTheTermFileSaysCancel()
        {
            InsertFiles("/C/docs/report.txt");
            // The term file holds '3', which verifyForLDBOperCancel below treats as a match, so
            // the search writes no item.
            File.WriteAllText(Dir + "term.txt", "3");
            string strOut = Dir + "search.xml";
            DatabaseInterface index = Open();
            index.OpenDatabase(Dir, "main.ibds");
            int nError = 0;
            index.ProcessSearchResults(Dir, "/C/", "report", "0", "term.txt", strOut, "100", 1, ref nError);
            index.CloseDatabase();
            Assert.DoesNotContain(File.ReadAllLines(strOut), l => l.Trim() != "");
            Assert.True(index.verifyForLDBOperCancel(Dir, '3', "term.txt"));
            Assert.False(index.verifyForLDBOperCancel(Dir, '2', "term.txt"));
            // A missing term file does not count as cancel.
            Assert.False(index.verifyForLDBOperCancel(Dir, '3', "missing.txt"));
        }

        [Theory]
        [InlineData("'/C/docs/photos/'", "'/C/docs/'", "photo", true)]
        [InlineData("'/C/docs/work/'", "'/C/docs/'", "photo", false)]
        [InlineData("'/C/Photos/'", "", "photo", true)]
        [InlineData("'/C/photos/x/'", "'/C/photos/'", "photo", false)]
        [InlineData("'/C/abc/photo/'", "'/C/abd/'", "photo", true)]
        public void ScanSubfolderNameLooksOnlyAtTheNewPartOfTheFolder(string s1, string s2, string strPattern, bool expected)
        {
            // Only the part of s1 after s2 is searched. '/C/photos/x/' under '/C/photos/' leaves
            // 'x/', so there is no match despite 'photos' earlier in the path. '/C/docs/photos/'
            // under '/C/docs/' leaves 'photos/' and matches. With an empty s2 the whole path is
            // searched, here matching 'Photos' regardless of case. s2 need not be a prefix of s1
            // for a match.
            Assert.Equal(expected, Open().ScanSubfolderName(s1, s2, strPattern));
        }

        [Fact]
        public void GetFolderSizeTotalsTheFolderAndRewritesItsFile()
        {
            InsertFiles("/C/docs/a.txt", "/C/docs/sub/b.txt", "/C/other/c.txt");
            string strOut = Dir + "size.xml";
            // The file is prefilled with more text than the result, so the exact comparison below
            // shows it is replaced rather than overwritten in place.
            File.WriteAllText(strOut, new string('x', 500));
            DatabaseInterface index = Open();
            index.OpenDatabase(Dir, "main.ibds");
            string strSize, strCount;
            int nError = 0;
            // '/C/docs', without a slash, totals a.txt and sub/b.txt: 100 + 100 = 200 bytes in 2
            // files, leaving /C/other out.
            index.GetFolderSize("/C/docs", strOut, out strSize, out strCount, ref nError);
            index.CloseDatabase();
            Assert.Equal("200", strSize);
            Assert.Equal("2", strCount);
            Assert.Equal("<item folder_size=\"200 Bytes\"/>\n<item files_count=\"2\"/>\n", File.ReadAllText(strOut));
        }

        [Fact]
        public void GetUsedQuotaTotalsEveryFile()
        {
            InsertFiles("/C/docs/a.txt", "/D/b.txt");
            DatabaseInterface index = Open();
            index.OpenDatabase(Dir, "main.ibds");
            int nError = 0;
            Assert.Equal(200, index.GetUsedQuota(Dir, "main.ibds", "", ref nError));
            // The fourth argument does not change the total here; both files, 100 + 100, count
            // either way.
            Assert.Equal(200, index.GetUsedQuota(Dir, "main.ibds", "/sub", ref nError));
            index.CloseDatabase();
        }

        [Fact]
        public void CgiListingUpdatesTheDestinationByFileId()
        {
            InsertFiles("/C/docs/a.txt", "/C/docs/b.txt");
            // The destination copy still holds the values from before the staged change.
            File.Copy(Dir + "main.ibds", Dir + "dest.ibds");
            int nError = 0;
            StageAndMerge(db =>
            {
                db.InsertRecord("/C/docs/a.txt", "2026/12/05 09:00:00", "300", "", "", 0, 0, 1, "SET1", "2026/12/06 09:00:00", 0, "NA", 2, 0, ref nError);
                EndInserts(db);
            });
            // a.txt gets the size, backup set and sync date of the source row, while b.txt stays
            // as it was.
            Assert.True(Open().UpdateDatabaseWithCGIListing(Dir + "main.ibds", Dir + "dest.ibds", "", ref nError));
            Assert.Equal(new[] { "'a.txt' 300 SET1 2026/12/06 09:00:00", "'b.txt' 100 NA NA" },
                Query(Dir + "dest.ibds", "SELECT NAME || ' ' || FILE_SIZE || ' ' || BKSET_LMD || ' ' || SYNC_DATE FROM ibfile ORDER BY NAME"));
            // A missing source index gives false.
            Assert.False(Open().UpdateDatabaseWithCGIListing(Dir + "missing.ibds", Dir + "dest.ibds", "", ref nError));
        }

        private string OldDatabase(params string[] paths)
        {
            string strOld = Dir + "old.db";
            CSSqliteDatabase old = new CSSqliteDatabase();
            old.OpenDataBase(strOld);
            // This is the older layout: one table keyed by the full path, with each row given Date
            // and a size of 10.
            old.ExecuteDML("CREATE TABLE FILE_TABLE(FILEPATH char(1024) primary key, FILE_LMD char(1024), FILE_SIZE integer);");
            foreach (string p in paths)
            {
                old.ExecuteDML("INSERT INTO FILE_TABLE VALUES('" + p + "', '" + Date + "', 10);");
            }
            old.CloseDataBase();
            return strOld;
        }

        [Fact]
        public void MigrateCopiesAnOldDatabaseAndReportsProgress()
        {
            string strOld = OldDatabase("C:\\docs\\a.txt", "C:\\docs\\b.txt", "/D/c.txt");
            int nError = 0, nOffset = 0, nProgress = -1;
            DatabaseInterface db = Open();
            db.InitializeDataBase("test", Dir, "main.ibds", 1, ref nError);
            db.MigrationProgressChanged += p => nProgress = p;
            // Drive paths such as C:\docs\a.txt are stored under the name given, as
            // /PC/C/docs/a.txt with forward slashes, while /D/c.txt keeps its form. nOffset ends
            // at the three rows read, and the last progress report is 3.
            Assert.True(db.Migrate(strOld, "PC", ref nOffset));
            db.UnInitializeDatabase();
            Assert.Equal(3, nOffset);
            Assert.Equal(3, nProgress);
            Assert.Equal(new[] { "/D/c.txt 10", "/PC/C/docs/a.txt 10", "/PC/C/docs/b.txt 10" }, List());
        }

        [Fact]
        public void StopMigrationEndsAfterTheCurrentRow()
        {
            string strOld = OldDatabase("/D/a.txt", "/D/b.txt", "/D/c.txt");
            int nError = 0, nOffset = 0;
            DatabaseInterface db = Open();
            db.InitializeDataBase("test", Dir, "main.ibds", 1, ref nError);
            // StopMigration is set before Migrate starts, yet one row is still copied before it
            // stops, and Migrate still returns true.
            db.StopMigration = true;
            Assert.True(db.Migrate(strOld, "PC", ref nOffset));
            db.UnInitializeDatabase();
            Assert.Equal(1, nOffset);
            Assert.Equal(new[] { "/D/a.txt 10" }, List());
        }

        private static void WriteSmallFile(string strPath, long lSize, int nVersion, string strUser)
        {
            // For a user name of length n, the buffer holds a ':IBVER' marker with a three-digit
            // version at offset n + 218. Its last 29 bytes hold 'IB_SMALL:', a ten-digit size and
            // ten zeros. For "user" the buffer is 271 bytes, with the marker at 222 and the
            // trailer at 242; all other bytes stay zero.
            byte[] data = new byte[7 + strUser.Length + 43 + 168 + 9 + 40];
            Encoding.ASCII.GetBytes(":IBVER" + nVersion.ToString("D3")).CopyTo(data, 7 + strUser.Length + 43 + 168);
            Encoding.ASCII.GetBytes("IB_SMALL:" + lSize.ToString("D10") + "0000000000").CopyTo(data, data.Length - 29);
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            File.WriteAllBytes(strPath, data);
        }

        [Fact]
        public void ReCreateDataBaseRebuildsTheIndexFromAPortableFolder()
        {
            string strUser = "user";
            string strRoot = Path.Combine(TestEnvironment.Root, "portable-" + Guid.NewGuid().ToString("N")) + "/";
            DateTime written = new DateTime(2026, 11, 20, 8, 30, 0);
            WriteSmallFile(strRoot + "top.txt", 5, 1, strUser);
            WriteSmallFile(strRoot + "docs/big.bin", 12345678, 7, strUser);
            WriteSmallFile(strRoot + "docs/inc.txt", 0, 2, strUser);
            // The .chk file holds 'IB_HEAD:user:123:45:' padded with spaces to n + 50 bytes. Its
            // size of 123 replaces the 0 in inc.txt's trailer.
            File.WriteAllText(strRoot + "docs/inc.txt_.chk", ("IB_HEAD:" + strUser + ":123:45:").PadRight(7 + strUser.Length + 43, ' '));
            WriteSmallFile(strRoot + "photos/p.jpg", 40, 1, strUser);
            // A _THSML sibling marks p.jpg as having a thumbnail, which gives THUMB 1.
            File.WriteAllText(strRoot + "photos/p.jpg_THSML", "thumb");
            WriteSmallFile(strRoot + "IBCOMMON/trace.txt", 1, 1, strUser);
            // The files under IBCOMMON and LDBNEW, and the .ver file, are not expected in the
            // rebuilt index.
            WriteSmallFile(strRoot + "LDBNEW/x.txt", 1, 1, strUser);
            File.WriteAllText(strRoot + strUser + ".ver", "1");
            foreach (string f in Directory.GetFiles(strRoot, "*", SearchOption.AllDirectories))
            {
                File.SetLastWriteTime(f, written);
                // Access times differ from write times, so the stored date checked below must come
                // from the write time.
                File.SetLastAccessTime(f, written.AddDays(3));
            }
            File.WriteAllText(Dir + "status.txt", "1");

            int nError = 0;
            Assert.True(Open().ReCreateDataBase(strUser, Dir, strRoot, "main.ibds", Dir + "status.txt", ref nError));
            Assert.Equal(0, nError);
            // No main.ibds_temp file may remain after the rebuild.
            Assert.False(File.Exists(Dir + "main.ibds_temp"));
            // The fourth column holds the version from each file's marker, for example 7 for
            // big.bin.
            Assert.Equal(new[] { "'/docs/' 'big.bin' 12345678 7 0", "'/docs/' 'inc.txt' 123 2 0", "'/photos/' 'p.jpg' 40 1 1", "'/' 'top.txt' 5 1 0" },
                Query(Dir + "main.ibds", "SELECT ibfolder.NAME || ' ' || ibfile.NAME || ' ' || ibfile.FILE_SIZE || ' ' || ibfile.FILE_OR_FOLDER || ' ' || THUMB FROM ibfile JOIN ibfolder ON ibfile.DIRID = ibfolder.DIRID ORDER BY ibfile.NAME"));
            // Every row except inc.txt's carries the write time set above.
            Assert.Equal(new[] { "2026/11/20 08:30:00" }, Query(Dir + "main.ibds", "SELECT DISTINCT FILE_LMD FROM ibfile WHERE NAME <> '''inc.txt'''"));
        }

        [Fact]
        public void PortableHeadersAndThumbnailsAreRead()
        {
            long lSize = 0, lCheck = 0;
            DatabaseInterface db = Open();
            // The size and check values are the third and fourth colon-separated fields, here 123
            // and 45.
            Assert.True(db.GetHeaderDetailsForPortable("IB_HEAD:user:123:45:", "", ref lSize, ref lCheck));
            Assert.Equal(123, lSize);
            Assert.Equal(45, lCheck);
            // A header with too few fields throws instead of returning false.
            Assert.Throws<IndexOutOfRangeException>(() => db.GetHeaderDetailsForPortable("IB_HEAD:user", "", ref lSize, ref lCheck));
            File.WriteAllText(Dir + "p.jpg", "");
            Assert.False(db.IsThumbExists(Dir + "p.jpg"));
            File.WriteAllText(Dir + "p.jpg_THVID", "");
            // A _THVID sibling counts as a thumbnail too, as _THSML does.
            Assert.True(db.IsThumbExists(Dir + "p.jpg"));
        }

        [Fact]
        public void ReplacingTheLastErrorFreesTheOldCopyOnTheProcessHeap()
        {
            CSSqliteDatabase db = new CSSqliteDatabase();
            db.LastError = "first";
            db.LastError = "second";
            // SetLastError returns 1 after two earlier replacements, and the newest text wins.
            Assert.Equal(1, db.SetLastError("third"));
            Assert.Equal("third", db.GetLastError());
        }

        [Fact]
        public void CleanupKeepsAStagingFileWhoseMergeFailed()
        {
            string strStaging = StageOneFile(0, "*.ibt");
            CSSqliteDatabase main = new CSSqliteDatabase();
            main.OpenDataBase(Dir + "main.ibds");
            // The exclusive transaction keeps the merge from writing. CleanupDataBase still
            // returns true but keeps the staging file, and the next run after the commit merges
            // and deletes it.
            main.ExecuteDML("begin exclusive transaction;");
            Assert.True(Open().CleanupDataBase("test", Dir, "main.ibds", 0));
            main.ExecuteDML("commit transaction;");
            main.CloseDataBase();
            Assert.True(File.Exists(strStaging));
            Assert.True(Open().CleanupDataBase("test", Dir, "main.ibds", 0));
            Assert.False(File.Exists(strStaging));
            Assert.Equal(new[] { "/C/docs/a.txt 100" }, List());
        }

        [Fact]
        public void WrapperReportsStepBindAndNullErrors()
        {
            CSSqliteDatabase db = new CSSqliteDatabase();
            Assert.Equal(0, db.OpenDataBase(Dir + "wrapper.db"));
            db.ExecuteDML("CREATE TABLE t(a, b, c, d, e, f);");
            db.ExecuteDML("INSERT INTO t VALUES(1, NULL, 3, 4, 5, 6);");
            db.ExecuteDML("INSERT INTO t VALUES(-9223372036854775808, 2, 3, 4, 5, 6);");

            // A table with the pre-upgrade column count gets the two new columns.
            Assert.Equal(1, db.TableExists("t", 2));
            SqliteQueryResult result = db.ExecuteQuery("SELECT * FROM t ORDER BY rowid;");
            Assert.Equal(8, result.FieldsCount);
            Assert.Equal(1, result.IsFieldNull("b"));
            Assert.Equal(0, result.IsFieldNull("c"));
            // IsFieldNull gives 1 for a NULL value, 0 for a non-null value and -1 for an unknown
            // column name.
            Assert.Equal(-1, result.IsFieldNull("none"));
            result.FinalizeStmt();

            // A step that fails ends the rows.
            result = db.ExecuteQuery("SELECT abs(a) FROM t ORDER BY rowid;");
            // abs of the smallest 64-bit integer overflows in SQLite, so the second step fails
            // after '1' has been read.
            Assert.Equal("1", result.GetFieldValue(0));
            result.NextRow();
            Assert.True(result.EOF());
            result.FinalizeStmt();

            SqliteStatement stmt = db.CompileStatement("INSERT INTO t(a) VALUES(?);");
            // The statement has one parameter, so index 2 is out of range; binding a null blob
            // reference fails as well.
            Assert.ThrowsAny<Exception>(() => stmt.Bind(2, "x"));
            string strBlob = null;
            Assert.ThrowsAny<Exception>(() => stmt.Bind(1, ref strBlob, 0));
            stmt.FinalizeStatement();
            // Every statement above was finalized, so the connection closes.
            Assert.Equal(0, db.CloseDataBase());
        }
    }
}
