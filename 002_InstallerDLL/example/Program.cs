// Does the MSI host's part for InstallerDLL. The MSI leaves this program's place to a setup folder
// holding InstallerDLL.dll and the device .cab and .ini files: copy this program and InstallerDLL.dll
// there and run it there. With no argument it installs and then uninstalls; "install" or
// "uninstall" runs that step only.
using System;
using System.Collections;
using System.Configuration.Install;
using InstallerDLL;

namespace InstallerExample
{
    /// <summary>
    /// On .NET, Installer.Install raises BeforeInstall and AfterInstall, and Uninstall raises
    /// BeforeUninstall and AfterUninstall. Mono's Install and Uninstall are empty, so they are
    /// raised here the same way.
    /// </summary>
    public class HostedInstaller : InstallerClass
    {
        public override void Install(IDictionary stateSaver)
        {
            OnBeforeInstall(stateSaver);
            base.Install(stateSaver);
            OnAfterInstall(stateSaver);
        }

        public override void Uninstall(IDictionary savedState)
        {
            OnBeforeUninstall(savedState);
            base.Uninstall(savedState);
            OnAfterUninstall(savedState);
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            string step = args.Length > 0 ? args[0] : "";
            HostedInstaller installer = new HostedInstaller();
            installer.Context = new InstallContext(null, new string[] { "/assemblypath=" + typeof(InstallerClass).Assembly.Location });
            IDictionary state = new Hashtable();
            try
            {
                if (step != "uninstall")
                {
                    installer.Install(state);
                    Console.WriteLine("Installed.");
                }
                if (step != "install")
                {
                    installer.Uninstall(state);
                    Console.WriteLine("Uninstalled.");
                }
                return 0;
            }
            catch (Exception ex)
            {
                // An MSI host rolls the install back and reports the message.
                Console.WriteLine("Install failed: " + ex.Message);
                return 1;
            }
        }
    }
}
