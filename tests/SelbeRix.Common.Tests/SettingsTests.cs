/*
 * Tests Settings against XML files in the base directory. One test checks that sys.xml is created
 * and yields the SQLite connection string. The other checks that edits are saved to disk and seen
 * by a fresh instance.
 */
using System;
using System.IO;
using SelbeRix.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelbeRix.Common.Tests
{
    public class SettingsTests : TestDomain
    {
        [Fact]
        public void FirstSettingsCopiesDefaultAndReadsConnectionString()
        {
            string sysXml = AppDomain.CurrentDomain.BaseDirectory + "sys.xml";
            // Deleting sys.xml first makes the constructor create it.
            File.Delete(sysXml);

            Settings settings = new Settings();

            Assert.True(File.Exists(sysXml));
            Assert.Equal("Data Source=|DataDirectory|SelbeRix.db", settings.GetNodeValue("ConnectionString"));
        }

        [Fact]
        public void SetValuesAreSavedAndReadBack()
        {
            File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "test.xml",
                "<Root><Name>old</Name><Item><Value>a</Value></Item><Item><Value>b</Value></Item><Item><Value>c</Value></Item></Root>");
            Settings settings = new Settings("test.xml");

            Assert.True(settings.SetNodeValue("Name", "new"));
            // The index "1" picks the second Item, counting from zero; the rereads show Items 0
            // and 2 unchanged.
            Assert.True(settings.SetIdNodeValue("1", "Item", "B", "Value"));

            // A new instance reads the file again, proving the values were written out.
            Settings reread = new Settings("test.xml");
            Assert.Equal("new", reread.GetNodeValue("Name"));
            Assert.Equal("a", reread.GetIdNodeValue("0", "Item", "Value"));
            Assert.Equal("B", reread.GetIdNodeValue("1", "Item", "Value"));
            Assert.Equal("c", reread.GetIdNodeValue("2", "Item", "Value"));
            // A node that is not present gives null, not an exception.
            Assert.Null(reread.GetNodeValue("Missing"));
        }
    }
}
