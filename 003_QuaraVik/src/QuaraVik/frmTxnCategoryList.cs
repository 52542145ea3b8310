/*
 * Shows transaction categories in a read-only grid, filtered by the radio buttons, and lets the
 * user add or edit one through a detail dialog or delete one after a confirmation. Load builds the
 * columns and the popup menu, then fills rows through LoadRecords. Every cell is addressed by
 * casting a gridMapping value to a column index. _CurrentRow and _TxnCatID are shared by
 * LoadRecords, Open2Add, Open2Edit, Delete and the right-click handler so that the right row is
 * reselected after each reload. Toolbar buttons, popup items and the F5, Delete and Enter keys all
 * call the same few methods.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using QuaraVik.DataMgr;

namespace QuaraVik
{
  public partial class frmTxnCategoryList : System.Windows.Forms.Form
  {
    /// <summary>
    /// Index of the row to reselect after a reload. LoadRecords replaces it when a row's ID matches
    /// _TxnCatID and raises it to 0 when it is negative.
    /// </summary>
    private int _CurrentRow = 0;
    /// <summary>
    /// ID of the category to reselect, copied from the detail dialog after a save. It stays set
    /// after later deletes and refreshes, so it can still steer the selection.
    /// </summary>
    private int _TxnCatID = 0;

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// The popup menu and its items are created in InitializePopupMenu rather than in
    /// InitializeComponent, so they are null until Load runs. EnableControls touches mnuEdit and
    /// mnuDelete, so it must not run earlier.
    /// </summary>
    private System.Windows.Forms.ContextMenuStrip mnuPopup;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton tbrNew;
    private System.Windows.Forms.ToolStripButton tbrEdit;
    private System.Windows.Forms.ToolStripButton tbrDelete;
    private System.Windows.Forms.ToolStripButton tbrRefresh;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton tbrPrint;
    private System.Windows.Forms.Panel pnlGrid;
    private System.Windows.Forms.ToolStripMenuItem mnuNew;
    private System.Windows.Forms.ToolStripMenuItem mnuEdit;
    private System.Windows.Forms.ToolStripMenuItem mnuDelete;
    private System.Windows.Forms.ToolStripSeparator mnuSep1;
    private System.Windows.Forms.ToolStripMenuItem mnuRefresh;
    private System.Windows.Forms.DataGridView dataGrid;
    private System.Windows.Forms.Panel pnlTop;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button cmdRefresh;
    private System.Windows.Forms.RadioButton rbAll;
    private System.Windows.Forms.RadioButton rbIncome;
    private System.Windows.Forms.RadioButton rbExpense;

    public frmTxnCategoryList()
    {
      // 
      // Required for Windows Form Designer support
      //     
      InitializeComponent();
    }

    /// <summary>
    /// Wired to this form's Load event. The columns and menu must exist before LoadRecords fills
    /// cells by index and EnableControls enables menu items.
    /// </summary>
    private void frmAccountSummary_Load(object sender, System.EventArgs e)
    {
      InitializeControls();
      LoadRecords();
    }

    private void InitializeControls()
    {
      // Set before InitializeDataGrid, which copies the caption into the grid's Tag. Print also
      // uses the caption to name its file.
      this.Text = "Category List";          

      // The columns must be created first, because InitializePopupMenu attaches the menu only to
      // columns that already exist.
      InitializeDataGrid();
      InitializePopupMenu();
    }

    private void EnableControls()
    {
      // Edit and Delete read the current row, so they are disabled when the grid is empty. Focus
      // puts the keyboard back on the grid, so F5, Delete and Enter work right after a reload.
      bool OK = (dataGrid.Rows.Count == 0) ? false : true; 
      tbrEdit.Enabled = OK;
      tbrDelete.Enabled = OK;
      mnuEdit.Enabled = OK;
      mnuDelete.Enabled = OK;
    
      dataGrid.Focus();
    }

    private void InitializePopupMenu()
    {
      mnuPopup = new ContextMenuStrip();
      mnuNew = new ToolStripMenuItem();
      mnuNew.Text = "&New";
      mnuNew.Image = Properties.Resources.New16;
      mnuNew.Click += new EventHandler(tbrNew_Click);
      mnuEdit = new ToolStripMenuItem();
      mnuEdit.Text = "&Edit";
      mnuEdit.Image = Properties.Resources.Edit16;
      mnuEdit.Click += new EventHandler(tbrEdit_Click);
      mnuDelete = new ToolStripMenuItem();
      mnuDelete.Text = "&Delete";
      mnuDelete.Image = Properties.Resources.Delete16;
      mnuDelete.Click += new EventHandler(tbrDelete_Click);
      mnuRefresh = new ToolStripMenuItem();
      mnuRefresh.Text = "&Refresh";
      mnuRefresh.Image = Properties.Resources.Refresh16;
      mnuRefresh.ShortcutKeys = Keys.F5;
      mnuRefresh.Click += new EventHandler(tbrRefresh_Click);
      mnuSep1 = new ToolStripSeparator();
      mnuPopup.Items.AddRange(new ToolStripItem[] { mnuNew, mnuEdit, mnuDelete, mnuSep1, mnuRefresh });

      // The menu is attached per column, so it appears on right-clicks over cells and headers of
      // these ten columns. A column added later gets no menu.
      foreach (DataGridViewColumn col in dataGrid.Columns)
      {
        col.ContextMenuStrip = mnuPopup;
      }
    }

    /// <summary>
    /// Each value is a column index and must match the order of the Columns.Add calls in
    /// InitializeDataGrid. Those ten calls cover 0 to 9, and Spacer has no column.
    /// </summary>
    private enum gridMapping
    {
      TxnCatID = 0,
      TxnCatName = 1,
      ParentTxnCatID = 2,
      BudgetTypeID = 3,
      BudgetTypeDesc = 4,
      BudgetAmount = 5,
      BudgetPeriodID = 6,
      BudgetPeriodDesc = 7,
      Notes = 8,
      ModifiedDate = 9,
      Spacer = 10
    }

    private void InitializeDataGrid()
    {
      dataGrid.Tag = this.Text;

      dataGrid.Columns.Add("TxnCatID", "TxnCatID");
      dataGrid.Columns.Add("TxnCatName", "Category");
      dataGrid.Columns.Add("ParentTxnCatID", "ParentTxnCatID");
      dataGrid.Columns.Add("BudgetTypeID", "BudgetTypeID");
      dataGrid.Columns.Add("BudgetTypeDesc", "Type");
      dataGrid.Columns.Add("BudgetAmount", "Budget Amount");
      dataGrid.Columns.Add("BudgetPeriodID", "BudgetPeriodID");
      dataGrid.Columns.Add("BudgetPeriodDesc", "Budget Period");
      dataGrid.Columns.Add("Notes", "Notes");
      dataGrid.Columns.Add("ModifiedDate", "ModifiedDate");

      // The standard "N" format shows group separators and two decimals in most cultures. For
      // example, 1234.5 shows as 1,234.50 under en-US.
      dataGrid.Columns[(int)gridMapping.BudgetAmount].DefaultCellStyle.Format = "N";

      // Hidden columns still hold their values. Open2Edit and Delete read the IDs from them, so
      // they must be kept even though they are not shown.
      dataGrid.Columns[(int)gridMapping.TxnCatID].Visible = false;
      dataGrid.Columns[(int)gridMapping.ParentTxnCatID].Visible = false;
      dataGrid.Columns[(int)gridMapping.BudgetTypeID].Visible = false;
      dataGrid.Columns[(int)gridMapping.BudgetPeriodID].Visible = false;
      dataGrid.Columns[(int)gridMapping.BudgetAmount].Visible = false;
      dataGrid.Columns[(int)gridMapping.BudgetPeriodDesc].Visible = false;
      dataGrid.Columns[(int)gridMapping.ModifiedDate].Visible = false;

      dataGrid.Columns[(int)gridMapping.BudgetAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
      dataGrid.Columns[(int)gridMapping.BudgetAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
      dataGrid.Columns[(int)gridMapping.BudgetTypeDesc].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGrid.Columns[(int)gridMapping.BudgetTypeDesc].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGrid.Columns[(int)gridMapping.BudgetPeriodDesc].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGrid.Columns[(int)gridMapping.BudgetPeriodDesc].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

      dataGrid.Columns[(int)gridMapping.TxnCatName].Width = 250;
      dataGrid.Columns[(int)gridMapping.BudgetTypeDesc].Width = 100;
      dataGrid.Columns[(int)gridMapping.BudgetAmount].Width = 150;
      dataGrid.Columns[(int)gridMapping.BudgetPeriodDesc].Width = 150;
      dataGrid.Columns[(int)gridMapping.Notes].Width = 200;

      dataGrid.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;
      DataGridViewRow rowTemplate = dataGrid.RowTemplate;
      // Rows have a fixed height of 20 pixels that the user cannot drag.
      rowTemplate.Height = 20;
      rowTemplate.MinimumHeight = 20;
      rowTemplate.Resizable = DataGridViewTriState.False;      
      dataGrid.BackgroundColor = Color.White;
    }
    
    /// <summary>
    /// Rebuilds every row from TxnCategory.GetCategoryTree and restores the selection. Errors are
    /// shown in a message box, not thrown, and it returns true even then.
    /// </summary>
    public bool LoadRecords()
    {
      TxnCategory oTxnCat = null;
      SqlCeDataReader rdr = null;
      
      try
      {
        oTxnCat = new TxnCategory();

        // With All checked the filter is empty. Otherwise it is "a.BudgetType = 1" for Expense
        // Only and "a.BudgetType = 2" for Income Only.
        string filter = "";
        if (!rbAll.Checked)
        {
          filter = String.Format("a.BudgetType = {0}", rbExpense.Checked ? 1 : 2);
        }

        // A false result becomes an exception, so the catch shows one message and the finally
        // still runs. Because this throws before Rows.Clear, a failed load leaves the old rows on
        // screen.
        if (!oTxnCat.GetCategoryTree(ref rdr, filter))
        {
          throw new Exception("Error in loading.");
        }

        dataGrid.Rows.Clear();

        DataGridViewRow row;
        int Id = 0;
        int BudgetType = 0;
        int BudgetPeriod = 0;

        while (rdr.Read())
        {
          Id = (int)rdr["TxnCatID"];
          // Convert.ToInt16 accepts any numeric type the reader returns, and the result is widened
          // into an int.
          BudgetType = Convert.ToInt16(rdr["BudgetType"]);
          BudgetPeriod = Convert.ToInt16(rdr["BudgetPeriod"]);

          row = new DataGridViewRow();

          // Add() with no arguments appends a row with one cell per column and returns its index.
          row = dataGrid.Rows[dataGrid.Rows.Add()];

          row.Cells[(int)gridMapping.TxnCatID].Value = Id;
          row.Cells[(int)gridMapping.TxnCatName].Value = (string)rdr["TxnCatName"];
          row.Cells[(int)gridMapping.ParentTxnCatID].Value = (int)rdr["ParentTxnCatID"];
          row.Cells[(int)gridMapping.BudgetTypeID].Value = BudgetType;
          row.Cells[(int)gridMapping.BudgetTypeDesc].Value = Common.GetBudgetTypeDesc(BudgetType);
          row.Cells[(int)gridMapping.BudgetAmount].Value = (decimal)rdr["BudgetAmount"];
          row.Cells[(int)gridMapping.BudgetPeriodID].Value = BudgetPeriod;
          row.Cells[(int)gridMapping.BudgetPeriodDesc].Value = Common.GetBudgetPeriodDesc(BudgetPeriod);
          row.Cells[(int)gridMapping.Notes].Value = (string)rdr["Notes"];
          row.Cells[(int)gridMapping.ModifiedDate].Value = Convert.ToDateTime(rdr["ModifiedDate"]);

          // For example, if the matching category is the third row read, Count is 3 and
          // _CurrentRow becomes 2. If no row matches, _CurrentRow keeps the value the caller set.
          if (Id.Equals(_TxnCatID))
          {
            _CurrentRow = dataGrid.Rows.Count - 1;
          }
        }

        dataGrid.Select();

        // Delete decrements _CurrentRow before reloading, so deleting row 0 would leave -1 here.
        if (_CurrentRow < 0)
        {
          _CurrentRow = 0;
        }

        // If a filter change or a delete leaves fewer rows than _CurrentRow, the selection is left
        // as the reload made it.
        if (dataGrid.Rows.Count > _CurrentRow)
        {
          dataGrid.ClearSelection();
          dataGrid.Rows[_CurrentRow].Selected = true;
          // Column 0 holds the hidden TxnCatID, and a hidden cell cannot become the current cell,
          // so the first displayed column (the name) is used instead.
          dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnCatName];
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      finally
      {
        // Runs in finally so the buttons follow the row count even after a failed load. The reader
        // is closed before its TxnCategory is disposed.
        EnableControls();

        if (rdr != null && !rdr.IsClosed)
        {
          rdr.Close();
        }
        if (oTxnCat != null)
        {
          oTxnCat.Dispose();
        }
      }     
      
      return true;
    }

    /// <summary>
    /// Passes ID 0 and an empty name to the dialog. On OK the dialog's TxnCatID drives the
    /// reselection, and row 0 is the fallback if that ID is not found.
    /// </summary>
    public void Open2Add()
    {
      frmTxnCategoryDetail frmTxnCategoryView = new frmTxnCategoryDetail();

      frmTxnCategoryView.TxnCatID = 0;
      frmTxnCategoryView.TxnCatName = "";

      if (frmTxnCategoryView.ShowDialog(this) == DialogResult.OK)
      {
        _CurrentRow = 0;
        _TxnCatID = frmTxnCategoryView.TxnCatID;
        LoadRecords();
      }
    }

    public void Open2Edit()
    {
      // Guards the empty grid, where CurrentRow would be null.
      if (dataGrid.Rows.Count > 0)
      {
        frmTxnCategoryDetail frmTxnCategoryView = null;

        try
        {
          // The index and the values from the hidden cells are read before the dialog opens. On
          // Cancel nothing is reloaded and this row stays selected.
          _CurrentRow = dataGrid.CurrentRow.Index;

          int Id = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnCatID].Value;
          string TxnCatName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnCatName].Value;
          int ParentTxnCatID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.ParentTxnCatID].Value;

          dataGrid.ClearSelection();
          dataGrid.Rows[_CurrentRow].Selected = true;

          frmTxnCategoryView = new frmTxnCategoryDetail();

          frmTxnCategoryView.TxnCatID = Id;
          frmTxnCategoryView.TxnCatName = TxnCatName;
          frmTxnCategoryView.ParentTxnCatID = ParentTxnCatID; 

          // On OK, _TxnCatID takes the dialog's ID so the edited category is reselected wherever
          // the tree now places it.
          if (frmTxnCategoryView.ShowDialog(this) == DialogResult.OK)
          {
            _CurrentRow = 0;
            _TxnCatID = frmTxnCategoryView.TxnCatID;
            LoadRecords();
          }
        }
        finally
        {
          // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
          if (frmTxnCategoryView != null)
          {
            frmTxnCategoryView.Dispose();
          }
        }
      }
    }

    public void Delete()
    {
      if (dataGrid.Rows.Count > 0)
      {
        _CurrentRow = dataGrid.CurrentRow.Index;

        int Id = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnCatID].Value;
        string TxnCatName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnCatName].Value;
        int ParentTxnCatID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.ParentTxnCatID].Value;

        dataGrid.ClearSelection();
        dataGrid.Rows[_CurrentRow].Selected = true;

        // Button2 makes No the default, so pressing Enter in the prompt does not delete.
        if (MessageBox.Show(
          "Are you sure that you want to delete?",
          String.Format("Category [{0}] - Delete", TxnCatName),
          MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
        {
          return;
        }
  
        TxnCategory oTxnCat = null;

        try
        {
          oTxnCat = new TxnCategory();
          // Both the category ID and its parent ID are passed, taken from hidden cells of the
          // current row.
          oTxnCat.Delete(Id, ParentTxnCatID);

          // Aims the reselection at the row above. For example, deleting row 3 reselects row 2,
          // unless a row still matches _TxnCatID.
          _CurrentRow--;

          LoadRecords();
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, "Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        finally
        {
          if (oTxnCat != null)
          {
            oTxnCat.Dispose();
          }
        }
      }
    }

    private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      Open2Edit();
    }

    /// <summary>
    /// A right-click on an unselected cell first moves the selection and current cell there, so the
    /// popup's Edit and Delete act on the clicked row. A right-click on an already selected row
    /// changes nothing.
    /// </summary>
    private void dataGrid_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        DataGridView.HitTestInfo hti = dataGrid.HitTest(e.X, e.Y);
        if (hti.Type == DataGridViewHitTestType.Cell && !dataGrid.Rows[hti.RowIndex].Selected)
        {
          _CurrentRow = hti.RowIndex;
          dataGrid.ClearSelection();
          dataGrid.Rows[_CurrentRow].Selected = true;
          dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.TxnCatName];
        }
      }
    }

    private void tbrNew_Click(object sender, EventArgs e)
    {
      Open2Add();
    }

    private void tbrEdit_Click(object sender, EventArgs e)
    {
      Open2Edit();
    }

    private void tbrDelete_Click(object sender, EventArgs e)
    {
      Delete();
    }

    private void tbrRefresh_Click(object sender, EventArgs e)
    {
      LoadRecords();
    }

    private void dataGrid_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.F5:
          LoadRecords();
          break;
        case Keys.Delete:
          Delete();
          break;
        // Enter selects the whole current row, marks the key handled, and opens the editor for
        // that row.
        case Keys.Return:
          if (dataGrid.CurrentRow != null)
          {
            dataGrid.CurrentRow.Selected = true;
          }
          e.Handled = true;
          Open2Edit();
          break;
      }
    }

    /// <summary>
    /// Selects the entire row whenever a cell becomes current, so the highlight follows arrow-key
    /// and mouse moves.
    /// </summary>
    private void dataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
    {
      dataGrid.CurrentRow.Selected = true;
    }

    public void Print()
    {
      StringBuilder sb = new StringBuilder();

      // The temp path is joined to the caption with no separator added, e.g. "Category List.html",
      // so GlobalVariable.TempPath needs its own trailing separator.
      string FileName = string.Format("{0}{1}", GlobalVariable.TempPath, String.Format("{0}.html", this.Text));
      DataGridPrint oDataGridPrint = new DataGridPrint();

      try
      {
        // The file is written only if HTML generation returns true, and it is opened only if the
        // write returns true.
        if (oDataGridPrint.GenerateHTML(ref sb, dataGrid, this.Text))
        {
          if (Common.WriteFile(FileName, sb.ToString()))
          {
            Common.LaunchApplication(FileName);
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    private void cmdPrint_Click(object sender, EventArgs e)
    {
      Print();
    }

    /// <summary>
    /// Fits the grid to the form. For example, a 760 by 600 form with a 103-pixel top panel and a
    /// 25-pixel toolbar gives a panel 743 wide (760 - 0 - 7 - 10) and 432 high (600 - 103 - 25 -
    /// 40). The grid, at left 7 and top 3, becomes 736 by 429.
    /// </summary>
    private void ResizeForm()
    {
      pnlGrid.Width = this.Width - pnlGrid.Left - dataGrid.Left - 10;
      pnlGrid.Height = this.Height - pnlTop.Height - toolStrip1.Height - 40;
      dataGrid.Width = pnlGrid.Width - dataGrid.Left;
      dataGrid.Height = pnlGrid.Height - dataGrid.Top;     
    }

    /// <summary>
    /// Also runs when the form opens maximized, since the window state changes its size.
    /// </summary>
    private void frmTxnCategoryList_SizeChanged(object sender, EventArgs e)
    {
      ResizeForm();
    }

    private void frmTxnCategoryList_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Passes this form's MDI parent to Common.ChildIsClosing before the form closes.
      Common.ChildIsClosing(this.MdiParent);
    }
  }
}
