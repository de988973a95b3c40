using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ELM.Common.MHTML
{
  /// <summary>
  /// Saves a page and the files it links (images, style sheets, scripts) as one MHTML archive.
  /// The page comes from the WebBrowser's loaded document, or else from its url.
  /// </summary>
  public class HtmlRequest
  {
    public enum FileStorage
    {
      Memory,
      Disk,
      DiskTemporary
    }

    public WebBrowser WebBrowser;
    public bool AuthenticationRequired;

    /// <summary>
    /// Writes the archive of the page at sUrl, or of the browser's page when sUrl is null.
    /// </summary>
    public void GetPageArchive (TextWriter writer, string sUrl)
    {
      if (sUrl == null)
        sUrl = WebBrowser.Url.ToString ();

      HtmlFile page = new HtmlFile (new Uri (sUrl));
      page.ContentType = "text/html";
      BrowserClient browserClient = new BrowserClient ();
      browserClient.AuthenticationRequired = AuthenticationRequired;
      if (WebBrowser != null && WebBrowser.Document != null)
        browserClient.WebBrowser = WebBrowser;
      browserClient.GetUrlData (page, DateTime.MinValue);

      List<HtmlFile> files = new List<HtmlFile> ();
      files.Add (page);
      WebClient client = new WebClient ();
      client.AuthenticationRequired = AuthenticationRequired;
      string html = Encoding.UTF8.GetString (page.DownloadedBytes);
      foreach (Match m in Regex.Matches (html, @"<(?:img|script|link)\b[^>]*?\b(?:src|href)\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase))
      {
        Uri url;
        if (!Uri.TryCreate (page.Url, m.Groups[1].Value, out url) || files.Exists (f => f.Url == url))
          continue;
        HtmlFile file = new HtmlFile (url);
        try
        {
          client.GetUrlData (file, DateTime.MinValue);
          files.Add (file);
        }
        catch (Exception)
        {
          // a linked file that cannot be read is left out of the archive
        }
      }

      string boundary = "----=_NextPart_" + Guid.NewGuid ().ToString ("N");
      writer.Write ("From: <Saved by ELM>\r\nSubject: {0}\r\nDate: {1:R}\r\nMIME-Version: 1.0\r\n" +
        "Content-Type: multipart/related;\r\n\ttype=\"text/html\";\r\n\tboundary=\"{2}\"\r\n\r\n" +
        "This is a multi-part message in MIME format.\r\n", page.Url, DateTime.Now, boundary);
      foreach (HtmlFile file in files)
      {
        writer.Write ("\r\n--{0}\r\nContent-Type: {1}\r\nContent-Transfer-Encoding: base64\r\nContent-Location: {2}\r\n\r\n",
          boundary, file.ContentType, file.Url);
        writer.Write (Convert.ToBase64String (file.DownloadedBytes, Base64FormattingOptions.InsertLineBreaks));
        writer.Write ("\r\n");
      }
      writer.Write ("\r\n--{0}--\r\n", boundary);
    }

    public void SavePageArchive (string sPath, FileStorage storage)
    {
      SavePageArchive (sPath, storage, null);
    }

    /// <summary>
    /// Saves the archive to sPath: built in memory, written straight to the file, or written to
    /// a temporary file first and then copied over sPath.
    /// </summary>
    public void SavePageArchive (string sPath, FileStorage storage, string sUrl)
    {
      if (storage == FileStorage.Memory)
      {
        StringWriter writer = new StringWriter ();
        GetPageArchive (writer, sUrl);
        File.WriteAllText (sPath, writer.ToString ());
        return;
      }

      string sTarget = (storage == FileStorage.DiskTemporary) ? Path.GetTempFileName () : sPath;
      using (StreamWriter writer = new StreamWriter (sTarget))
      {
        GetPageArchive (writer, sUrl);
      }
      if (storage == FileStorage.DiskTemporary)
      {
        File.Copy (sTarget, sPath, true);
        File.Delete (sTarget);
      }
    }
  }
}
