/*
 * Round-trips an UpdateStructure through Config.WriteConfig and Config.ReadConfig in a temp file,
 * and checks that the single item comes back unchanged.
 */
using System.IO;
using Xunit;

namespace FentaLor.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void WriteConfig_then_ReadConfig_gives_the_object_back()
        {
            var path = Path.Combine(TempFolder.Create(), "updates.xml");
            var written = new UpdateStructure();
            written.Updates.Add(new UpdateItem { Version = 1002, Url = "http://localhost/1002.zip" });

            Assert.True(Config.WriteConfig(path, written));
            var read = Config.ReadConfig<UpdateStructure>(path);

            // Assert.Single fails unless exactly one item was read, so both a duplicated item and
            // a lost item fail the test.
            var item = Assert.Single(read.Updates);
            Assert.Equal(1002, item.Version);
            Assert.Equal("http://localhost/1002.zip", item.Url);
        }
    }
}
