using System;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Drawing;
using Valdezo.Elements;
using Valdezo.Elements.Markers;
using Valdezo.Glib.Styles;

namespace Valdezo.Glib.Design.TypeConverters
{
	/// <summary>
	/// a converter to convert to MultipleProperties
	/// </summary>
	public class MultiplePropertiesTypeConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// convert data from the contextthrough tract certification
		/// </summary>
		/// <param name="context">the context of the data transaction</param>
		/// <param name="destType">the type of the certification</param>
		/// <returns>certification result</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destType);
		}

		/// <summary>
		/// finish the conversion from the context
		/// </summary>
		/// <param name="context">the context of the conversion</param>
		/// <param name="culture">cultureinfo</param>
		/// <param name="value">the object will be convert</param>
		/// <param name="destType">the type of the convert result</param>
		/// <returns>the object of the convert result</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
			{
				MultipleProperties properties = (MultipleProperties)value;
				ConstructorInfo constructor = typeof(MultipleProperties).GetConstructor(new Type[0]);
				return new InstanceDescriptor(constructor, null, false);
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}

	/// <summary>
	/// a converter for marker
	/// @zh 标记类型转换
	/// </summary>
	public class MarkerPropertiesTypeConverter : TypeConverter
	{
		/// <summary>
		/// initializa a new instance of the MarkerPropertiesTypeConverter 
		/// </summary>
		public MarkerPropertiesTypeConverter()
		{
		}


		/// <summary>
		/// certification of the properties support
		/// </summary>
		/// <param name="context">the context of the converter</param>
		/// <returns>an indicate of support</returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}


		/// <summary>
		/// get the properties in the source context
		/// </summary>
		/// <param name="context">the context of the converter</param>
		/// <param name="value">the object will be operated</param>
		/// <param name="attributes">the operate of the context</param>
		/// <returns>the properties of the context</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection collection = TypeDescriptor.GetProperties(typeof(MarkerProperties), attributes);
			string[] propertyNames = new string[collection.Count];
			for (int loop = 0; loop < collection.Count; loop++)
			{
				propertyNames[loop] = collection[loop].Name;
			}
			return collection.Sort(propertyNames);
		}


		/// <summary>
		/// determine does this converter can handle convert from the source type
		/// </summary>
		/// <param name="context">the context of the content</param>
		/// <param name="sourceType">the type of source</param>
		/// <returns>an indication of support</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}


		/// <summary>
		/// determine does this converter can handle convert from the source type to the destination type
		/// </summary>
		/// <param name="context">the context of the operate</param>
		/// <param name="destinationType">the type of the destination</param>
		/// <returns>an indication of support</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			else
				return false;
		}


		/// <summary>
		/// determin does this converter can handle CreateInstance
		/// </summary>
		/// <param name="context">the context of the converter</param>
		/// <returns>an indication of support</returns>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}


		/// <summary>
		/// finish the operation from the context
		/// </summary>
		/// <param name="context">the context of the operate</param>
		/// <param name="propertyValues">the content of the property values</param>
		/// <returns>the result of the create</returns>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			MarkerProperties properties = new MarkerProperties();
			properties.MarkerSize = (Size)propertyValues["MarkerSize"];
			properties.MarkerType = (MarkerType)propertyValues["MarkerType"];
			return properties;
		}


		/// <summary>
		/// convert the source object to the destination type
		/// </summary>
		/// <param name="context">the context of the operate</param>
		/// <param name="culture">the info of the culture</param>
		/// <param name="value">the object</param>
		/// <returns>the result of the convert</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return string.Empty;
			}
			return base.ConvertFrom(context, culture, value);
		}


		/// <summary>
		/// convert the marker properties to the definite type
		/// </summary>
		/// <param name="context">the context of the operate</param>
		/// <param name="culture">the info of culture</param>
		/// <param name="value">the convert object</param>
		/// <param name="destinationType">the type of the destination type</param>
		/// <returns>the object of the result</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			object result = null;
			MarkerProperties properties = (MarkerProperties)value;
			if (destinationType == typeof(InstanceDescriptor))
			{
				ConstructorInfo constructor = typeof(MarkerProperties).GetConstructor(new Type[] {
					typeof(Size),
					typeof(int)
				});
				object[] ctorArgs = new object[] {
					properties.MarkerSize,
					null
				};
				result = new InstanceDescriptor(constructor, ctorArgs);
			}
			else if (destinationType == typeof(string))
			{
				if (culture == null)
				{
					culture = CultureInfo.CurrentCulture;
				}
				string[] values = new string[2];
				TypeConverter byteConverter = TypeDescriptor.GetConverter(typeof(byte));
				TypeConverter boolConverter = TypeDescriptor.GetConverter(typeof(bool));
				result = string.Join(culture.TextInfo.ListSeparator + " ", values);
			}
			else
			{
				result = base.ConvertTo(context, culture, value, destinationType);
			}
			return result;
		}
	}

}
