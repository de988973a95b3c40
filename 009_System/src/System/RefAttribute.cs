using System;

namespace System
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class RefAttribute	:	Attribute
	{
		private string _srName = string.Empty;

		public RefAttribute()
		{}
		
		public RefAttribute(string Name)
		{
			this._srName = Name;
		}

		public string Name
		{
			get { return this._srName; }
		}

		/// <summary>
		/// Checks for equality by type and name
		/// </summary>
		/// <param name="obj">Object to compare with.</param>
		/// <returns>True if obj is a RefAttribute with the same non empty name.</returns>
		public override bool Match(object obj)
		{
			// reference must be a RefAttribute
			RefAttribute oA = obj as RefAttribute;
			if(oA == null)
				return false;

			// reference is of proper type check name
			if(oA.Name == string.Empty)
				return false;

			return string.Compare(oA.Name, Name) == 0;
		}
	}
}
