// Stand-in for a Mantis bug tracker as MantisConnector (006_AnnotateExtensionsMantis/src/MantisConnector.cs)
// uses it: login.php, my_view_page.php, set_project.php, bug_report_page.php, bug_report.php and
// the view.php link it hands back. It keeps users, projects with their categories, and reported
// issues with their attachments in memory; sessions go by a cookie, the chosen project by another.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Stubs.Servers
{
    /// <summary>
    /// Answer looks up the session named by the session cookie and, if it has no project yet, takes
    /// one from the project cookie. login.php and view.php are answered without a session; every
    /// other path without one gets the login form. Login matches name and password exactly and sets
    /// a random session id as the cookie. Each load of bug_report_page.php adds a one-time token to
    /// the session, and bug_report.php removes it, so a page allows one submission. Report then
    /// checks the project, a category (required only when the project has any), summary and
    /// description, numbers issues from 1 and keeps a non-empty "file" upload; category ids come
    /// from one counter shared by all projects.
    /// </summary>
    public class MantisServer : StandInServer
    {
        const string SessionCookie = "MANTIS_STRING_COOKIE";
        // The chosen project is kept in a cookie of its own, so it outlasts a new login.
        const string ProjectCookie = "MANTIS_PROJECT_COOKIE";

        public class User
        {
            public string Name, Password;
        }

        public class Category
        {
            public int ID;
            public string Name;
        }

        public class Project
        {
            public int ID;
            public string Name;
            public List<Category> Categories = new List<Category>();
        }

        public class Issue
        {
            public int ID;
            public User Reporter;
            public Project Project;
            public Category Category;
            public string Summary, Description, AdditionalInfo, Reproducibility, Severity;
            public List<UploadedFile> Attachments = new List<UploadedFile>();
        }

        class Session
        {
            public User User;
            public Project Project;
            public HashSet<string> Tokens = new HashSet<string>();
        }

        public readonly List<User> Users = new List<User>();
        public readonly List<Project> Projects = new List<Project>();
        public readonly List<Issue> Issues = new List<Issue>();
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        int categoryCount;

        public MantisServer(int port) : base(port)
        {
        }

        public User AddUser(string name, string password)
        {
            var user = new User { Name = name, Password = password };
            Users.Add(user);
            return user;
        }

        public Project AddProject(string name)
        {
            var project = new Project { ID = Projects.Count + 1, Name = name };
            Projects.Add(project);
            return project;
        }

        public Category AddCategory(Project project, string name)
        {
            var category = new Category { ID = ++categoryCount, Name = name };
            project.Categories.Add(category);
            return category;
        }

        protected override byte[] Answer(Request request, HttpListenerResponse response)
        {
            string cookie;
            Session session;
            request.Cookies.TryGetValue(SessionCookie, out cookie);
            sessions.TryGetValue(cookie ?? "", out session);
            string project;
            if (session != null && session.Project == null && request.Cookies.TryGetValue(ProjectCookie, out project))
                session.Project = Projects.FirstOrDefault(p => p.ID.ToString() == project);
            if (request.Path == "/login.php")
                return Login(request, response);
            if (request.Path == "/view.php")
                return View(request, response);
            if (session == null)
                return LoginPage(response, "");
            switch (request.Path)
            {
                case "/my_view_page.php":
                    return MyView(response);
                case "/set_project.php":
                    session.Project = Projects.FirstOrDefault(p => p.ID.ToString() == request.Query["project_id"]);
                    response.AppendHeader("Set-Cookie", ProjectCookie + "=" + request.Query["project_id"] + "; path=/");
                    return Html(response, session.Project == null ? "Project not found." : "Operation successful.");
                case "/bug_report_page.php":
                    return ReportPage(session, response);
                case "/bug_report.php":
                    return Report(session, request, response);
            }
            response.StatusCode = 404;
            return Html(response, "Not found");
        }

        byte[] Login(Request request, HttpListenerResponse response)
        {
            var user = Users.FirstOrDefault(u => u.Name == request.Form["username"] && u.Password == request.Form["password"]);
            if (user == null)
                return LoginPage(response, "Your account may be disabled or blocked or the username/password you entered is incorrect.");
            var id = Guid.NewGuid().ToString("N");
            sessions[id] = new Session { User = user };
            response.AppendHeader("Set-Cookie", SessionCookie + "=" + id + "; path=/");
            return Html(response, "Logged in as " + Encode(user.Name) + ".");
        }

        static byte[] LoginPage(HttpListenerResponse response, string error)
        {
            return Html(response, error + "\n<form method=\"post\" action=\"login.php\">Username <input type=\"text\" name=\"username\" /> " +
                "Password <input type=\"password\" name=\"password\" /></form>");
        }

        byte[] MyView(HttpListenerResponse response)
        {
            return Html(response, "<form method=\"post\" action=\"set_project.php\">" +
                Select("<select name=\"project_id\" class=\"small\">", Projects.Select(p => p.ID + "\">" + Encode(p.Name))) + "</form>");
        }

        byte[] ReportPage(Session session, HttpListenerResponse response)
        {
            if (session.Project == null)
                return Html(response, "Choose a project first.");
            var token = Guid.NewGuid().ToString("N");
            session.Tokens.Add(token);
            return Html(response, "<form method=\"post\" action=\"bug_report.php\" enctype=\"multipart/form-data\">\n" +
                "<input type=\"hidden\" name=\"bug_report_token\" value=\"" + token + "\" />\n" +
                "<input type=\"hidden\" name=\"project_id\" value=\"" + session.Project.ID + "\" />\n" +
                Select("<select tabindex=\"1\" name=\"category\">", session.Project.Categories.Select(c => c.ID + "\">" + Encode(c.Name))) +
                "\n<input type=\"text\" name=\"summary\" /><textarea name=\"description\"></textarea><input type=\"file\" name=\"file\" /></form>");
        }

        static string Select(string start, IEnumerable<string> options)
        {
            return start + string.Concat(options.Select(o => "<option value=\"" + o + "</option>")) + "</select>";
        }

        byte[] Report(Session session, Request request, HttpListenerResponse response)
        {
            if (!session.Tokens.Remove(request.Form["bug_report_token"] ?? ""))
                return Html(response, "APPLICATION ERROR: the form is out of date; please go back and submit it again.");
            var project = Projects.FirstOrDefault(p => p.ID.ToString() == request.Form["project_id"]);
            if (project == null)
                return Html(response, "APPLICATION ERROR: project not found.");
            var category = project.Categories.FirstOrDefault(c => c.ID.ToString() == request.Form["category"]);
            if (category == null && project.Categories.Count > 0)
                return Html(response, "APPLICATION ERROR: a category is required.");
            if (string.IsNullOrWhiteSpace(request.Form["summary"]) || string.IsNullOrWhiteSpace(request.Form["description"]))
                return Html(response, "APPLICATION ERROR: summary and description are required.");
            var issue = new Issue
            {
                ID = Issues.Count + 1, Reporter = session.User, Project = project, Category = category,
                Summary = request.Form["summary"], Description = request.Form["description"], AdditionalInfo = request.Form["additional_info"],
                Reproducibility = request.Form["reproducibility"], Severity = request.Form["severity"]
            };
            UploadedFile file;
            if (request.Files.TryGetValue("file", out file) && file.Contents.Length > 0)
                issue.Attachments.Add(file);
            Issues.Add(issue);
            return Html(response, "Operation successful.<br />\n<a href=\"view.php?id=" + issue.ID + "\">View Submitted Issue " + issue.ID + "</a>");
        }

        byte[] View(Request request, HttpListenerResponse response)
        {
            var issue = Issues.FirstOrDefault(i => i.ID.ToString() == request.Query["id"]);
            if (issue == null)
            {
                response.StatusCode = 404;
                return Html(response, "Issue not found.");
            }
            return Html(response, "<h1>" + issue.ID + ": " + Encode(issue.Summary) + "</h1>\n<p>" + Encode(issue.Description) + "</p>\n" +
                string.Concat(issue.Attachments.Select(a => "<p>" + Encode(a.FileName) + " (" + a.Contents.Length + " bytes)</p>")));
        }
    }
}
