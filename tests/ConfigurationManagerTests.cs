/*
 * Checks the ConfigurationManager singleton against files in the common folder. It covers INI
 * parsing and the values its file watcher reloads when the profile, server, job name and schedule
 * files change. Each test turns the watcher on in the constructor and off in Dispose. Tests wait
 * with PumpUntil because the reload happens after the write, not during it. Files the watcher
 * reads are written by a separate cp process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using IDComponent.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ConfigurationManager.Instance, after the resources are loaded as the program does. Its
    /// watcher runs only during these tests: Mono checks file sharing within one process, so its
    /// reads could refuse the other tests' writes of the same files.
    /// </summary>
    public class ConfigurationManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so the watcher is
        /// on for exactly one test at a time.
        /// </summary>
        public ConfigurationManagerTests()
        {
            Watcher().EnableRaisingEvents = true;
        }

        public void Dispose()
        {
            Watcher().EnableRaisingEvents = false;
        }

        private static FileSystemWatcher Watcher()
        {
            // The watcher is the singleton's private fileWatcher field, reached through
            // reflection; Manager() makes sure the common folder exists first.
            return (FileSystemWatcher)typeof(ConfigurationManager).GetField("fileWatcher", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Manager());
        }

        /// <summary>
        /// Writes a watched file from another process, as the backup engine does, so that the
        /// watcher's reads in this process cannot refuse the write.
        /// </summary>
        private static void WriteAsEngine(string strPath, string strText, Encoding encoding)
        {
            string strTemp = Path.Combine(TestEnvironment.Root, "engine.tmp");
            File.WriteAllText(strTemp, strText, encoding);
            // Backslashes in the target become forward slashes, and both paths are single-quoted
            // as cp arguments. WaitForExit makes the copy finish before the test starts polling.
            Process.Start("cp", "'" + strTemp + "' '" + strPath.Replace('\\', '/') + "'").WaitForExit();
        }

        private static ConfigurationManager Manager()
        {
            // The folder is created before the singleton is reached; CreateDirectory does nothing
            // when it already exists.
            Directory.CreateDirectory(TestEnvironment.Common);
            return ConfigurationManager.Instance;
        }

        [Fact]
        public void GetINIValuesTurnsKeyValueLinesIntoADictionary()
        {
            string strFile = Path.Combine(TestEnvironment.Root, "values.ini");
            // The expected two entries show how this text is parsed. The blank line and the line
            // without '=' add nothing. A keeps 1 rather than the 3 of [Other], and B is split at
            // its first '=' only, giving 'two=2'.
            File.WriteAllText(strFile, "[Section]\r\nA=1\r\nB=two=2\r\n\r\nno value line\r\n[Other]\r\nA=3\r\n");
            var values = Manager().GetINIValues(strFile);
            Assert.Equal(2, values.Count);
            Assert.Equal("1", values["A"]);
            Assert.Equal("two=2", values["B"]);
            Assert.Empty(Manager().GetINIValues(strFile + ".missing"));
        }

        [Fact]
        public void ProfileValuesAreReadAndChangesPickedUp()
        {
            ConfigurationManager manager = Manager();
            WriteAsEngine(TestEnvironment.Common + "ibwinidrive.ini", "[ElmeRaDrive]\r\nUserName=alice\r\nRegion=north\r\n", Encoding.ASCII);
            Assert.True(TestEnvironment.PumpUntil(() => manager.GetUserProfileValue("Region") == "north", 5000));
            // A key missing from the profile reads as an empty string, not null.
            Assert.Equal("", manager.GetUserProfileValue("NoSuchKey"));

            Directory.CreateDirectory(TestEnvironment.Common + "alice");
            // The server file lies in a folder named by the profile's UserName value, here alice.
            WriteAsEngine(TestEnvironment.Common + "alice\\ibwinserver.ini", "Server=backup.example\r\n", Encoding.ASCII);
            Assert.True(TestEnvironment.PumpUntil(() => manager.GetServerProfileValue("Server") == "backup.example", 5000));

            WriteAsEngine(TestEnvironment.Common + "ibwinidrive.ini", "[ElmeRaDrive]\r\nUserName=alice\r\nRegion=south\r\n", Encoding.ASCII);
            Assert.True(TestEnvironment.PumpUntil(() => manager.GetUserProfileValue("Region") == "south", 5000));
        }

        [Fact]
        public void JobNameFileSetsNotificationAndScheduleFileIsRead()
        {
            ConfigurationManager manager = Manager();
            // This file is written directly from this process, unlike the files above.
            File.WriteAllText(TestEnvironment.Common + "ibwincurjobname.txt", "job");
            Assert.True(TestEnvironment.PumpUntil(() => manager.ShowDesktopNotification, 5000));

            // The schedule file is UTF-16, and its whole text becomes ScheduleData.
            WriteAsEngine(TestEnvironment.Common + "ibschdata.txt", "daily 10:00", Encoding.Unicode);
            Assert.True(TestEnvironment.PumpUntil(() => manager.ScheduleData == "daily 10:00", 5000));
        }
    }
}
