using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuaraVik;
using QuaraVik.DataMgr;
using Xunit;

namespace QuaraVik.Tests
{
    /// <summary>
    /// A fresh database in a temp folder with helpers that enter rows as the register does, and
    /// helpers that drive the program's forms.
    /// </summary>
    internal static class Books
    {
        /// <summary>
        /// Creates the database as the program does and makes it the open one; path defaults to a
        /// new temp folder.
        /// </summary>
        internal static void NewDatabase(string path = null)
        {
            if (path == null)
            {
                string dir = Path.Combine(Path.GetTempPath(), "qv-reg-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                path = Path.Combine(dir, "books.sdf");
            }
            GlobalVariable.IsIntegrated = false;
            GlobalVariable.CurrentDB = path;
            Database db = new Database(path);
            db.Create(path);
            db.Dispose();
        }

        internal static int Account(string name, decimal opening)
        {
            using (Account accounts = new Account())
            {
                AccountRecord record = new AccountRecord();
                record.AcctName = name;
                record.AcctGrpID = 1;
                record.OpeningBal = opening;
                record.AcctNbr = record.BankName = record.CcyCode = record.Phone = record.Notes = record.Icon = "";
                record.IncludeInTotal = true;
                record.ModifiedDate = DateTime.Now.ToString();
                return accounts.Insert(ref record);
            }
        }

        internal static int Payee(string name)
        {
            if (name.Length == 0)
                return 0;
            using (Payee payees = new Payee())
            {
                int id = payees.GetPayeeID(name);
                if (id > 0)
                    return id;
                PayeeRecord record = new PayeeRecord();
                record.PayeeName = name;
                record.Notes = "";
                record.ModifiedDate = DateTime.Now.ToString();
                return payees.Insert(ref record);
            }
        }

        /// <summary>
        /// Split lines in order; the second only when amount2 is given.
        /// </summary>
        internal static ArrayList Split(int cat1, decimal amount1, int cat2 = 0, decimal amount2 = 0)
        {
            ArrayList splits = new ArrayList();
            TxnSplitRecord line = new TxnSplitRecord();
            line.Notes = "";
            line.TxnCatID = cat1;
            line.Amount = amount1;
            splits.Add(line);
            line.TxnCatID = cat2;
            line.Amount = amount2;
            if (amount2 != 0)
                splits.Add(line);
            return splits;
        }

        /// <summary>
        /// Enters a transaction as the detail dialog saves it: the sign picks the type, the amount is
        /// unsigned, a category at or above StartingAcctID is a transfer.
        /// </summary>
        internal static int Txn(int acct, string date, decimal amount, string payee, int cat, int status = 0, ArrayList splits = null)
        {
            TxnMasterRecord record = new TxnMasterRecord();
            record.TxnAcctID = acct;
            record.TxnDate = DateTime.Parse(date).ToString("d");
            record.TxnTypeID = amount < 0 ? (int)GlobalVariable.TxnType.Debit : (int)GlobalVariable.TxnType.Credit;
            record.TxnAmount = Math.Abs(amount);
            record.TxnPayeeID = Payee(payee);
            record.TxnCatID = cat;
            record.StatusID = status;
            record.TxnRefNbr = record.Notes = "";
            record.ModifiedDate = DateTime.Now.ToString();
            using (TxnMaster txn = new TxnMaster())
                return txn.Insert(ref record, splits);
        }

        /// <summary>
        /// Stored current and cleared balance; each must equal the one recomputed from the rows.
        /// </summary>
        internal static decimal[] Balance(int acct)
        {
            SqlCeDataReader dr = null;
            using (TxnMaster txn = new TxnMaster())
            {
                txn.GetBalanceAsOf(acct, "", ref dr);
                Assert.True(dr.Read());
                decimal[] stored = new decimal[] { (decimal)dr["CompleteCurrentBal"], (decimal)dr["CompleteClearedBal"] };
                Assert.Equal(new decimal[] { (decimal)dr["CurrentBal"], (decimal)dr["ClearedBal"] }, stored);
                dr.Close();
                return stored;
            }
        }

        internal static object Scalar(string sql)
        {
            Database db = new Database();
            db.Open();
            try
            {
                SqlCeCommand cmd = new SqlCeCommand(sql, db.Connection);
                return cmd.ExecuteScalar();
            }
            finally
            {
                db.Dispose();
            }
        }

        internal static int Count(int acct = 0)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM TxnMaster" + (acct > 0 ? " WHERE TxnAcctID = " + acct : "")));
        }

        internal static object Call(object target, string method, params object[] args)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (m.Name == method && m.GetParameters().Length == args.Length && (args.Length == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])))
                    return m.Invoke(target, args);
            throw new MissingMethodException(method);
        }

        internal static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Lets the window thread run, up to five seconds, until done holds.
        /// </summary>
        internal static void Until(Func<bool> done)
        {
            for (int wait = 0; wait < 50 && !done(); wait++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Runs action while answering the modal forms it shows: a message box gets the given
        /// button (or is closed when it has none), any other modal form goes to other. Forms that
        /// are not modal are left alone. Returns the messages shown.
        /// </summary>
        internal static List<string> Answering(Action action, string button, Action<Form> other = null)
        {
            List<string> messages = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in new ArrayList(Application.OpenForms))
                {
                    if (!f.Modal || !f.Visible || f.DialogResult != DialogResult.None)
                        continue;
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)Field(f, "msgbox_text"));
                        Button answer = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                        if (answer != null)
                            answer.PerformClick();
                        else
                            f.Close();
                    }
                    else if (other != null)
                        other(f);
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return messages;
        }

        /// <summary>
        /// Runs the register's own import of a file; the preview dialog it opens is confirmed with
        /// its Import button as soon as it shows.
        /// </summary>
        internal static void ImportAndSave(frmTxnMasterSummary register, string importMethod, string file)
        {
            Answering(() => Call(register, importMethod, file), "OK", f => Find<Button>(f, "cmdSave").PerformClick());
        }
    }
}
