/*
 * Wraps a WinForms HtmlElement and reaches the underlying mshtml element by casting its DomElement
 * to DispHTMLHtmlElement on every access, exposing its document, style, class name and attribute
 * setting.
 */
using System;
using System.Windows.Forms;
using mshtml;

namespace ELM.Common.HTML
{
	public class PELVAVIOElement
	{
		public HtmlElement _HtmlElement;

		public PELVAVIOElement(HtmlElement _HtmlElement)
		{
			this._HtmlElement = _HtmlElement;
		}

		public DispHTMLDocument Document
		{
			get
			{
				DispHTMLHtmlElement n = (DispHTMLHtmlElement)(_HtmlElement.DomElement);
				return (DispHTMLDocument)n.document;
			}
		}

		/// <summary>
		/// The value is a composite format string filled from args, so any literal braces in it
		/// must be doubled.
		/// </summary>
		public void SetAttribute(string name, string value, params Object[] args)
		{
			DispHTMLHtmlElement n = (DispHTMLHtmlElement)(_HtmlElement.DomElement);

			n.setAttribute(name, string.Format(value, args), 0);
		}

		public IHTMLStyle Style
		{
			get
			{				
				DispHTMLHtmlElement n = (DispHTMLHtmlElement)(_HtmlElement.DomElement);

				return n.style;
			}
		}

		public string ClassName
		{
			get
			{
				DispHTMLHtmlElement n = (DispHTMLHtmlElement)(_HtmlElement.DomElement);

				return n.className;
			}
			set
			{				
				DispHTMLHtmlElement n = (DispHTMLHtmlElement)(_HtmlElement.DomElement);

				n.className = value;				
			}
		}
    }
}
