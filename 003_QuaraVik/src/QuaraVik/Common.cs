/*
 * Static helpers shared by the desktop forms: they turn enum IDs into captions, keep combo boxes
 * of ListItem entries in sync, read and write text and CSV files, open files with the system's
 * default handler, pass refresh and progress calls to the main MDI form, and read or write
 * registry settings. GenerateKey evaluates a space-separated postfix expression once per character
 * of a name and hands each binary or unary operator to EvalOperator. The MDI helpers swallow every
 * exception, while the registry and CSV readers pass failures on to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;

namespace QuaraVik
{
    /// <summary>
    /// Holds no fields, so its methods share no state and can be called in any order.
    /// </summary>
    static class Common
    {
        // The device screens name these; the values are the desktop enums' own.
        internal enum RecTypeEnum
        {
            Withdrawal = TransactionType.Debit,
            Deposit = TransactionType.Credit
        }

        internal enum BudgetTypeEnum
        {
            Expense = BudgetType.Expense,
            Income = BudgetType.Income
        }

        internal enum BudgetPeriodEnum
        {
            /// <summary>
            /// Only the monthly period has a screen name here; other BudgetPeriod values are shown
            /// through GetBudgetPeriodDesc.
            /// </summary>
            Monthly = BudgetPeriod.One_month
        }

        public static string GetScheduleFrequency(int frequencyID)
        {
            // Casting never fails, even for an ID outside the enum; ToString then yields the
            // number's digits, which are returned unchanged.
            ScheduleFrequency scheduleFrequency = (ScheduleFrequency)frequencyID;
            return scheduleFrequency.ToString().Replace("_", " ");
        }
        public static string GetBudgetTypeDesc(int budgetTypeID)
        {
            BudgetType budgetType = (BudgetType)budgetTypeID;
            // Underscores in member names become spaces, so a member such as Expense is returned
            // as is.
            return budgetType.ToString().Replace("_", " ");
        }
        public static string GetBudgetPeriodDesc(int budgetPeriodID)
        {
            BudgetPeriod budgetPeriod = (BudgetPeriod)budgetPeriodID;
            // For example BudgetPeriod.One_month is returned as "One month".
            return budgetPeriod.ToString().Replace("_", " ");
        }

        /// <summary>
        /// Both captions are written through ref parameters. With needShortCut a leading "&amp;"
        /// makes the first letter the keyboard mnemonic on a WinForms label or button, so
        /// Credit_Card gives "&amp;Charge" and "&amp;Payment".
        /// </summary>
        public static void GetTxnTypeDesc(int acctGrpID, ref string debitString, ref string creditString, bool needShortCut)
        {
            switch (acctGrpID)
            {
                case (int)AccountGroup.Credit_Card:
                    debitString = String.Format("{0}Charge", needShortCut ? "&" : "");
                    creditString = String.Format("{0}Payment", needShortCut ? "&" : "");
                    break;
                case (int)AccountGroup.Debt:
                    debitString = String.Format("{0}Paid", needShortCut ? "&" : "");
                    creditString = String.Format("{0}Received", needShortCut ? "&" : "");
                    break;
                case (int)AccountGroup.Reserve:
                    debitString = String.Format("{0}Decrease", needShortCut ? "&" : "");
                    creditString = String.Format("{0}Increase", needShortCut ? "&" : "");
                    break;
                case (int)AccountGroup.Property:
                    // Property has the reverse sense of Reserve and Insurance: a debit increases
                    // it.
                    debitString = String.Format("{0}Increase", needShortCut ? "&" : "");
                    creditString = String.Format("{0}Decrease", needShortCut ? "&" : "");
                    break;
                case (int)AccountGroup.Insurance:
                    debitString = String.Format("{0}Decrease", needShortCut ? "&" : "");
                    creditString = String.Format("{0}Increase", needShortCut ? "&" : "");
                    break;
                default:
                    // Any group ID not listed above, including unknown ones, gets the plain bank
                    // captions.
                    debitString = String.Format("{0}Withdrawal", needShortCut ? "&" : "");
                    creditString = String.Format("{0}Deposit", needShortCut ? "&" : "");
                    break;
            }
        }

        /// <summary>
        /// Gives a balance multiplier: -1 for Amount_Owe (1), and +1 for Amount_Own or any other
        /// value.
        /// </summary>
        public static int GetBalanceType(int acctBalType)
        {
            int sign = 1;

            if (acctBalType == (int)AccountBalanceType.Amount_Owe)
                sign = -1;

            return sign;
        }

        /// <summary>
        /// Looks for an item with the same Value. When one is found, it is replaced at the same
        /// position. Otherwise the new item is appended (-1) or inserted at indexWhereToAdd, which
        /// throws if that index is past the end. The affected item is then selected, which raises
        /// SelectedIndexChanged. The result is always true.
        /// </summary>
        public static bool InsertOrUpdate(ComboBox comboBox, ListItem lstItem, int indexWhereToAdd)
        {
            int retIndex = GetSelectedIndex(comboBox, lstItem.Value);
            if (retIndex >= 0)
            {
                comboBox.Items.RemoveAt(retIndex);
                comboBox.Items.Insert(retIndex, lstItem);
            }
            else
            {
                if (indexWhereToAdd == -1)
                    retIndex = comboBox.Items.Add(lstItem);
                else
                {
                    retIndex = indexWhereToAdd;
                    comboBox.Items.Insert(retIndex, lstItem);
                }
            }
            comboBox.SelectedIndex = retIndex;
            return true;
        }

        /// <summary>
        /// Returns the first index whose ListItem.Value equals value, or -1. A string argument
        /// binds to the text overload below instead, so pass string values typed as object.
        /// </summary>
        public static int GetSelectedIndex(ComboBox comboBox, object value)
        {
            int itemIndex = -1;
            try
            {
                for (int index = 0; index < comboBox.Items.Count; index++)
                {
                    ListItem lstItem = (ListItem)comboBox.Items[index];
                    if (lstItem.Value.Equals(value))
                    {
                        itemIndex = index;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return itemIndex;
            }
            return itemIndex;
        }

        /// <summary>
        /// Matches on the display text, ignoring case under the current culture, and returns -1 on
        /// no match or on the same failures as the Value overload.
        /// </summary>
        public static int GetSelectedIndex(ComboBox comboBox, string text)
        {
            int itemIndex = -1;
            try
            {
                for (int index = 0; index < comboBox.Items.Count; index++)
                {
                    ListItem lstItem = (ListItem)comboBox.Items[index];
                    if (lstItem.Text.Equals(text, StringComparison.CurrentCultureIgnoreCase))
                    {
                        itemIndex = index;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return itemIndex;
            }
            return itemIndex;
        }

        /// <summary>
        /// Returns the whole file with one "\n" appended. On failure it returns the exception
        /// message in place of the content, with no separate signal, so callers cannot tell the two
        /// apart by type.
        /// </summary>
        public static string ReadFile(string sFileName)
        {
            string sFileContent = "";
            StreamReader srFileReader = null;    //	Filestream for reading

            try
            {
                srFileReader = new StreamReader(sFileName);

                sFileContent = srFileReader.ReadToEnd() + "\n";

                return (sFileContent);
            }
            catch (System.Exception excep)
            {
                return (excep.Message);
            }
            finally
            {
                // Closing in finally releases the file handle on both the success and the error
                // path.
                if (srFileReader != null)
                    srFileReader.Close();
            }
        }

        /// <summary>
        /// Meant as an Enter or focus handler; sender must be a TextBox or the cast throws.
        /// </summary>
        public static void SelectText(object sender)
        {
            TextBox tb = (TextBox)sender;
            tb.Select(0, tb.Text.Length);
        }

        /// <summary>
        /// Overwrites any existing file. The name must contain a '\' or '/', because the folder part
        /// is taken before the last one. Without it Substring throws and the method returns false.
        /// Missing folders are created first.
        /// </summary>
        public static bool WriteFile(string sFileName, string fileContent)
        {
            StreamWriter sw = null;

            try
            {
                // LastIndexOfAny gives -1 when there is no separator, and Substring(0, -1) then
                // throws into the catch below.
                string path = sFileName.Substring(0, sFileName.LastIndexOfAny(new char[] { '\\', '/' }));
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                
                // This StreamWriter constructor writes UTF-8 and truncates an existing file.
                sw = new StreamWriter(sFileName);
                sw.Write(fileContent);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                // Close flushes the written text; a failure before this point leaves sw null and
                // the file untouched.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
            }
        }

        /// <summary>
        /// Opens a file or program with whatever the system associates with it. Failures from Start
        /// are not caught and reach the caller.
        /// </summary>
        public static void LaunchApplication(string filename)
        {
            Process runProcess = new Process();

            // set ProcessStartInfo of the Process 
            runProcess.StartInfo.FileName = filename;

            // Mono on Linux tries to run a document it is given, so the desktop's opener opens it.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // The quotes keep a path with spaces as one argument to xdg-open.
                runProcess.StartInfo.FileName = "xdg-open";
                runProcess.StartInfo.Arguments = String.Format("\"{0}\"", filename);
            }

            // Shell Execution
            runProcess.StartInfo.UseShellExecute = true;

            // With UseShellExecute a document name opens in its registered application on Windows.
            runProcess.Start();
        }

        public static void RefreshAllScreens(Form mdiForm)
        {
            try
            {
                // The cast throws for any form that is not frmMainMDI; that and any error from
                // RefreshChildren are swallowed by the empty catch, while a null form passes the
                // cast and is skipped.
                frmMainMDI mainMDIForm = (frmMainMDI)mdiForm;

                if (mainMDIForm != null)
                {
                    mainMDIForm.RefreshChildren();
                }
            }
#pragma warning disable 0168
            catch (Exception ex)
#pragma warning restore 0168
            {

            }

        }
        /// <summary>
        /// Forwards a progress message and value to the main form. A null form is ignored, and
        /// exceptions are swallowed so progress reporting cannot stop the work it reports on.
        /// </summary>
        public static void UpdateProgress(frmMainMDI mdiForm, string message, int value)
        {
            try
            {
                if (mdiForm != null)
                {
                    mdiForm.UpdateProgress(message, value);
                }
            }
#pragma warning disable 0168
            catch (Exception ex)
#pragma warning restore 0168
            {
            }
        }
        public static void ChildIsClosing(Form mdiForm)
        {
            try
            {
                // As in RefreshAllScreens, a form of another type or any error is silently
                // ignored.
                frmMainMDI mainMDIForm = (frmMainMDI)mdiForm;

                if (mainMDIForm != null)
                {
                    // Sets a flag on the main form that is read there while children close.
                    mainMDIForm.IsMDIClosing = true;
                }
            }
#pragma warning disable 0168
            catch (Exception ex)
#pragma warning restore 0168
            {
            }
        }

        /// <summary>
        /// Returns false with syncVersion null when the Windows CE Services key is absent.
        /// Otherwise each missing part defaults to 0.
        /// </summary>
        public static bool GetActiveSyncVersion(out Version syncVersion)
        {
            syncVersion = null;
            string wceRegEntry = @"SOFTWARE\Microsoft\Windows CE Services";
            using (RegistryKey rkWceReg = Registry.LocalMachine.OpenSubKey(wceRegEntry))
            {
                //if WCE isnt installed, return false
                if (rkWceReg == null)
                {
                    syncVersion = null;
                    return false;
                }

                int major, minor, build;

                // The (int) casts need DWORD values; a value stored as a string throws
                // InvalidCastException, which is not caught here.
                major = (int)rkWceReg.GetValue("MajorVersion", 0);
                minor = (int)rkWceReg.GetValue("MinorVersion", 0);
                build = (int)rkWceReg.GetValue("BuildNumber", 0);

                syncVersion = new Version(major, minor, build);
            }
            return true;

        }
        /// <summary>
        /// Only checks that the application-path key exists; no value under it is read.
        /// </summary>
        public static bool IsActiveSyncInstalled()
        {
            string activeSyncRegEntry = @"SOFTWARE\Microsoft\Windows\\CurrentVersion\\App Paths\\ceappmgr.exe";
            using (RegistryKey rkActiveSync = Registry.LocalMachine.OpenSubKey(activeSyncRegEntry))
            {
                //if Activesync isnt installed, return false
                if (rkActiveSync == null)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the trimmed value, or defValue when the key or value is absent. With createNew,
        /// a missing subkey is created and defValue is stored in it before defValue is returned.
        /// </summary>
        internal static string GetRegistryValue(RegistryKey regSection, string subKeyName, string name, string defValue, bool createNew)
        {
            string val = defValue;
            try
            {
                RegistryKey regKey = regSection.OpenSubKey(subKeyName, false);
                if (regKey != null)
                {
                    object objVal = regKey.GetValue(name);
                    if (objVal != null)
                    {
                        val = objVal.ToString().Trim();
                    }
                }
                else if (createNew)
                {
                    regKey = regSection.CreateSubKey(subKeyName);
                    // This write reopens the subkey just created, so the default is stored there
                    // and not under regSection.
                    SetRegistryValue(regSection, subKeyName, name, defValue, false);
                }
                if (regKey != null)
                    regKey.Close();
            }
            catch (Exception excp)
            {
                // Callers get a plain Exception carrying only the original message; the original
                // type and stack are not kept.
                throw new Exception(excp.Message);
            }
            return val;
        }

        /// <summary>
        /// Writes name as a string value under the subkey, creating the subkey first when createNew
        /// is set, and returns true when no exception occurs.
        /// </summary>
        internal static bool SetRegistryValue(RegistryKey regSection, string subKeyName, string name, string value, bool createNew)
        {
            try
            {
                RegistryKey regKey = regSection.OpenSubKey(subKeyName, true);
                if (regKey != null)      //	this sub key already exists
                {
                    regKey.SetValue(name, value);
                }
                else if (createNew)      //	if the sub key not exists and creates, then write the new value to it.
                {
                    regKey = regSection.CreateSubKey(subKeyName);
                    regKey.SetValue(name, value);
                }
                regKey.Close();
            }
            catch (Exception excp)
            {
                throw new Exception(excp.Message);
            }
            return true;
        }

        /// <summary>
        /// Reads the file as the text driver does: the first row gives the column names, each later
        /// row a row of text values, and the file name becomes the table. Rows are added to ds, which
        /// is created when null.
        /// </summary>
        public static void ReadCSVFile(string csvFileName, ref DataSet ds)
        {
            // The table is named after the file name including its extension, for example
            // "data.csv" for "C:\in\data.csv".
            string fileName = csvFileName.Substring(csvFileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);

            try
            {
                if (ds == null)
                {
                    ds = new DataSet();
                }

                // A DataSet that already holds a table of this name throws DuplicateNameException.
                // The table is added before parsing, so a later failure leaves it partly filled in
                // ds.
                DataTable table = ds.Tables.Add(fileName);
                using (Microsoft.VisualBasic.FileIO.TextFieldParser parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(csvFileName))
                {
                    parser.SetDelimiters(",");
                    // An empty file makes ReadFields return null, and the foreach then throws.
                    // Repeated header names also throw.
                    foreach (string name in parser.ReadFields()) table.Columns.Add(name);
                    while (!parser.EndOfData) table.Rows.Add(parser.ReadFields());
                }
            }
            catch (Exception e)
            {
                // Rethrowing with throw e resets the stack trace to this line.
                throw e;
            }
        }

        /// <summary>
        /// Replaces each of the nine characters Windows forbids in file names with '_', so
        /// "a/b:c?.txt" becomes "a_b_c_.txt"; separators are replaced too, so pass a name, not a
        /// path.
        /// </summary>
        public static string FixFilename(string filename)
        {
            string fixedFile = filename;
            const string badChars = "\\/:*?\"<>|";

            for (int i = 0; i < badChars.Length; i++)
            {
                fixedFile = fixedFile.Replace(badChars[i], '_');
            }
            return fixedFile;
        }
        /// <summary>
        /// Evaluates the postfix expression in sRPNStr once for each character of the name, using
        /// only the first five and last five characters of names ten or more long. The token "c" is
        /// the character's ASCII code, "i" its index, and "key" the previous pass's result. Numbers
        /// are literals. Operators pop their operands, and every result is pushed. The stack is
        /// never cleared between passes. For example "AB" with "key c +" gives 0+65=65, then
        /// 65+66=131.
        /// </summary>
        public static int GenerateKey(string sGivenName, string sRPNStr)
        {
            Stack stkOpResult = new Stack(128);
            string sOperators = "+-*/\\%^==>>=<<=!=&&||~";
            int iResult = 0;
            int iTemp = 0;
            string[] sRPNArr;
            // Only one round of double spaces is collapsed before splitting on single spaces.
            string sRPNArrSpaces = sRPNStr.Replace("  ", " ");

            sRPNArr = sRPNArrSpaces.Split(' ');

            string tempStr = string.Empty;
            if (sGivenName.Length < 10)
            {
                tempStr = sGivenName;
            }
            else
            {
                tempStr = String.Format("{0}{1}", sGivenName.Substring(0, 5), sGivenName.Substring(sGivenName.Length - 5));
            }
            char[] charArr = tempStr.ToCharArray();
            for (int charCount = 0; charCount < charArr.Length; charCount++)
            {
                iTemp = iResult;
                for (int i = 0; i < sRPNArr.Length; i++)
                {
                    if (sRPNArr[i].ToLower() == "key")
                    {
                        iResult = iTemp;
                    }
                    else if (sRPNArr[i].ToLower() == "c")
                    {
                        // ASCIIEncoding turns a character outside ASCII into '?', so all such
                        // characters give 63.
                        iResult = Encoding.ASCII.GetBytes(charArr[charCount].ToString())[0];
                    }
                    else if (sRPNArr[i].ToLower() == "i")
                    {

                        iResult = charCount;
                    }
                    else if (sOperators.IndexOf(sRPNArr[i]) >= 0)
                    {
                        if (sRPNArr[i] == "~" || sRPNArr[i] == "!")
                        {
                            // Unary operators take one operand; the -1 fills the unused second
                            // parameter.
                            iResult = EvalOperator((int)stkOpResult.Pop(), -1, sRPNArr[i]);
                        }
                        else
                        {
                            // Arguments are evaluated left to right, so Opr1 is the top of the
                            // stack (the later operand) and Opr2 the one under it: "c i -" for 'A'
                            // at index 0 computes 0-65, which Abs turns into 65.
                            iResult = EvalOperator((int)stkOpResult.Pop(), (int)stkOpResult.Pop(), sRPNArr[i]);
                        }
                        iResult = Math.Abs(iResult);
                    }
                    else
                    {
                        iResult = Int32.Parse(sRPNArr[i]);
                    }
                    stkOpResult.Push(iResult);
                }
            }
            // An empty name skips every pass and returns 0.
            return iResult;
        }
        /// <summary>
        /// Comparison and logical operators return 1 or 0, and &amp;&amp; and || treat any nonzero
        /// operand as true. An unknown operator throws.
        /// </summary>
        private static int EvalOperator(int Opr1, int Opr2, string Operator)
        {
            switch (Operator)
            {
                case "+":
                    return (Opr1 + Opr2);
                case "-":
                    return (Opr1 - Opr2);
                case "*":
                    return (Opr1 * Opr2);
                case @"/":
                case @"\":
                    // Integer division truncates toward zero, and a zero divisor throws
                    // DivideByZeroException.
                    return Convert.ToInt32(Opr1 / Opr2);
                case "%":
                    return Convert.ToInt32(Opr1 % Opr2);
                case "^":
                    // In C# ^ is bitwise exclusive or, not a power.
                    return (Opr1 ^ Opr2);
                case "==":
                    return Convert.ToInt32(Opr1 == Opr2);
                case ">=":
                    return Convert.ToInt32(Opr1 >= Opr2);
                case "<=":
                    return Convert.ToInt32(Opr1 <= Opr2);
                case "<":
                    return Convert.ToInt32(Opr1 < Opr2);
                case ">":
                    return Convert.ToInt32(Opr1 > Opr2);
                case "!=":
                    return Convert.ToInt32(Opr1 == Opr2);
                case "&&":
                    return Convert.ToInt32(Convert.ToBoolean(Opr1) && Convert.ToBoolean(Opr2));
                case "||":
                    return Convert.ToInt32(Convert.ToBoolean(Opr1) || Convert.ToBoolean(Opr2));
                case "&":
                    return (Opr1 & Opr2);
                case "|":
                    return (Opr1 | Opr2);
                case ">>":
                    // C# uses only the low five bits of the shift count, so a shift by 33 acts as
                    // a shift by 1.
                    return (Opr1 >> Opr2);
                case "<<":
                    return (Opr1 << Opr2);
                case "!":
                    return Convert.ToInt32(!Convert.ToBoolean(Opr1));
                case "~":
                    return Convert.ToInt32(~Opr1);
                default:
                    throw new Exception("Operator not supported!");
            }
        }
    }

    /// <summary>
    /// Account groups with their own debit and credit captions; the values are the seeded
    /// AccountGroup IDs (2 Credit Card, 4 Asset, 5 Liability, 6 Investment).
    /// </summary>
    internal enum AccountGroup
    {
        /// <summary>
        /// GetTxnTypeDesc compares against these values, and any other group ID gets the Withdrawal
        /// and Deposit captions.
        /// </summary>
        Credit_Card = 2,
        Property = 4,
        Debt = 5,
        Reserve = 6,
        Insurance = 7
    }

    /// <summary>
    /// AcctBalType of a group: Amount_Owe (Credit Card, Liability) counts its balance as owed.
    /// </summary>
    internal enum AccountBalanceType
    {
        Amount_Owe = 1,
        /// <summary>
        /// GetBalanceType gives +1 for this value, the same as for any value other than Amount_Owe.
        /// </summary>
        Amount_Own = 2
    }
}
