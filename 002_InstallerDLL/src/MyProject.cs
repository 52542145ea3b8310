// The VB "My" namespace that InstallerClass, converted from VB, still names: only
// My.MyProject.Application.Info.DirectoryPath, the folder that holds this assembly.
namespace InstallerDLL.My
{
	internal static class MyProject
	{
		internal static class Application
		{
			internal static readonly global::Microsoft.VisualBasic.ApplicationServices.AssemblyInfo Info = new global::Microsoft.VisualBasic.ApplicationServices.AssemblyInfo(typeof(MyProject).Assembly);
		}
	}
}
