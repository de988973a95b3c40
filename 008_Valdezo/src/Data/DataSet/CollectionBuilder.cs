/*
 * Converts an array or ArrayList into a ValdezoDataSet. GetLengths measures rows and columns, a
 * single or multi array of that size is created, and CopyOneDimensionalArray fills its double[,]
 * ArrayBucket in row-major order. The result stays in arraydata until GetValdezoDataSet returns
 * it. A failed copy prints a message and leaves arraydata holding the new, possibly partly filled
 * array.
 */
using System;
using System.Collections;
namespace Valdezo.Data.DataSet
{
	public class CollectionBuilder : AbstractDataBuilder
	{
		private ValdezoDataSet arraydata;
	
		/// <summary>
		/// "single" builds a single array of x values. Any other cType, null included, builds a
		/// y-by-x multi array.
		/// </summary>
		public override void BuildValdezoDataSet(string cType,ref Object builderObject)
		{
			int x ;
			int y ;
			GetLengths(builderObject, out x, out y);
			Console.WriteLine("Debug Length = {0},{1}",y,x.ToString());			
			// Created Valdezo Data Structure
	
			if(cType =="single")
			{
				this.arraydata = new ValdezoSingleArray(x);
				if (!CopyOneDimensionalArray(ref builderObject,this.arraydata.ArrayBucket,x))
				{
					Console.WriteLine("Can't Copy Array");
					return;
				}
			

			}
			else
			{
				this.arraydata = new ValdezoMultiArray(y,x);	
				if (!CopyOneDimensionalArray(ref builderObject,this.arraydata.ArrayBucket,y*x))
				{
					Console.WriteLine("Can't Copy Array");
				}			
			
			}
				
		}

	
		/// <summary>
		/// Does nothing, so arraydata keeps whatever an earlier build stored.
		/// </summary>
		public override void BuildValdezoDataSet(object typedObject)
		{
	
		}

		public void BuildValdezoDataSet(string cType,object builderObject)
		{
			int x ;
			int y ;
			GetLengths(builderObject, out x, out y);
			// Created Valdezo Data Structure
	
			if(cType =="single")
			{
				this.arraydata = new ValdezoSingleArray(x);
				if (!CopyOneDimensionalArray(ref builderObject,this.arraydata.ArrayBucket,x))
				{
					Console.WriteLine("Can't Copy Array");
					return;
				}
			

			}
			else
			{
				this.arraydata = new ValdezoMultiArray(y,x);	
				if (!CopyOneDimensionalArray(ref builderObject,this.arraydata.ArrayBucket,y*x))
				{
					Console.WriteLine("Can't Copy Array");
				}			
			
			}
				
		}
		public override ValdezoDataSet GetValdezoDataSet()
		{
			return arraydata;	
		}

		// Rows (y) and columns (x) of the source: a 1-D array or an ArrayList is one row.
		private void GetLengths(Object builderObject, out int x, out int y)
		{
			// Both dimensions start at 1, so an unsupported source type is measured as 1 by 1.
			x=1 ;
			y=1 ;
			if(CheckType(builderObject)==1)
			{
				Array k = (Array)builderObject;
				if (k.Rank==1)
				{
					// A 1-D source is one row. A 2-D source such as int[2,3] gives x = 3 columns
					// and y = 2 rows. Higher ranks use only dimensions 0 and 1.
					x= k.GetLength(0);
				}
				else
				{
					x= k.GetLength(1);
					y= k.GetLength(0);	
				}
			}
			else if(CheckType(builderObject)==2)
			{
				ArrayList k = (ArrayList)builderObject;
				x= k.Count;		
			}
			else
			{
				Console.WriteLine("Error");
			}
		}


		private bool CopyOneDimensionalArray(ref Object sourceArray,Double[,] destinationArray,int len)
		{
			Array ld = destinationArray;
			if(CheckType(sourceArray) == 1)
			{
				try
				{
					Array src = (Array)sourceArray;
					if (src.Rank == 1)
					{
						int cols = destinationArray.GetLength(1);
						for (int i = 0; i < len; i++)
							destinationArray[i / cols, i % cols] = Convert.ToDouble(src.GetValue(i));
					}
					else
					{
						// A flat row-major copy of len elements, widening numeric element types to
						// double. An incompatible element type or rank throws, and the copy
						// returns false.
						Array.Copy(src,ld,len);
					}

					return true;
				}
				catch (Exception e)
				{
					Console.WriteLine("Debug "+e.Message);				
					return false;
				}	
					
			}
			else if(CheckType(sourceArray) == 2)
			{
				try
				{
					ArrayList list = (ArrayList)sourceArray;
					int cols = destinationArray.GetLength(1);
					for (int i = 0; i < len; i++)
						destinationArray[i / cols, i % cols] = Convert.ToDouble(list[i]);
					return true;
				}
				catch
				{
					return false;
				}

			}	
			return false;
				

		}
		private int CheckType(Object ob)
		{
			// Returns 1 for any type that has an element type, such as arrays, and 2 only for
			// exactly ArrayList, not subclasses. A null argument throws at GetType.
			Type type = ob.GetType();
			if(ob.GetType().HasElementType)
				return 1;
			if(type == typeof(ArrayList))
				return 2;
			return 0;
		}
	
	}
}
