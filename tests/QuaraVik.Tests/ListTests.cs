using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuaraVik;
using QuaraVik.DataMgr;
using Xunit;

namespace QuaraVik.Tests
{
    public class ListTests
    {
        public ListTests()
        {
            string path = Path.Combine(Path.GetTempPath(), "qv-list-" + Guid.NewGuid().ToString("N") + ".sdf");
            GlobalVariable.IsIntegrated = false;
            GlobalVariable.CurrentDB = path;
            Database db = new Database(path);
            db.Create(path);
            db.Dispose();
        }

        [Fact]
        public void AccountIsAddedEditedAndDeletedWithItsBalances()
        {
            frmAccountDetail form = Show(new frmAccountDetail());
            Find<TextBox>(form, "txtAcctName").Text = "Visa";
            ComboBox cbo = Find<ComboBox>(form, "cboAcctGrp");
            cbo.SelectedIndex = QuaraVik.Common.GetSelectedIndex(cbo, "Credit Card");
            Find<TextBox>(form, "txtOpeningBal").Text = "100.00";
            Click(form);
            int acctID = form.AcctID;
            Assert.True(acctID >= GlobalVariable.StartingAcctID);

            form = Show(new frmAccountDetail());
            Find<TextBox>(form, "txtAcctName").Text = "VISA";
            Assert.Equal("Account 'VISA' already exists.", Answer("OK", () => Click(form)));
            Assert.Equal(0, form.AcctID);
            Find<TextBox>(form, "txtAcctName").Text = " ";
            Assert.Equal("Please enter a valid account name.", Answer("OK", () => Click(form)));

            form = Show(new frmAccountDetail(), acctID);
            Assert.Equal("Visa", Find<TextBox>(form, "txtAcctName").Text);
            Find<TextBox>(form, "txtOpeningBal").Text = "1,150.00";
            Click(form);
            AccountRecord record = new AccountRecord();
            using (Account accounts = new Account())
            {
                Assert.True(accounts.GetRow(ref record, acctID));
            }
            Assert.Equal(2, record.AcctGrpID);
            Assert.Equal(1150m, record.ClearedBal);
            Assert.Equal(1150m, record.CurrentBal);

            frmAccountSummary list = Show(new frmAccountSummary());
            DataGridView grid = Find<DataGridView>(list, "dataGrid");
            Assert.Equal(2, grid.Rows.Count);                      // the account and its group's subtotal
            Assert.Equal(1150m, grid.Rows[1].Cells["CurrentBal"].Value);
            Assert.Equal("1,150.00", Find<Label>(list, "lblCurrentTot").Text);
            Answer("Yes", list.Delete);
            Assert.Equal(0, grid.Rows.Count);
        }

        [Fact]
        public void PayeeInUseIsKeptAndUnusedOnesArePurged()
        {
            int used = AddPayee("Gas Co");
            AddPayee("Corner Shop");
            frmPayeeDetail form = Show(new frmPayeeDetail());
            Find<TextBox>(form, "txtPayeeName").Text = "gas co";
            Assert.Equal("Payee 'gas co' already exists.", Answer("OK", () => Click(form)));
            Find<TextBox>(form, "txtPayeeName").Text = "";
            Assert.Equal("Please enter a valid payee.", Answer("OK", () => Click(form)));
            Assert.NotEqual(DialogResult.OK, form.DialogResult);

            int acctID;
            using (Account accounts = new Account())
            {
                AccountRecord acct = new AccountRecord();
                acct.AcctName = "Checking";
                acct.AcctGrpID = 1;
                acctID = accounts.Insert(ref acct);
            }
            TxnMasterRecord txn = new TxnMasterRecord();
            txn.TxnAcctID = acctID;
            txn.TxnRefNbr = txn.Notes = "";
            txn.TxnDate = DateTime.Today.ToShortDateString();
            txn.TxnTypeID = (int)GlobalVariable.TxnType.Debit;
            txn.TxnPayeeID = used;
            txn.TxnAmount = 10;
            txn.TxnCatID = 1;
            txn.ModifiedDate = DateTime.Now.ToString();
            using (TxnMaster txns = new TxnMaster())
            {
                txns.Insert(ref txn, null);
            }

            frmPayeeList list = Show(new frmPayeeList());
            DataGridView grid = Find<DataGridView>(list, "dataGrid");
            Find<CheckBox>(list, "chkUnused").Checked = true;
            Find<Button>(list, "cmdRefresh").PerformClick();
            Assert.Equal(1, grid.Rows.Count);                      // only Corner Shop is unused
            Find<CheckBox>(list, "chkUnused").Checked = false;
            Find<Button>(list, "cmdRefresh").PerformClick();
            Answer("Yes", () => Find<ToolStrip>(list, "toolStrip1").Items["tbrPurge"].PerformClick());
            Assert.Equal(1, grid.Rows.Count);
            Assert.Equal("Gas Co", grid.Rows[0].Cells[1].Value);
            using (Payee payees = new Payee())
            {
                Exception ex = Assert.Throws<Exception>(() => payees.Delete(used));
                Assert.Contains("being used", ex.Message);
            }
        }

        [Fact]
        public void SubCategoryTakesItsParentAndBlocksItsDeletion()
        {
            int parentID = AddCategory("Hobby", "--None--", true);
            int childID = AddCategory("Models", "Hobby", false);

            TxnCategoryRecord record = new TxnCategoryRecord();
            using (TxnCategory categories = new TxnCategory())
            {
                Assert.True(categories.GetRow(ref record, childID));
                Exception ex = Assert.Throws<Exception>(() => categories.Delete(parentID, 0));
                Assert.Equal("This category has some sub categories.", ex.Message);
            }
            Assert.Equal(parentID, record.ParentTxnCatID);
            Assert.Equal((int)BudgetType.Income, record.BudgetType);

            frmTxnCategoryDetail form = Show(new frmTxnCategoryDetail());
            Find<TextBox>(form, "txtTxnCatName").Text = "HOBBY";
            Assert.Equal("Category 'HOBBY' already exists at the same level.", Answer("OK", () => Click(form)));

            frmTxnCategoryList list = Show(new frmTxnCategoryList());
            Find<RadioButton>(list, "rbIncome").Checked = true;
            Find<Button>(list, "cmdRefresh").PerformClick();
            DataGridView grid = Find<DataGridView>(list, "dataGrid");
            Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => "Hobby->Models".Equals(r.Cells["TxnCatName"].Value));
        }

        [Fact]
        public void PrintWritesTheListAsHtml()
        {
            AddPayee("Gas Co");
            AddPayee("Tom & Jerry");
            frmPayeeList list = Show(new frmPayeeList());
            string file = GlobalVariable.TempPath + "Payee List.html";
            File.Delete(file);

            Answer("OK", list.Print);                               // a box only when no browser opens it

            string html = File.ReadAllText(file);
            Assert.Contains("<style", html);
            Assert.Contains("<TD >Gas Co</TD>", html);
            Assert.Contains("<TD >Tom &amp; Jerry</TD>", html);
        }

        private static int AddPayee(string name)
        {
            frmPayeeDetail form = Show(new frmPayeeDetail());
            Find<TextBox>(form, "txtPayeeName").Text = name;
            Click(form);
            Assert.Equal(name, form.ListItem.Text);
            Assert.Equal(form.PayeeID, form.ListItem.Value);
            return form.PayeeID;
        }

        private static int AddCategory(string name, string parent, bool income)
        {
            frmTxnCategoryDetail form = Show(new frmTxnCategoryDetail());
            Find<TextBox>(form, "txtTxnCatName").Text = name;
            Find<RadioButton>(form, "rbIncome").Checked = income;
            ComboBox cbo = Find<ComboBox>(form, "cboParentTxnCat");
            cbo.SelectedIndex = QuaraVik.Common.GetSelectedIndex(cbo, parent);
            Click(form);
            Assert.True(form.TxnCatID > 0);
            return form.TxnCatID;
        }

        private static T Show<T>(T form, int id = 0) where T : Form
        {
            if (form is frmAccountDetail)
                (form as frmAccountDetail).AcctID = id;
            Assert.Null(Answer("OK", form.Show));                  // loads without an error box
            return form;
        }

        private static void Click(Form form)
        {
            Find<Button>(form, "cmdSave").PerformClick();
        }

        /// <summary>
        /// Runs action, answering every message box it shows with the given button (closing any
        /// box without it), and returns the first box's message, or null when none showed.
        /// </summary>
        private static string Answer(string button, Action action)
        {
            string text = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null)
                    return;
                if (text == null)
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                Button answer = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                if (answer != null)
                    answer.PerformClick();
                else
                    box.Close();
            };
            timer.Start();
            action();
            timer.Dispose();
            return text;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
    }
}
