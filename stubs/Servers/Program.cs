// Stand-in servers for the web sites the program talks to, run as one program on 127.0.0.1:
//   Servers.exe gallery PORT [USER PASSWORD] [mantis PORT [USER PASSWORD]] [metadata PORT] [licence PORT]
// "gallery" is the photo gallery (GalleryServer), "mantis" the bug tracker (MantisServer),
// "metadata" the annotation web service of pictures annotated online (MetadataServer),
// "licence" the licence server that key files are activated against (LicenceServer). A
// user given on the command line is added to that server, with a gallery category or a Mantis
// project and category to report into.
using System;
using System.Threading;

namespace Stubs.Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var at = 0;
            while (at + 1 < args.Length)
            {
                var kind = args[at];
                var port = int.Parse(args[at + 1]);
                at += 2;
                string user = null, password = null;
                if (at + 1 < args.Length && args[at] != "gallery" && args[at] != "mantis" && args[at] != "metadata" && args[at] != "licence")
                {
                    user = args[at];
                    password = args[at + 1];
                    at += 2;
                }
                if (kind == "gallery")
                {
                    var gallery = new GalleryServer(port);
                    if (user != null)
                    {
                        gallery.AddUser(user, password);
                        gallery.AddCategory("Members' pictures");
                    }
                    gallery.Start();
                }
                else if (kind == "mantis")
                {
                    var mantis = new MantisServer(port);
                    if (user != null)
                    {
                        mantis.AddUser(user, password);
                        mantis.AddCategory(mantis.AddProject("Pictures"), "General");
                    }
                    mantis.Start();
                }
                else if (kind == "metadata")
                {
                    new MetadataServer(port).Start();
                }
                else if (kind == "licence")
                {
                    new LicenceServer(port).Start();
                }
                else
                {
                    break;
                }
                Console.WriteLine(kind + " stand-in on http://127.0.0.1:" + port + "/");
            }
            if (at == 0 || at < args.Length)
            {
                Console.Error.WriteLine("usage: Servers.exe gallery PORT [USER PASSWORD] [mantis PORT [USER PASSWORD]] [metadata PORT] [licence PORT]");
                return 1;
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
