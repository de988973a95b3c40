namespace System
{
	/// <summary>
	/// Represents the status of an operation and the content it produced.
	/// A new Result is OK; IsOK follows from Value.
	/// </summary>
	public class Result
	{
		#region Enums
		/// <summary>
		/// Status values; the values up to OkAction are OK, all others are not.
		/// </summary>
		public enum Values
		{
		  Default,
		  OK,
		  SUCCESS,
		  OkNull,
		  OkAction,
		  WARNING,
		  ErrNull,
		  ErrType,
		  ErrSize,
		  ErrException,
		  ErrTracer_Exception,
		  IsNull,
		  ParamIsNull,
		  ParamIsNullOrEmpty,
		  ParamInvalidError,
		  ObjectNullError,
		  INVALID_ARG,
		  InvalidState,
		  InvalidType,
		  InvalidData,
		  NoContent,
		  NotFound,
		  NOT_FOUND,
		  FILE_NOT_FOUND,
		  Failure,
		  Failed,
		  InvokeError,
		  PLUGIN_COMM_FAILED,
		  OPERATION_NOT_SUPPORTED
		}
		#endregion Enums

		#region Attributes
		Values _eValue = Values.OK;
		object _oContent;

		/// <summary>
		/// Status value of the operation.
		/// </summary>
		public Values Value
		{
		  get { return this._eValue; }
		  set { this._eValue = value; }
		}

		/// <summary>
		/// Content produced by the operation.
		/// </summary>
		public object Content
		{
		  get { return this._oContent; }
		  set { this._oContent = value; }
		}

		/// <summary>
		/// Gets true if Value is one of the OK values.
		/// </summary>
		public bool IsOK
		{
		  get { return this._eValue <= Values.OkAction; }
		}

		/// <summary>
		/// Gets true if Value is not one of the OK values.
		/// </summary>
		public bool NotOK
		{
		  get { return !this.IsOK; }
		}
		#endregion Attributes

		#region Methods
		/// <summary>
		/// Creates a Result holding the given value.
		/// </summary>
		public static Result Return(Values eValue)
		{
		  Result oRes = new Result();
		  oRes.Value = eValue;
		  return oRes;
		}
		#endregion Methods
	}
}
