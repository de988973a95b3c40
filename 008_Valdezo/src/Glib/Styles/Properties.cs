/*
 * Base class for style objects that are edited in a property grid and saved to or loaded from XML.
 * Subclasses change state through their setters and call OnPropertiesChanged or OnStackedChanged.
 * Setting Suspend to true mutes both events until it is set back to false, and the missed
 * notifications are not queued. XmlName defaults to the runtime type's name, so each subclass's
 * node is named after its own class unless reassigned. Subclasses supply GenerateXmlStyle to
 * produce name/value pairs and RetrieveXmlStyle to read them back.
 */
using System;
using System.Xml;
using Valdezo.Glib.Design;
using System.ComponentModel;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	/// Summary description for Properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class Properties : ISupportWebMode, Valdezo.Utils.Serialization.IStyleSerializer
	{
		public Properties()
		{
			
			// GetType() returns the most derived type, so a PieProperties instance starts with
			// "PieProperties" as its XmlName.
			XmlName = GetType().Name ;
		}
		/// <summary>
		/// When true, both change events are swallowed. There is no getter, so callers must track
		/// the suspend state themselves.
		/// </summary>
		private bool suspend = false;

		public event EventHandler PropertiesChanged;
		public event EventHandler StackedChanged;

		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool WebMode
		{
			get
			{
				return webmode ;
			}
			set
			{
				webmode = value ;
			}
		}

		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool Suspend
		{
			set
			{
				suspend = value ;
			}
		}
		/// <summary>
		/// Raised only when a handler is attached and Suspend is false.
		/// </summary>
		protected virtual void OnPropertiesChanged(EventArgs e)
		{
			if(PropertiesChanged!=null && !suspend)
			{
				PropertiesChanged(this, e);
			}
		}
		protected virtual void OnStackedChanged(EventArgs e)
		{
			if(StackedChanged!=null && !suspend)
			{
				StackedChanged(this, e);
			}
		}
		/// <summary>
		/// Does nothing here; subclasses override it to restore their own defaults.
		/// </summary>
		public virtual void Reset()
		{
		}
		#region IStyleSerializer Members
		/// <summary>
		/// Only stored here. PieProperties reads it to choose between web and desktop fill objects.
		/// </summary>
		private bool webmode = false  ;
		private string name ;

		/// <summary>
		/// the node in xml file for serialization
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public string XmlName
		{
			set 
			{
				name = value;
			}
			get
			{
				return name;
			}
		}
		private object[] ignoreNode ;
		
		/// <summary>
		/// Using For Dataidentify to save to XML file
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public object[] IgnoreNode
		{
			get
			{
				return ignoreNode ;
			}
			set
			{
				ignoreNode = value ;
			}
		}
		/// <summary>
		/// Generate the style values of this class for saving to XML
		/// </summary>
		/// <returns>dictionary of the style values</returns>
		public abstract System.Collections.IDictionary GenerateXmlStyle();

		/// <summary>
		/// Retrieve the XML file which contains this class style property
		/// </summary>
		/// <param name="xmlDoc">XmlDocument object</param>
		/// <returns>has been retrieve a style to this class</returns>
		public abstract bool RetrieveXmlStyle(System.Xml.XmlNode xmlDoc);

		#endregion
	}
}
