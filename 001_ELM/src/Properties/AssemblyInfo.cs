using System.Reflection;

// Application.UserAppDataPath, where the form keeps its .dat file, is built from the
// company, product and version below.
[assembly: AssemblyTitle("ELM Advisor")]
[assembly: AssemblyCompany("PELVAVIO Software")]
[assembly: AssemblyProduct("ELM Advisor")]
[assembly: AssemblyVersion("6.7.0.0")]
