/*
 * Attribute for properties that holds one read-only flag, fixed by its constructor; at most one
 * per property.
 */
using System;

namespace Valdezo.Glib.Design.Attributes
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class ChartBrowsablePropertiesAttribute : Attribute
	{
		private bool properties;

		public ChartBrowsablePropertiesAttribute(bool properties)
		{ 
			this.properties = properties;
		}

		public bool Properties
		{
			get{return properties;}
		}
	}
}
