/*
 * Drives a bug tracker's web pages over HTTP by requesting pages and reading their HTML, with one
 * cookie container carrying the login session across every request. A caller logs in first, then
 * lists projects from the select box on the user's page. Setting ActiveProject switches the server
 * session to that project and reads the category select box from the report page. NewEntry fetches
 * a fresh report token, posts a multipart form with the entry's fields and optional file, and
 * reads the new issue number from the confirmation page.
 */
using System;
using System.Collections.Generic;

namespace Annotate.Extensions.Mantis
{
	public class Attachment
	{
		public byte[] Contents { get; private set; }
		public string FileName { get; private set; }

		public Attachment(string fileName)
		{
			// The whole file is read at construction, so a missing or unreadable path throws here
			// rather than at upload time; the path as given is later sent as the upload file name.
			Contents = System.IO.File.ReadAllBytes(fileName);
			FileName = fileName;
		}
	}

	public class SelectEntry
	{
		public SelectEntry()
		{
		}

		public SelectEntry(string id, string name)
		{
			ID = id;
			Name = name;
		}

		public string ID { get; set; }
		public string Name { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}

	public class Category : SelectEntry
	{
		public Category()
		{
		}

		public Category(string id, string name)
			: base(id, name)
		{
		}
	}

	public class MantisConnector
	{
		/// <summary>
		/// Singleline lets the greedy .+ span line breaks between the link's start and its "View
		/// Submitted Issue" text.
		/// </summary>
		static readonly System.Text.RegularExpressions.Regex idRegex =
			new System.Text.RegularExpressions.Regex(@"<a href=""view.php\?.+"">View Submitted Issue (?<id>[\d]+)</a>",
				System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
		
		string baseUrl;
		Project activeProject;
		/// <summary>
		/// Filled only by SetActiveProject, so it stays null until a non-null project has been set.
		/// </summary>
		List<Category> categories;

		public Project ActiveProject
		{
			get
			{
				return activeProject;
			}

			// A non-null value costs two HTTP requests and replaces the categories; null only
			// clears the field and keeps the old categories.
			set
			{
				activeProject = value;
				if (value != null) {
					SetActiveProject (value);
				}
			}
		}

		/// <summary>
		/// Shared by every request so the session cookie set by Login is sent with all later calls.
		/// </summary>
		System.Net.CookieContainer cookies = new System.Net.CookieContainer();

		public MantisConnector(string baseUrl)
		{
			this.baseUrl = baseUrl;
			// Page names are appended directly, so a base of "tracker" becomes "tracker/" and then
			// "tracker/login.php".
			if (!this.baseUrl.EndsWith("/")) {
				this.baseUrl += "/";
			}
		}

		public List<Category> GetCategories(Project project)
		{
			// Projects are compared by reference, so a different object with the same ID still
			// reloads; passing null returns whatever categories were last loaded.
			if (activeProject != project) {
				ActiveProject = project;
			}
			return categories;
		}

		public List<Project> GetProjects()
		{
			string url = baseUrl + "my_view_page.php";
			string result = POST(url);
			return ParseProjects(result);
		}

		List<Project> ParseProjects(string source)
		{
			return ParseSelect<Project>(source, "project_id", "<select name=\"{0}\" ");
		}

		List<Category> ParseCategories(string html)
		{
			return ParseSelect<Category>(html, "category", "<select tabindex=\"1\" name=\"{0}\">");
		}

		/// <summary>
		/// Cuts out the first select element whose opening tag matches the format and reads it as
		/// XML; a missing opening tag yields an empty list, while a missing closing tag throws.
		/// </summary>
		static List<T> ParseSelect<T>(string source, string selectName, string startTagFormat) where T : SelectEntry, new()
		{
			string startTag = string.Format(startTagFormat, selectName);
			int start = source.IndexOf(startTag);
			if (start < 0) {
				System.Diagnostics.Trace.WriteLine("Could not locate select for " + selectName);
				return new List<T>();
			}

			string endTag = "</select>";

			int end = source.IndexOf(endTag, start);
			if (end < 0) {
				throw new ApplicationException("Could not locate select for categories");
			}

			end = end + endTag.Length;

			string selectHtml = source.Substring(start, end - start);
			// Entities are decoded and every & is escaped again so the XML parser accepts text
			// such as "R&D"; markup that is not well-formed XML still makes LoadXml throw.
			selectHtml = System.Web.HttpUtility.HtmlDecode(selectHtml);
			selectHtml = selectHtml.Replace("&", "&amp;");

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml(selectHtml);

			// Only options that are direct children of select are read, so options nested in
			// optgroup elements are skipped.
			System.Xml.XmlNodeList nodes = doc.SelectNodes("/select/option");
			List<T> result = new List<T>();

			string id, name;
			foreach (System.Xml.XmlNode node in nodes) {
				id = node.Attributes["value"].Value;
				name = node.InnerText;

				result.Add(new T() { ID = id, Name = name });
			}

			return result;
		}

		void SetActiveProject(Project project)
		{
			// need to do some work to get a token / set category for this project..
			string url = baseUrl + string.Format("set_project.php?project_id={0}", project.ID);
			// The response is discarded; the request matters only for switching the session's
			// project, which decides the categories the report page below lists.
			POST(url); // ignore result

			// report entry page, to get category
			url = baseUrl + "bug_report_page.php";
			string result = GET(url);
			categories = ParseCategories(result);
		}

		public int NewEntry(MantisEntry entry, Project target)
		{
			// Each entry fetches the report page again to obtain a current bug_report_token for
			// the post.
			string reportPage = GET(baseUrl + "bug_report_page.php");
			string token = ParseBugReportToken(reportPage);

			Annotate.Http.MultiPartWebRequest request = new Annotate.Http.MultiPartWebRequest(baseUrl + "bug_report.php");
			request.CookieContainer = cookies;

			Annotate.Http.PostData postData = GetNewEntryPostData(entry, target, token);
			request.WriteRequest(postData);
			string response = request.GetResponse();

			string id = ParseID(response);
			// If the confirmation page has no matching link the id has no digits and int.Parse
			// throws, so a rejected submission surfaces as an exception.
			return int.Parse(id);
		}

		public static string ParseID(string html)
		{
			// Returns the id group of the first match only.
			return idRegex.Match(html).Groups["id"].Value;
		}

		string ParseBugReportToken(string html)
		{
			return Annotate.Http.HTML.FieldParser.ParseField(html, "bug_report_token");
		}

		Annotate.Http.PostData GetNewEntryPostData(MantisEntry entry, Project project, string token)
		{
			Annotate.Http.PostData post = new Annotate.Http.PostData();
			post.AddField("bug_report_token", token);
			post.AddField("m_id", "0");

			post.AddField("project_id", project.ID);
			post.AddField("handler_id", "0");

			// An entry without a category sends an empty value; reproducibility and severity are
			// the same fixed values for every entry.
			post.AddField("category", entry.Category == null ? "" : entry.Category.ID);
			post.AddField("reproducibility", "70");
			post.AddField("severity", "50");
			
			// A missing summary gets a placeholder made unique by a new GUID.
			post.AddField("summary", entry.Summary ?? string.Format("<bug report from Annotate {0}>", Guid.NewGuid()));
			post.AddField("description", entry.Description ?? "<empty>");
			post.AddField("additional_info", entry.AdditionalInfo);
			post.AddField("max_file_size", "2000000");

			if (entry.Attachment != null) {
				// The file goes in the "file" field through AddImageFile whatever its type.
				post.AddImageFile("file", entry.Attachment.FileName, entry.Attachment.Contents);
			}

			return post;
		}

		public bool Login(string userName, string password)
		{
			return PerformLogin(userName, password);
		}

		bool PerformLogin(string userName, string password)
		{

			// can only do this when we have an endpoint + userName and password
			string url = baseUrl + "login.php";
			string form = string.Format("username={0}&password={1}&perm_login=on",
				System.Web.HttpUtility.UrlEncode(userName), System.Web.HttpUtility.UrlEncode(password));
			string result = POSTForm(url, form);

			// Success is judged only by the absence of this error text, so any other page,
			// including an unrelated error page, counts as a login.
			bool success = result.IndexOf("username/password you entered is incorrect") == -1;
			return success;
		}

		string GET(string url)
		{
			return HTTP(url, "GET");
		}

		string POST(string url)
		{
			return HTTP(url, "POST");
		}

		string POSTForm(string url, string form)
		{
			System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
			req.Method = "POST";
			req.AllowAutoRedirect = true; // for login, to get our cookie
			req.CookieContainer = cookies;
			req.ContentType = "application/x-www-form-urlencoded";

			byte[] body = System.Text.Encoding.UTF8.GetBytes(form);
			// The length comes from the UTF-8 byte count, which differs from the string length
			// when the form has non-ASCII characters.
			req.ContentLength = body.Length;
			using (System.IO.Stream requestStream = req.GetRequestStream()) {
				requestStream.Write(body, 0, body.Length);
			}

			using (System.Net.WebResponse webResponse = req.GetResponse())
			using (System.IO.Stream responseStream = webResponse.GetResponseStream())
			using (System.IO.StreamReader reader = new System.IO.StreamReader(responseStream)) {
				return reader.ReadToEnd();
			}
		}

		string HTTP(string url, string method)
		{
			System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
			req.Method = method;
			req.AllowAutoRedirect = true; // for login, to get our cookie
			req.CookieContainer = cookies;
			// A POST without a body still states its length: Mono leaves the header out, and servers answer 411.
			if (method == "POST") req.ContentLength = 0;

			using (System.Net.WebResponse webResponse = req.GetResponse())
			using (System.IO.Stream responseStream = webResponse.GetResponseStream())
			using (System.IO.StreamReader reader = new System.IO.StreamReader(responseStream)) {
				return reader.ReadToEnd();
			}
		}

		public Uri GetViewEntryUrl(int id)
		{
			// Relies on the trailing slash the constructor guarantees, e.g. id 42 gives
			// "tracker/view.php?id=42".
			return new Uri(string.Format("{0}view.php?id={1}", baseUrl, id));
		}
	}

	public class MantisEntry
	{
		public MantisEntry(string summary, string description, string additionalInfo, Attachment attachment)
		{
			Summary = summary;
			Description = description;
			AdditionalInfo = additionalInfo;
			Attachment = attachment;
		}

		public string Summary { get; set; }
		public string Description { get; set; }
		public string AdditionalInfo { get; set; }
		/// <summary>
		/// Set only through the constructor; Category is left for the caller, whose ID is what gets
		/// posted.
		/// </summary>
		public Attachment Attachment { get; private set; }
		public Category Category { get; set; }
	}

	public class Project : SelectEntry
	{
		public Project()
		{
		}

		public Project(string id, string name)
			: base(id, name)
		{
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
