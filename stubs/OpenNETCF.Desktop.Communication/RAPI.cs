// Stand-in for OpenNETCF.Desktop.Communication (the ActiveSync connection to a Windows Mobile
// device). A device is a folder on this machine named by the QUARAVIK_DEVICE environment variable;
// when it is not set or the folder is missing, no device is present. Device paths map into that
// folder, each backslash a subfolder: "\My Documents\QuaraVik.dat" is
// $QUARAVIK_DEVICE/My Documents/QuaraVik.dat. While the program runs, the folder appearing or going
// away is the device being plugged in or removed (see ActiveSync).
// The device registry is the text file registry.txt in that folder, one string value a line:
//   ROOT\Key\Path|ValueName=Value
// ROOT is HKLM (CERegistry.LocalMachine) or HKCU (CERegistry.CurrentUser); key and value names
// match without regard to case, as on the device. For example:
//   HKLM\Ident|Name=Phone1
//   HKCU\Software\WeltaDor\QuaraVik|CurrentDB=\My Documents\QuaraVik.dat
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace OpenNETCF.Desktop.Communication
{
    public delegate void RAPIConnectedHandler();
    public delegate void DisconnectHandler();
    public delegate void ActiveHandler();

    /// <summary>
    /// ActiveSync's own connection events. The stand-in looks at the device folder once a second:
    /// its appearing is the device being plugged in (Active), its going away the device being
    /// removed (Disconnect). They are raised through the synchronization context of the thread that
    /// made the RAPI object (the program's window thread), so handlers may touch its windows.
    /// </summary>
    public class ActiveSync
    {
        public event ActiveHandler Active;
        public event DisconnectHandler Disconnect;

        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private readonly Timer timer;
        private bool present = Directory.Exists(RAPI.DeviceFolder);

        internal ActiveSync()
        {
            timer = new Timer(Watch, null, 1000, 1000);
        }

        private void Watch(object state)
        {
            if (present == Directory.Exists(RAPI.DeviceFolder))
                return;
            present = !present;
            if (context != null)
                context.Post(Raise, present);
            else
                Raise(present);
        }

        private void Raise(object plugged)
        {
            if ((bool)plugged && Active != null)
                Active();
            else if (!(bool)plugged && Disconnect != null)
                Disconnect();
        }

        internal void Stop()
        {
            timer.Dispose();
        }
    }

    public class RAPI : IDisposable
    {
        public event RAPIConnectedHandler RAPIConnected;
        public event RAPIConnectedHandler RAPIDisconnected;

        public ActiveSync ActiveSync { get; } = new ActiveSync();

        public bool Connected { get; private set; }

        public bool DevicePresent
        {
            get { return Directory.Exists(DeviceFolder); }
        }

        internal static string DeviceFolder
        {
            get { return Environment.GetEnvironmentVariable("QUARAVIK_DEVICE"); }
        }

        /// <summary>
        /// Raises RAPIConnected on the caller's thread before it returns.
        /// </summary>
        public void Connect()
        {
            if (!DevicePresent)
                throw new IOException("No device is connected.");
            Connected = true;
            if (RAPIConnected != null)
                RAPIConnected();
        }

        public void Disconnect()
        {
            Connected = false;
            if (RAPIDisconnected != null)
                RAPIDisconnected();
        }

        public void Dispose()
        {
            ActiveSync.Stop();
            if (Connected)
                Disconnect();
        }

        public void CopyFileFromDevice(string localFileName, string remoteFileName, bool overwrite)
        {
            File.Copy(DevicePath(remoteFileName), localFileName, overwrite);
        }

        public void CopyFileToDevice(string localFileName, string remoteFileName, bool overwrite)
        {
            File.Copy(localFileName, DevicePath(remoteFileName), overwrite);
        }

        public void CopyFileOnDevice(string existingFileName, string newFileName, bool overwrite)
        {
            File.Copy(DevicePath(existingFileName), DevicePath(newFileName), overwrite);
        }

        public bool DeviceFileExists(string remoteFileName)
        {
            return File.Exists(DevicePath(remoteFileName));
        }

        internal static string DevicePath(string remoteFileName)
        {
            return Path.Combine(DeviceFolder, remoteFileName.TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar));
        }
    }

    public static class CERegistry
    {
        public static readonly CERegistryKey CurrentUser = new CERegistryKey("HKCU");
        public static readonly CERegistryKey LocalMachine = new CERegistryKey("HKLM");
    }

    public class CERegistryKey
    {
        private readonly string keyName;

        internal CERegistryKey(string keyName)
        {
            this.keyName = keyName;
        }

        /// <summary>
        /// Returns null when the registry file holds no value under that key or below it.
        /// </summary>
        public CERegistryKey OpenSubKey(string name, bool writable)
        {
            string subKeyName = keyName + "\\" + name.Trim('\\');
            foreach (string line in ReadLines())
                if (line.StartsWith(subKeyName + "|", StringComparison.OrdinalIgnoreCase) || line.StartsWith(subKeyName + "\\", StringComparison.OrdinalIgnoreCase))
                    return new CERegistryKey(subKeyName);
            return null;
        }

        public object GetValue(string name)
        {
            string prefix = keyName + "|" + name + "=";
            foreach (string line in ReadLines())
                if (line.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(prefix.Length);
            return null;
        }

        public void SetValue(string name, object value)
        {
            string prefix = keyName + "|" + name + "=";
            List<string> lines = new List<string>(ReadLines());
            lines.RemoveAll(line => line.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
            lines.Add(prefix + value);
            File.WriteAllLines(RegistryFile, lines);
        }

        public void Close()
        {
        }

        private static string RegistryFile
        {
            get { return Path.Combine(RAPI.DeviceFolder, "registry.txt"); }
        }

        private static string[] ReadLines()
        {
            return File.Exists(RegistryFile) ? File.ReadAllLines(RegistryFile) : new string[0];
        }
    }
}
