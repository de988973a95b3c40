using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace ELM.WebViewer.Tests
{
	/// <summary>
	/// Serves a copy of the WebViewer through the stand-in web host on a loopback port, with its own
	/// stand-in database, and fetches its pages over HTTP with one session's cookies.
	/// </summary>
	public sealed class WebViewerHost : IDisposable
	{
		public readonly string Root;
		public readonly string AppFolder;
		public readonly int Port;
		readonly Process m_process;
		readonly CookieContainer m_cookies = new CookieContainer();
		readonly StringBuilder m_log = new StringBuilder();

		public WebViewerHost()
		{
			string repo = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(repo, "ELM.sln")))
				repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar));

			Root = Path.Combine(Path.GetTempPath(), "elm-webviewer-" + Guid.NewGuid().ToString("N"));
			AppFolder = Path.Combine(Root, "WebViewer");
			Directory.CreateDirectory(Root);
			// cp follows the application's links (images -> Images, ELMMMC.CSS -> ELMMMC.css, elmmmc.xslt -> 003's ELMMMC.xslt)
			using (Process cp = Process.Start("cp", string.Format("-aL \"{0}\" \"{1}\"", Path.Combine(repo, "006_ELM", "src", "ELM", "WebViewer"), AppFolder)))
				cp.WaitForExit();

			// The ELM server (its stand-in) is running: the WebViewer's Session looks for that first.
			ELMServer.StandInServer.SetRunning(true);

			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
				Path.Combine(repo, "stubs", "WebHost", "bin", "Debug", "net48", "WebHost.exe"), Port, AppFolder));
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			start.WorkingDirectory = Root;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			start.EnvironmentVariables["ELM_DATABASE"] = Path.Combine(Root, "elm.db");
			m_process = Process.Start(start);
			m_process.OutputDataReceived += (s, e) => { lock (m_log) m_log.AppendLine(e.Data); };
			m_process.ErrorDataReceived += (s, e) => { lock (m_log) m_log.AppendLine(e.Data); };
			m_process.BeginOutputReadLine();
			m_process.BeginErrorReadLine();

			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (TcpClient c = new TcpClient("127.0.0.1", Port))
						return;
				}
				catch (SocketException)
				{
					if (m_process.HasExited)
						break;
					Thread.Sleep(200);
				}
			}
			throw new InvalidOperationException("The web host did not start: " + Log);
		}

		public string Log
		{
			get { lock (m_log) return m_log.ToString(); }
		}

		public HttpStatusCode Status;

		/// <summary>Fetches a page (a POST when form data is given) and answers its text.</summary>
		public string Fetch(string path, string form = null)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("http://127.0.0.1:{0}/{1}", Port, path.TrimStart('/')));
			request.CookieContainer = m_cookies;
			request.Timeout = 120000;
			request.AllowAutoRedirect = true;
			if (form != null)
			{
				byte[] body = Encoding.UTF8.GetBytes(form);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = body.Length;
				using (Stream s = request.GetRequestStream())
					s.Write(body, 0, body.Length);
			}
			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException e)
			{
				response = (HttpWebResponse)e.Response;
				if (response == null)
					throw;
			}
			using (response)
			using (StreamReader r = new StreamReader(response.GetResponseStream()))
			{
				Status = response.StatusCode;
				return r.ReadToEnd();
			}
		}

		/// <summary>The form fields a browser posts back from a page: hidden and text inputs, checked boxes, each list's selection.</summary>
		public static string FormData(string page)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Match m in Regex.Matches(page, "<input([^>]*)>", RegexOptions.IgnoreCase))
			{
				string a = m.Groups[1].Value;
				string type = Attribute(a, "type") ?? "text";
				string name = Attribute(a, "name");
				if (name == null || (type != "hidden" && type != "text" && !(type == "checkbox" && a.Contains("checked"))))
					continue;
				Add(sb, name, Attribute(a, "value") ?? "");
			}
			foreach (Match m in Regex.Matches(page, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				Match option = Regex.Match(m.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
				if (!option.Success)
					option = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
				if (option.Success)
					Add(sb, m.Groups[1].Value, HttpUtility.HtmlDecode(option.Groups[1].Value));
			}
			return sb.ToString();
		}

		static string Attribute(string attributes, string name)
		{
			Match m = Regex.Match(attributes, "\\b" + name + "=\"([^\"]*)\"");
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		static void Add(StringBuilder sb, string name, string value)
		{
			if (sb.Length > 0)
				sb.Append('&');
			sb.Append(HttpUtility.UrlEncode(name)).Append('=').Append(HttpUtility.UrlEncode(value));
		}

		/// <summary>Posts a page back as a click on a server control (a button's postback).</summary>
		public string Click(string path, string page, string target, string extra = null)
		{
			string form = Regex.Replace(FormData(page), "__EVENTTARGET=[^&]*", "__EVENTTARGET=" + HttpUtility.UrlEncode(target));
			if (extra == null)
				return Fetch(path, form);
			foreach (string pair in extra.Split('&'))
				form = Regex.Replace(form, "(^|&)" + Regex.Escape(pair.Substring(0, pair.IndexOf('=') + 1)) + "[^&]*", "");
			return Fetch(path, form + "&" + extra);
		}

		public void Dispose()
		{
			try
			{
				if (!m_process.HasExited)
					m_process.Kill();
				m_process.WaitForExit(10000);
			}
			catch (InvalidOperationException)
			{
			}
			try
			{
				Directory.Delete(Root, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
