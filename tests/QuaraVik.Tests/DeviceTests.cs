/*
 * Each test builds a device folder with NewDevice, which also leaves a fresh database open as
 * CurrentDB, then opens the main window through Start and undoes the shared state through Stop in
 * a finally block, so the environment variable, IsIntegrated and ShowSplash are reset even when an
 * assertion fails. The window's state is read from its private tool strip items through
 * reflection, and databases are checked by counting Account rows by name on a connection of their
 * own. ActiveSync looks at the folder once a second, so tests that move the folder wait with
 * Books.Until rather than asserting at once.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using OpenNETCF.Desktop.Communication;
using Xunit;

namespace QuaraVik.Tests
{
    /// <summary>
    /// Runs the main window against a device folder (QUARAVIK_DEVICE) holding a database and a
    /// device registry file, answering Yes to every question the program asks.
    /// </summary>
    [Collection("Database")]
    public class DeviceTests
    {
        [Fact]
        public void IntegratedStartOpensTheDeviceDatabaseAndSaveWritesItBack()
        {
            // A random suffix makes the device name, and so the local copy named after it, unique,
            // so a file left by another run cannot satisfy the asserts.
            string name = "Phone" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // An empty FileLock value means neither side holds the database, so the start is
            // expected to take it.
            string device = NewDevice(name, "");
            string deviceDB = Path.Combine(device, "My Documents", "QuaraVik.dat");
            // The expected local copy is ApplicationPath plus the device's Ident Name plus ".dat";
            // for the name Phone1a2b3c4d that is ApplicationPath + "Phone1a2b3c4d.dat".
            string local = GlobalVariable.ApplicationPath + name + ".dat";
            // Set before Start so the window opens the device database instead of the standalone
            // CurrentDB.
            GlobalVariable.IsIntegrated = true;
            frmMainMDI main = null;
            try
            {
                List<string> messages = Start(ref main);
                Assert.Contains("Device database has been successfully connected.", messages);
                Assert.Equal(local, GlobalVariable.DeviceDB);
                // NewDevice put exactly one account "Device" in the device database, so a count of
                // 1 shows the local file is a copy of it.
                Assert.Equal(1, Count(local, "Device"));
                Assert.Equal("Mobile connected", Item(main, "stbPhoneStatus").Text);
                Assert.Contains(name, Item(main, "tbrDeviceInfo").Text);
                // CERegistryKey.SetValue drops the old FileLock line and appends the new one, so
                // only membership is checked, not the line's position.
                Assert.Contains(@"HKCU\Software\WeltaDor\QuaraVik|FileLock=desktop", File.ReadAllLines(Path.Combine(device, "registry.txt")));

                // The account goes into the open local database; after the save it must be in the
                // device file but not in the .bak file, which is expected to keep the device file
                // as it was before the save.
                Books.Account("Desktop", 0);
                Books.Answering(Item(main, "mnuSaveToDevice").PerformClick, "Yes");
                Assert.Equal(1, Count(deviceDB, "Desktop"));
                Assert.Equal(0, Count(deviceDB + ".bak", "Desktop"));
                // After the save the lock is expected to be released, leaving the value empty.
                Assert.Contains(@"HKCU\Software\WeltaDor\QuaraVik|FileLock=", File.ReadAllLines(Path.Combine(device, "registry.txt")));
            }
            finally
            {
                Stop(main);
                // The local copy lives under ApplicationPath, outside the temp folders, so it is
                // deleted here.
                File.Delete(local);
            }
        }

        [Fact]
        public void DeviceLockRefusesTheDownload()
        {
            string name = "Phone" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // FileLock=device means the device holds the database; the start must refuse to copy
            // it, leave no local file and keep the save menu disabled.
            NewDevice(name, "device");
            GlobalVariable.IsIntegrated = true;
            frmMainMDI main = null;
            try
            {
                List<string> messages = Start(ref main);
                Assert.Contains(messages, m => m.StartsWith("QuaraVik is being used by your device [ " + name + " ]!"));
                Assert.False(File.Exists(GlobalVariable.ApplicationPath + name + ".dat"));
                Assert.False(Item(main, "mnuSaveToDevice").Enabled);
            }
            finally
            {
                Stop(main);
            }
        }

        [Fact]
        public void StandaloneSaveWritesTheOpenFileUnlessLocked()
        {
            // IsIntegrated is still false, so the window works on the standalone CurrentDB made by
            // NewDevice, and the save writes that file to the device.
            string device = NewDevice("Phone1", "");
            string deviceDB = Path.Combine(device, "My Documents", "QuaraVik.dat");
            frmMainMDI main = null;
            try
            {
                Start(ref main);
                Books.Account("Desktop", 0);
                Books.Answering(Item(main, "mnuSaveToDevice").PerformClick, "Yes");
                Assert.Equal(1, Count(deviceDB, "Desktop"));

                Books.Account("Locked", 0);
                string registry = Path.Combine(device, "registry.txt");
                // The lock is taken by editing registry.txt while the window is open, as the
                // device would: "...|FileLock=" becomes "...|FileLock=device".
                File.WriteAllText(registry, File.ReadAllText(registry).Replace("FileLock=", "FileLock=device"));
                List<string> messages = Books.Answering(Item(main, "mnuSaveToDevice").PerformClick, "Yes");
                Assert.Contains(messages, m => m.StartsWith("QuaraVik is being used by your device [ Phone1 ]!"));
                Assert.Equal(0, Count(deviceDB, "Locked"));
            }
            finally
            {
                Stop(main);
            }
        }

        [Fact]
        public void PluggingInAndRemovingTheDeviceIsNoticed()
        {
            string device = NewDevice("Phone1", "");
            // Moving the folder away before Start makes the window start with no device; moving it
            // back is the device being plugged in.
            Directory.Move(device, device + "-away");
            frmMainMDI main = null;
            try
            {
                Start(ref main);
                Assert.Equal("Mobile disconnected", Item(main, "stbPhoneStatus").Text);
                Assert.False(Item(main, "mnuSaveToDevice").Enabled);

                Directory.Move(device + "-away", device);
                // The posted Active event runs only when this thread pumps messages, which Until
                // does for up to five seconds.
                Books.Until(() => Item(main, "mnuSaveToDevice").Enabled);
                Assert.Equal("Mobile connected", Item(main, "stbPhoneStatus").Text);

                Directory.Move(device, device + "-away");
                Books.Until(() => !Item(main, "mnuSaveToDevice").Enabled);
                Assert.Equal("Mobile disconnected", Item(main, "stbPhoneStatus").Text);
            }
            finally
            {
                Stop(main);
            }
        }

        [Fact]
        public void DeviceConnectedOffTheWindowThreadIsHandledOnIt()
        {
            string name = "Phone" + Guid.NewGuid().ToString("N").Substring(0, 8);
            NewDevice(name, "");
            GlobalVariable.IsIntegrated = true;
            frmMainMDI main = null;
            try
            {
                Start(ref main);
                // The window's own RAPI object is taken by reflection so its events reach the
                // window's handlers.
                RAPI rapi = (RAPI)Books.Field(main, "m_rapi");
                // Disconnecting first lets the following Connect raise RAPIConnected again.
                rapi.Disconnect();
                // ActiveSync raises the connection on a thread of its own.
                Control.CheckForIllegalCrossThreadCalls = true;
                // With this set, WinForms throws when a control is touched from a thread other
                // than the one that made it, so the test fails unless the handler passes its work
                // to the window thread.
                List<string> messages = Books.Answering(() =>
                {
                    System.Threading.Thread connect = new System.Threading.Thread(rapi.Connect);
                    connect.Start();
                    // Until keeps pumping this thread instead of Thread.Join, which would block
                    // it, so calls handed to the window thread and Answering's timer can run while
                    // the other thread waits.
                    Books.Until(() => !connect.IsAlive);
                }, "Yes");
                Assert.Contains("Device database has been successfully connected.", messages);
                Assert.True(Item(main, "mnuSaveToDevice").Enabled);
            }
            finally
            {
                // A static setting shared by all tests, so it is put back even on failure.
                Control.CheckForIllegalCrossThreadCalls = false;
                Stop(main);
                File.Delete(GlobalVariable.ApplicationPath + name + ".dat");
            }
        }

        /// <summary>
        /// A device folder whose database, made by the program, holds the account "Device"; the
        /// same database stays open as the standalone CurrentDB.
        /// </summary>
        private static string NewDevice(string name, string fileLock)
        {
            // NewDatabase also sets CurrentDB to the new file and IsIntegrated to false.
            Books.NewDatabase();
            Books.Account("Device", 0);
            string device = Path.Combine(Path.GetTempPath(), "qv-device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(device, "My Documents"));
            // The account is added before the copy, so the device file and CurrentDB both hold
            // "Device".
            File.Copy(GlobalVariable.CurrentDB, Path.Combine(device, "My Documents", "QuaraVik.dat"));
            File.WriteAllLines(Path.Combine(device, "registry.txt"), new string[] {
                @"HKLM\Ident|Name=" + name,
                @"HKLM\Ident|OrigName=Pocket PC",
                @"HKCU\Software\WeltaDor\QuaraVik|CurrentDB=\My Documents\QuaraVik.dat",
                @"HKCU\Software\WeltaDor\QuaraVik|FileLock=" + fileLock });
            // RAPI.DeviceFolder reads the variable on each access, so from here on the RAPI
            // classes see this folder as the device.
            Environment.SetEnvironmentVariable("QUARAVIK_DEVICE", device);
            return device;
        }

        /// <summary>
        /// Opens the main window as the program does (RAPI is made only when ActiveSync's
        /// application manager is registered) and returns the messages its start showed.
        /// </summary>
        private static List<string> Start(ref frmMainMDI main)
        {
            const string appPaths = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE";
            // The value is written only when the key is missing; the empty value name sets the
            // key's default value.
            if (Registry.LocalMachine.OpenSubKey(appPaths) == null)
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + appPaths, "", "CEAppMgr.exe");
            GlobalVariable.ShowSplash = false;
            main = new frmMainMDI(false);
            // Show runs the window's start inside Answering, so every message box it shows is
            // answered Yes and its text collected.
            return Books.Answering(main.Show, "Yes");
        }

        /// <summary>
        /// Disposing, unlike Close, skips the exit's save and Application.Exit; the device
        /// connection is let go as closing does.
        /// </summary>
        private static void Stop(frmMainMDI main)
        {
            if (main != null)
            {
                // Called by reflection by name, so a rename of the form's method breaks this test
                // helper at run time.
                Books.Call(main, "DisconnectToDevice");
                main.Dispose();
            }
            // With the variable cleared, Directory.Exists on the null folder gives false, so later
            // tests see no device.
            Environment.SetEnvironmentVariable("QUARAVIK_DEVICE", null);
            GlobalVariable.IsIntegrated = false;
            GlobalVariable.ShowSplash = true;
        }

        private static ToolStripItem Item(frmMainMDI main, string name)
        {
            // The name must match a private field of the form; a wrong name fails inside
            // Books.Field.
            return (ToolStripItem)Books.Field(main, name);
        }

        private static int Count(string path, string acctName)
        {
            SqlCeConnection conn = new SqlCeConnection();
            // The connection is built for the given path, so device and .bak files can be read
            // without changing CurrentDB.
            conn.ConnectionString = GlobalVariable.GetConnectionString(path);
            using (conn)
            {
                conn.Open();
                SqlCeCommand cmd = new SqlCeCommand("SELECT COUNT(*) FROM Account WHERE AcctName = ?", conn);
                cmd.Parameters.AddWithValue("@AcctName", acctName);
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }
    }
}
