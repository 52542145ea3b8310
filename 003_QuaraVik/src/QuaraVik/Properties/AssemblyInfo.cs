using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("QuaraVik")]
[assembly: AssemblyDescription("Personal finance for the desktop, in step with a Windows Mobile device")]
[assembly: AssemblyCompany("WeltaDor")]
[assembly: AssemblyProduct("QuaraVik")]
[assembly: AssemblyCopyright("Copyright © WeltaDor")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("QuaraVik.Tests")]
