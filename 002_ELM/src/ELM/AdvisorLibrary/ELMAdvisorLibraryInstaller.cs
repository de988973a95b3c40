/*
 * Registers the library for COM on install and writes the AppID and CLSID registry links that tie
 * it to the advisor executable, then deletes those entries on uninstall. Install and Uninstall
 * both call their base implementations first, so any child installers act before the registry
 * work. The AppID GUID written by Install is the same literal that Uninstall deletes, so the two
 * must change together.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;
using CalbeNia.ELM;


using System.Security.Permissions;
using Pelvavio = CalbeNia.ELM;

namespace ELM.AdvisorLibrary
{
	/// <summary>
	/// Summary description for ELMAdvisorLibraryInstaller.
	/// </summary>
	[RunInstaller(true)]
    [ComVisible(false)]
	public class ELMAdvisorLibraryInstaller : System.Configuration.Install.Installer
	{
		private System.ComponentModel.Container components = null;

		public ELMAdvisorLibraryInstaller()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// The assert lets this code write under HKEY_CLASSES_ROOT even when callers up the stack
		/// lack registry permission under code access security.
		/// </summary>
		[RegistryPermission(SecurityAction.Assert, Write="HKEY_CLASSES_ROOT")] 
		public override void Install(IDictionary savedState)
		{
			// base.Install rejects a null dictionary, so it is skipped then, while COM and
			// registry setup still run.
			if (savedState != null)
				base.Install (savedState);

			//register assembly
			RegistrationServices regAssembly = new RegistrationServices();
			// SetCodeBase records the assembly's file path so COM can load it from its install
			// folder.
			regAssembly.RegisterAssembly( Assembly.GetExecutingAssembly(), AssemblyRegistrationFlags.SetCodeBase );

			//
			//Add dcom registration
			//
			RegistryKey lmGuid =Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"AppID\{5E4D78CF-A140-435b-9CB7-A483A7C9FF92}");
			// The AppID key's default value names the executable that hosts the server.
			RegistryKey lmGuidKey = Registry.ClassesRoot.OpenSubKey( @"AppID\{5E4D78CF-A140-435b-9CB7-A483A7C9FF92}" ,true);
			lmGuidKey.SetValue("","ELM.Advisor.exe");
			lmGuidKey.Close();
			lmGuid.Close();


			// Named by the executable, this key points back to the same AppID GUID; registry key
			// names ignore case, so Exe and exe reach one key.
			lmGuid =Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"AppID\ELM.Advisor.Exe");
			lmGuidKey = Registry.ClassesRoot.OpenSubKey( @"AppID\ELM.Advisor.exe" ,true);
			lmGuidKey.SetValue("AppID","{5E4D78CF-A140-435b-9CB7-A483A7C9FF92}");
			lmGuidKey.Close();
			lmGuid.Close();


			// The AppID value links the registered class to the AppID entry above.
			lmGuidKey =Microsoft.Win32.Registry.ClassesRoot.CreateSubKey( @"CLSID\{3D738E15-C4DA-37D5-8DD4-A6B27C360552}" );
			lmGuidKey.SetValue("AppID","{5E4D78CF-A140-435b-9CB7-A483A7C9FF92}");
			lmGuidKey.Close();
	
		}

		[RegistryPermission(SecurityAction.Assert, Write="HKEY_CLASSES_ROOT")] 
		public override void Uninstall(IDictionary savedState)
		{
			// Any exception skips the remaining deletions and is only traced, never rethrown, so
			// uninstall itself does not fail.
			try 
			{
				//call base to invoke all classes added (such as EventLogInstaller)
				base.Uninstall (savedState);

				//unregister assembly
				RegistrationServices regAssembly = new RegistrationServices();
				regAssembly.UnregisterAssembly( Assembly.GetExecutingAssembly() );

				//dcom
				RegistryKey rootKey = Registry.ClassesRoot.CreateSubKey( "TypeLib",RegistryKeyPermissionCheck.ReadWriteSubTree );
				// Each delete is guarded because DeleteSubKeyTree throws on a missing key.
				if ( SubKeyExists( rootKey, Globals.LibGuid ) )
					rootKey.DeleteSubKeyTree( Globals.LibGuid );
				rootKey.Close();


				if ( SubKeyExists( Registry.ClassesRoot, @"ELM.AdvisorLibrary.BrowseActiveDirectoryUsersDlg" ) )
					Registry.ClassesRoot.DeleteSubKeyTree(@"ELM.AdvisorLibrary.BrowseActiveDirectoryUsersDlg");



				//remove dcom application entries
				RegistryKey guidKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey( "AppID",RegistryKeyPermissionCheck.ReadWriteSubTree );

				if ( SubKeyExists( guidKey, "{5E4D78CF-A140-435b-9CB7-A483A7C9FF92}" ) )
					guidKey.DeleteSubKeyTree( "{5E4D78CF-A140-435b-9CB7-A483A7C9FF92}" );

				if ( SubKeyExists( guidKey, "ELM.Advisor.Exe" ) )
					guidKey.DeleteSubKeyTree( "ELM.Advisor.Exe" );
				guidKey.Close();

				RegistryKey clsidKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey( "CLSID",RegistryKeyPermissionCheck.ReadWriteSubTree );
				if ( SubKeyExists( clsidKey, "{3D738E15-C4DA-37D5-8DD4-A6B27C360552}" ) )
					clsidKey.DeleteSubKeyTree( "{3D738E15-C4DA-37D5-8DD4-A6B27C360552}" );
				clsidKey.Close();
			} 
			catch(Exception exc) 
			{
				using(PELVAVIOTrace trace_final = new PELVAVIOTrace(this.GetType(), "Uninstall"))
				{
					trace_final.TraceException(exc);
				}
			}
		}

		private static bool SubKeyExists( RegistryKey parent, string name )
		{
			using ( RegistryKey key = parent.OpenSubKey( name ) )
			{
				return key != null;
			}
		}
	}
}
