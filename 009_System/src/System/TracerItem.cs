/*
 * Builds one serializable trace record as a dictionary of strings keyed by the Keys enum. The
 * constructor calls the _Apply helpers in a fixed order, and each helper adds its own keys: time
 * and thread, tracer type, message, stack frame location, result value and exception details. Each
 * helper catches its own failures and returns a Result that the constructor discards, so a failing
 * helper only leaves its remaining keys out. The Value property ends up holding the constructor's
 * own status, not the eValue argument.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace System
{
	/// <summary>
	/// Item of the PELVAVIO.Utils Tracer class.
	/// </summary>
	[Serializable()]
	public class TracerItem
	{
		#region Enums
		/// <summary>
		/// The types of the different log-entrys
		/// </summary>
		public enum Keys
		{
		  /// <summary>
		  /// Only some of these keys are filled by this class; no method here writes the user or
		  /// workstation keys.
		  /// </summary>
		  AssemblyVersion,
		  AssemblyLocation,
		  ExceptionMessage,
		  ExceptionStackTrace,
		  ExceptionTargetSite,
		  ExceptionInnerException,
		  Message,
		  ObjectNamespace,
		  ObjectName,
		  ObjectMethod,
		  ResultValue,
		  SourceFileName,
		  SourceFileLine,
		  ThreadID,
		  ThreadState,
		  TimeStamp,
		  TracerType,
		  UserDomain,
		  UserDomainDNS,
		  UserName,
		  UserGroups,
		  WorkstationArchitecture,
		  WorkstationComputerName,
		  WorkstationOSVersion,
		  WorkstationSecurityRole,
	      WorkstationPlatform
		}
		#endregion  Enums
		#region Attributes
		/// <summary>
		/// The Dictionary containing all log-entries.
		/// </summary>
		[XmlElement()]
		public Dictionary<Keys, string> Elements
		{
		  get
		  {
			return this._oElements;
		  }
		  // Replacing the dictionary after construction discards every entry the constructor
		  // added.
		  set
		  {
			this._oElements = value;
		  }
		}
		/// <summary>
		/// The Dictionary containing all log-entries.
		/// </summary>
		Dictionary<Keys, string> _oElements = 
			new Dictionary<Keys, string>();
		/// <summary>
		/// Wrapped Result-value
		/// </summary>
		[XmlElement()]
		public Result.Values Value
		{
		  get
		  {
			return this._eValues;
		  }
		  set
		  {
			this._eValues = value;
		  }
		}
		/// <summary>
		/// Wrapped Result-value
		/// </summary>
		Result.Values _eValues = Result.Values.Default;
		#endregion Attributes
		#region Constructor
		/// <summary>
		/// Creates TracerItem Object.
		/// </summary>
		/// <param name="oMessage">Message.</param>
		/// <param name="oStackFrame">Diagnostic stack frame.</param>
		/// <param name="oEx">Exception Object.</param>
		/// <param name="eValue">Wrapped Result.Values enum.</param>
		/// <param name="eType">TracerItemTypes Enum</param>
		public TracerItem(
			    string oMessage,
				StackFrame oStackFrame,
				Exception oEx,
				Result.Values eValue,
				TracerItemTypes eType)
		{
		  // Result of this method is only added to structure
		  // it is thus not available on code level
		  Result oRes = new Result();

		  try
		  {
			// Each helper adds distinct keys to the fresh dictionary once; calling any helper a
			// second time would make Dictionary.Add throw on the repeated key.
			this._ApplyDefaults();
			this._ApplyTracerType(eType);
			this._ApplyMessage(oMessage);
			this._ApplyStackFrame(oStackFrame);
			this._ApplyResult(eValue);
			this._ApplyException(oEx);
		  }
		  catch (Exception ex)
		  {
			// Reached only if an exception escapes a helper, since each helper catches its own;
			// entries added before the failure stay in Elements.
			oRes.Value = Result.Values.ErrTracer_Exception;
		  }
		  finally
		  {
			// Runs whether or not construction failed, so Value reflects construction status,
			// while eValue survives only as the ResultValue text.
			this.Value = oRes.Value;
		  }
		}
		#endregion Constructor
		#region Methods

		/// <summary>
		/// Adds default information to TracerItem object.
		/// </summary>
		/// <returns>Result of the operation.</returns>
		private Result _ApplyDefaults()
		{
		  Result oRes = new Result();
		  try
		  {
			// Local time in the current culture's default format, so the text varies with machine
			// settings.
			Elements.Add(Keys.TimeStamp,
			    DateTime.Now.ToString());

			Thread t = Thread.CurrentThread;
			if(t != null)
			{
			  Elements.Add(Keys.ThreadID,
				t.ManagedThreadId.ToString());

			  Elements.Add(Keys.ThreadState,
				t.ThreadState.ToString());
			}
		  }
		  catch
		  {
			// Any failure here, including a duplicate key from Dictionary.Add, is reduced to
			// ErrTracer_Exception and not rethrown.
			oRes.Value = Result.Values.ErrTracer_Exception;
		  }
		  finally
		  {
		  }
		  return oRes;
		}

		/// <summary>
		/// Applies Result property
		/// </summary>
		private Result _ApplyResult(
			    Result.Values eValue)
		{
		  Result oRes = new Result();
		  try
		  {
			Elements.Add(Keys.ResultValue,
			    eValue.ToString());
		  }
		  catch
		  {
			oRes.Value = Result.Values.ErrTracer_Exception;
		  }
		  finally
		  {
		  }
		  return oRes;
		}

		/// <summary>
		/// Applies System.Diagnostics.StackFrame members
		/// </summary>
		private Result _ApplyStackFrame(
			    StackFrame oStackFrame)
		{
		  Result oRes = new Result();
		  try
		  {
			// A null frame leaves all location keys absent, and the returned Result is ignored by
			// the constructor.
			if(oStackFrame == null)
			  return Result.Return(Result.Values.ErrNull);

			string sValue = string.Empty;

			MethodBase oMethod = oStackFrame.GetMethod();
			if(oMethod != null)
			{
			  // If DeclaringType is null this throws, the catch below records the failure, and
			  // every later location key in this helper is skipped.
			  sValue = oMethod.DeclaringType.Namespace;
			  if(sValue != null)
				Elements.Add(Keys.ObjectNamespace, sValue);
			  sValue = oMethod.DeclaringType.Name;
			  if(sValue != null)
				Elements.Add(Keys.ObjectName, sValue);
			}

			if(oMethod != null)
			  Elements.Add(Keys.ObjectMethod,
					oMethod.Name);

			if(oMethod != null)
			{
			  Assembly oAssembly = oMethod.DeclaringType.Assembly;
			  if(oAssembly != null)
			  {
				sValue = oAssembly.GetName().Version.ToString();
				if(sValue != null)
				  Elements.Add(Keys.AssemblyVersion, sValue);
				sValue = oAssembly.Location.ToString();
				if(sValue != null)
				  Elements.Add(Keys.AssemblyLocation, sValue);
			  }
			}

			sValue = oStackFrame.GetFileName();
			if(sValue != null)
			  Elements.Add(Keys.SourceFileName, sValue);
			// Recorded even when 0, which StackFrame returns when no line information is
			// available.
			sValue = oStackFrame.GetFileLineNumber().ToString();
			if(sValue != null)
			  Elements.Add(Keys.SourceFileLine, sValue);
		  }
		  catch
		  {
			oRes.Value = Result.Values.ErrTracer_Exception;
		  }
		  finally
		  {
		  }
		  return oRes;
		}

		/// <summary>
		/// Applies exception information
		/// </summary>
		private Result _ApplyException(
			    Exception oException)
		{
		  Result oRes = new Result();
		  try
		  {
			if(oException == null)
			  return Result.Return(Result.Values.ErrNull);

			// Only leading and trailing CR, LF and tab are removed, and inner line breaks stay;
			// for example "\r\n   at X\n" becomes "   at X".
			char[] cTrim = new char[] {'\r', '\n', '\t'};

			if(oException.Message != null)
			  Elements.Add(Keys.ExceptionMessage,
				oException.Message.Trim(cTrim));
			if(oException.StackTrace != null)
			  Elements.Add(Keys.ExceptionStackTrace,
				oException.StackTrace.Trim(cTrim));
			if(oException.TargetSite != null)
			  Elements.Add(Keys.ExceptionTargetSite,
				oException.TargetSite.ToString().Trim(cTrim));
			// Stores the inner exception's full ToString text, which includes its own message and
			// stack trace, under one key.
			if(oException.InnerException != null)
			  Elements.Add(Keys.ExceptionInnerException,
			    oException.InnerException.ToString().Trim(cTrim));
		  }
		  catch
		  {
			oRes.Value = Result.Values.ErrTracer_Exception;
		  }
		  finally
		  {
		  }
		  return oRes;
		}

		/// <summary>
		/// Applies Message
		/// </summary>
		private Result _ApplyMessage(
			    string oMessage)
		{
		  Result oRes = new Result();
		  try
		  {
			// A null message adds no Message key, so readers of Elements must not assume one
			// exists.
			if(oMessage == null)
			  return Result.Return(Result.Values.ErrNull);

			Elements.Add(Keys.Message,
				oMessage);

		  }
		  catch
		  {
			oRes.Value = Result.Values.ErrTracer_Exception;
		  }
		  finally
		  {
		  }
		  return oRes;
		}

		/// <summary>
		/// Applies tracer type
		/// </summary>
		private Result _ApplyTracerType(
			    TracerItemTypes eType)
		{
		  Result oRes = new Result();
		  try
		  {
			// Stored as the enum name; for example, TracerItemTypes.Exception becomes "Exception".
			Elements.Add(Keys.TracerType,
				eType.ToString());
		  }
		  catch
		  {
			oRes.Value = Result.Values.ErrTracer_Exception;
		  }
		  finally
		  {
		  }
		  return oRes;
		}
		#endregion Methods
	}
}
