/*
 * Reads text from the Windows clipboard. It prefers the data format registered under a given
 * type's name, then HTML, then plain text. IsClipboardDataPresent checks that one of those three
 * formats is offered, and GetClipboardText calls it first, returning false without reading when
 * none is. Both methods report failure through their bool result instead of throwing.
 */
using System;

namespace ELM.Common.Utils
{
    using CalbeNia.ELM;

    public class PELVAVIOUtils
    {
        /// <summary>
        /// Returns true with sText holding the found text. sText may be null if none of the three
        /// formats is still present when the data object is read. Returns false with sText null
        /// when the check fails or reading throws. The exception is passed to the trace.
        /// </summary>
        public static bool GetClipboardText(Type tType, out string sText)
        {
            sText = null;

            if (!IsClipboardDataPresent(tType))
            {
                return false;
            }

            bool ret = true;

            using (PELVAVIOTrace trace =
               new PELVAVIOTrace("ELM.Common.Utils.PELVAVIOUtils", "GetClipboardText"))
            {
                try
                {
                    // GetFormat registers the type's name as a clipboard format if it is new, so
                    // the same type always maps to the same format name.
                    System.Windows.Forms.DataFormats.Format dataFormat =
                        System.Windows.Forms.DataFormats.GetFormat(tType.ToString());

                    System.Windows.Forms.IDataObject iData =
                        System.Windows.Forms.Clipboard.GetDataObject();

                    // Look for the correct text. 
                    string html = null;

                    // Native copy - our own version of content
                    if (iData.GetDataPresent(dataFormat.Name))
                    {
                        // The cast requires the stored data to be a string. Any other object
                        // throws, which the catch turns into a false result.
                        html = (string)iData.GetData(dataFormat.Name);
                    }
                    // Web Page Copy - html version of content
                    else if (iData.GetDataPresent(
                        System.Windows.Forms.TextDataFormat.Html.ToString()))
                    {
                        html = (string)iData.GetData(
                            System.Windows.Forms.TextDataFormat.Html.ToString());
                    }
                    // General Copy - no formatting involved - could be our text format
                    else if (iData.GetDataPresent(
                        System.Windows.Forms.TextDataFormat.Text.ToString()))
                    {
                        html = (string)iData.GetData(
                            System.Windows.Forms.TextDataFormat.Text.ToString());
                    }

                    if (ret)
                    {
                        sText = html;
                    }
                }
                catch (Exception xepn)
                {
                    ret = false;
                    trace.TraceException(xepn);
                }
            }

            return ret;
        }

        /// <summary>
        /// Any failure while reaching the clipboard becomes false. This includes the clipboard
        /// being unavailable or the call not running on an STA thread.
        /// </summary>
        public static bool IsClipboardDataPresent(Type tType)
        {
            bool ret = false;

            try
            {
                System.Windows.Forms.DataFormats.Format dataFormat =
                    System.Windows.Forms.DataFormats.GetFormat(tType.ToString());

                System.Windows.Forms.IDataObject iData =
                    System.Windows.Forms.Clipboard.GetDataObject();

                // The check order differs from the read order in GetClipboardText, but the result
                // is the same, because any one of the three formats is enough.
                ret = ((iData != null) &&
                        (iData.GetDataPresent(dataFormat.Name) ||
                        iData.GetDataPresent(
                            System.Windows.Forms.TextDataFormat.Text.ToString()) ||
                        iData.GetDataPresent(
                            System.Windows.Forms.TextDataFormat.Html.ToString())));
            }
            catch
            {
                ret = false;
            }

            return ret;
        }
    }
}
