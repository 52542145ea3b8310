/*
 * Stages a device copy of the application during a Windows Installer run. Before install, it finds
 * the sync software's folder from the registry, copies the setup's .cab and .ini files into a
 * per-application subfolder there, and launches the registered application manager on those .ini
 * files, waiting for it to close. Before uninstall, it derives the same subfolder and deletes it.
 * GetAppInstallDirectory is the shared lookup: an empty result means no device install is
 * possible, which install turns into a Yes/No prompt and uninstall into a silent skip.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace InstallerDLL
{
/// <summary>
/// RunInstaller(true) lets the install tooling discover and run this installer class.
/// </summary>
[global::System.ComponentModel.RunInstaller(true)]
public class InstallerClass : global::System.Configuration.Install.Installer
{
	public InstallerClass()
	{
		base.AfterInstall += InstallerClass_AfterInstall;
		base.BeforeUninstall += InstallerClass_BeforeUninstall;
		base.BeforeInstall += InstallerClass_BeforeInstall;
		APP_DIR = My.MyProject.Application.Info.DirectoryPath;
		InitializeComponent();
	}

	//Installer overrides Dispose to clean up the component list.
	[global::System.Diagnostics.DebuggerNonUserCode()]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	//Required by the Component Designer
	private global::System.ComponentModel.IContainer components;

	//NOTE: The following procedure is required by the Component Designer
	//It can be modified using the Component Designer.
	//Do not modify it using the code editor.
	[global::System.Diagnostics.DebuggerStepThrough()]
	private void InitializeComponent()
	{
		components = new global::System.ComponentModel.Container();
	}

#region  [ Declarations ]


	/// <summary>
	/// Folder holding the setup's .cab and .ini files. Both event handlers scan it, so the
	/// constructor sets it before any handler can run.
	/// </summary>
	private string APP_DIR;

	/// <summary>
	/// The default (unnamed) value under this key is read as the path of the executable that is
	/// launched with the .ini files.
	/// </summary>
	private const string CEAPPMGR_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE";
	/// <summary>
	/// The InstalledDir value under this key is the base folder under which the device files are
	/// staged.
	/// </summary>
	private const string ACTIVESYNC_INSTALL_PATH = @"SOFTWARE\Microsoft\Windows CE Services";
	private const string INSTALLED_DIR = "InstalledDir";

	private const string CEAPPMGR_EXE_FILE = "CEAPPMGR.EXE";
	/// <summary>
	/// Appended straight onto the InstalledDir value, so its leading backslash supplies the path
	/// separator.
	/// </summary>
	private const string APP_COMP_DIR = @"\WeltaDor\";

#endregion

#region  [ Events ]

	private void InstallerClass_AfterInstall(object sender, global::System.Configuration.Install.InstallEventArgs e)
	{
	}

	private void InstallerClass_BeforeInstall(object sender, global::System.Configuration.Install.InstallEventArgs e)
	{
		ArrayList arrList;
		string installDir = GetAppInstallDirectory();
		string iniFileName = string.Empty;
		arrList = new ArrayList();
		try
		{
			// With no sync folder, answering No throws, which fails the install; answering Yes
			// returns, so only the desktop install goes ahead.
			if (installDir.Trim() == string.Empty)
			{
				if (Interaction.MsgBox("Installer can't find ActiveSync or Windows Mobile Device Center installed on " + "your system! Do you want to install stand-alone version of this application to use in " + "your desktop?" + "\r\n" + "(If you select 'Yes', the application will be installed only in your desktop. " + "To install the application in your SmartPhone, select 'No', install ActiveSync or " + "Windows Mobile Device Center in your desktop first and then run this setup " + "application!)", MsgBoxStyle.YesNo, "WeltaDor Installer") == MsgBoxResult.No)
				{
					throw new Exception("Aborting the install as there is no ActiveSync installed!");
				}
				return;
			}
			string[] fileNames = Directory.GetFiles(APP_DIR);
			// Every .ini file goes into arrList for the manager's command line. The main file is
			// one without the sub_ prefix, and if several qualify, the last one listed wins.
			foreach (string fileName in fileNames)
			{
				if (string.Compare(Path.GetExtension(fileName), ".ini", true) == 0)
				{
					arrList.Add(fileName);
					if (!Path.GetFileName(fileName).StartsWith("sub_", StringComparison.CurrentCultureIgnoreCase))
					{
						iniFileName = fileName;
					}
				}
			}
			// Without a main .ini file the subfolder name can't be formed, so the same Yes/No
			// choice is offered.
			if (iniFileName == string.Empty)
			{
				if (Interaction.MsgBox("Installer can't find '" + iniFileName + "' file! Can't install application in " + "your SmartPhone! Do you want to install stand-alone version of the application to " + "use in your desktop?" + "\r\n" + "(If you select 'Yes', the application will be installed only in your desktop. To " + "install in your SmartPhone, please read the attached ReadMe file!)", MsgBoxStyle.YesNo, "WeltaDor Installer") == MsgBoxResult.No)
				{
					throw new Exception("Aborting the install as there was no .ini file found!");
				}
				return;
			}
			// For example, InstalledDir "C:\Sync" and main file "App.ini" give
			// "C:\Sync\WeltaDor\App".
			installDir = Path.Combine(installDir, Path.GetFileNameWithoutExtension(iniFileName));
			Directory.CreateDirectory(installDir);
			string[] files;
			files = Directory.GetFiles(APP_DIR);
			foreach (string sourceFile in files)
			{
				// Copies with overwrite, so rerunning the setup replaces earlier copies.
				if (sourceFile.EndsWith(".cab", StringComparison.CurrentCultureIgnoreCase) | sourceFile.EndsWith(".ini", StringComparison.CurrentCultureIgnoreCase))
				{
					File.Copy(sourceFile, Path.Combine(installDir, Path.GetFileName(sourceFile)), true);
				}
			}
			Microsoft.Win32.RegistryKey objKey;
			objKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CEAPPMGR_PATH);
			// The files are already copied by this point, so answering Yes here leaves them in the
			// subfolder.
			if (objKey == null)
			{
				if (Interaction.MsgBox("Installer can't find ActiveSync or Windows Mobile Device Center installed on " + "your system! Do you want to install stand-alone version of this application to use in your desktop?" + "\r\n" + "(If you select 'Yes', the application will be installed only in your desktop. To " + "install the application in your SmartPhone, select 'No', install ActiveSync or Windows" + " Mobile Device Center in your desktop first and then run this setup application!)", MsgBoxStyle.YesNo, "WeltaDor Installer") == MsgBoxResult.No)
				{
					throw new Exception("Aborting the install as there is no ActiveSync installed!");
				}
				return;
			}
			// The key's default value is taken as the manager's executable path.
			string ceAppMgrPath = Conversions.ToString(objKey.GetValue(string.Empty));
			objKey.Close();
			string strIniFiles = string.Empty;
			foreach (object iniFile in arrList)
			{
				// Each path is quoted so spaces survive, e.g. "C:\Sync\...\App\App.ini"
				// "C:\Sync\...\App\sub_a.ini " including a trailing space.
				strIniFiles += "\"" + Path.Combine(installDir, Path.GetFileName(Conversions.ToString(iniFile))) + "\" ";
			}
			Process proc = null;
			proc = Process.Start(ceAppMgrPath, strIniFiles);
			// Blocks the install until the manager process exits.
			proc.WaitForExit();
			return;
		}
		catch (Exception ex)
		{
			// Any error is rethrown, so the install fails.
			throw ex;
		}
		finally
		{
			arrList.Clear();
			arrList = null;
		}
	}

	private void InstallerClass_BeforeUninstall(object sender, global::System.Configuration.Install.InstallEventArgs e)
	{
		string installDir = GetAppInstallDirectory();
		string iniFileName = string.Empty;
		// Without a sync folder nothing was staged, so uninstall skips the device cleanup.
		if (installDir.Trim() == string.Empty)
		{
			//Do nothing
			return;
		}
		try
		{
			if (Directory.Exists(APP_DIR))
			{
				string[] fileNames = Directory.GetFiles(APP_DIR);
				foreach (string fileName in fileNames)
				{
					// Takes the first non-sub_ .ini file listed, whose name gives the subfolder to
					// remove.
					if (string.Compare(Path.GetExtension(fileName), ".ini", true) == 0 && !Path.GetFileName(fileName).StartsWith("sub_", StringComparison.CurrentCultureIgnoreCase))
					{
						iniFileName = fileName;
						break;
					}
				}
				if (iniFileName != string.Empty)
				{
					installDir = Path.Combine(installDir, Path.GetFileNameWithoutExtension(iniFileName));
					if (Directory.Exists(installDir))
					{
						string[] files;
						files = Directory.GetFiles(installDir);
						foreach (string fileName in files)
						{
							File.Delete(fileName);
						}
						// Directory.Delete without recursion needs the folder empty; only
						// top-level files are deleted above, so a nested folder makes it throw.
						Directory.Delete(installDir);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// The error is shown but not rethrown, so this handler does not fail the uninstall.
			Interaction.MsgBox("There is an error uninstalling SmartPhone version of this application! Error:" + ex.Message, MsgBoxStyle.OkOnly, null);
		}
	}
#endregion

#region  [ Functions ]

	/// <summary>
	/// Returns InstalledDir plus APP_COMP_DIR, e.g. C:\Sync gives C:\Sync\WeltaDor\. It returns
	/// empty if the key is absent, the value is blank, or reading throws, in which case the error
	/// is shown first.
	/// </summary>
	private string GetAppInstallDirectory()
	{
		string returnVal = string.Empty;
		Microsoft.Win32.RegistryKey objKey = null;
		try
		{
			objKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ACTIVESYNC_INSTALL_PATH);
			if (!Information.IsNothing(objKey))
			{
				string activeSyncPath;
				activeSyncPath = Conversions.ToString(objKey.GetValue(INSTALLED_DIR));
				if (activeSyncPath.Trim() != string.Empty)
				{
					returnVal = activeSyncPath + APP_COMP_DIR;
				}
			}
		}
		catch (Exception ex)
		{
			Interaction.MsgBox("There is an error installing SmartPhone version of this application! Error:" + ex.Message, MsgBoxStyle.OkOnly, null);
		}
		finally
		{
			// The key is closed on every path, including after an error.
			if (!Information.IsNothing(objKey))
			{
				objKey.Close();
			}
		}
		return returnVal;
	}
#endregion

}
}
