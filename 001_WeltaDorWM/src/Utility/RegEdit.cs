/*
 * Reads, writes and creates registry string values through P/Invoke calls into coredll.dll. The
 * public GetValue and SetValue open the subkey under one of the root sections and pass the handle
 * to private overloads that work on it. They close the handle in a finally block. Failures are not
 * thrown to callers: reads fall back to the supplied default and writes return false.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace WeltaDor.WM.Utility
{
	public class RegEdit
	{
		// copied from winreg.h
		public enum RegistryKey:uint
		{
			CLASSES_ROOT = 0x80000000, 
			CURRENT_USER = 0x80000001, 
			CurrentUser = CURRENT_USER,
			LOCAL_MACHINE = 0x80000002 
		}

		private const uint HKEY_CLASSES_ROOT = 0x80000000;
		private const uint HKEY_CURRENT_USER = 0x80000001;
		private const uint HKEY_LOCAL_MACHINE = 0x80000002;
		private const uint REG_BINARY = 3;
		private const uint REG_DWORD = 4;
		private const uint REG_SZ = 1;

		[DllImport("coredll.dll",SetLastError = true)]
		private static extern int RegCreateKeyEx(uint hkey, string lpSubKey, 
			int lpReserved, string lpClass, int dwOptions, 
			int samDesired, uint lpSecAttr, out int phkResult, out int lpdwDisposition );

		[DllImport("coredll.dll", CharSet=CharSet.Auto)]
		private static extern int RegOpenKeyEx(uint hKey, string lpSubKey, int ulOptions, int samDesired, out int phkResult);

		[DllImport("coredll.dll", CharSet=CharSet.Auto)]
		private static extern int RegCloseKey(int hKey);

		[DllImport("coredll.dll", CharSet=CharSet.Auto)]
		private static extern int RegQueryValueEx(int hKey, string pszValueName, string lpReserved, out int lpType, System.Text.StringBuilder pszData, ref int size);

		[DllImport("coredll.dll", CharSet=CharSet.Auto)]
		static extern int RegSetValueEx(int hKey, string lpValueName, int lpReserved, int dwType, string lpData, int size);

		
		public RegEdit()
		{
		}

		/// <summary>
		/// Opens a subkey and returns the HKey value to the subkey, that is used for setting and getting subvalues.
		/// Returns 0 if the subkey could not be opened.
		/// </summary>
		private static int RegistryOpenKey(RegEdit.RegistryKey registrySection, string subKey)
		{
			// Only an exception yields 0 here; the native return code is not checked, so the
			// result is whatever the call left in hKey.
			int hKey = 0;

			try
			{
				RegOpenKeyEx((uint) registrySection, subKey, 0, 0, out hKey);
				return hKey;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		private static bool RegistryCloseKey(int hKey)
		{
			try
			{
				int ret = RegCloseKey(hKey);
				return System.Convert.ToBoolean(ret);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Creates a subkey and returns its HKey value, or 0 on failure.
		/// </summary>
		public static int CreateSubKey(RegEdit.RegistryKey registrySection, string subKey)
		{
			int hKey = 0;
			int result = 0;
			int dwReserved = 0;
			string keyClass = "";
			int dwOptions = 0;
			int samDesired = 0;
			int lpSecAttr = 0;
			int disposition = 0;

			// Returns an open handle that the caller must close; GetValue does so in its finally
			// block.
			result = RegCreateKeyEx((uint) registrySection, subKey,
				dwReserved, keyClass, dwOptions, samDesired, (uint) lpSecAttr, out hKey,
				out disposition);

			// A zero result is success; any other code yields 0 instead of a handle.
			if (result.Equals(0))
			{
				return hKey;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Reads the value of a subkey. If the value does not exist then returns the default value.
		/// </summary>
		public static string GetValue(RegEdit.RegistryKey registrySection, string subKey, 
			string valueName, string defaultValue, bool createNew)
		{
			int hKey = 0;
			string valueReturned = defaultValue;
			try
			{
				hKey = RegistryOpenKey(registrySection, subKey);

				// With createNew a missing subkey is created, and the nested GetValue then writes
				// the default into it when the value is absent.
				if (hKey == 0)
				{
					if (createNew)
					{
						hKey = CreateSubKey(registrySection, subKey);
					}
				}
				valueReturned = GetValue(hKey, valueName, defaultValue, createNew);
				return valueReturned;
			}
			catch (Exception)
			{
				return defaultValue;
			}
			finally
			{
				// Runs on every path, including when the handle is 0.
				RegistryCloseKey(hKey);
			}
		}

		private static string GetValue(int hKey, string valueName, string defaultValue, bool createNew)
		{
			try
			{
				// The buffer holds up to 255 characters, and size is passed in bytes at two per
				// UTF-16 character, giving 510.
				System.Text.StringBuilder str = new System.Text.StringBuilder(255);
				int type;
				int size = 255 * 2;
				if (RegQueryValueEx(hKey, valueName, null, out type, str, ref size).Equals(0))
				{
					// A stored empty string also returns the default.
					if (str.Length > 0)
					{
						return str.ToString();
					}
					else
					{
						return defaultValue;
					}
				}
				else
				{
					if (createNew)
					{
						// Writes the default so that later reads find the value.
						SetValue(hKey, valueName, defaultValue);
					}
					return defaultValue;
				}						

			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Sets the value of a subkey of given name. The subkey must already exist.
		/// On success returns true else returns false.
		/// </summary>
		public static bool SetValue(RegEdit.RegistryKey registrySection, string subKey, string valueName, string value)
		{
			int hKey = 0;
			try
			{
				// Opens rather than creates the subkey, so a subkey that does not exist yet has to
				// be made first through CreateSubKey or GetValue with createNew.
				hKey = RegistryOpenKey(registrySection, subKey);
				return SetValue(hKey, valueName, value);
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				RegistryCloseKey(hKey);
			}
		}

		private static bool SetValue(int hKey, string valueName, string value)
		{
			try
			{
				// The size argument is the UTF-16 byte length of the value, two bytes per
				// character: "abc" gives 6.
				byte[] arrVal = System.Text.Encoding.Unicode.GetBytes(value);
				int ret = RegSetValueEx(hKey, valueName, 0, (int) REG_SZ, value, arrVal.Length);
				// The native call returns 0 on success.
				return ret == 0;
			}
			catch (Exception)
			{
				return false;
			}					
		}


	}
}
