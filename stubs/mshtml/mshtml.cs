// Stand-in for the IE DOM interop (mshtml, Microsoft.mshtml): only the members the ELM parts call.
// There is no HTML engine behind it here (Mono's WebBrowser has none); the interfaces let the
// parts build and type the DOM objects they would be handed.
using System.Collections;

namespace mshtml
{
	public interface IHTMLStyle
	{
		object backgroundColor { get; set; }
		string display { get; set; }
		string margin { get; set; }
		string styleFloat { get; set; }
		string textAlign { get; set; }
		object width { get; set; }
	}

	public interface IHTMLDOMNode
	{
		IHTMLDOMNode parentNode { get; }
		IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
		IHTMLDOMNode removeChild(IHTMLDOMNode oldChild);
	}

	public interface IHTMLElement
	{
		string id { get; set; }
		string tagName { get; }
		string className { get; set; }
		string innerText { get; set; }
		string innerHTML { get; set; }
		string outerHTML { get; set; }
		string language { get; set; }
		IHTMLStyle style { get; }
		IHTMLElement parentElement { get; }
		object document { get; }
		object children { get; }
		object getAttribute(string strAttributeName, int lFlags);
		void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
	}

	public interface IHTMLElementCollection : IEnumerable
	{
		int length { get; set; }
		object item(object name, object index);
	}

	public interface IHTMLEventObj
	{
		IHTMLElement srcElement { get; }
		bool cancelBubble { get; set; }
		object returnValue { get; set; }
		int screenX { get; }
		int screenY { get; }
	}

	public interface DispHTMLWindow2
	{
		IHTMLEventObj @event { get; }
		object execScript(string code, string language);
	}

	public interface DispHTMLDocument
	{
		IHTMLElement body { get; }
		DispHTMLWindow2 parentWindow { get; }
		IHTMLElementCollection getElementsByTagName(string v);
	}

	public interface HTMLDocument : DispHTMLDocument
	{
	}

	public interface DispHTMLHtmlElement : IHTMLElement, IHTMLDOMNode
	{
	}

	public interface DispHTMLBody : IHTMLElement, IHTMLDOMNode
	{
	}

	public interface DispHTMLHeadElement : IHTMLElement, IHTMLDOMNode
	{
	}

	public interface DispHTMLGenericElement : IHTMLElement, IHTMLDOMNode
	{
	}

	public interface DispHTMLTable : IHTMLElement, IHTMLDOMNode
	{
	}

	public interface DispHTMLTableRow : IHTMLElement, IHTMLDOMNode
	{
		int rowIndex { get; }
		int sectionRowIndex { get; }
		IHTMLElementCollection cells { get; }
	}

	public interface DispHTMLTableCell : IHTMLElement, IHTMLDOMNode
	{
		int colSpan { get; set; }
		string uniqueID { get; }
	}

	public interface DispHTMLLinkElement : IHTMLElement, IHTMLDOMNode
	{
		string href { get; set; }
		string rel { get; set; }
		string title { get; set; }
		string type { get; set; }
	}

	public interface DispHTMLScriptElement : IHTMLElement, IHTMLDOMNode
	{
		string src { get; set; }
		string type { get; set; }
	}
}
