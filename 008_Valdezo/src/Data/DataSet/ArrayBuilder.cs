/*
 * Turns a one- or two-dimensional array into a Valdezo data set kept in arraydata and returned by
 * GetValdezoDataSet, so a Build overload must run first. Each build replaces the previous result.
 * A rank-1 array becomes one row. A rank-2 array becomes a multi array of GetLength(0) rows by
 * GetLength(1) columns. Values move with Array.Copy, which flattens rank-2 arrays row by row and
 * widens primitive numeric types to double.
 */
namespace Valdezo.Data.DataSet
{
	#region USES
	using System;
	using System.Data;
	#endregion

	/// <summary>
	/// Takes an unknown sized array and converts it into a Valdezo.Data.DataSet
	/// </summary>
	public class ArrayBuilder : AbstractDataBuilder
	{
		#region Variables
		private ValdezoDataSet			arraydata;
		#endregion

		#region Methods
		/// <summary>
		/// Builds a Valdezo.Data.DataSet given the type of array and the array.
		/// </summary>
		/// <param name="cType">This is the type of array. ie. Single, Double, etc.</param>
		/// <param name="builderObject">The object our array is stored in.</param>
		public override void BuildValdezoDataSet(String cType, ref Object builderObject)
		{
			// Array is reference type so we must cast it.
				int i_length = 1;
				int j_length = 1;
				// The cast throws InvalidCastException when the builder object is not an array.
				Array arraydataSource = (Array) builderObject;
				if ( arraydataSource.Rank == 1)
				{
					i_length =	arraydataSource.GetLength(0);
					j_length = 1;
				}
				else
				{
					i_length = arraydataSource.GetLength(1);
					j_length = arraydataSource.GetLength(0);
				}

				// A type name of "single", in any letter case, selects a single-row set. Any other
				// name builds a multi array of j_length by i_length, which is one row for a rank-1
				// source.
				if (cType.ToLower() == "single")
				{
					arraydata = new ValdezoSingleArray(i_length);
					arraydata.ArrayBucket = CopyOneDimensionalArray(ref arraydataSource, arraydata.ArrayBucket, i_length);
				}
				else
				{
					// In this overload a failed rank-2 copy is only written to the console, not
					// thrown.
					arraydata = new ValdezoMultiArray(j_length, i_length);
					if (arraydataSource.Rank == 1)
						arraydata.ArrayBucket = CopyOneDimensionalArray(ref arraydataSource, arraydata.ArrayBucket, i_length);
					else if(!CopyTwoDimensionalArray(ref builderObject, arraydata.ArrayBucket, (j_length * i_length)))
						Console.WriteLine("Can't Copy Array");
				}	
		}

		/// <summary>
		/// Builds a Valdezo.Data.DataSet given a typed object.
		/// </summary>
		/// <param name="typedObject">The typedObject</param>
		public override void BuildValdezoDataSet( Object typedObject )
		{
			// Rejects null and non-array objects before the cast; unlike the string-typed overload
			// above, a failed copy here throws.
			if ( typedObject == null || typedObject.GetType().IsArray == false )
				throw new Exception("Unable to build a ValdezoDataSet of this type");

			Array arraydataSource = (Array) typedObject;
			int i_length = 1;
			int	j_length = 1;

			if ( arraydataSource.Rank == 1)
			{
				i_length =	arraydataSource.GetLength(0);
				j_length = i_length;
				arraydata = new ValdezoSingleArray(i_length);
				arraydata.ArrayBucket = CopyOneDimensionalArray(ref arraydataSource, arraydata.ArrayBucket, i_length);
			}
			else
			{
				i_length = arraydataSource.GetLength(1);
				j_length = arraydataSource.GetLength(0);
				arraydata = new ValdezoMultiArray(j_length, i_length);
				if(!CopyTwoDimensionalArray(ref arraydataSource, arraydata.ArrayBucket, (j_length * i_length)))
					throw new Exception("Unable to copy the array");
			}	
		}

		/// <summary>
		/// Same rank-based conversion as BuildValdezoDataSet(Array), and it throws when the rank-2
		/// copy fails.
		/// </summary>
		public void BuildValdezoDataSet( string cType, Array sourceArray )
		{
			int i_length = 1;
			int j_length = 1;

			if ( sourceArray.Rank == 1)
			{
				i_length =	sourceArray.GetLength(0);
				j_length = i_length;
				arraydata = new ValdezoSingleArray(i_length);
				arraydata.ArrayBucket = CopyOneDimensionalArray(ref sourceArray, arraydata.ArrayBucket, i_length);
			}
			else
			{
				i_length = sourceArray.GetLength(1);
				j_length = sourceArray.GetLength(0);
				arraydata = new ValdezoMultiArray(j_length, i_length);
				if(!CopyTwoDimensionalArray(ref sourceArray, arraydata.ArrayBucket, (j_length * i_length)))
					throw new Exception("Unable to copy the array");
			}	
		}

		public void BuildValdezoDataSet( Array sourceArray )
		{
			int i_length = 1;
			int j_length = 1;

			if ( sourceArray.Rank == 1)
			{
				i_length =	sourceArray.GetLength(0);
				j_length = i_length;
				arraydata = new ValdezoSingleArray(i_length);
				arraydata.ArrayBucket = CopyOneDimensionalArray(ref sourceArray, arraydata.ArrayBucket, i_length);
			}
			else
			{
				i_length = sourceArray.GetLength(1);
				j_length = sourceArray.GetLength(0);
				arraydata = new ValdezoMultiArray(j_length, i_length);
				if(!CopyTwoDimensionalArray(ref sourceArray, arraydata.ArrayBucket, (j_length * i_length)))
					throw new Exception("Unable to copy the array");
			}	
		}

		/// <summary>
		/// Returns the ValdezoDataSet.
		/// </summary>
		/// <returns></returns>
		public override ValdezoDataSet GetValdezoDataSet()
		{
			return arraydata;
		}

		/// <summary>
		/// Copies the first len source elements into a double buffer, then writes buffer element i
		/// to [0, i] for each slot of the destination, so the destination's total length must not
		/// exceed len. Example: {1, 2, 3} into a [1, 3] bucket gives row 0 = 1, 2, 3.
		/// </summary>
		private double[,] CopyOneDimensionalArray( ref Array sourceArray, double[,] destinationArray, int len)
		{
			double[] buckets = new double[len];
			Array.Copy(sourceArray, buckets, len);

			for(int i=0; i < destinationArray.Length; i++)
			{
				destinationArray[0,i] = buckets[i];
			}
			return destinationArray;
		}

		/// <summary>
		/// Copies len elements flat. Source element [1, 0] of a [2, 3] array is flat index 3 and
		/// lands at [1, 0] of a destination with the same shape. Any exception is logged and
		/// reported as false.
		/// </summary>
		private bool CopyTwoDimensionalArray( ref Object sourceArray, double[,] destinationArray,int len)
		{
		Array buckets = destinationArray;
			try
			{
				Array.Copy((Array)sourceArray, buckets, len);
				return true;
			}
			catch( Exception e )
			{
				Console.WriteLine("Debug " + e.Message );
				return false;
			}
		}

		/// <summary>
		/// Same as the object-typed overload, for a source already typed as Array.
		/// </summary>
		private bool CopyTwoDimensionalArray(ref Array sourceArray, double[,] destinationArray, int len)
		{
			try
			{
				Array.Copy(sourceArray, destinationArray, len);
				return true;
			}
			catch( Exception e )
			{
				Console.WriteLine("Debug " + e.Message );
				return false;
			}
		}
		#endregion
	}
}
