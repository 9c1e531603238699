/*
 * Checks that UpdateChecker.GetUpdateList filters a feed of update entries by the client's
 * version.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace FentaLor.Tests
{
    public class UpdateCheckerTests
    {
        [Fact]
        public void GetUpdateList_keeps_only_versions_above_the_clients()
        {
            var feed = Path.Combine(TempFolder.Create(), "launcher_update.xml");
            File.WriteAllText(feed,
                "<UpdateStructure>" +
                "<Updates><Version>1000</Version><Url>http://localhost/1000.zip</Url></Updates>" +
                "<Updates><Version>1001</Version><Url>http://localhost/1001.zip</Url></Updates>" +
                "<Updates><Version>1002</Version><Url>http://localhost/1002.zip</Url></Updates>" +
                "<Updates><Version>1003</Version><Url>http://localhost/1003.zip</Url></Updates>" +
                "</UpdateStructure>");
            // A file URI lets the feed be read from disk. UpdateUrl is static, so this value stays
            // set for the rest of the process.
            UpdateChecker.UpdateUrl = new Uri(feed).AbsoluteUri;

            // With client version 1001, entries 1000 and 1001 are dropped, which shows that the
            // filter keeps only versions strictly greater than the client's.
            var updates = UpdateChecker.GetUpdateList(1001);

            Assert.Equal(new[] { 1002, 1003 }, updates.Select(u => u.Version));
            // Feed order is kept, so the first item returned is 1002.
            Assert.Equal("http://localhost/1002.zip", updates[0].Url);
        }
    }
}
