// Stand-in for the photo-gallery web site that 004_EvmeLio (CookieLogin, GalleryInfo,
// UploadTargetsParser, HiddenFieldsParser, GarnolioGalleryRequest, GarnolioAlbum) logs in to and
// uploads pictures to. It keeps users, categories, albums and uploaded pictures in memory and
// answers only the pages and fields that code requests and reads, under /galleries/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Stubs.Servers
{
    public class GalleryServer : StandInServer
    {
        public const int MaxFileSize = 8192000;

        public class User
        {
            public int ID;
            public string Name, Password;
            public bool IsAdmin;
        }

        public class Category
        {
            public int ID;
            public string Name;
        }

        public class Album
        {
            public int ID;
            public User Owner;
            public string Name, Description;
            public bool Private;
        }

        public class Picture
        {
            public int ID;
            public User Owner;
            public Category Category;
            public Album Album;
            public string FileName, Title, Description, Keywords;
            public byte[] Contents;
        }

        public readonly List<User> Users = new List<User>();
        public readonly List<Category> Categories = new List<Category>();
        public readonly List<Album> Albums = new List<Album>();
        public readonly List<Picture> Pictures = new List<Picture>();
        readonly Dictionary<string, User> sessions = new Dictionary<string, User>();

        public GalleryServer(int port) : base(port)
        {
        }

        public User AddUser(string name, string password, bool isAdmin = false)
        {
            var user = new User { ID = Users.Count + 1, Name = name, Password = password, IsAdmin = isAdmin };
            Users.Add(user);
            return user;
        }

        public Category AddCategory(string name)
        {
            var category = new Category { ID = Categories.Count + 1, Name = name };
            Categories.Add(category);
            return category;
        }

        protected override byte[] Answer(Request request, HttpListenerResponse response)
        {
            string cookie;
            User user;
            request.Cookies.TryGetValue("dccookie", out cookie);
            sessions.TryGetValue(cookie ?? "", out user);
            switch (request.Method + " " + request.Path)
            {
                case "POST /galleries/misc.php":
                    return Login(request, response);
                case "GET /galleries/uploadphoto.php":
                    return user == null ? LoginPage(response) : UploadPage(user, response);
                case "POST /galleries/uploadphoto.php":
                    return user == null ? LoginPage(response) : Upload(user, request, response);
                case "POST /galleries/useralbums.php":
                    return user == null ? LoginPage(response) : AddAlbum(user, request, response);
                case "GET /galleries/showphoto.php":
                    return ShowPicture(request, response);
            }
            response.StatusCode = 404;
            return Html(response, "Not found");
        }

        byte[] Login(Request request, HttpListenerResponse response)
        {
            var user = Users.FirstOrDefault(u => u.Name == request.Form["authuser"] && u.Password == request.Form["password"]);
            if (request.Form["action"] != "login" || user == null)
                return Html(response, "Invalid login. Please try again.");
            var session = Guid.NewGuid().ToString("N");
            sessions[session] = user;
            response.AppendHeader("Set-Cookie", "dccookie=" + session + "; path=/");
            return Html(response, "Welcome, " + Encode(user.Name) + ".");
        }

        static byte[] LoginPage(HttpListenerResponse response)
        {
            return Html(response, "<h1>Log in</h1>Please enter your username and password.");
        }

        byte[] UploadPage(User user, HttpListenerResponse response)
        {
            var page = new StringBuilder("<form method=\"post\" action=\"uploadphoto.php\" enctype=\"multipart/form-data\">\n");
            page.Append("<select name=\"category\">");
            foreach (var category in Categories)
                page.Append("<option value=\"" + category.ID + "\" >" + Encode(category.Name) + "</option>");
            page.Append("</select>\n<select name=\"albumsel\">");
            // The first entry stands for no album: the uploader takes index 0 as no choice.
            page.Append("<option value=\"0\" >No album</option>");
            foreach (var album in Albums.Where(a => a.Owner == user))
                page.Append("<option value=\"" + album.ID + "\" >" + Encode(album.Name) + "</option>");
            page.Append("</select>\n");
            page.Append("<input type=\"hidden\" name=\"userid\" value=\"" + user.ID + "\" />\n");
            page.Append("<input type=\"hidden\" name=\"MAX_FILE_SIZE\" value=\"" + MaxFileSize + "\" />\n");
            if (user.IsAdmin)
                page.Append("ADMIN OPTIONS <input type=\"text\" name=\"upuser\" />\n");
            page.Append("<input type=\"file\" name=\"theimage[]\" /></form>");
            return Html(response, page.ToString());
        }

        byte[] Upload(User user, Request request, HttpListenerResponse response)
        {
            UploadedFile file;
            if (!request.Files.TryGetValue("theimage[]", out file) || file.Contents.Length == 0)
                return Html(response, "No picture was sent.");
            if (file.Contents.Length > MaxFileSize)
                return Html(response, "The picture is larger than " + MaxFileSize + " bytes.");
            var owner = user;
            if (user.IsAdmin && !string.IsNullOrEmpty(request.Form["upuser"]))
                owner = Users.FirstOrDefault(u => u.Name == request.Form["upuser"]) ?? user;
            var picture = new Picture
            {
                ID = Pictures.Count + 1, Owner = owner, FileName = file.FileName, Contents = file.Contents,
                Title = request.Form["deftitle"], Description = request.Form["defdesc"], Keywords = request.Form["keywords"]
            };
            if (request.Form["albumsel"] != "0")
            {
                picture.Album = Albums.FirstOrDefault(a => a.ID.ToString() == request.Form["albumsel"] && a.Owner == owner);
                if (picture.Album == null)
                    return Html(response, "There is no such album of yours.");
            }
            else
            {
                picture.Category = Categories.FirstOrDefault(c => c.ID.ToString() == request.Form["category"]);
                if (picture.Category == null)
                    return Html(response, "There is no such category.");
            }
            Pictures.Add(picture);
            return Html(response, "<meta http-equiv=\"refresh\" content=\"1; URL=" + request.Root +
                "/galleries/showphoto.php?photo=" + picture.ID + "\" />\nYour picture was uploaded.");
        }

        byte[] AddAlbum(User user, Request request, HttpListenerResponse response)
        {
            if (request.Form["ppaction"] != "addalbum" || string.IsNullOrEmpty(request.Form["albumname"]))
                return Html(response, "Please enter a name for the album.");
            Albums.Add(new Album
            {
                ID = Albums.Count + 1, Owner = user, Name = request.Form["albumname"],
                Description = request.Form["albumdesc"], Private = request.Form["isprivate"] == "yes"
            });
            return Html(response, "Your album was created.");
        }

        byte[] ShowPicture(Request request, HttpListenerResponse response)
        {
            var picture = Pictures.FirstOrDefault(p => p.ID.ToString() == request.Query["photo"]);
            if (picture == null)
            {
                response.StatusCode = 404;
                return Html(response, "There is no such picture.");
            }
            response.ContentType = "image/jpeg";
            return picture.Contents;
        }
    }
}
