namespace Valdezo.Advanced
{
	/// <summary>
	/// These are the connected style for the AdvancedLine chart type. These specify how the 
	/// 'gap' in the data should appear. This enumeration is internal, and only intended for
	/// use by Valdezo implementation code.
	/// </summary>
	public enum InternalConnectedStyle
	{
		/// <summary>
		/// There is no style defined.
		/// </summary>
		None,

		/// <summary>
		/// Specifies that there should be no visual indicator that there
		/// is a gap in the dataset whatsoever.
		/// </summary>
		Hidden,

		/// <summary>
		/// Specifies that there should be a break in the line where a 
		/// missing data item is found.
		/// </summary>
		Skipped,

		/// <summary>
		/// Specifies that the missing value should be treated as a zero
		/// </summary>
		ZeroValue,

		/// <summary>
		/// A point with no style: the same as None.
		/// </summary>
		Default = None
	}

}
