using System.IO;
using System.Text;
using IDComponent.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ConfigurationManager.Instance, after the resources are loaded as the program does.
    /// </summary>
    public class ConfigurationManagerTests
    {
        private static ConfigurationManager Manager()
        {
            Directory.CreateDirectory(TestEnvironment.Common);
            return ConfigurationManager.Instance;
        }

        [Fact]
        public void GetINIValuesTurnsKeyValueLinesIntoADictionary()
        {
            string strFile = Path.Combine(TestEnvironment.Root, "values.ini");
            File.WriteAllText(strFile, "[Section]\r\nA=1\r\nB=two=2\r\n\r\nno value line\r\n");
            var values = Manager().GetINIValues(strFile);
            Assert.Equal(2, values.Count);
            Assert.Equal("1", values["A"]);
            Assert.Equal("two", values["B"]);
            Assert.Empty(Manager().GetINIValues(strFile + ".missing"));
        }

        [Fact]
        public void ProfileValuesAreReadAndChangesPickedUp()
        {
            ConfigurationManager manager = Manager();
            File.WriteAllText(TestEnvironment.Common + "ibwinidrive.ini", "[ElmeRaDrive]\r\nUserName=alice\r\nRegion=north\r\n");
            Assert.True(TestEnvironment.PumpUntil(() => manager.GetUserProfileValue("Region") == "north", 5000));
            Assert.Equal("", manager.GetUserProfileValue("NoSuchKey"));

            Directory.CreateDirectory(TestEnvironment.Common + "alice");
            File.WriteAllText(TestEnvironment.Common + "alice\\ibwinserver.ini", "Server=backup.example\r\n");
            Assert.True(TestEnvironment.PumpUntil(() => manager.GetServerProfileValue("Server") == "backup.example", 5000));

            File.WriteAllText(TestEnvironment.Common + "ibwinidrive.ini", "[ElmeRaDrive]\r\nUserName=alice\r\nRegion=south\r\n");
            Assert.True(TestEnvironment.PumpUntil(() => manager.GetUserProfileValue("Region") == "south", 5000));
        }

        [Fact]
        public void JobNameFileSetsNotificationAndScheduleFileIsRead()
        {
            ConfigurationManager manager = Manager();
            File.WriteAllText(TestEnvironment.Common + "ibwincurjobname.txt", "job");
            Assert.True(TestEnvironment.PumpUntil(() => manager.ShowDesktopNotification, 5000));

            File.WriteAllText(TestEnvironment.Common + "ibschdata.txt", "daily 10:00", Encoding.Unicode);
            Assert.True(TestEnvironment.PumpUntil(() => manager.ScheduleData == "daily 10:00", 5000));
        }
    }
}
