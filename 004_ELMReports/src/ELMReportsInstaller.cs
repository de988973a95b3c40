/*
 * Registers this assembly's COM-visible classes on install and removes them on uninstall. Install
 * calls the base installer only when a saved-state dictionary is given, then registers the types
 * together with the assembly's file location. Uninstall runs the base uninstall, unregisters the
 * types and then deletes three class-ID trees under HKEY_CLASSES_ROOT.
 */
using System.Configuration.Install;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Microsoft.Win32;
using ELM.Common.Utils;


namespace ELM.Reports
{
	[ComVisible(false), RunInstaller(true)]
	public class ELMReportsInstaller : Installer {
		private Container components;
		public ELMReportsInstaller() {
			//This call is required by the Component Designer.
			InitializeComponent();
		}

		protected override void Dispose(bool disposing){
			if(disposing && components != null){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent(){
			components = new System.ComponentModel.Container();
		}

		public override void Install(IDictionary savedState) {
			// A null savedState skips the base step, but COM registration below still runs.
			if(savedState!=null){
				base.Install(savedState);
			}
			
			RegistrationServices r = new RegistrationServices();
			
			// SetCodeBase records the assembly's path in the registry, so COM clients can load it
			// from its install folder.
			r.RegisterAssembly(Assembly.GetExecutingAssembly(), AssemblyRegistrationFlags.SetCodeBase);
		}

		public override void Uninstall(IDictionary savedState) {
			// Any exception stops the remaining steps and is swallowed. DeleteSubKeyTree throws
			// when a key is already gone, so the deletes after it are skipped.
			try {
				base.Uninstall(savedState);
				RegistrationServices r = new RegistrationServices();				
				r.UnregisterAssembly(Assembly.GetExecutingAssembly());				

				Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\{B00D1759-D13F-4058-9857-C48303EBA8B4}");
				// This is the Guid declared on ScheduleList.
				Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\{B5BC59D5-1655-4B7D-9351-8DF41C7F666B}");
				Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\{E5E4ACA7-548C-401D-8645-629F3767E78B}");

			} catch {
			}
		}
	}
}
