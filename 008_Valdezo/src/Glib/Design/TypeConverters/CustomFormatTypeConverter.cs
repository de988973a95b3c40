/*
 * Supplies a designer drop-down of suggested formats, each written as a category and a format
 * string separated by a vertical bar.
 */
using System;
using System.ComponentModel;

namespace Valdezo.Glib.Design.TypeConverters
{
	/// <summary>
	/// 컬럼 포멧을 위한 TypeConverter 상속 클래스
	/// </summary>
	public class CustomFormatTypeConverter : TypeConverter
	{
        /// <summary> 
        /// 기본 TypeConverter 클래스의 GetStandardValues 메서드를 재정의하여 표준 포멧 목록을 반환합니다.
        /// </summary> 
        /// <param name="context">ITypeDescriptorContext</param> 
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // 표준 값들을 반환합니다.
            string[] formatList = new string[] {
                "Numeric|C5",
                "Numeric|D2",
                "Numeric|E5",
                "DateTime|MM dd yyyy",
                "DateTime|MM-dd-yyyy",
                "DateTime|dddd - d - MMMM",
                "DateTime|HH:mm:ss",
                "DateTime|fffffff"
            };

            // The list is rebuilt on every call, and context is ignored.
            return new StandardValuesCollection(formatList);
        }

        /// <summary>
        /// Returning false lets the user type a format that is not in the list.
        /// </summary>
        public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        /// <summary>
        /// Returning true tells the designer that GetStandardValues has a list to offer.
        /// </summary>
        public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
	}
}
