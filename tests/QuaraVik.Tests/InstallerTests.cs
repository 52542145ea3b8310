/*
 * Runs the hosted installer from install to uninstall against a temporary sync folder. Registry
 * values point it at that folder and at a CEAppMgr.exe beside the setup directory, and small ini
 * and cab files are written into the setup directory. Install must copy both files into
 * WeltaDor\QuaraVik under the sync folder and leave a log naming the copied ini. Uninstall must
 * then remove that folder.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using InstallerDLL;
using Microsoft.Win32;
using Xunit;

namespace QuaraVik.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void InstallCopiesDeviceFilesAndUninstallRemovesThem()
        {
            string setupDir = Path.GetDirectoryName(typeof(InstallerClass).Assembly.Location);
            string syncDir = Path.Combine(Path.GetTempPath(), "qv-sync-" + Guid.NewGuid().ToString("N"));
            string ceAppMgr = Path.Combine(setupDir, "..", "CEAppMgr.exe");
            string log = Path.Combine(setupDir, "..", "CEAppMgr.log");
            // These values are written under HKEY_LOCAL_MACHINE, so the test needs rights to that
            // hive.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows CE Services", "InstalledDir", syncDir);
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE", "", Path.GetFullPath(ceAppMgr));
            File.WriteAllText(Path.Combine(setupDir, "QuaraVik.ini"), "[CEAppManager]");
            File.WriteAllText(Path.Combine(setupDir, "QuaraVik.cab"), "cab");
            // The old log is deleted first, so the later check reads only what this install wrote.
            File.Delete(log);
            try
            {
                InstallerExample.HostedInstaller installer = new InstallerExample.HostedInstaller();
                installer.Context = new InstallContext(null, new string[0]);
                // The same state dictionary is passed to Install and then to Uninstall.
                IDictionary state = new Hashtable();
                string target = Path.Combine(syncDir, "WeltaDor", "QuaraVik");

                installer.Install(state);
                Assert.True(File.Exists(Path.Combine(target, "QuaraVik.cab")));
                Assert.True(File.Exists(Path.Combine(target, "QuaraVik.ini")));
                Assert.Contains(Path.Combine(target, "QuaraVik.ini"), File.ReadAllText(log).Replace('\\', '/'));   // the copy in the sync folder

                installer.Uninstall(state);
                Assert.False(Directory.Exists(target));
            }
            finally
            {
                File.Delete(Path.Combine(setupDir, "QuaraVik.ini"));
                File.Delete(Path.Combine(setupDir, "QuaraVik.cab"));
                if (Directory.Exists(syncDir))
                    Directory.Delete(syncDir, true);
            }
        }
    }
}
