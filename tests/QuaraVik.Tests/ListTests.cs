/*
 * Drives the list and detail forms against a new database made for each test. Forms are shown and
 * saved through their cmdSave buttons, and message boxes are answered and their texts checked.
 * Results are read back through the data classes or from the forms' grids. The tests cover
 * duplicate and blank names, balances following an edited opening balance, group subtotal rows,
 * payee purging and in-use protection, category parents and budget type, and printing a list as
 * HTML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuaraVik;
using QuaraVik.DataMgr;
using Xunit;

namespace QuaraVik.Tests
{
    public class ListTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own database file.
        /// </summary>
        public ListTests()
        {
            Books.NewDatabase();
        }

        [Fact]
        public void AccountIsAddedEditedAndDeletedWithItsBalances()
        {
            frmAccountDetail form = Show(new frmAccountDetail());
            Books.Find<TextBox>(form, "txtAcctName").Text = "Visa";
            ComboBox cbo = Books.Find<ComboBox>(form, "cboAcctGrp");
            // GetSelectedIndex finds the combo entry by its text, and Credit Card is stored as
            // group 2, as checked below.
            cbo.SelectedIndex = QuaraVik.Common.GetSelectedIndex(cbo, "Credit Card");
            Books.Find<TextBox>(form, "txtOpeningBal").Text = "100.00";
            Click(form);
            // Saving a new account sets AcctID on the form to the inserted ID.
            int acctID = form.AcctID;
            Assert.True(acctID >= GlobalVariable.StartingAcctID);

            form = Show(new frmAccountDetail());
            Books.Find<TextBox>(form, "txtAcctName").Text = "VISA";
            // The name check ignores case, so "VISA" clashes with "Visa". The save is refused and
            // AcctID stays 0.
            Assert.Equal(new[] { "Account 'VISA' already exists." }, Books.Answering(() => Click(form), "OK"));
            Assert.Equal(0, form.AcctID);
            // A name of one space counts as no name.
            Books.Find<TextBox>(form, "txtAcctName").Text = " ";
            Assert.Equal(new[] { "Please enter a valid account name." }, Books.Answering(() => Click(form), "OK"));

            form = Show(new frmAccountDetail(), acctID);
            Assert.Equal("Visa", Books.Find<TextBox>(form, "txtAcctName").Text);
            // The opening balance accepts a thousands separator.
            Books.Find<TextBox>(form, "txtOpeningBal").Text = "1,150.00";
            Click(form);
            AccountRecord record = new AccountRecord();
            using (Account accounts = new Account())
            {
                Assert.True(accounts.GetRow(ref record, acctID));
            }
            Assert.Equal(2, record.AcctGrpID);
            Assert.Equal(1150m, record.ClearedBal);
            // With no transactions, both stored balances follow the edited opening balance of
            // 1150.
            Assert.Equal(1150m, record.CurrentBal);

            frmAccountSummary list = Show(new frmAccountSummary());
            DataGridView grid = Books.Find<DataGridView>(list, "dataGrid");
            Assert.Equal(2, grid.Rows.Count);                      // the account and its group's subtotal
            Assert.Equal(1150m, grid.Rows[1].Cells["CurrentBal"].Value);
            Assert.Equal("1,150.00", Books.Find<Label>(list, "lblCurrentTot").Text);
            // Confirming with Yes removes the account, and the grid empties, so no subtotal row is
            // left for a group without accounts.
            Books.Answering(list.Delete, "Yes");
            Assert.Equal(0, grid.Rows.Count);

            // Two groups: the first group's subtotal row leaves the rows above it free to scroll.
            Books.Account("Wallet", 0);
            // Account returns the new ID, so the Cash account is created and moved into group 2 in
            // one line. Wallet stays in group 1.
            Books.Scalar("UPDATE Account SET AcctGrpID = 2 WHERE AcctID = " + Books.Account("Cash", 0));
            list.LoadRecords();
            // Two accounts plus the subtotal row of each of the two groups.
            Assert.Equal(4, grid.Rows.Count);
            Assert.DoesNotContain(grid.Rows.Cast<DataGridViewRow>(), r => r.Frozen);
        }

        [Fact]
        public void PayeeInUseIsKeptAndUnusedOnesArePurged()
        {
            int used = AddPayee("Gas Co");
            AddPayee("Corner Shop");
            frmPayeeDetail form = Show(new frmPayeeDetail());
            Books.Find<TextBox>(form, "txtPayeeName").Text = "gas co";
            Assert.Equal(new[] { "Payee 'gas co' already exists." }, Books.Answering(() => Click(form), "OK"));
            Books.Find<TextBox>(form, "txtPayeeName").Text = "";
            Assert.Equal(new[] { "Please enter a valid payee." }, Books.Answering(() => Click(form), "OK"));
            Assert.NotEqual(DialogResult.OK, form.DialogResult);

            // The transaction puts Gas Co in use, which the unused filter, the purge and Delete
            // below all depend on.
            Books.Txn(Books.Account("Checking", 0), DateTime.Today.ToString("d"), -10, "Gas Co", 1);

            frmPayeeList list = Show(new frmPayeeList());
            DataGridView grid = Books.Find<DataGridView>(list, "dataGrid");
            Books.Find<CheckBox>(list, "chkUnused").Checked = true;
            Books.Find<Button>(list, "cmdRefresh").PerformClick();
            Assert.Equal(1, grid.Rows.Count);                      // only Corner Shop is unused
            Books.Find<CheckBox>(list, "chkUnused").Checked = false;
            Books.Find<Button>(list, "cmdRefresh").PerformClick();
            // Purge, confirmed with Yes, removes the unused Corner Shop and keeps Gas Co.
            Books.Answering(() => Books.Find<ToolStrip>(list, "toolStrip1").Items["tbrPurge"].PerformClick(), "Yes");
            Assert.Equal(1, grid.Rows.Count);
            Assert.Equal("Gas Co", grid.Rows[0].Cells[1].Value);
            Books.Find<CheckBox>(list, "chkUnused").Checked = true;
            Books.Find<Button>(list, "cmdRefresh").PerformClick();
            // The key handler is called directly with Enter while the grid is empty, and it must
            // not throw.
            Books.Call(list, "dataGrid_KeyDown", grid, new KeyEventArgs(Keys.Return));   // Enter on the empty list
            using (Payee payees = new Payee())
            {
                // Deleting a payee referenced by a transaction throws with a message mentioning
                // that it is being used.
                Exception ex = Assert.Throws<Exception>(() => payees.Delete(used));
                Assert.Contains("being used", ex.Message);
            }
        }

        [Fact]
        public void SubCategoryTakesItsParentAndBlocksItsDeletion()
        {
            int parentID = AddCategory("Hobby", "--None--", true);
            int childID = AddCategory("Models", "Hobby", false);
            // Alpha is added after Models, so the order checked below shows children sorted by
            // name rather than by insertion.
            AddCategory("Alpha", "Hobby", false);

            TxnCategoryRecord record = new TxnCategoryRecord();
            using (TxnCategory categories = new TxnCategory())
            {
                Assert.True(categories.GetRow(ref record, childID));
                // Deleting a category is refused while it has children.
                Exception ex = Assert.Throws<Exception>(() => categories.Delete(parentID, 0));
                Assert.Equal("This category has some sub categories.", ex.Message);
            }
            Assert.Equal(parentID, record.ParentTxnCatID);
            // Models was saved with Income unchecked, yet it carries its parent's Income budget
            // type.
            Assert.Equal((int)BudgetType.Income, record.BudgetType);

            frmTxnCategoryDetail form = Show(new frmTxnCategoryDetail());
            Books.Find<TextBox>(form, "txtTxnCatName").Text = "HOBBY";
            // Names are unique per level and the check ignores case, so a top-level "HOBBY"
            // clashes with "Hobby".
            Assert.Equal(new[] { "Category 'HOBBY' already exists at the same level." }, Books.Answering(() => Click(form), "OK"));

            frmTxnCategoryList list = Show(new frmTxnCategoryList());
            Books.Find<RadioButton>(list, "rbIncome").Checked = true;
            Books.Find<Button>(list, "cmdRefresh").PerformClick();
            DataGridView grid = Books.Find<DataGridView>(list, "dataGrid");
            List<object> names = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["TxnCatName"].Value).ToList();
            // GetRange from Hobby's position takes exactly the parent and the next two rows.
            Assert.Equal(new object[] { "Hobby", "Hobby->Alpha", "Hobby->Models" }, names.GetRange(names.IndexOf("Hobby"), 3));   // the parent, then its children by name
        }

        [Fact]
        public void PrintWritesTheListAsHtml()
        {
            AddPayee("Gas Co");
            AddPayee("Tom & Jerry");
            frmPayeeList list = Show(new frmPayeeList());
            string file = GlobalVariable.TempPath + "Payee List.html";
            File.Delete(file);

            // The report goes to TempPath as "Payee List.html".
            Books.Answering(list.Print, "OK");                     // a box only when no browser opens it

            string html = File.ReadAllText(file);
            Assert.Contains("<style", html);
            Assert.Contains("<TD >Gas Co</TD>", html);
            // Cell text is HTML-escaped, with & written as &amp;.
            Assert.Contains("<TD >Tom &amp; Jerry</TD>", html);
        }

        private static int AddPayee(string name)
        {
            frmPayeeDetail form = Show(new frmPayeeDetail());
            Books.Find<TextBox>(form, "txtPayeeName").Text = name;
            Click(form);
            // After a save, ListItem holds the new payee's name as its text and the payee's ID as
            // its value.
            Assert.Equal(name, form.ListItem.Text);
            Assert.Equal(form.PayeeID, form.ListItem.Value);
            return form.PayeeID;
        }

        private static int AddCategory(string name, string parent, bool income)
        {
            frmTxnCategoryDetail form = Show(new frmTxnCategoryDetail());
            Books.Find<TextBox>(form, "txtTxnCatName").Text = name;
            Books.Find<RadioButton>(form, "rbIncome").Checked = income;
            ComboBox cbo = Books.Find<ComboBox>(form, "cboParentTxnCat");
            cbo.SelectedIndex = QuaraVik.Common.GetSelectedIndex(cbo, parent);
            Click(form);
            Assert.True(form.TxnCatID > 0);
            return form.TxnCatID;
        }

        /// <summary>
        /// Only frmAccountDetail takes an ID before it is shown, and 0 opens a new record. Every
        /// form must load without showing any message box.
        /// </summary>
        private static T Show<T>(T form, int id = 0) where T : Form
        {
            if (form is frmAccountDetail)
                (form as frmAccountDetail).AcctID = id;
            Assert.Empty(Books.Answering(form.Show, "OK"));        // loads without an error box
            return form;
        }

        private static void Click(Form form)
        {
            Books.Find<Button>(form, "cmdSave").PerformClick();
        }
    }
}
