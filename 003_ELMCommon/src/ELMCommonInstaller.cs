using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;

namespace ELM.Common
{
	[RunInstaller(true), ComVisible(false)]
	public class ELMCommonInstaller : System.Configuration.Install.Installer
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ELMCommonInstaller()
		{
			// This call is required by the Windows.Forms Designer.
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

		public override void Install(System.Collections.IDictionary savedState)
		{
			if (savedState != null)
			{
				base.Install(savedState);
			}

			// Get the current assembly
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			System.Runtime.InteropServices.RegistrationServices regAssembly = new System.Runtime.InteropServices.RegistrationServices();

			// Register the assembly at the time of install
			regAssembly.RegisterAssembly(assembly, System.Runtime.InteropServices.AssemblyRegistrationFlags.SetCodeBase);
		}

      public override void Uninstall(System.Collections.IDictionary savedState)
		{
         try
         {
			   base.Uninstall(savedState);
			   System.Runtime.InteropServices.RegistrationServices regAssembly = new System.Runtime.InteropServices.RegistrationServices();

			   // Unregister ELM.Common.DLL before uninstall
			   regAssembly.UnregisterAssembly(System.Reflection.Assembly.GetExecutingAssembly());

               DeleteClassKey(@"CLSID\{9DB77FA4-2464-4984-9945-465BBFB1C430}");	
               DeleteClassKey(@"CLSID\{4273D00B-9371-49B9-8EB7-70862A15D6A1}");	
               DeleteClassKey(@"CLSID\{648381DB-3E87-435A-A7DF-67B13501BEAC}");	
               DeleteClassKey(@"CLSID\{7E4D0E51-F322-4123-9AB0-247107CC1679}");	
               DeleteClassKey(@"CLSID\{840DD79C-2636-4485-8F3F-EC971B9A45F3}");	
               DeleteClassKey(@"CLSID\{AB037FC1-D627-4450-8EAA-DB9594A483BD}");	
         }
         catch {}
      }

      private static void DeleteClassKey(string name)
      {
         using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(name))
         {
            if (key == null)
               return;
         }
         Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(name);
      }
	}
}
