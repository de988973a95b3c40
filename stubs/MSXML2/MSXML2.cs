// Stand-in for MSXML's XMLHTTP object (ProgID MSXML2.XMLHTTP, interface IXMLHTTPRequest): only the
// members the ELM parts call. A res://tntlen.dll/<path> address (a page of the console's resource
// DLL) is read from <application folder>/<path>, the file shipped beside the part; any other
// address (http) is fetched over the network. The request runs in send, synchronously.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace MSXML2
{
	public interface IXMLHTTPRequest
	{
		void open(string bstrMethod, string bstrUrl, object varAsync, object bstrUser, object bstrPassword);
		void send(object varBody);
		string responseText { get; }
	}

	public class XMLHTTP : IXMLHTTPRequest
	{
		private string m_sMethod;
		private string m_sUrl;
		private string m_sResponseText = string.Empty;

		public void open(string bstrMethod, string bstrUrl, object varAsync, object bstrUser, object bstrPassword)
		{
			m_sMethod = bstrMethod;
			m_sUrl = bstrUrl;
			m_sResponseText = string.Empty;
		}

		public void send(object varBody)
		{
			if (m_sUrl.StartsWith("res://", StringComparison.OrdinalIgnoreCase))
			{
				string sPath = m_sUrl.Substring(m_sUrl.IndexOf('/', "res://".Length) + 1);
				m_sResponseText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sPath));
				return;
			}
			WebRequest request = WebRequest.Create(m_sUrl);
			request.Method = m_sMethod;
			WebResponse response;
			try
			{
				response = request.GetResponse();
			}
			catch (WebException e)
			{
				// an error status still has a response, whose text is the answer
				if (e.Response == null)
					throw;
				response = e.Response;
			}
			using (response)
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8, true))
			{
				m_sResponseText = reader.ReadToEnd();
			}
		}

		public string responseText
		{
			get { return m_sResponseText; }
		}
	}
}
