using System;

namespace ELM.Common.MHTML
{
  /// <summary>
  /// One file of a page archive: the page itself or a file it links.
  /// </summary>
  public class HtmlFile
  {
    public HtmlFile (Uri url)
    {
      Url = url;
      string extension = System.IO.Path.GetExtension (url.AbsolutePath).ToLower ();
      if (extension == ".htm" || extension == ".html")
        ContentType = "text/html";
      else if (extension == ".css")
        ContentType = "text/css";
      else if (extension == ".js")
        ContentType = "application/javascript";
      else if (extension == ".gif" || extension == ".png" || extension == ".jpg")
        ContentType = "image/" + extension.Substring (1);
      else if (extension == ".ico")
        ContentType = "image/x-icon";
    }

    public Uri Url;
    public string ContentType = "application/octet-stream";
    public byte[] DownloadedBytes;
  }

  public enum HttpContentEncoding
  {
    None,
    Gzip,
    Deflate,
    Unknown
  }
}
