using System;

namespace System
{
	/// <summary>
	/// Represents a type of value which is contained as UTF encoding inside
	/// a Xtml document. UTF8 encoded documents are most common.
	/// </summary>
	public enum XtmlUtf
	{
		None,
		UTF8,
		UTF16
	}
	/// <summary>
	/// Represents a keyword inside a Xtml document.
	/// </summary>
	public enum XtmlKeys
	{
		Bottom,
		Column,
		Columns,
		Comment,
		Content,
		Chart,
		Csv,
		Description,
		Document,
		Encoding,
		Entry,
		Enumeration,
		Error,
		Field,
		Fields,
		Format,
		FormatVersion,
		Glossary,
		Grid,
		Group,
		Html,
		Index,
		Key,
		Keyword,
		Layout,
		Left,
		Name,
		Namespace,
		None,
		Parent,
		Path,
		Pdf,
		Property,
		Properties,
		Record,
		Right,
		Row,
		Rows,
		Style,
		Table,
		Tables,
		TimeStamp,
		Title,
		Top,
		Type,
		Utf,
		Value,
		Xml
	}
}
