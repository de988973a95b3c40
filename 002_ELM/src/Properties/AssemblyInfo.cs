using System.Reflection;
using System.Runtime.InteropServices;

// Server.GetServerNormalShutdown builds the server's registry path from this version's
// major and minor numbers. The type library GUID is Globals.LibGuid.
[assembly: AssemblyTitle("ELM.AdvisorLibrary")]
[assembly: AssemblyCompany("PELVAVIO Software")]
[assembly: AssemblyProduct("ELM Advisor")]
[assembly: ComVisible(true)]
[assembly: Guid("0072C39B-E29E-46b4-BE9F-811AE3145E99")]
[assembly: AssemblyVersion("6.7.0.0")]
