using System;
using System.Collections.ObjectModel;

namespace PELVAVIO.Utils.Collectors
{
	/// <summary>
	/// Collects data from one point of a string to the another.
	/// </summary>
	public class CollectorTag : ICollector
	{
		#region Attributes
		string m_sOpenTag = null;
		string m_sCloseTag = null;
		StringComparison m_eComparisonType = 
			    StringComparison.CurrentCultureIgnoreCase;
		/// <summary>
		/// Gets/sets the comparison type
		/// </summary>
		public StringComparison ComparisonType
		{
		  get { return m_eComparisonType; }
		  set { m_eComparisonType = value; }
		}
		#endregion Attributes
		#region Constructor
		/// <summary>
		/// Constructor takes parameters.
		/// </summary>
		/// <param name="sOpenTag">First tag.</param>
		/// <param name="sCloseTag">Second tag.</param>
		public CollectorTag(string sOpenTag, string sCloseTag)
		{
		  m_sOpenTag = sOpenTag;
		  m_sCloseTag = sCloseTag;
		}
		#endregion Constructor
		#region Methods
		/// <summary>
		/// Collects data between tags
		/// </summary>
		/// <param name="oObject">Argument must be of type string.</param>
		public Collection<object> Collect(
			    object oObject)
		{
		  Result oResult = new Result();
		  Collection<object> oReturn = null;
		  try
		  {
			if(oObject.GetType() != typeof(string))
			 return null;

			oReturn = new Collection<object>();
			string sObject = ((string) oObject);
			int i = 0;
			int j = 0;
			while (i != -1 && j != -1)
			{
			  try
			  {
				// Find first tag
				i = sObject.IndexOf(m_sOpenTag, 
					    i, 
					    m_eComparisonType);
				if(i != -1 &&
				    i + 1 + m_sOpenTag.Length <= sObject.Length)
				{
				  // found tag	
				  i += m_sOpenTag.Length - 1;

				  // Find second tag
				  j = sObject.IndexOf(m_sCloseTag, i + 1, 
					  m_eComparisonType);
				  if(j != -1)
				  {
					int iSizeOfData = j - i - 1;

					// Add data
					oReturn.
					  Add(
					    sObject.Substring(
						  i + 1,
						  iSizeOfData
						  )
					    );

				    i = j + 1;
				  }
				}
				else
				  i = -1;
			  }
			  catch(Exception ex)
			  {
				oResult = Tracer.Exception(null, ex);
			  }

			  if(i > sObject.Length)
				i = -1;

        }

			if(oReturn.Count <= 0)
			  return null;
		  }
		  catch(Exception ex)
		  {
			oResult = Tracer.Exception(null, ex);
		  }
		  return oReturn;
		}
		#endregion Methods
	}
}
