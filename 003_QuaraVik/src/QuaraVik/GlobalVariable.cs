using System;
using System.IO;
using Microsoft.Win32;

namespace QuaraVik
{
    /// <summary>
    /// Application-wide names, folders and settings. CurrentDB, DeviceDB and IsIntegrated are kept
    /// in the desktop registry under RegistrySubKey, so the next start reopens the same database
    /// in the same mode.
    /// </summary>
    static class GlobalVariable
    {
        public const string ApplicationName = "QuaraVik Personal Finance";
        public const string ApplicationShortName = "QuaraVik";
        public const string RegistrySubKey = @"Software\WeltaDor\QuaraVik";
        public const string SellingWebsite = "www.weltador.example";
        public const string ContactEmail = WeltaDor.WM.Information.CompanyEmail;
        public const int TrialDays = 30;
        public const string RPNString = "65521 key 31 * c + i 7 * + %";
        public const string DefaultUserName = "admin";
        public const int StartingAcctID = 10000;
        /// <summary>
        /// Added to StatusID on the far side of a transfer; StatusID modulo TransferBit is the
        /// cleared status.
        /// </summary>
        public const int TransferBit = 2;
        /// <summary>
        /// True while the start-up splash is up: messages are then kept for it.
        /// </summary>
        public static bool ShowSplash = true;
        public static string SmartPhoneDB = "";

        public enum StatusType
        {
            Uncleared = 0,
            Cleared = 1
        }

        public enum TxnType
        {
            Debit = 1,
            Credit = 2
        }

        public static string ApplicationPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar; }
        }

        public static string DatabasePath
        {
            get { return ApplicationPath; }
        }

        public static string ImagePath
        {
            get { return ApplicationPath + "Images" + Path.DirectorySeparatorChar; }
        }

        public static string TempPath
        {
            get { return Path.GetTempPath(); }
        }

        public static string CurrentDB
        {
            get { return Common.GetRegistryValue(Registry.CurrentUser, RegistrySubKey, "CurrentDB", "", false); }
            set { Common.SetRegistryValue(Registry.CurrentUser, RegistrySubKey, "CurrentDB", value, true); }
        }

        public static string DeviceDB
        {
            get { return Common.GetRegistryValue(Registry.CurrentUser, RegistrySubKey, "DeviceDB", "", false); }
            set { Common.SetRegistryValue(Registry.CurrentUser, RegistrySubKey, "DeviceDB", value, true); }
        }

        public static bool IsIntegrated
        {
            get { return Common.GetRegistryValue(Registry.CurrentUser, RegistrySubKey, "IsIntegrated", "False", false) == bool.TrueString; }
            set { Common.SetRegistryValue(Registry.CurrentUser, RegistrySubKey, "IsIntegrated", value.ToString(), true); }
        }

        /// <summary>
        /// The open database: the device copy in integrated mode, CurrentDB otherwise.
        /// </summary>
        public static string DatabaseFullname
        {
            get { return GetFullname(IsIntegrated ? DeviceDB : CurrentDB); }
        }

        public static string DatabaseName
        {
            get { return DatabaseFullname.Substring(DatabaseFullname.LastIndexOfAny(new char[] { '\\', '/' }) + 1); }
        }

        public static string AppConnectionString
        {
            get { return GetConnectionString(DatabaseFullname); }
        }

        /// <summary>
        /// A bare file name lies in DatabasePath; a path is used as it is.
        /// </summary>
        public static string GetConnectionString(string databaseName)
        {
            return String.Format("Data Source={0}", GetFullname(databaseName));
        }

        private static string GetFullname(string databaseName)
        {
            return (databaseName.IndexOfAny(new char[] { '\\', '/' }) < 0) ? DatabasePath + databaseName : databaseName;
        }
    }
}
