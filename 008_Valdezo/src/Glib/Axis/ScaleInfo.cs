using System.ComponentModel;

namespace Valdezo.Glib.Axis
{
	/// <summary>
	/// 紀錄及設定座標軸的一些資訊。
	/// </summary>	
	public sealed class ScaleInfo  
	{
		#region Member
		AxisScaleTypes scaleType;
		double start,stop,scale;
		bool autoIncrease;
		object initValue;
		#endregion

		#region Constructors

		/// <summary>
		/// 建構子。
		/// </summary>
		public ScaleInfo()
		{}

		/// <summary>
		/// 建構子。
		/// </summary>
		/// <param name="scaleType">刻度種類。</param>
		/// <param name="start">刻度尺的起始值。</param>
		/// <param name="stop">刻度尺的終止值。</param>
		/// <param name="scale">刻度尺的間距。</param>		
		public ScaleInfo(AxisScaleTypes scaleType,
			double start, double stop,  double scale)
		{
			this.scaleType = scaleType;
			this.start = start;
			this.stop =  stop;
			this.scale =  scale;
		}

		#endregion

		#region Bindable Properties

		/// <summary>
		/// 取得刻度種類。
		/// </summary>
		public AxisScaleTypes ScaleType
		{
			get{return this.scaleType;}
		}

		/// <summary>
		/// 取得起始值。
		/// </summary>
		public double Start
		{
			get{return this.start;}
		}

		/// <summary>
		/// 取得終止值。
		/// </summary>
		public double Stop
		{
			get{return this.stop;}
		}

		/// <summary>
		/// 取得或設定間距。
		/// </summary>
		public double Scale
		{
			get{return this.scale;}
			set{scale = value;}
		}

		/// <summary>
		/// 取得或設定是否自動改變刻度間距。
		/// </summary>
		public bool AutoIncrease
		{
			get{return this.autoIncrease;}
			set{autoIncrease = value;}
		}

		/// <summary>
		/// 取得或設定起始值。
		/// </summary>
		public object InitValue
		{
			get{return this.initValue ;	}
			set{ initValue = value;}
		}
		#endregion

		#region Method

		/// <summary>
		/// 取得一個字串，用來描述目前類別的實例。
		/// </summary>
		/// <returns>字串類型的實例。</returns>
		public override string ToString()
		{
			return "Start : " + start.ToString() + " , Stop : "
				+ stop.ToString() +	", Scale : " + scale.ToString();  
		}

		#endregion
	}
}
