// Stand-in for the web server (IIS / xsp4, which cannot start here): hosts an ASP.NET
// application through System.Web.Hosting on an HttpListener at 127.0.0.1.
// Usage: mono WebHost.exe PORT APPLICATION_FOLDER
// Like IIS's Windows authentication, it hands each request the local user (module
// WebHost.Authentication, named in the application's web.config).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
	[Serializable]
	public class Request
	{
		public string Verb, RawUrl, Path, Query, Version, RemoteAddress;
		public int RemotePort, LocalPort;
		public string[][] Headers;
		public byte[] Body;
	}

	[Serializable]
	public class Response
	{
		public int Status = 200;
		public string Description = "OK";
		public List<string[]> Headers = new List<string[]>();
		public byte[] Body;
	}

	public class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: WebHost.exe PORT APPLICATION_FOLDER");
				return 1;
			}
			int port = int.Parse(args[0]);
			string dir = Path.GetFullPath(args[1]);
			// The stand-in ELM server runs in this process: mark it running, as the real server's start does.
			ELMServer.StandInServer.SetRunning(true);
			// ApplicationHost loads the host class in the application's domain, from its bin folder.
			string bin = Path.Combine(dir, "bin");
			Directory.CreateDirectory(bin);
			string self = typeof(Program).Assembly.Location;
			string copy = Path.Combine(bin, Path.GetFileName(self));
			if (!File.Exists(copy) || File.GetLastWriteTimeUtc(copy) < File.GetLastWriteTimeUtc(self))
				File.Copy(self, copy, true);

			Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", dir);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			listener.Start();
			Console.WriteLine("Serving {0} at http://127.0.0.1:{1}/", dir, port);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(delegate { Serve(host, context, port); });
			}
		}

		static void Serve(Host host, HttpListenerContext context, int port)
		{
			HttpListenerRequest lr = context.Request;
			try
			{
				Request r = new Request();
				r.Verb = lr.HttpMethod;
				r.RawUrl = lr.RawUrl;
				int q = r.RawUrl.IndexOf('?');
				r.Path = Uri.UnescapeDataString(q < 0 ? r.RawUrl : r.RawUrl.Substring(0, q));
				r.Query = q < 0 ? "" : r.RawUrl.Substring(q + 1);
				r.Version = "HTTP/" + lr.ProtocolVersion;
				r.RemoteAddress = lr.RemoteEndPoint.Address.ToString();
				r.RemotePort = lr.RemoteEndPoint.Port;
				r.LocalPort = port;
				r.Headers = new string[lr.Headers.Count][];
				for (int i = 0; i < lr.Headers.Count; i++)
					r.Headers[i] = new string[] { lr.Headers.GetKey(i), lr.Headers.Get(i) };
				MemoryStream body = new MemoryStream();
				lr.InputStream.CopyTo(body);
				r.Body = body.ToArray();

				Response s = host.Process(r);
				context.Response.StatusCode = s.Status;
				context.Response.StatusDescription = s.Description;
				foreach (string[] h in s.Headers)
				{
					if (string.Equals(h[0], "Content-Length", StringComparison.OrdinalIgnoreCase)
						|| string.Equals(h[0], "Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
						|| string.Equals(h[0], "Connection", StringComparison.OrdinalIgnoreCase))
						continue;
					context.Response.Headers.Add(h[0], h[1]);
				}
				context.Response.ContentLength64 = s.Body.Length;
				context.Response.OutputStream.Write(s.Body, 0, s.Body.Length);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				context.Response.StatusCode = 500;
			}
			context.Response.Close();
		}
	}

	// Lives in the application's domain and hands each request to the ASP.NET runtime.
	public class Host : MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public Response Process(Request r)
		{
			Worker w = new Worker(r);
			HttpRuntime.ProcessRequest(w);
			w.Done.WaitOne();
			w.Result.Body = w.Output.ToArray();
			return w.Result;
		}
	}

	// The web server's Windows authentication: requests on 127.0.0.1 come from the local user.
	public class Authentication : IHttpModule
	{
		public void Init(HttpApplication application)
		{
			application.AuthenticateRequest += delegate
			{
				application.Context.User = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			};
		}

		public void Dispose() { }
	}

	public class Worker : HttpWorkerRequest
	{
		readonly Request r;
		public readonly Response Result = new Response();
		public readonly MemoryStream Output = new MemoryStream();
		public readonly ManualResetEvent Done = new ManualResetEvent(false);

		public Worker(Request request)
		{
			r = request;
		}

		public override string GetUriPath() { return r.Path; }
		public override string GetQueryString() { return r.Query; }
		public override string GetRawUrl() { return r.RawUrl; }
		public override string GetHttpVerbName() { return r.Verb; }
		public override string GetHttpVersion() { return r.Version; }
		public override string GetRemoteAddress() { return r.RemoteAddress; }
		public override int GetRemotePort() { return r.RemotePort; }
		public override string GetLocalAddress() { return "127.0.0.1"; }
		public override int GetLocalPort() { return r.LocalPort; }
		public override string GetServerName() { return "127.0.0.1"; }
		public override string GetAppPath() { return HttpRuntime.AppDomainAppVirtualPath; }
		public override string GetAppPathTranslated() { return HttpRuntime.AppDomainAppPath; }
		public override string GetFilePath() { return r.Path; }
		public override string GetFilePathTranslated() { return MapPath(r.Path); }
		public override string GetPathInfo() { return ""; }

		public override string MapPath(string virtualPath)
		{
			string root = HttpRuntime.AppDomainAppPath;
			// "~/x" arrives as "//x" when the application is at "/".
			return Path.Combine(root, virtualPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
		}

		string Header(string name)
		{
			foreach (string[] h in r.Headers)
				if (string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase))
					return h[1];
			return null;
		}

		public override string GetKnownRequestHeader(int index)
		{
			return Header(GetKnownRequestHeaderName(index));
		}

		public override string GetUnknownRequestHeader(string name)
		{
			return Header(name);
		}

		public override string[][] GetUnknownRequestHeaders()
		{
			List<string[]> list = new List<string[]>();
			foreach (string[] h in r.Headers)
				if (GetKnownRequestHeaderIndex(h[0]) < 0)
					list.Add(h);
			return list.ToArray();
		}

		public override byte[] GetPreloadedEntityBody() { return r.Body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

		public override void SendStatus(int statusCode, string statusDescription)
		{
			Result.Status = statusCode;
			Result.Description = statusDescription;
		}

		public override void SendKnownResponseHeader(int index, string value)
		{
			Result.Headers.Add(new string[] { GetKnownResponseHeaderName(index), value });
		}

		public override void SendUnknownResponseHeader(string name, string value)
		{
			Result.Headers.Add(new string[] { name, value });
		}

		public override void SendResponseFromMemory(byte[] data, int length)
		{
			Output.Write(data, 0, length);
		}

		public override void SendResponseFromFile(string filename, long offset, long length)
		{
			using (FileStream f = File.OpenRead(filename))
			{
				f.Seek(offset, SeekOrigin.Begin);
				byte[] b = new byte[length < 0 ? f.Length - offset : length];
				int n = f.Read(b, 0, b.Length);
				Output.Write(b, 0, n);
			}
		}

		public override void SendResponseFromFile(IntPtr handle, long offset, long length)
		{
			throw new NotSupportedException();
		}

		public override void FlushResponse(bool finalFlush) { }
		public override void CloseConnection() { }

		public override void EndOfRequest()
		{
			Done.Set();
		}
	}
}
