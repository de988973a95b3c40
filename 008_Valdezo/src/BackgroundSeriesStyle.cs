/*
 * Styles the background of chart series, inheriting all behaviour from BackgroundStyle and adding
 * only design-time metadata. Its overrides pass straight through to the base, adding type
 * converters and Content serialization. As a result, the fill and border objects expand in the
 * property grid, and their inner properties are serialized rather than replaced.
 */
using System.ComponentModel;

using Valdezo.Glib.Design.TypeConverters;

namespace Valdezo
{
	/// <summary>
	/// BackgroundSeriesStyle에 대한 요약 설명입니다.
	/// </summary>
	[TypeConverter(typeof(BackgroudTypeConverter))]
	public sealed class BackgroundSeriesStyle:Valdezo.Elements.Background.BackgroundStyle{
		public BackgroundSeriesStyle()
		{
		}


		public BackgroundSeriesStyle( bool webmode ) : base(webmode)
		{
		}

		
		[
			TypeConverter( typeof(BackgroundFillStyleTypeConverter) )
			, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public override Valdezo.Elements.Background.BackgroundFillObject FillObject
		{
			get
			{
				return base.FillObject;
			}	
			set
			{
				base.FillObject = value;
			}
		}
		
		[
			TypeConverter( typeof(BackgroundBorderTypeConverter) )
			, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public override Valdezo.Elements.Background.BackgroundBorder BorderObject
		{
			get
			{
				return base.BorderObject;
				
			}
			set
			{
				base.BorderObject = value;
			}
		}
	}
}
