/*
 * Shows payees in a read-only grid with a name search and an unused-only filter, and lets the user
 * add, edit, delete, purge and print them. On Load, the grid columns and the context menu are
 * built, and then LoadRecords fills the grid from a Payee data reader. Every action that changes
 * data, such as a dialog closed with OK, a delete or a purge, calls LoadRecords again. Two fields
 * carry the selection across reloads: _PayeeID names the payee to reselect, and _CurrentRow is the
 * fallback row index. The toolbar, the context menu, grid keys and double-click all route to the
 * same Open2Add, Open2Edit, Delete and LoadRecords methods.
 */
#region Using Directives
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using QuaraVik.DataMgr;
using System.Windows.Forms.VisualStyles;
using System.Data.SqlServerCe;
#endregion

namespace QuaraVik
{
	#region Form declaration
	public class frmPayeeList : System.Windows.Forms.Form
	{
		#region Default Constructor
		public frmPayeeList()
		{
			InitializeComponent();
		}
		#endregion

		#region Private variables
		/// <summary>
		/// Row index that LoadRecords reselects after a reload when no row matches _PayeeID. It is
		/// negative after deleting the first row and is clamped to 0 there.
		/// </summary>
		private int _CurrentRow;
        /// <summary>
        /// Payee ID that LoadRecords looks for while filling the grid. A matching row overrides
        /// _CurrentRow, so after an add or edit the saved payee is reselected.
        /// </summary>
        private int _PayeeID;
		#endregion

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components; 
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tbrNew;
        private System.Windows.Forms.ToolStripButton tbrEdit;
        private System.Windows.Forms.ToolStripButton tbrDelete;
        private System.Windows.Forms.ToolStripButton tbrRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tbrPrint;
        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.ToolStripButton tbrPurge;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Button cmdRefresh;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkUnused;
        private System.Windows.Forms.TextBox txtPayeeName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip mnuPopup;
        private System.Windows.Forms.ToolStripMenuItem mnuNew;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        private System.Windows.Forms.ToolStripSeparator mnuSep1;
        private System.Windows.Forms.ToolStripMenuItem mnuRefresh;

		#region Overrides
		/// <summary>
		/// Disposes the designer's component container, which owns toolTip1, before the base form
		/// cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

        /// <summary>
        /// The toolbar buttons and cmdRefresh share the click handlers that the context menu also
        /// uses. cmdRefresh is the AcceptButton, so pressing Enter in the name box runs a refresh.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPayeeList));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbrNew = new System.Windows.Forms.ToolStripButton();
            this.tbrEdit = new System.Windows.Forms.ToolStripButton();
            this.tbrDelete = new System.Windows.Forms.ToolStripButton();
            this.tbrRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbrPrint = new System.Windows.Forms.ToolStripButton();
            this.tbrPurge = new System.Windows.Forms.ToolStripButton();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtPayeeName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkUnused = new System.Windows.Forms.CheckBox();
            this.cmdRefresh = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip1.SuspendLayout();
            this.pnlGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbrNew,
            this.tbrEdit,
            this.tbrDelete,
            this.tbrRefresh,
            this.toolStripSeparator1,
            this.tbrPrint,
            this.tbrPurge});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(846, 25);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tbrNew
            // 
            this.tbrNew.Image = QuaraVik.Properties.Resources.New16;
            this.tbrNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrNew.Name = "tbrNew";
            this.tbrNew.Size = new System.Drawing.Size(48, 22);
            this.tbrNew.Text = "&New";
            this.tbrNew.Click += new System.EventHandler(this.tbrNew_Click);
            // 
            // tbrEdit
            // 
            this.tbrEdit.Image = QuaraVik.Properties.Resources.Edit16;
            this.tbrEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrEdit.Name = "tbrEdit";
            this.tbrEdit.Size = new System.Drawing.Size(45, 22);
            this.tbrEdit.Text = "&Edit";
            this.tbrEdit.Click += new System.EventHandler(this.tbrEdit_Click);
            // 
            // tbrDelete
            // 
            this.tbrDelete.Image = QuaraVik.Properties.Resources.Delete16;
            this.tbrDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrDelete.Name = "tbrDelete";
            this.tbrDelete.Size = new System.Drawing.Size(58, 22);
            this.tbrDelete.Text = "&Delete";
            this.tbrDelete.Click += new System.EventHandler(this.tbrDelete_Click);
            // 
            // tbrRefresh
            // 
            this.tbrRefresh.Image = QuaraVik.Properties.Resources.Refresh16;
            this.tbrRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrRefresh.Name = "tbrRefresh";
            this.tbrRefresh.Size = new System.Drawing.Size(65, 22);
            this.tbrRefresh.Text = "&Refresh";
            this.tbrRefresh.Click += new System.EventHandler(this.tbrRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tbrPrint
            // 
            this.tbrPrint.Image = ((System.Drawing.Image)(resources.GetObject("tbrPrint.Image")));
            this.tbrPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrPrint.Name = "tbrPrint";
            this.tbrPrint.Size = new System.Drawing.Size(49, 22);
            this.tbrPrint.Text = "&Print";
            this.tbrPrint.Visible = false;
            this.tbrPrint.Click += new System.EventHandler(this.cmdPrint_Click);
            // 
            // tbrPurge
            // 
            this.tbrPurge.Image = QuaraVik.Properties.Resources.Purge16;
            this.tbrPurge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrPurge.Name = "tbrPurge";
            this.tbrPurge.Size = new System.Drawing.Size(55, 22);
            this.tbrPurge.Text = "P&urge";
            this.tbrPurge.Click += new System.EventHandler(this.tbrPurge_Click);
            // 
            // pnlGrid
            // 
            this.pnlGrid.Controls.Add(this.dataGrid);
            this.pnlGrid.Location = new System.Drawing.Point(0, 118);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(846, 344);
            this.pnlGrid.TabIndex = 7;
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Location = new System.Drawing.Point(7, 3);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.Size = new System.Drawing.Size(840, 341);
            this.dataGrid.TabIndex = 6;
            this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
            this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
            this.dataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEnter);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.groupBox2);
            this.pnlTop.Controls.Add(this.cmdRefresh);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 25);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(846, 90);
            this.pnlTop.TabIndex = 13;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtPayeeName);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.chkUnused);
            this.groupBox2.Location = new System.Drawing.Point(7, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(328, 81);
            this.groupBox2.TabIndex = 61;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Options";
            // 
            // txtPayeeName
            // 
            this.txtPayeeName.Location = new System.Drawing.Point(89, 23);
            this.txtPayeeName.MaxLength = 100;
            this.txtPayeeName.Name = "txtPayeeName";
            this.txtPayeeName.Size = new System.Drawing.Size(222, 20);
            this.txtPayeeName.TabIndex = 57;
            this.txtPayeeName.Enter += new System.EventHandler(this.txtPayeeName_Enter);
            this.txtPayeeName.Leave += new System.EventHandler(this.txtPayeeName_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 58;
            this.label1.Text = "Payee Name:";
            // 
            // chkUnused
            // 
            this.chkUnused.AutoSize = true;
            this.chkUnused.Location = new System.Drawing.Point(15, 53);
            this.chkUnused.Name = "chkUnused";
            this.chkUnused.Size = new System.Drawing.Size(125, 17);
            this.chkUnused.TabIndex = 56;
            this.chkUnused.Text = "Unused Payees Only";
            this.chkUnused.UseVisualStyleBackColor = true;
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Location = new System.Drawing.Point(341, 61);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(91, 26);
            this.cmdRefresh.TabIndex = 60;
            this.cmdRefresh.Text = "Refresh";
            this.cmdRefresh.UseVisualStyleBackColor = true;
            this.cmdRefresh.Click += new System.EventHandler(this.tbrRefresh_Click);
            // 
            // frmPayeeList
            // 
            this.AcceptButton = this.cmdRefresh;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(846, 483);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlGrid);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmPayeeList";
            this.Text = "Payee List";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.SizeChanged += new System.EventHandler(this.frmPayeeList_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPayeeList_FormClosing);
            this.Load += new System.EventHandler(this.frmAccountSummary_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

        #region Form events

        /// <summary>
        /// The order matters: EnableControls, which runs at the end of LoadRecords, touches mnuEdit
        /// and mnuDelete, and those only exist after InitializeControls has built the popup menu.
        /// </summary>
        private void frmAccountSummary_Load(object sender, EventArgs e)
        {
            InitializeControls();
            LoadRecords();
        }

        private void InitializeControls()
        {
            // Set tooltip message for Search operation
            toolTip1.SetToolTip(this.txtPayeeName, "Please enter full or partial payee name to be searched");
            this.Text = "Payee List";
            // The columns must exist before InitializePopupMenu runs, because that method attaches
            // the menu to each existing column.
            InitializeDataGrid();
            InitializePopupMenu();
        }

        /// <summary>
        /// Edit and Delete, on both the toolbar and the popup menu, are enabled only when the grid
        /// has rows. New and Refresh are left as they are.
        /// </summary>
        private void EnableControls()
        {
            bool _bHaveRows = (dataGrid.Rows.Count != 0);
            tbrEdit.Enabled = _bHaveRows;
            tbrDelete.Enabled = _bHaveRows;
            mnuEdit.Enabled = _bHaveRows;
            mnuDelete.Enabled = _bHaveRows;
            dataGrid.Focus();
        }

        #endregion

        #region Functions

        /// <summary>
        /// The menu is attached per column rather than to the grid. It therefore appears when the
        /// user right-clicks over cells of a column, and dataGrid_MouseDown has already moved the
        /// selection to that row.
        /// </summary>
        private void InitializePopupMenu()
        {
            this.mnuPopup = new ContextMenuStrip();
            this.mnuNew = new ToolStripMenuItem();
            this.mnuNew.Text = "&New";
            this.mnuNew.Image = QuaraVik.Properties.Resources.New16;
            this.mnuNew.Click += new System.EventHandler(tbrNew_Click);
            this.mnuEdit = new ToolStripMenuItem();
            this.mnuEdit.Text = "&Edit";
            this.mnuEdit.Image = QuaraVik.Properties.Resources.Edit16;
            this.mnuEdit.Click += new System.EventHandler(tbrEdit_Click);
            this.mnuDelete = new ToolStripMenuItem();
            this.mnuDelete.Text = "&Delete";
            this.mnuDelete.Image = QuaraVik.Properties.Resources.Delete16;
            this.mnuDelete.Click += new System.EventHandler(tbrDelete_Click);
            
            this.mnuRefresh = new ToolStripMenuItem();
            this.mnuRefresh.Text = "&Refresh";
            this.mnuRefresh.Image = QuaraVik.Properties.Resources.Refresh16;
            // F5 is also handled in dataGrid_KeyDown.
            this.mnuRefresh.ShortcutKeys = Keys.F5;
            this.mnuRefresh.Click += new System.EventHandler(tbrRefresh_Click);
            this.mnuSep1 = new ToolStripSeparator();
            this.mnuPopup.Items.AddRange(new ToolStripItem[] { this.mnuNew, this.mnuEdit, this.mnuDelete, this.mnuSep1, this.mnuRefresh });

            foreach (DataGridViewColumn _col in dataGrid.Columns)
                _col.ContextMenuStrip = this.mnuPopup;
        }
        /// <summary>
        /// Columns are added in the same order as gridMapping, and every cell access uses the enum
        /// as an index, so both must change together. The column keys themselves ("AcctName", for
        /// example) are not used for lookup.
        /// </summary>
        private void InitializeDataGrid()
        {
            dataGrid.Tag = this.Text;
            dataGrid.Columns.Add("PayeeID", "PayeeID");
            dataGrid.Columns.Add("AcctName", "Payee");
            dataGrid.Columns.Add("Notes", "Notes");
            dataGrid.Columns.Add("ModifiedDate", "ModifiedDate");

            dataGrid.Columns[(int) gridMapping.PayeeID].Visible = false;
            dataGrid.Columns[(int)gridMapping.ModifiedDate].Visible = false;
            dataGrid.Columns[(int)gridMapping.PayeeName].Width = 374;
            dataGrid.Columns[(int)gridMapping.Notes].Width = 300;
            dataGrid.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;
            // Changing the RowTemplate affects only rows added afterwards, which is every row
            // LoadRecords adds.
            DataGridViewRow _row = dataGrid.RowTemplate;
            _row.Height = 20;
            _row.MinimumHeight = 20;
            _row.Resizable = DataGridViewTriState.False;
            dataGrid.BackgroundColor = Color.White;
        }
        /// <summary>
        /// Builds a filter from the two options and passes it, with "PayeeName" as the other
        /// argument, to Payee.GetAllRows. It refills the grid and restores the selection. Any
        /// exception is shown in a message box, and the reader and Payee are always released. It
        /// returns true on every path.
        /// </summary>
        public bool LoadRecords()
        {
            Payee _payee = null;
            SqlCeDataReader _dataReader = null;
            string _strUnusedPayees = "";
            string _strParam = "";
            try
            {
                _payee = new Payee();
                if (chkUnused.Checked)
                {
                    // The unused filter keeps payees whose ID appears in neither TxnMaster nor
                    // SchedTransfer.
                    _strUnusedPayees = "PayeeID NOT IN (SELECT DISTINCT TxnPayeeID FROM TxnMaster) AND ";
                    _strUnusedPayees +=
                        "PayeeID NOT IN (SELECT DISTINCT SchPayeeID FROM SchedTransfer) ";
                }
                if (txtPayeeName.Text.Trim().Length > 0)
                {
                    // Single quotes are doubled so the typed text stays inside the quoted LIKE
                    // literal: O'Brien becomes PayeeName LIKE '%O''Brien%'.
                    _strParam = String.Format("PayeeName LIKE '%{0}%'", txtPayeeName.Text.Trim().Replace("'", "''"));
                }
                // Joins the parts, adding " AND " only when both exist. With both options set, the
                // result is the two NOT IN clauses followed by AND and the LIKE clause. With
                // neither set, it is an empty string.
                _strParam = String.Format("{0}{1}{2}", (_strUnusedPayees.Length > 0 ? _strUnusedPayees : ""),
                    (_strUnusedPayees.Length > 0 && _strParam.Length > 0 ? " AND " : ""), _strParam.Length > 0 ? _strParam : ""
                    );
                if (!_payee.GetAllRows(ref _dataReader, _strParam, "PayeeName"))
                {
                    throw new Exception("Error in loading.");
                }
                // The grid is cleared only after the query succeeded. A failed query throws before
                // this line, so the old rows stay visible.
                dataGrid.Rows.Clear();
                DataGridViewRow _dgRow;
                int _PayeeID=0;
                while (_dataReader.Read())
                {
                    // This local shadows the _PayeeID field. The comparison below uses
                    // this._PayeeID explicitly.
                    _PayeeID = (int)_dataReader["PayeeID"];
                    _dgRow = new DataGridViewRow();
                    _dgRow = dataGrid.Rows[dataGrid.Rows.Add()];
                    _dgRow.Cells[(int) gridMapping.PayeeID].Value = _PayeeID;
                    _dgRow.Cells[(int)gridMapping.PayeeName].Value = (string)_dataReader["PayeeName"];
                    _dgRow.Cells[(int)gridMapping.Notes].Value = (string)_dataReader["Notes"];
                    _dgRow.Cells[(int)gridMapping.ModifiedDate].Value = Convert.ToDateTime(_dataReader["ModifiedDate"]);
                    // When several rows could match, the last one wins. When none does,
                    // _CurrentRow keeps whatever the caller set.
                    if (_PayeeID.Equals(this._PayeeID))
                    {
                        _CurrentRow = dataGrid.Rows.Count - 1;
                    }
                }
                dataGrid.Select();
                // Delete decrements _CurrentRow, so deleting row 0 leaves -1, which is clamped
                // here to the first row.
                if (_CurrentRow < 0)
                    _CurrentRow = 0;
                // If the list shrank below _CurrentRow, for example because the filter changed,
                // nothing is selected.
                if (dataGrid.Rows.Count > _CurrentRow)
                {
                    dataGrid.ClearSelection();
                    dataGrid.Rows[_CurrentRow].Selected = true;
                    // Column 0 (PayeeID) is hidden, and a hidden cell cannot become CurrentCell,
                    // so the first displayed column (the name) is used instead.
                    dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.PayeeName];
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                EnableControls();
                if ((_dataReader != null) && (!_dataReader.IsClosed))
                    _dataReader.Close();
                if (_payee != null)
                    _payee.Dispose();
            }
            return true;
        }

        /// <summary>
        /// The detail dialog starts with ID 0 and an empty name. On OK, the ID the dialog reports
        /// becomes _PayeeID, so the reload selects the new payee.
        /// </summary>
        public void Open2Add()
        {
            frmPayeeDetail _frmPayeeDetail= new frmPayeeDetail();
            _frmPayeeDetail.PayeeID = 0;
            _frmPayeeDetail.PayeeName = "";
            if (_frmPayeeDetail.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                _CurrentRow = 0;
                _PayeeID = _frmPayeeDetail.PayeeID;
                LoadRecords();
            }
        }

        /// <summary>
        /// Reads the ID and name from the current row, opens the detail dialog with them and
        /// reloads on OK. The reload reselects the edited payee by the ID the dialog returns. The
        /// dialog is disposed in the finally block even if an exception occurs.
        /// </summary>
        public void Open2Edit()
        {
            if (dataGrid.Rows.Count > 0)
            {
                frmPayeeDetail _frmPayeeDetail = null;
                try
                {
                    // _CurrentRow is set before the dialog opens, but it is overwritten with 0 on
                    // OK, so the reselection depends on the returned ID.
                    _CurrentRow = dataGrid.CurrentRow.Index;
                    int _PayeeID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.PayeeID].Value;
                    string _payeeName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.PayeeName].Value;
                    dataGrid.ClearSelection();
                    dataGrid.Rows[_CurrentRow].Selected = true;
                    _frmPayeeDetail = new frmPayeeDetail();
                    _frmPayeeDetail.PayeeID = _PayeeID;
                    _frmPayeeDetail.PayeeName = _payeeName;
                    if (_frmPayeeDetail.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        _CurrentRow=0;
                        this._PayeeID = _frmPayeeDetail.PayeeID;
                        LoadRecords();
                    }
                }
                finally
                {
                    if (_frmPayeeDetail != null)
                        _frmPayeeDetail.Dispose();
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, with No as the default button, and then deletes the current row's
        /// payee by ID and reloads. Exceptions from Payee.Delete or the reload are shown in a
        /// message box.
        /// </summary>
        public void Delete()
        {
            if (dataGrid.Rows.Count > 0)
            {
                _CurrentRow = dataGrid.CurrentRow.Index;
                int _PayeeID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.PayeeID].Value;
                string _payeeName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.PayeeName].Value;
                dataGrid.ClearSelection();
                dataGrid.Rows[_CurrentRow].Selected = true;
                if (MessageBox.Show("Are you sure that you want to delete?", String.Format("Payee [{0}] - Delete", _payeeName),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                    == DialogResult.No)
                {
                    return;
                }
                Payee _payee = null;
                try
                {
                    _payee = new Payee();
                    _payee.Delete(_PayeeID);
                    // Moves the fallback selection one row up. Deleting row 3 reselects row 2,
                    // unless _PayeeID still matches a remaining row, in which case that row is
                    // chosen instead.
                    _CurrentRow--;
                    LoadRecords();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                finally
                {
                    if (_payee != null)
                        _payee.Dispose();
                }
            }
        }
        #endregion

        #region Form elements/controls events
        private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            Open2Edit();
        }

        /// <summary>
        /// On a right-click over a cell of an unselected row, that row becomes the only selection
        /// and the current cell, so the popup menu's Edit and Delete act on it. Clicks on headers
        /// or on empty grid area, and on rows already selected, leave the selection unchanged.
        /// </summary>
        private void dataGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo _hti = dataGrid.HitTest(e.X, e.Y);
                if (_hti.Type == DataGridViewHitTestType.Cell)
                {
                    if (!dataGrid.Rows[_hti.RowIndex].Selected)
                    {
                        _CurrentRow = _hti.RowIndex;
                        dataGrid.ClearSelection();
                        dataGrid.Rows[_CurrentRow].Selected = true;
                        dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.PayeeName];
                    }
                }
            }
        }
        private void tbrNew_Click(object sender, System.EventArgs e)
        {
            Open2Add();
        }

        private void tbrEdit_Click(object sender, System.EventArgs e)
        {
            Open2Edit();
        }

        private void tbrDelete_Click(object sender, System.EventArgs e)
        {
            Delete();
        }

        private void tbrRefresh_Click(object sender, System.EventArgs e)
        {
            LoadRecords();
        }

        /// <summary>
        /// F5 reloads and Delete asks to delete the current payee. For Return, e.Handled stops the
        /// grid's own Enter handling, which would move to the next row, so the row under the cursor
        /// is the one edited.
        /// </summary>
        private void dataGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F5:
                    LoadRecords();
                    break;
                case Keys.Delete:
                    Delete();
                    break;
                case Keys.Return:
                    if (this.dataGrid.CurrentRow != null)
                        this.dataGrid.CurrentRow.Selected = true;
                    e.Handled = true;
                    Open2Edit();
                    break;
            }
        }
        /// <summary>
        /// Keeps the whole current row highlighted whenever a cell is entered, since cell focus
        /// alone would not select the row.
        /// </summary>
        private void dataGrid_CellEnter(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            this.dataGrid.CurrentRow.Selected = true;
        }


        #region Print..........

        /// <summary>
        /// DataGridPrint renders the grid as HTML with the form title as heading. The page is
        /// written to GlobalVariable.TempPath as "&lt;title&gt;.html" and then opened with
        /// Common.LaunchApplication. Each step runs only if the previous one returned true, and
        /// exceptions are shown in a message box. The toolbar button wired here is created hidden.
        /// </summary>
        public void Print()
        {
            StringBuilder _strHTMLPage = new StringBuilder();
            string _htmlfilename = String.Format("{0}{1}", GlobalVariable.TempPath, String.Format("{0}.html", this.Text));
            DataGridPrint _dgPrint = new DataGridPrint();
            try
            {
                if (_dgPrint.GenerateHTML(ref _strHTMLPage, dataGrid, this.Text))
                {
                    if (Common.WriteFile(_htmlfilename, _strHTMLPage.ToString()))
                    {
                        Common.LaunchApplication(_htmlfilename);	//Launch the application specified under the file
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
        private void cmdPrint_Click(object sender, System.EventArgs e)
        {
            Print();
        }
        #endregion

        #region UI resizing methods
        /// <summary>
        /// Sizes the panel and grid to the form's outer size. Example: with Width 1000, Height 600,
        /// pnlGrid.Left 0, dataGrid.Left 7, pnlTop 90 and toolStrip1 25, the panel is 983 by 445
        /// and the grid (Top 3) is 976 by 442.
        /// </summary>
        private void ResizeForm()
        {
            pnlGrid.Width = (this.Width - pnlGrid.Left - dataGrid.Left - 10);
            pnlGrid.Height = this.Height - pnlTop.Height - toolStrip1.Height - 40;
            dataGrid.Width = pnlGrid.Width - dataGrid.Left;
            dataGrid.Height = pnlGrid.Height - dataGrid.Top;
        }
        #endregion


        /// <summary>
        /// Fires when form size is changed
        /// </summary>
        private void frmPayeeList_SizeChanged(object sender, System.EventArgs e)
        {
            ResizeForm();
        }
        /// <summary>
        /// Only rows currently in the grid are tried, so the name search and the unused-only option
        /// narrow what a purge touches. The inner catch swallows every per-row error, and the outer
        /// one reports failures to create the Payee or to reload.
        /// </summary>
        private void tbrPurge_Click(object sender, EventArgs e)
        {
            string _warningMsg = "Do you really want to delete unused payees?";
            if (MessageBox.Show(_warningMsg, "Confirm Delete", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                Payee _payee = null;
                try
                {
                    _payee = new Payee();
                    // Every row in the grid is tried; Payee.Delete refuses a payee that is still in
                    // use, and the catch below skips it.
                    foreach (DataGridViewRow _r in dataGrid.Rows)
                    {
                        try
                        {
                            _payee.Delete((int)_r.Cells[(int)gridMapping.PayeeID].Value);
                        }
                        catch { }
                    }
                    LoadRecords();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Format("{0}", ex.Message), "Purge", MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                finally
                {
                    if (_payee != null)
                        _payee.Dispose();
                }
            }
        }

        /// <summary>
        /// Shows the control's own tooltip text for 2000 ms at its location shifted 15 px right and
        /// 15 px up, in its parent's coordinates. Nothing is shown when the control has no tooltip
        /// text. When show is false, it only hides the tooltip and returns.
        /// </summary>
        private void ShowTooltip(object sender, bool show)
        {
            Control _ctrl=(Control)sender;
            if (!show)
            {
                toolTip1.Hide(this);
                return;
            }
            Point _pt = _ctrl.Location;
            _pt.X += 15;
            _pt.Y -= 15;
            string _msg = toolTip1.GetToolTip(_ctrl);
            if (_msg.Length>0)
            {
                toolTip1.Show(_msg, _ctrl.Parent, _pt, 2000);
            }        
        }

        #region Mapping
        /// <summary>
        /// Column positions in dataGrid. The order must match the Columns.Add calls in
        /// InitializeDataGrid.
        /// </summary>
        private enum gridMapping : int
        {
            PayeeID,
            PayeeName,
            Notes,
            ModifiedDate,
            Spacer
        }
        #endregion

        /// <summary>
        /// Shows the search hint when the name box gets focus, and the Leave handler below hides
        /// it.
        /// </summary>
        private void txtPayeeName_Enter(object sender, EventArgs e)
        {
            ShowTooltip(sender, true);
        }

        private void txtPayeeName_Leave(object sender, EventArgs e)
        {
            ShowTooltip(sender, false);
        }

        /// <summary>
        /// Passes the MDI parent to Common.ChildIsClosing while the form closes.
        /// </summary>
        private void frmPayeeList_FormClosing(object sender, FormClosingEventArgs e)
        {
            Common.ChildIsClosing(this.MdiParent);
        }

        private void frmPayeeList_Activated(object sender, EventArgs e)
        {

        }
        #endregion
    }
	#endregion
}
