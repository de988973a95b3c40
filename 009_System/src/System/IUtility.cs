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
		ApiLogVer,
		Bottom,
		Column,
		Columns,
		Comment,
		Content,
		Chart,
		CoreGuid,
		Csv,
		DATA,
		DATA_SET,
		DATA_TYPE,
		DataContainer,
		Description,
		Document,
		Element,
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
		Number,
		Parent,
		Path,
		Pdf,
		Property,
		Properties,
		ROW_INDEX,
		Record,
		Right,
		Root,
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
		Version,
		XTML_PRODUCER,
		Xml
	}
}
