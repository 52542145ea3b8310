/*
 * Runs frmMainMDI's menu and toolbar handlers on a database in a temp folder. Start shows the
 * window with the splash screen off, and handlers are invoked by name through reflection. Run
 * fills any file dialog with a chosen path and answers each message box with Yes, returning the
 * message texts. The tests cover File > New and Save As switching the current database, Verify and
 * Repair on healthy and damaged files, and child-window navigation plus a menu shortcut. Stop
 * disposes the window and turns the splash screen back on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuaraVik.Tests
{
    /// <summary>
    /// The main window's own File, Tools and navigation commands, run through its handlers on a
    /// database in a temp folder (not the program's folder).
    /// </summary>
    [Collection("Database")]
    public class MainWindowTests
    {
        [Fact]
        public void NewCreatesTheDefaultRowsWhereChosenAndSaveAsCopiesAndOpensTheCopy()
        {
            Books.NewDatabase();
            string dir = Path.GetDirectoryName(GlobalVariable.CurrentDB);
            frmMainMDI main = Start();
            try
            {
                string created = Path.Combine(dir, "Created.dat");
                // The save dialog receives the created path and no box appears. The new file
                // becomes current and is seeded with 41 categories, 6 groups and an admin user
                // with an empty password.
                Assert.Empty(Run(created, () => Books.Call(main, "mnuNew_Click", main, EventArgs.Empty)));
                Assert.Equal(created, GlobalVariable.CurrentDB);
                Assert.Equal(41, Convert.ToInt32(Books.Scalar("SELECT COUNT(*) FROM TxnCategory")));
                Assert.Equal(6, Convert.ToInt32(Books.Scalar("SELECT COUNT(*) FROM AccountGroup")));
                Assert.Equal("", Books.Scalar("SELECT Password FROM Users WHERE UserName = 'admin'"));
                // After New, the account summary is the active child window.
                Assert.IsType<frmAccountSummary>(main.ActiveMdiChild);

                Books.Account("Checking", 10);
                Directory.CreateDirectory(Path.Combine(dir, "copies"));
                string copy = Path.Combine(dir, "copies", "Copy.dat");
                // Save As writes into a subfolder. The original file stays on disk, and the copy,
                // holding the one account, becomes the current database.
                Assert.Empty(Run(copy, () => Books.Call(main, "mnuSaveAs_Click", main, EventArgs.Empty)));
                Assert.True(File.Exists(created));
                Assert.Equal(copy, GlobalVariable.CurrentDB);
                Assert.Equal(1, Convert.ToInt32(Books.Scalar("SELECT COUNT(*) FROM Account")));
            }
            finally
            {
                Stop(main);
            }
        }

        [Fact]
        public void VerifyAndRepairWorkOnTheOpenDatabaseBesideIt()
        {
            Books.NewDatabase();
            string dir = Path.GetDirectoryName(GlobalVariable.CurrentDB);
            int acct = Books.Account("Checking", 50);
            Books.Txn(acct, "2026-03-01", -20, "Shop", 3);
            frmMainMDI main = Start();
            try
            {
                // On a healthy file, Verify and Repair each show a single box.
                Assert.Equal(new[] { "Database has been verified and upto date." }, Run(null, () => Books.Call(main, "mnuVerifyDatabase_Click", main, EventArgs.Empty)));
                Assert.Equal(new[] { "Database is upto date." }, Run(null, () => Books.Call(main, "mnuRepairDatabase_Click", main, EventArgs.Empty)));

                // Damage an index page; Repair (answering Yes) rebuilds the file with every row.
                int page = Convert.ToInt32(Books.Scalar("SELECT rootpage FROM sqlite_master WHERE name = 'IDX_TxnMaster_1'"));
                long pageSize = Convert.ToInt64(Books.Scalar("PRAGMA page_size"));
                using (FileStream stream = new FileStream(GlobalVariable.DatabaseFullname, FileMode.Open))
                {
                    // Page n starts (n - 1) × page size bytes into the file, since pages are
                    // numbered from 1.
                    stream.Position = (page - 1) * pageSize;
                    stream.Write(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, 0, 8);
                }
                // Repair asks before removing data. Run answers Yes, and the success message
                // follows.
                Assert.Equal(new[] { "Database has some data problem. Do you want to remove the corrupted data?", "Database has been repaired successfully." },
                    Run(null, () => Books.Call(main, "mnuRepairDatabase_Click", main, EventArgs.Empty)));
                // Current is 50 - 20 = 30, and cleared stays at the opening 50.
                Assert.Equal(new decimal[] { 30, 50 }, Books.Balance(acct));
                // Only the database file remains in its folder, so Repair leaves no working file
                // beside it.
                Assert.Equal(new[] { GlobalVariable.DatabaseFullname }, Directory.GetFiles(dir));
            }
            finally
            {
                Stop(main);
            }
        }

        [Fact]
        public void PreviousAndNextFollowTheOpeningOrderAndShortcutsActOnTheActiveList()
        {
            Books.NewDatabase();
            frmMainMDI main = Start();
            try
            {
                ToolStripItemCollection tools = main.Controls.OfType<ToolStrip>().First(t => t.Name == "toolStrip").Items;
                tools["tbrViewPayees"].PerformClick();
                tools["tbrViewCategories"].PerformClick();
                // The summary opens with the window, and the payee and category lists follow in
                // the order they were opened.
                Assert.Equal(new[] { "frmAccountSummary", "frmPayeeList", "frmTxnCategoryList" }, main.MdiChildren.Select(f => f.Name));
                Assert.True(tools["tbrPrevious"].Enabled);
                // On the last-opened child, Previous is enabled and Next is not.
                Assert.False(tools["tbrNext"].Enabled);

                tools["tbrPrevious"].PerformClick();
                Assert.IsType<frmPayeeList>(main.ActiveMdiChild);
                tools["tbrPrevious"].PerformClick();
                Assert.IsType<frmAccountSummary>(main.ActiveMdiChild);
                // On the first child, Previous turns off and Next turns on.
                Assert.False(tools["tbrPrevious"].Enabled);
                Assert.True(tools["tbrNext"].Enabled);
                tools["tbrNext"].PerformClick();
                Assert.IsType<frmPayeeList>(main.ActiveMdiChild);

                // F5 reloads the active list.
                Books.Payee("Gas Co");
                // The payee was added after the list loaded, so it appears only once F5 reloads
                // the list.
                Shortcut(main, Keys.F5).PerformClick();
                Assert.Equal(1, ((DataGridView)main.ActiveMdiChild.Controls.Find("dataGrid", true)[0]).Rows.Count);
            }
            finally
            {
                Stop(main);
            }
        }

        private static frmMainMDI Start()
        {
            GlobalVariable.ShowSplash = false;
            frmMainMDI main = new frmMainMDI(false);
            Assert.Empty(Run(null, main.Show));
            return main;
        }

        private static void Stop(frmMainMDI main)
        {
            main.Dispose();
            GlobalVariable.ShowSplash = true;
        }

        private static ToolStripMenuItem Shortcut(frmMainMDI main, Keys keys)
        {
            // Walks the whole menu tree with a stack and returns the first item whose ShortcutKeys
            // match. Items that are not menu items, such as separators, are skipped, and an
            // ArgumentException is thrown when nothing matches.
            Stack<ToolStripItem> items = new Stack<ToolStripItem>(main.MainMenuStrip.Items.Cast<ToolStripItem>());
            while (items.Count > 0)
            {
                ToolStripMenuItem item = items.Pop() as ToolStripMenuItem;
                if (item == null)
                    continue;
                if (item.ShortcutKeys == keys)
                    return item;
                foreach (ToolStripItem child in item.DropDownItems)
                    items.Push(child);
            }
            throw new ArgumentException(keys.ToString());
        }

        /// <summary>
        /// Runs action; a file dialog it opens gets path and is confirmed, and each message box is
        /// answered Yes (or closed). Returns the messages shown.
        /// </summary>
        private static List<string> Run(string path, Action action)
        {
            return Books.Answering(action, "Yes", f =>
            {
                // Only the common file dialog is answered; any other modal form is left open.
                if (f.GetType().Name != "DialogForm")
                    return;
                // The editable combo is the file-name box, and the Save or Open button is found by
                // its text with the & accelerator removed.
                f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                f.Controls.OfType<Button>().First(b => new[] { "Save", "Open" }.Contains(b.Text.Replace("&", ""))).PerformClick();
            });
        }
    }
}
