using System;
using System.IO;
using System.Net;
using Xunit;

namespace ELM.WebViewer.Tests
{
	[CollectionDefinition("WebViewer")]
	public class WebViewerCollection : ICollectionFixture<WebViewerHost>
	{
	}

	/// <summary>
	/// The WebViewer's jobs, run as a user runs them: the stand-in web host serves a copy of the
	/// application and each test fetches its pages over HTTP.
	/// </summary>
	[Collection("WebViewer")]
	public class WebViewerTests
	{
		readonly WebViewerHost m_host;

		public WebViewerTests(WebViewerHost host)
		{
			m_host = host;
		}

		string Fetch(string path, string form = null)
		{
			string page = m_host.Fetch(path, form);
			Assert.True(m_host.Status == HttpStatusCode.OK, path + ": " + m_host.Status + "\n" + page + "\n" + m_host.Log);
			return page;
		}

		[Fact]
		public void DefaultPageShowsTheFramesetAndTheScopePane()
		{
			Assert.Contains("SRC=Summary.aspx", Fetch("default.aspx"));
			string scope = Fetch("default.aspx?scope");
			Assert.Contains("?SearchEvents", scope);
			Assert.Contains("?XML=", scope);
		}
	}
}
