/*
 * Expandable converter for a chart style that shows its general properties plus only the property
 * groups that fit the chart type of the object being edited. GetProperties reads the chart type
 * from the context instance and maps it to one group name, and for Multiple and HorizontalMultiple
 * also to three series views. It appends those groups, taken from the set marked browsable for
 * charts, after the general ones. If building the array throws, it falls back to the ordinary
 * property list.
 */
using System;
using System.ComponentModel;
using Valdezo.Utils.Debug;
using Valdezo.Glib.Design.Attributes;

namespace Valdezo.Glib.Design.TypeConverters {
    /// <summary>
    /// ChartStyle에 대한 Type컨버터의 기본형을 정의한다.
    /// 차트타입의 프로퍼티 내용을 처리한다.
    /// </summary>
    public class ChartStyleWebTypeConverter : ExpandableObjectConverter {
        /// <summary>
        /// The cast of context.Instance sits outside the try, so a null context or an instance that
        /// is not IValdezoChart throws to the caller rather than falling back.
        /// </summary>
        public override PropertyDescriptorCollection 
            GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {

            ChartTypes ct = ((IValdezoChart)context.Instance).Chart;

            string chartProperty = "";
            string [] toBeDeleleted = null;
            bool addMultiSeriesView = false;
            String[] msvs = null;
            // Chart types not listed keep an empty name and no series views, so only the general
            // properties are returned.
            switch(ct) {
                case ChartTypes.Area :
                case ChartTypes.StackedArea100 :
                    chartProperty = "AreaProperties";
                    break;
                case ChartTypes.Bubble :
                case ChartTypes.BubbleWithX :
                    chartProperty = "BubbleProperties";
                    break;
                case ChartTypes.HorizontalBar :
                case ChartTypes.HorizontalStackedBar100 : 
                case ChartTypes.VerticalBar :
                case ChartTypes.VerticalStackedBar100 :
                    chartProperty = "BarProperties";
                    break;
                case ChartTypes.Line :
                    chartProperty = "LineProperties";
                    break;		
                case ChartTypes.Doughnut :		  		  		  			  
                    chartProperty = "DoughnutProperties";
                    break;
                case ChartTypes.CandleStick :
                    chartProperty = "CandleStickProperties";
                    break;	
                case ChartTypes.HighLowOpenClose :
                    chartProperty = "HightLowOpenCloseProperties";
                    break;
                case ChartTypes.Pie :
                    chartProperty = "PieProperties";
                    break;
                case ChartTypes.Multiple :		  		  		  			  
                case ChartTypes.HorizontalMultiple : 		  		  	
                    chartProperty = "Series";
                    msvs = new String[]{
                                           "Cluster" , "MultiDataBinding" , "Stacked" };
                    break;
                case ChartTypes.Scatter :
                    chartProperty = "ScatterProperties";
                    break;
            }

            // orig, matching ChartBrowsablePropertiesAttribute(false), is copied in whole. tobe,
            // matching true, is only a pool from which the chosen groups are picked by name.
            PropertyDescriptorCollection orig = 
                TypeDescriptor.GetProperties(
                    value , 
                    new Attribute[] {new ChartBrowsablePropertiesAttribute(false)}
                    );
            
            PropertyDescriptorCollection tobe = 
                TypeDescriptor.GetProperties(
                    value , 
                    new Attribute[] {new ChartBrowsablePropertiesAttribute(true)}
                    );

            if(toBeDeleleted != null) {
                for(int i = 0 ; i < toBeDeleleted.Length ; i ++) {
                    PropertyDescriptor pd = orig.Find(toBeDeleleted[i] , true);
                    if(pd != null) orig.Remove(pd);	    
                }								
            }

            int newLength = orig.Count;

            // The group counts only when tobe holds a property of that name, looked up with Find
            // ignoring case.
            if(!chartProperty.Equals(String.Empty) && tobe.Find(chartProperty , true) != null) {
                newLength ++;
                addMultiSeriesView = true; //정해진 뷰에 의해서 정렬하지 말고 뒤로 넣어라
            }

            if(msvs != null) {
                newLength += msvs.Length;
                addMultiSeriesView = true;  //정해진 뷰에 의해서 정렬하지 말고 뒤로 넣어라
            }

            MDebug.Log(" (ChartStyleTypeConverter) Property Count : " + newLength.ToString());
            // Extra groups fill the array from its end. For Multiple with 5 general properties,
            // Series goes to index 8 and Cluster, MultiDataBinding and Stacked go to 7, 6 and 5,
            // so they follow the general ones in the order Stacked, MultiDataBinding, Cluster,
            // Series.
            PropertyDescriptor[] newProps = new PropertyDescriptor[newLength]; //추가 되는것이 있으므로 추가 되어야 하는 자리 ++					
            PropertyDescriptorCollection retPropDesc;
            try {
                orig.CopyTo(newProps , 0);
                if(addMultiSeriesView) {
                    //추가 되야하는 newProp 배열의 길이에서 추가되는 분량을 빼준다. 맨끝부터 추가하기 때문에.
                    int passPoint = 0; //추가 되었을 때 이런 방법으로 포인팅하기로 했다.
                    if(!chartProperty.Equals(String.Empty) && tobe.Find(chartProperty , true) != null) {
                        newProps[newLength - 1] = tobe.Find(chartProperty , true);
                        passPoint = 1;
                    }
                    if(msvs != null && msvs.Length > 0) {
                        for(int i = 0 ; i < msvs.Length ; i ++) {
                            newProps[newLength - passPoint - i - 1] = tobe[msvs[i]];
                        }
                    }
                }
                retPropDesc = new PropertyDescriptorCollection(newProps);
            } catch(Exception e)  {
                MDebug.Log(" (TypeConverter) Error ??? " + e.Message.ToString() + e.StackTrace.ToString());
                retPropDesc = TypeDescriptor.GetProperties(value , attributes);
            }
            return retPropDesc;
        }	
        /// <summary>
        /// Returning true makes the property grid expand the style and ask GetProperties for its
        /// children.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
            return true;
        }
    }
}
