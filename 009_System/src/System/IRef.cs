namespace System
{
	/// <summary>
	/// Represents an object with key, content and list attribute
	/// </summary>
	public interface IRef
	{
		/// <summary>
		/// Key of the object's reference 
		/// if null means no reference (node)
		/// </summary>
		object Key
		{
		  get;
		  set;
		}
		/// <summary>
		/// Content of the object's reference (the data)
		/// </summary>
		object Content
		{
		  get;
		  set;
		}
		/// <summary>
		/// Reference to the parental object
		/// </summary>
		object Parent
		{
		  get;
		  set;
		}
		/// <summary>
		/// Obligatory collection of member objects
		/// </summary>
		RefCollection Items
		{
		  get;
		  set;
		}
		/// <summary>
		/// Optional collection of member objects
		/// </summary>
		RefCollection Nodes
		{
		  get;
		  set;
		}

		/// <summary>
		/// matches the key object against the param
		/// </summary>
		/// <param name="oKey"></param>
		/// <returns></returns>
		bool IsKeyEqual(object oKey);
		/// <summary>
		/// matches the content object against the param
		/// </summary>
		/// <param name="oContent"></param>
		/// <returns></returns>
		bool IsContentEqual(object oContent);
		/// <summary>
		/// matches the parent object against the param
		/// </summary>
		/// <param name="oParent"></param>
		/// <returns></returns>
		bool IsParentEqual(object oParent);
		/// <summary>
		/// Gets true if Key is available else false
		/// </summary>
		bool HasKey 
		{
		  get;
		}
		/// <summary>
		/// Gets true if Content is available else false
		/// </summary>
		bool HasContent
		{
		  get;
		}
		/// <summary>
		/// Gets true if Parent is available else false
		/// </summary>
		bool HasParent
		{
		  get;
		}
		/// <summary>
		/// Gets true if Items is available else false
		/// </summary>
		bool HasItems
		{
		  get;
		}
		/// <summary>
		/// Gets true if Nodes is available else false
		/// </summary>
		bool HasNodes
		{
		  get;
		}
	}
}
