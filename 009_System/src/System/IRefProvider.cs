namespace System
{
	/// <summary>
	/// Represents a collection of references.
	/// </summary>
	public interface IRefProvider
	{
		/// <summary>
		/// Opens object.
		/// </summary>
		Result Open();
		/// <summary>
		/// Closes object.
		/// </summary>
		Result Close();
		/// <summary>
		/// Reference to parent object rarely used. For file
		/// based providers it usually refers to a file based object.
		/// </summary>
		IRefProvider ParentProvider
		{
		  get;
		  set;
		}
	}
}
