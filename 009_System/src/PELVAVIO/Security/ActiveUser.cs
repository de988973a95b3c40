using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace PELVAVIO.Security
{
	public class ActiveUser
	{
		#region Types

		// Enumeration of Win32 Operating Systems
		public enum Platforms
		{
			Win32_95,
			Win32_98SE,
			Win32_98,
			Win32_ME,
			Win32NT_3_51,
			Win32NT_4_00,
			Win32NT_2000,
			Win32NT_XP,
			Win32NT_VISTA,
			Win32NT_7,
			Unknown
		}
		#endregion

		#region Members

		private Platforms m_ePlatform =
		  Platforms.Unknown;

		// Owns the user groups of this user
		private List<string>
		  m_oUserGroupCollection = new List<string>();

		// Owns the user roles of this user
		private	WindowsBuiltInRole m_eSecurityRole;
		#endregion

		#region Constructor

		public ActiveUser()
		{
		  Initialize();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the host OS.
		/// </summary>
		public Platforms WorkstationPlatform
		{
		  get { return m_ePlatform; }
		  // only internal this property has to be set first!
		  internal set { m_ePlatform = value; }
		}
    
		/// <summary>
		/// Gets the OS Major/Minor version of the 
		/// platform the source object resides on.
		/// </summary>
		public Version WorkstationOSVersion
		{
		  get { return Environment.OSVersion.Version; }
		}

		/// <summary>
		/// Gets the name of the current user's domain.
		/// </summary>
		public string UserDomainName
		{
		  get { return Environment.UserDomainName; }
		}

		/// <summary>
		/// Gets the name of the current user of the workstation.
		/// </summary>
		public string UserName
		{
		  get { return Environment.UserName; }
		}

        /// <summary>
        /// Collection of the User's Groups
        /// </summary>
		public List<string> UserGroups
		{
		  get { return m_oUserGroupCollection; }
		  internal set { m_oUserGroupCollection = value; }
		}
		/// <summary>
		/// Gets the current user's security role(s).
		/// </summary>
		public WindowsBuiltInRole WorkstationSecurityRole
		{
		  get { return m_eSecurityRole; }
		  internal set { m_eSecurityRole = value; }
		}
    
		/// <summary>
		/// Gets the current user's workstation's 
		/// CPU architecture designer e.g. x86.
		/// </summary>
		public string WorkstationArchitecture
		{
		  get
		  {
			try
			{
			  object oReturn = Environment.GetEnvironmentVariable(
				"PROCESSOR_ARCHITECTURE");
			  if(oReturn != null)
				return oReturn.ToString();
			}
			catch(Exception Ex)
			{
			  Tracer.Exception(null, Ex);
			}
			return string.Empty; 
		  }
		}
        
		/// <summary>
		/// Gets the current user's workstation's 
		/// network computer name.
		/// </summary>
		public string WorkstationName
		{
		  get
		  {
			try
			{
			  object oReturn = Environment.GetEnvironmentVariable(
				"COMPUTERNAME");
			  if(oReturn != null)
				return oReturn.ToString();
			}
			catch(Exception Ex)
			{
			  Tracer.Exception(null, Ex);
			}
			return string.Empty; 
		  }
		}
		#endregion

		// Initializes the object (called by constructors)
		void Initialize()
		{
		  try
		  {
			// Get OS version
			OperatingSystem osInfo = Environment.OSVersion;
			Version ver = osInfo.Version;

			// Get current Windows user
			WindowsIdentity ident = WindowsIdentity.GetCurrent();
			WindowsPrincipal princ = new WindowsPrincipal(ident);

			// Determine OS we are running
			if (osInfo.Platform == PlatformID.Win32Windows) 
			{
			  switch (ver.Minor) 
			  {
				case 0:
				  WorkstationPlatform = Platforms.Win32_95;
				  break;
				case 10:
				  if (ver.Build == 2222)
					WorkstationPlatform = Platforms.Win32_98SE;
				  else
					WorkstationPlatform = Platforms.Win32_98;
				  break;
				case 90:
				  WorkstationPlatform = Platforms.Win32_ME;
				  break;
			  }
			}
			else if (osInfo.Platform == PlatformID.Win32NT) 
			{
			  switch (ver.Major) 
			  {
				case 3:
				  WorkstationPlatform = Platforms.Win32NT_3_51;
				  break;
				case 4:
				  WorkstationPlatform = Platforms.Win32NT_4_00;
				  break;
				case 5:
				  if (ver.Minor == 0)
					WorkstationPlatform = Platforms.Win32NT_2000;
				  else
					WorkstationPlatform = Platforms.Win32NT_XP;
				  break;
			    case 6:
			      if (ver.Minor == 0)
				    WorkstationPlatform = Platforms.Win32NT_VISTA;
				  else
				    WorkstationPlatform = Platforms.Win32NT_7;
				  break;
			  }
			}

		    // reads user groups
		    foreach (IdentityReference group in ident.Groups)
		    {
			  try
			  {
			    this.UserGroups.Add(
				  ((NTAccount)group.Translate(
				  typeof(NTAccount))).Value);
			  }
			  catch (IdentityNotMappedException)
			  {
			    // group has no account name; skip it
			  }
		    }

		    // reads user role
		    if (princ.IsInRole(WindowsBuiltInRole.Administrator))
			  this.WorkstationSecurityRole = 
			    WindowsBuiltInRole.Administrator;
		    else if (princ.IsInRole(WindowsBuiltInRole.PowerUser))
			  this.WorkstationSecurityRole = 
			    WindowsBuiltInRole.PowerUser;
		    else if (princ.IsInRole(WindowsBuiltInRole.AccountOperator))
			  this.WorkstationSecurityRole = 
			    WindowsBuiltInRole.AccountOperator;
		    else if (princ.IsInRole(WindowsBuiltInRole.SystemOperator))
			  this.WorkstationSecurityRole = 
			    WindowsBuiltInRole.SystemOperator;
		    else if (princ.IsInRole(WindowsBuiltInRole.PrintOperator))
			  this.WorkstationSecurityRole = 
			    WindowsBuiltInRole.PrintOperator;
		    else if (princ.IsInRole(WindowsBuiltInRole.BackupOperator))
			  this.WorkstationSecurityRole = 
			    WindowsBuiltInRole.BackupOperator;
		    else if (princ.IsInRole(WindowsBuiltInRole.Replicator))
			  this.WorkstationSecurityRole = 
			    WindowsBuiltInRole.Replicator;
		    else if (princ.IsInRole(WindowsBuiltInRole.User))
		      this.WorkstationSecurityRole = 
		        WindowsBuiltInRole.User;
		    else if (princ.IsInRole(WindowsBuiltInRole.Guest))
			  this.WorkstationSecurityRole = 
			    WindowsBuiltInRole.Guest;
		  }
		  catch(Exception Ex)
		  {
			Tracer.Exception(null, Ex);
		  }
		}
	}
}
