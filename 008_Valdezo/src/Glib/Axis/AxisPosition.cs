using System;
using System.Xml.Serialization;
using Valdezo.Glib.Styles;
using Valdezo.Utils.Serialization;


namespace Valdezo.Glib.Axis
{
    [Serializable]
    public enum AxisPosition
    {
        /// <summary>
        /// 定位于坐标的起点
        /// </summary>
        Near, 
        /// <summary>
        /// 定位于坐标的中间
        /// </summary>
        Center, 
        /// <summary>
        /// 定位于坐标的终点
        /// </summary>
        Far
    }

}
