/*
 * Manages transaction categories on a small-screen form: a list panel shows every category, with
 * sub categories (those with a nonzero parent id) indented, and an edit panel takes a name and a
 * main category. Two soft-key items change role with the mode: New becomes Save and Close becomes
 * Cancel, set by EnableEdit, and the click handlers branch on that text. Saves and deletes go
 * through a TxnCategory object, after which the list is rebuilt from GetCategoryTree. The
 * main-category combo is refilled only when _ReloadParent marks it stale. Closing hands the
 * focused row's id back in SelectedCategoryId.
 */
#region -- Using

using System;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using WeltaDor.WM.Controls;
using QuaraVik.DataMgr;

#endregion

namespace QuaraVik
{
    public class frmCategory : Form
    {
        /// <summary>
        /// Subitem indexes in each list row: name, id, parent id; only name and id have column
        /// headers, so the parent id travels as an extra subitem.
        /// </summary>
        private const int COL_CAT_NAME = 0;
        private const int COL_CAT_ID = 1;
        private const int COL_PARENT_ID = 2;
        /// <summary>
        /// Set only by the constructor that takes a parent; the default constructor leaves it null.
        /// </summary>
        private Form ParentForm;

        // Have to add new or edit existing category.  True for add new, false for edit
        private bool mbAddNew;
        /// <summary>
        /// Id of the category being edited, 0 while adding; PopulateCategory refocuses the row with
        /// this id, and PopulateParentCategory leaves it out of the combo so a category cannot
        /// become its own main category.
        /// </summary>
        private int _TxnCatID;
        /// <summary>
        /// Parent id the edited category had when editing began, 0 for a main category or a new
        /// entry; mnuSave compares it with the chosen parent to decide whether the combo is stale.
        /// </summary>
        private int _ParentTxnCatID;
        /// <summary>
        /// Read by the caller after the form closes with OK; stays 0 when no row had focus.
        /// </summary>
        public int SelectedCategoryId = 0;
        /// <summary>
        /// Starts true so the first New or Edit fills the combo; PopulateParentCategory clears it
        /// only after a complete fill.
        /// </summary>
        private bool _ReloadParent = true;
        private System.ComponentModel.IContainer components;

        #region -- Constructor

        public frmCategory()
        {
            this.InitializeComponent();
        }

        public frmCategory(Form parent)
        {

            this.InitializeComponent();

            // Initialize variables
            this.ParentForm = parent;

            // Sizes for the device's working area: the edit panel sits against the bottom edge and
            // starts hidden, while the list panel covers the whole area, so the edit panel
            // overlaps it when shown.
            int iFormHeight, iFormWidth;
            iFormHeight = Screen.PrimaryScreen.WorkingArea.Height;
            iFormWidth = Screen.PrimaryScreen.WorkingArea.Width;
            panelEdit.Top = iFormHeight - panelEdit.Height;
            panelEdit.Visible = false;
            panelMain.Bounds = new Rectangle(0, 0, iFormWidth, iFormHeight);

            // Stretches the name column to the list width less 10 pixels; the id column keeps
            // width 0 and stays out of view.
            ListCategories.Columns[0].Width = ListCategories.Width - 10;

            this.SetFont(FontSize.Medium);
        }

        #endregion

        #region -- Methods: SetFont()
        // Set Font
        private void SetFont(FontSize fontSize)
        {
            // Starts at 10 so an unmatched FontSize value gives the medium size; Small, Medium and
            // Large map to 9, 10 and 11 points in the list's current font family.
            int Size = 10;
            Font font;

            switch (fontSize)
            {
                case FontSize.Small:
                    Size = 9;
                    break;

                case FontSize.Medium:
                    Size = 10;
                    break;

                case FontSize.Large:
                    Size = 11;
                    break;
            }

            font = new Font(ListCategories.Font.Name, Size, FontStyle.Regular);
            ListCategories.Font = font;
        }

        /// <summary>
        /// The name box lives on the edit panel, which is shown only while mnuSave reads Save, so
        /// Enter here stores the category.
        /// </summary>
        private void TxtCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == (Keys.Return))
            {
                mnuSave_Click(sender, e);                
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter edits the focused row, or with no focused row runs the New/Save item, which in
        /// list mode opens a blank entry. Up on the first row wraps to the last and Down on the
        /// last wraps to the first; Handled keeps the list from moving focus a second time.
        /// </summary>
        private void ListCategories_KeyDown(object sender, KeyEventArgs e)
        {
            // @ Fix for circular scroll

            int Total = ListCategories.Items.Count;

            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (ListCategories.FocusedItem != null)
                        mnuEdit_Click(sender, e);
                    else
                        mnuSave_Click(sender, e);
                    e.Handled = true;
                    break;

                case Keys.Up:
                    // With 5 rows, Up while row 0 has focus moves focus and selection to row 4 and
                    // scrolls it into view; the Total > 0 test guards the index on an empty list.
                    if (Total > 0 && ListCategories.Items[0].Focused == true)
                    {
                        // Scrooll to End
                        ListCategories.Items[Total - 1].Focused = true;
                        ListCategories.Items[Total - 1].Selected = true;
                        ListCategories.EnsureVisible(Total - 1);
                        e.Handled = true;
                    }

                    break;
                case Keys.Down:
                    if (Total > 0 && ListCategories.Items[Total - 1].Focused == true)
                    {
                        // Scroll to TOP
                        ListCategories.Items[0].Focused = true;
                        ListCategories.Items[0].Selected = true;
                        ListCategories.EnsureVisible(0);
                        e.Handled = true;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// In list mode the item reads Close: the focused row's id is returned and setting
        /// DialogResult ends a form shown with ShowDialog. In edit mode it reads Cancel and goes
        /// back to the list without saving; the edit fields keep their text until the next New or
        /// Edit.
        /// </summary>
        private void mnuClose_Click(object sender, EventArgs e)
        {
            if (mnuClose.Text == "Close")
            {
                // Return
                if (ListCategories.FocusedItem != null)
                {
                    this.SelectedCategoryId =
                        Convert.ToInt32(ListCategories.FocusedItem.SubItems[COL_CAT_ID].Text);
                }
                this.DialogResult = DialogResult.OK;

            }
            else
            {
                // Cancel
                EnableEdit(false);
                ListCategories.Focus();
            }
        }

        // Menu
        private void mnuEdit_Click(object sender, EventArgs e)
        {
            // Does nothing when no row has focus. The name is trimmed to drop the indent
            // PopulateCategory adds to sub categories.
            if (ListCategories.FocusedItem != null)
            {
                this.mbAddNew = false;
                this.TxtCategory.Text = ListCategories.FocusedItem.Text.Trim();
                // _TxnCatID must be set before PopulateParentCategory runs, so the edited category
                // is left out of the parent choices.
                this._TxnCatID =
                    Convert.ToInt32(ListCategories.FocusedItem.SubItems[COL_CAT_ID].Text);
                this._ParentTxnCatID =
                    Convert.ToInt32(ListCategories.FocusedItem.SubItems[COL_PARENT_ID].Text);

                // Refreshes the parent list when main categories may have changed since it was
                // last built, or when a main category is edited and must be left out of it.
                if (_ReloadParent || _ParentTxnCatID == 0)
                {
                    PopulateParentCategory(null);
                    // A list that leaves out a main category is rebuilt before the next New or Edit.
                    if (_ParentTxnCatID == 0)
                        _ReloadParent = true;
                }
                // Picks the combo entry matching the stored parent id; the --None-- entry carries
                // the value 0 for main categories.
                cboMainCategory.SelectedIndex =
                    Common.GetSelectedIndex(cboMainCategory, _ParentTxnCatID);
                                
                LblTitle.Text = "Edit Category";
                EnableEdit(true);
            }
        }

        // Menu
        private void mnuDelete_Click(object sender, EventArgs e)
        {
            if (ListCategories.FocusedItem == null)
            {
                return;
            }
            // Both ids are read before the prompt; the parent id is passed to Delete and also
            // decides whether the combo goes stale.
            int TxnCatID = Convert.ToInt32(ListCategories.FocusedItem.SubItems[COL_CAT_ID].Text);
            int ParentTxnCatID = Convert.ToInt32(ListCategories.FocusedItem.SubItems[COL_PARENT_ID].Text);

            // Button2 makes No the default answer, so a stray Enter does not delete.
            if (MessageBox.Show("Are you sure you want to delete the category '" + ListCategories.FocusedItem.Text.Trim() + "'?", GlobalVariable.ApplicationName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TxnCategory clsTxnCategory = null;

                try
                {
                    clsTxnCategory = new TxnCategory();

                    // The row is removed only when Delete reports success; a false return leaves
                    // the list as it was and shows no message.
                    if (clsTxnCategory.Delete(TxnCatID, ParentTxnCatID) == true)
                    {
                        ListCategories.Items.Remove(ListCategories.FocusedItem);
                    }

                    // Whatever row still holds focus is selected as well, so the highlight matches
                    // the focus.
                    if (ListCategories.FocusedItem != null)
                    {
                        ListCategories.FocusedItem.Selected = true;
                    }
                    // Deleting a main category changes the set of entries the combo should offer.
                    if (ParentTxnCatID == 0)
                    {
                        _ReloadParent = true;
                    }
                }

                catch (Exception ex)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(ex.Message, "Delete", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }

                finally
                {
                    if (clsTxnCategory != null)
                        clsTxnCategory.Dispose();

                    Cursor.Current = Cursors.Default;
                }
            }
            finally
            {
                // Runs whether or not the delete worked, so an emptied list turns Edit and Delete
                // off.
                if (ListCategories.Items.Count <= 0)
                {
                    mnuEdit.Enabled = false;
                    mnuDelete.Enabled = false;
                }
            }
        }

        // Menu
        private void mnuSave_Click(object sender, EventArgs e)
        {
            // In list mode (text New) it resets the fields and ids to 0, refills the combo if
            // stale and opens the edit panel; in edit mode (text Save) it validates and stores the
            // category.
            if (mnuSave.Text == "New")
            {
                mbAddNew = true;
                TxtCategory.Text = string.Empty;
                this._TxnCatID = 0;
                this._ParentTxnCatID = 0;

                if (_ReloadParent)
                {
                    PopulateParentCategory(null);
                }
                // Index 0 is the --None-- entry PopulateParentCategory adds first, so a new
                // category starts as a main category.
                cboMainCategory.SelectedIndex = 0;
                LblTitle.Text = "New Category";
                EnableEdit(true);
            }
            else
            {
            // An empty or whitespace-only name keeps the edit panel open with focus on the name
            // box.
            if (TxtCategory.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Please enter a name for new category!", GlobalVariable.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                TxtCategory.Focus();
                return;
            }

                Cursor.Current = Cursors.WaitCursor;
                    TxnCategoryRecord category = new TxnCategoryRecord();
                TxnCategory clsTxnCategory = null;

                try
                {
                    clsTxnCategory = new TxnCategory();
                    category.TxnCatID = this._TxnCatID;
                    category.TxnCatName = TxtCategory.Text.Trim();
                    category.ParentTxnCatID = 0;

                // With nothing picked, the --None-- entry is used, giving parent id 0.
                if (cboMainCategory.SelectedIndex < 0)
                        cboMainCategory.SelectedIndex = 0;

                    category.ParentTxnCatID = Convert.ToInt32(((ListItem)cboMainCategory.SelectedItem).Value);
                    // Budget fields and notes get fixed values here; this form does not let the
                    // user set them.
                    category.BudgetAmount = 0;
                    category.BudgetType = 1;
                    category.BudgetPeriod = 1;
                    category.Notes = String.Empty;
                    // ModifiedDate is stored as text in the device's current culture format.
                    category.ModifiedDate = DateTime.Now.ToString();

                    if (mbAddNew == false)
                    {
                        // A false return is turned into an exception, so the catch shows the
                        // message and the edit panel stays open for another try.
                        if (clsTxnCategory.Update(ref (category)) == false)
                        {
                            throw new Exception("Error in updating the category!");
                        }
                    }
                    else
                    {
                        // Insert returns the new id; 0 means the insert failed.
                        category.TxnCatID = clsTxnCategory.Insert(ref (category));

                    if (category.TxnCatID == 0)
                    {
                        throw new Exception("Error in inserting the category!");
                    }
                }

                    // Marks the combo stale when the saved category is a main one or when a main
                    // category was just moved under another, since both change the set of main
                    // categories. Example: editing a category whose old parent was 0 to sit under
                    // id 7 gives edit mode, new parent 7 and old parent 0, so the flag is set.
                    if (category.ParentTxnCatID == 0 ||
                        (mbAddNew == false && category.ParentTxnCatID != 0 &&
                         this._ParentTxnCatID == 0))
                {
                    _ReloadParent = true;
                }

                    // Keeping the saved id lets PopulateCategory refocus the saved row; the
                    // existing TxnCategory is passed on so no second object is made.
                    this._TxnCatID = category.TxnCatID;
                    this._ParentTxnCatID = category.ParentTxnCatID;

                    PopulateCategory(clsTxnCategory);
                    EnableEdit(false);
            }

            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1);
                return;
            }

            finally
            {
                if (clsTxnCategory != null)
                        clsTxnCategory.Dispose();

                Cursor.Current = Cursors.Default;
            }
                // Reached only after a successful save, because the catch returns first.
                Program.ReloadCategory = true;
            }
        }

        private void frmCategory_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Caps the name at 100 characters, then fills the list; _TxnCatID is still 0, so focus
        /// goes to the first row.
        /// </summary>
        private void frmCategory_Load(object sender, EventArgs e)
        {
            // Initialize Data 
            TxtCategory.MaxLength = 100;

            PopulateCategory(null);

            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region -- Methods: Populate Data in the Front end
        
        /// <summary>
        /// Uses the caller's TxnCategory when one is passed and otherwise creates and later
        /// disposes its own. Each reader row becomes a list row holding the name, with a four-space
        /// indent when the parent id is not 0, plus the id and parent id as text. The row whose id
        /// equals _TxnCatID gets focus and selection, falling back to row 0; an empty list gets
        /// neither.
        /// </summary>
        private void PopulateCategory(TxnCategory clsTxnCategory)
        {
            SqlCeDataReader RSet = null;
            bool bInternalObject = false;  // TxnCategory object is created within the method
            
            try
            {
                if (clsTxnCategory == null)
                {
                    clsTxnCategory = new TxnCategory();
                    bInternalObject = true;
                }

                // On a read failure it returns before Clear, so the old rows stay on screen.
                if (clsTxnCategory.GetCategoryTree(ref RSet, "") == false)
                {
                    MessageBox.Show("Error in reading category.", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                    return;
                }
                const string INDENT = "    ";
                ListCategories.Items.Clear();
                int iFocusIndex = -1;
                while (RSet.Read())
                {
                    string CatName1 = (string)RSet["TxnCatName1"];
                    int iTxnCatID = Convert.ToInt32(RSet["TxnCatID"]);
                    int iParentTxnCatID = Convert.ToInt32(RSet["ParentTxnCatID"]);

                    ListViewItem lvItem;
                    lvItem = new ListViewItem(new string[] {
                    (iParentTxnCatID != 0) ? (INDENT + CatName1) : CatName1,
                    iTxnCatID.ToString(),
                    iParentTxnCatID.ToString()});

                    ListCategories.Items.Add(lvItem);

                    // If the same id came back twice, the later row would win.
                    if (iTxnCatID == this._TxnCatID)
                    {
                        iFocusIndex = lvItem.Index;
                    }
                }

                if (iFocusIndex < 0)
                {
                    iFocusIndex = 0;
                }

                if (ListCategories.Items.Count > 0)
                {
                    ListCategories.Items[iFocusIndex].Selected = true;
                    ListCategories.Items[iFocusIndex].Focused = true;
                    ListCategories.EnsureVisible(iFocusIndex);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
            }

            finally
            {
                // Runs on every exit, including the early return, so the reader is never left
                // open.
                if (RSet != null && !RSet.IsClosed)
                    RSet.Close();

                if (bInternalObject && clsTxnCategory != null)
                    clsTxnCategory.Dispose();
            }
        }

        /// <summary>
        /// Fills the combo with --None-- (value 0) followed by the rows GetParentCategory returns,
        /// skipping the category being edited; each ListItem carries the id and budget type. On a
        /// read failure the old items stay and _ReloadParent stays set, so the next New or Edit
        /// tries again.
        /// </summary>
        private void PopulateParentCategory(TxnCategory clsTxnCategory)
        {
            SqlCeDataReader RSet = null;
            bool bInternalObject = false;

            try
            {
                if (clsTxnCategory == null)
                {
                    clsTxnCategory = new TxnCategory();
                    bInternalObject = true;
                }

                if (clsTxnCategory.GetParentCategory(ref RSet, "", "TxnCatName") == false)
                {
                    MessageBox.Show("Error in reading category.", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                    return;
                }

                cboMainCategory.Items.Clear();

                cboMainCategory.Items.Add(new ListItem("--None--", 0, 0));

                while (RSet.Read())
                {
                    // During New _TxnCatID is 0, so no real category is skipped.
                    if (!_TxnCatID.Equals(Convert.ToInt32(RSet["TxnCatID"])))    // Display all the main category except itself
                    {
                        ListItem CatItem = new ListItem((string)RSet["TxnCatName"],
                                Convert.ToInt32(RSet["TxnCatID"]), Convert.ToInt16(RSet["BudgetType"]));

                        cboMainCategory.Items.Add(CatItem);
                    }
                }
                _ReloadParent = false;
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
            }

            finally
            {
                if (RSet != null && !RSet.IsClosed)
                    RSet.Close();

                if (bInternalObject && clsTxnCategory != null)
                    clsTxnCategory.Dispose();
            }
        }

        /// <summary>
        /// Switches between list mode (false) and edit mode (true). Edit and Delete are enabled
        /// only in list mode with at least one row. The menu texts set here are the exact strings
        /// mnuSave_Click and mnuClose_Click compare, so changing one means changing both.
        /// </summary>
        private void EnableEdit(bool bValue)
        {
            panelMain.Enabled = !bValue;
            mnuEdit.Enabled = (!bValue && ListCategories.Items.Count > 0);
            mnuDelete.Enabled = mnuEdit.Enabled;

            if (bValue)
            {
                mnuSave.Text = "Save";
                mnuClose.Text = "Cancel";

                // Edit
                panelEdit.BringToFront();
                TxtCategory.Focus();
            }
            else
            {
                mnuSave.Text = "New";
                mnuClose.Text = "Close";

                // Main
                panelMain.BringToFront();
                ListCategories.Focus();
            }
            // Set last, after the right panel has been brought to the front and focused.
            panelEdit.Visible = bValue;
        }
        #endregion

        /// <summary>
        /// Reports each activation to Program, paired with the report sent on deactivation below.
        /// </summary>
        private void frmCategory_Activated(object sender, EventArgs e)
        {
            Program.ArrivingForm(this);
        }

        private void frmCategory_Deactivate(object sender, EventArgs e)
        {
            Program.LeavingForm(this);
        }

        /// <summary>
        /// Draws the edit panel's underlines first and its black outline after.
        /// </summary>
        private void panelEdit_Paint(object sender, PaintEventArgs e)
        {
            DrawLines(e.Graphics);
            DrawBorder(e.Graphics);
        }

        /// <summary>
        /// Shrinks the rectangle by one pixel each way so the outline's right and bottom edges fall
        /// inside the client area: a 240 by 154 panel gives an outline from 0,0 to 239,153.
        /// </summary>
        private void DrawBorder(Graphics gr)
        {
            Rectangle rect = panelEdit.ClientRectangle;
            rect.Height -= 1;
            rect.Width -= 1;

            gr.DrawRectangle(new Pen(Color.Black), rect);
        }

        /// <summary>
        /// Draws a gray underline along the bottom edge of the name box and of the combo, both
        /// spanning the name box's left and right x positions.
        /// </summary>
        private void DrawLines(Graphics gr)
        {
            Pen pen = new Pen(SystemColors.GrayText);
            int c1 = TxtCategory.Left;
            int c2 = TxtCategory.Right;

            // Edit
            gr.DrawLine(pen, c1, TxtCategory.Bottom, c2, TxtCategory.Bottom);
            gr.DrawLine(pen, c1, cboMainCategory.Bottom, c2, cboMainCategory.Bottom);
        }

        internal System.Windows.Forms.ColumnHeader colCategory;
        internal System.Windows.Forms.TextBox TxtCategory;
        internal System.Windows.Forms.Label LblTitle;
        internal System.Windows.Forms.ColumnHeader colId;
        internal System.Windows.Forms.ListView ListCategories;
        internal System.Windows.Forms.MenuItem mnuClose;
        internal System.Windows.Forms.MenuItem mnuMenu;
        internal System.Windows.Forms.MenuItem mnuEdit;
        internal System.Windows.Forms.MenuItem mnuDelete;
        internal System.Windows.Forms.MenuItem MenuItem5;
        internal System.Windows.Forms.MenuItem mnuSave;
        internal System.Windows.Forms.MainMenu MainMenu1;
        internal System.Windows.Forms.Label LblName;
        internal System.Windows.Forms.Label LblSub;
        private System.Windows.Forms.Panel panelEdit;
        private System.Windows.Forms.ComboBox cboMainCategory;
        private System.Windows.Forms.Panel panelMain;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so here only the base disposal does
            // work.
            if (disposing)
            {
            if (components != null) 
            {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.colCategory = new System.Windows.Forms.ColumnHeader();
            this.TxtCategory = new System.Windows.Forms.TextBox();
            this.LblTitle = new System.Windows.Forms.Label();
            this.colId = new System.Windows.Forms.ColumnHeader();
            this.ListCategories = new System.Windows.Forms.ListView();
            this.mnuClose = new System.Windows.Forms.MenuItem();
            this.mnuMenu = new System.Windows.Forms.MenuItem();
            this.mnuEdit = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.MenuItem5 = new System.Windows.Forms.MenuItem();
            this.mnuSave = new System.Windows.Forms.MenuItem();
            this.MainMenu1 = new System.Windows.Forms.MainMenu();
            this.LblName = new System.Windows.Forms.Label();
            this.LblSub = new System.Windows.Forms.Label();
            this.panelEdit = new System.Windows.Forms.Panel();
            this.cboMainCategory = new System.Windows.Forms.ComboBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelEdit.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // colCategory
            // 
            this.colCategory.Text = "Name";
            this.colCategory.Width = 60;
            // 
            // TxtCategory
            // 
            this.TxtCategory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TxtCategory.Location = new System.Drawing.Point(3, 60);
            this.TxtCategory.Name = "TxtCategory";
            this.TxtCategory.Size = new System.Drawing.Size(232, 30);
            this.TxtCategory.TabIndex = 4;
            this.TxtCategory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtCategory_KeyDown);
            // 
            // LblTitle
            // 
            this.LblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.LblTitle.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.LblTitle.Location = new System.Drawing.Point(3, 9);
            this.LblTitle.Name = "LblTitle";
            this.LblTitle.Size = new System.Drawing.Size(232, 24);
            this.LblTitle.Text = "Add Category";
            this.LblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // colId
            // 
            this.colId.Text = "Id";
            this.colId.Width = 0;
            // 
            // ListCategories
            // 
            this.ListCategories.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListCategories.Columns.Add(this.colCategory);
            this.ListCategories.Columns.Add(this.colId);
            this.ListCategories.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.ListCategories.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ListCategories.Location = new System.Drawing.Point(2, 3);
            this.ListCategories.Name = "ListCategories";
            this.ListCategories.Size = new System.Drawing.Size(230, 103);
            this.ListCategories.TabIndex = 7;
            this.ListCategories.View = System.Windows.Forms.View.Details;
            this.ListCategories.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListCategories_KeyDown);
            // 
            // mnuClose
            // 
            this.mnuClose.Text = "Close";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // mnuMenu
            // 
            this.mnuMenu.MenuItems.Add(this.mnuEdit);
            this.mnuMenu.MenuItems.Add(this.mnuDelete);
            this.mnuMenu.MenuItems.Add(this.MenuItem5);
            this.mnuMenu.MenuItems.Add(this.mnuClose);
            this.mnuMenu.Text = "Menu";
            // 
            // mnuEdit
            // 
            this.mnuEdit.Text = "Edit";
            this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Text = "Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // MenuItem5
            // 
            this.MenuItem5.Text = "-";
            // 
            // mnuSave
            // 
            this.mnuSave.Text = "New";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // MainMenu1
            // 
            this.MainMenu1.MenuItems.Add(this.mnuSave);
            this.MainMenu1.MenuItems.Add(this.mnuMenu);
            // 
            // LblName
            // 
            this.LblName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.LblName.Location = new System.Drawing.Point(3, 33);
            this.LblName.Name = "LblName";
            this.LblName.Size = new System.Drawing.Size(232, 24);
            this.LblName.Text = "Name:";
            // 
            // LblSub
            // 
            this.LblSub.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.LblSub.Location = new System.Drawing.Point(3, 93);
            this.LblSub.Name = "LblSub";
            this.LblSub.Size = new System.Drawing.Size(232, 24);
            this.LblSub.Text = "Sub Category of:";
            // 
            // panelEdit
            // 
            this.panelEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelEdit.Controls.Add(this.cboMainCategory);
            this.panelEdit.Controls.Add(this.LblTitle);
            this.panelEdit.Controls.Add(this.LblSub);
            this.panelEdit.Controls.Add(this.LblName);
            this.panelEdit.Controls.Add(this.TxtCategory);
            this.panelEdit.Location = new System.Drawing.Point(0, 112);
            this.panelEdit.Name = "panelEdit";
            this.panelEdit.Size = new System.Drawing.Size(240, 154);
            this.panelEdit.Paint += new System.Windows.Forms.PaintEventHandler(this.panelEdit_Paint);
            // 
            // cboMainCategory
            // 
            this.cboMainCategory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMainCategory.Location = new System.Drawing.Point(3, 119);
            this.cboMainCategory.Name = "cboMainCategory";
            this.cboMainCategory.Size = new System.Drawing.Size(232, 30);
            this.cboMainCategory.TabIndex = 12;
            // 
            // panelMain
            // 
            this.panelMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelMain.Controls.Add(this.ListCategories);
            this.panelMain.Location = new System.Drawing.Point(3, 3);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(235, 109);
            // 
            // frmCategory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelEdit);
            this.Menu = this.MainMenu1;
            this.Name = "frmCategory";
            this.Text = "Categories";
            this.Activated += new System.EventHandler(this.frmCategory_Activated);
            this.Deactivate += new System.EventHandler(this.frmCategory_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCategory_Closing);
            this.Load += new System.EventHandler(this.frmCategory_Load);
            this.panelEdit.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
