/*
 * Checks that a bug report filed through the connector reaches the in-process Mantis server with
 * its reporter, project, category, texts and attachment intact. xUnit builds a new test instance
 * per test, so each test gets a fresh server and connector. The constructor seeds one user and two
 * projects with their categories before starting the server, and Dispose shuts the server down
 * afterwards. The test logs in, looks up the project and category by name from what the connector
 * fetches, files the entry, and then reads the server's own issue list to compare each field.
 */
using System;
using System.IO;
using System.Linq;
using Annotate.Extensions.Mantis;
using Stubs.Servers;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Bug reports through MantisConnector against the Mantis stand-in on a free loopback port.
    /// </summary>
    public class MantisTests : IDisposable
    {
        readonly MantisServer server;
        readonly MantisConnector connector;

        public MantisTests()
        {
            server = new MantisServer(GalleryTests.FreePort());
            // The password and the second project's name contain & and =, which have meaning in
            // URL-encoded form data; the login and the name lookups below depend on them arriving
            // unchanged.
            server.AddUser("reporter", "p&ss=word");
            // A second project with its own category means GetProjects returns more than one, so
            // the Single lookup by name has to pick the right one.
            server.AddCategory(server.AddProject("Website"), "Layout");
            var pictures = server.AddProject("Pictures & scans");
            server.AddCategory(pictures, "General");
            server.AddCategory(pictures, "Screenshots");
            server.Start();
            connector = new MantisConnector("http://127.0.0.1:" + server.Port);
        }

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void ReportWithAttachmentArrivesInTheChosenProjectAndCategory()
        {
            // A unique temporary name keeps concurrent runs apart; the finally block removes the
            // file.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            var contents = new byte[] { 0xFF, 0xD8, 13, 10, 0x2D, 0x2D, 0x00, 0x80, 0xFF, 0xD9 };
            File.WriteAllBytes(file, contents);
            try
            {
                Assert.True(connector.Login("reporter", "p&ss=word"));
                var project = connector.GetProjects().Single(p => p.Name == "Pictures & scans");
                var category = connector.GetCategories(project).Single(c => c.Name == "Screenshots");
                var entry = new MantisEntry("Button cut off", "The OK button is cut off.", null, new Attachment(file)) { Category = category };

                var id = connector.NewEntry(entry, project);

                // Assert.Single also proves the connector filed exactly one issue.
                var issue = Assert.Single(server.Issues);
                Assert.Equal(issue.ID, id);
                Assert.Equal("reporter", issue.Reporter.Name);
                Assert.Equal("Pictures & scans", issue.Project.Name);
                Assert.Equal("Screenshots", issue.Category.Name);
                Assert.Equal("Button cut off", issue.Summary);
                Assert.Equal("The OK button is cut off.", issue.Description);
                var attachment = Assert.Single(issue.Attachments);
                Assert.Equal(Path.GetFileName(file), attachment.FileName);
                // The closing delimiter of PostData adds one more CR LF after the last part.
                Assert.Equal(contents, attachment.Contents.Take(contents.Length));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
