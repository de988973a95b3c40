using System;

namespace PELVAVIO.Utils.IO
{
	/// <summary>
	/// Well known paths of the running program.
	/// </summary>
	public static class Paths
	{
		/// <summary>
		/// The temporary folder, ending with a separator.
		/// </summary>
		public static string Temp
		{
			get { return System.IO.Path.GetTempPath(); }
		}

		/// <summary>
		/// The full path of the executing assembly's file.
		/// </summary>
		public static string Executing
		{
			get { return System.Reflection.Assembly.GetExecutingAssembly().Location; }
		}
	}
}
