using System;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace ELM.Common.MHTML
{
  /// <summary>
  /// Downloads the files of a page archive.
  /// </summary>
  public class WebClient
  {
    public bool AuthenticationRequired;

    public WebClient ()
    {
    }

    public void Clear ()
    {
      AuthenticationRequired = false;
    }

    /// <summary>
    /// Reads the file at htmlFile.Url into htmlFile.DownloadedBytes, undoing its content encoding.
    /// </summary>
    public virtual void GetUrlData (HtmlFile htmlFile, DateTime ifModifiedSince)
    {
      WebRequest request = WebRequest.Create (htmlFile.Url);
      if (AuthenticationRequired)
      {
        request.Credentials = CredentialCache.DefaultCredentials;
        request.PreAuthenticate = true;
      }
      HttpWebRequest httpRequest = request as HttpWebRequest;
      if (httpRequest != null && ifModifiedSince > DateTime.MinValue)
      {
        httpRequest.IfModifiedSince = ifModifiedSince;
      }

      using (WebResponse response = request.GetResponse ())
      using (Stream stream = response.GetResponseStream ())
      using (MemoryStream bytes = new MemoryStream ())
      {
        stream.CopyTo (bytes);
        htmlFile.DownloadedBytes = bytes.ToArray ();
        if (httpRequest != null && response.ContentType != null && response.ContentType.Length > 0)
        {
          htmlFile.ContentType = response.ContentType;
        }

        string contentEncoding = response.Headers["Content-Encoding"];
        HttpContentEncoding e = HttpContentEncoding.None;
        if (contentEncoding != null && contentEncoding.ToLower () == "gzip")
          e = HttpContentEncoding.Gzip;
        else if (contentEncoding != null && contentEncoding.ToLower () == "deflate")
          e = HttpContentEncoding.Deflate;
        htmlFile.DownloadedBytes = Decompress (htmlFile.DownloadedBytes, e);
      }
    }

    protected byte[] Decompress (byte[] bytes, HttpContentEncoding e)
    {
      Stream compressed;
      if (e == HttpContentEncoding.Gzip)
        compressed = new GZipStream (new MemoryStream (bytes), CompressionMode.Decompress);
      else if (e == HttpContentEncoding.Deflate)
        compressed = new DeflateStream (new MemoryStream (bytes), CompressionMode.Decompress);
      else
        return bytes;

      using (compressed)
      using (MemoryStream output = new MemoryStream ())
      {
        compressed.CopyTo (output);
        return output.ToArray ();
      }
    }
  }
}
