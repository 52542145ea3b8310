/*
 * Shows a list of imported transactions for one account in a grid, lets the user correct each
 * entry's date, payee and amount, and writes the remaining entries to the transaction table. The
 * caller sets AcctID, AcctName, FileDateTime and ArrayTxnImported before the form is shown. Load
 * then builds the columns, fills the payee combo and copies the list into the grid. Entering a
 * grid cell copies that row into the editor controls, and Apply replaces the matching list entry
 * with the edited values. Totals, reloads and Import all read the list rather than the grid, and
 * Import removes each entry as it is stored, so after a failed import only the unsaved entries are
 * shown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using WeltaDor.WM.Utility;

using QuaraVik.DataMgr;

namespace QuaraVik
{
	public class frmTxnImportPreview : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		
		#region Controls
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtTxnAmount;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button cmdSave;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Label lblModifiedDate;
		private System.Windows.Forms.Button cmdAdd;
		private System.Windows.Forms.Button cmdDelete;
		private System.Windows.Forms.Button cmdEdit;
		private System.Windows.Forms.DataGridView dataGrid;
		private System.Windows.Forms.Label lblTotAmount;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dtpTxnDate;
		private System.Windows.Forms.ComboBox cboPayee;
		private System.Windows.Forms.Button cmdPayee;
		private System.Windows.Forms.Label lblNewPayee;
		#endregion Controls

		#region Global Variables
		/// <summary>
		/// Column positions in dataGrid. These values must follow the order in which
		/// InitializeDataGrid adds the columns, because every cell access indexes by these numbers.
		/// </summary>
		private enum gridMapping
		{
			TxnID = 0,
			TxnDate = 1,
			PayeeID = 2,
			PayeeName = 3,
			Notes = 4,
			TxnAmount = 5
		}
		private int _AcctID;
		private string _AcctName; 
		/// <summary>
		/// Entries still to be imported. The caller sets this list, and Load creates it empty if it
		/// is null. Apply, Delete and Import all shrink it, and Apply moves an edited entry to the
		/// end.
		/// </summary>
		private ArrayList _ArrayTxnImported;
		/// <summary>
		/// Index of the grid row being edited. Apply writes into this row, and LoadRecords
		/// reselects it after clamping -1 to 0.
		/// </summary>
		private int _CurrentRow;
		/// <summary>
		/// True while LoadRecords fills the grid, so the CellEnter events raised by adding rows do
		/// not load each row into the editor.
		/// </summary>
		private bool IsLoading; 
		/// <summary>
		/// TxnID of the row last loaded by cmdEdit_Click. Apply and ValidateInputs use it to find
		/// the list entry to replace.
		/// </summary>
		private int _TxnID;
		/// <summary>
		/// Background for rows whose payee name has no ID in the Payee table. The legend label is
		/// painted with it too.
		/// </summary>
		private Color _NewPayee = System.Drawing.Color.LightBlue;
		private string _FileDateTime;
		
		#endregion Global Variables
		
		#region Constructor and Destructor
		public frmTxnImportPreview()
		{
			InitializeComponent();
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion Constructor and Destructor

		#region Propertiess
		internal int AcctID
		{
			get
			{
				return _AcctID;
			}
			set
			{
				_AcctID = value;
			}
		}
		
		internal string AcctName
		{
			get
			{
				return _AcctName;
			}
			set
			{
				_AcctName = value;
			}
		}
		
		internal string FileDateTime
		{
			get
			{
				return _FileDateTime;
			}
			set
			{
				_FileDateTime = value;
			}
		}
		
		internal ArrayList ArrayTxnImported
		{
			get
			{
				return _ArrayTxnImported;
			}
			set
			{
				_ArrayTxnImported = value;
			}
		}
		#endregion Propertiess
		
		#region Form Events
		/// <summary>
		/// Besides layout, this makes Apply the AcceptButton, so Enter applies the edit, and makes
		/// Cancel the CancelButton. The Edit button is hidden, and Apply starts disabled until a
		/// row is loaded.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblNewPayee = new System.Windows.Forms.Label();
			this.cmdPayee = new System.Windows.Forms.Button();
			this.cboPayee = new System.Windows.Forms.ComboBox();
			this.dtpTxnDate = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.lblTotAmount = new System.Windows.Forms.Label();
			this.dataGrid = new System.Windows.Forms.DataGridView();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.cmdEdit = new System.Windows.Forms.Button();
			this.cmdAdd = new System.Windows.Forms.Button();
			this.txtTxnAmount = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblModifiedDate = new System.Windows.Forms.Label();
			this.cmdSave = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lblNewPayee);
			this.groupBox1.Controls.Add(this.cmdPayee);
			this.groupBox1.Controls.Add(this.cboPayee);
			this.groupBox1.Controls.Add(this.dtpTxnDate);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.lblTotAmount);
			this.groupBox1.Controls.Add(this.dataGrid);
			this.groupBox1.Controls.Add(this.cmdDelete);
			this.groupBox1.Controls.Add(this.cmdEdit);
			this.groupBox1.Controls.Add(this.cmdAdd);
			this.groupBox1.Controls.Add(this.txtTxnAmount);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(12, 1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(657, 428);
			this.groupBox1.TabIndex = 16;
			this.groupBox1.TabStop = false;
			// 
			// lblNewPayee
			// 
			this.lblNewPayee.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblNewPayee.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNewPayee.Location = new System.Drawing.Point(96, 397);
			this.lblNewPayee.Name = "lblNewPayee";
			this.lblNewPayee.Size = new System.Drawing.Size(142, 23);
			this.lblNewPayee.TabIndex = 40;
			this.lblNewPayee.Text = "New Payee";
			this.lblNewPayee.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmdPayee
			// 
			this.cmdPayee.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdPayee.Location = new System.Drawing.Point(394, 38);
			this.cmdPayee.Name = "cmdPayee";
			this.cmdPayee.Size = new System.Drawing.Size(33, 21);
			this.cmdPayee.TabIndex = 5;
			this.cmdPayee.Text = "...";
			this.cmdPayee.UseVisualStyleBackColor = true;
			this.cmdPayee.Click += new System.EventHandler(this.cmdPayee_Click);
			// 
			// cboPayee
			// 
			this.cboPayee.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.cboPayee.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cboPayee.FormattingEnabled = true;
			this.cboPayee.Location = new System.Drawing.Point(112, 38);
			this.cboPayee.Name = "cboPayee";
			this.cboPayee.Size = new System.Drawing.Size(276, 21);
			this.cboPayee.TabIndex = 4;
			// 
			// dtpTxnDate
			// 
			this.dtpTxnDate.Location = new System.Drawing.Point(15, 38);
			this.dtpTxnDate.Name = "dtpTxnDate";
			this.dtpTxnDate.Size = new System.Drawing.Size(91, 20);
			this.dtpTxnDate.TabIndex = 2;
			this.dtpTxnDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(401, 397);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(75, 14);
			this.label2.TabIndex = 34;
			this.label2.Text = "Total:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTotAmount
			// 
			this.lblTotAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTotAmount.Location = new System.Drawing.Point(482, 397);
			this.lblTotAmount.Name = "lblTotAmount";
			this.lblTotAmount.Size = new System.Drawing.Size(147, 14);
			this.lblTotAmount.TabIndex = 33;
			this.lblTotAmount.Text = "0.00";
			this.lblTotAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dataGrid
			// 
			this.dataGrid.AllowUserToAddRows = false;
			this.dataGrid.AllowUserToDeleteRows = false;
			this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid.Location = new System.Drawing.Point(15, 65);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.ReadOnly = true;
			this.dataGrid.Size = new System.Drawing.Size(629, 326);
			this.dataGrid.TabIndex = 9;
			this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
			this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
			this.dataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEnter);
			// 
			// cmdDelete
			// 
			this.cmdDelete.Location = new System.Drawing.Point(15, 397);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.Size = new System.Drawing.Size(75, 23);
			this.cmdDelete.TabIndex = 10;
			this.cmdDelete.Text = "&Delete";
			this.cmdDelete.UseVisualStyleBackColor = true;
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
			// 
			// cmdEdit
			// 
			this.cmdEdit.Location = new System.Drawing.Point(296, 397);
			this.cmdEdit.Name = "cmdEdit";
			this.cmdEdit.Size = new System.Drawing.Size(75, 23);
			this.cmdEdit.TabIndex = 11;
			this.cmdEdit.Text = "&Edit";
			this.cmdEdit.UseVisualStyleBackColor = true;
			this.cmdEdit.Visible = false;
			this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
			// 
			// cmdAdd
			// 
			this.cmdAdd.Enabled = false;
			this.cmdAdd.Location = new System.Drawing.Point(569, 36);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.Size = new System.Drawing.Size(75, 23);
			this.cmdAdd.TabIndex = 8;
			this.cmdAdd.Text = "&Apply";
			this.cmdAdd.UseVisualStyleBackColor = true;
			this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
			// 
			// txtTxnAmount
			// 
			this.txtTxnAmount.Location = new System.Drawing.Point(433, 38);
			this.txtTxnAmount.MaxLength = 25;
			this.txtTxnAmount.Name = "txtTxnAmount";
			this.txtTxnAmount.Size = new System.Drawing.Size(130, 20);
			this.txtTxnAmount.TabIndex = 7;
			this.txtTxnAmount.Text = "0.00";
			this.txtTxnAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(430, 22);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(46, 13);
			this.label6.TabIndex = 6;
			this.label6.Text = "Amount:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(109, 22);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 13);
			this.label5.TabIndex = 3;
			this.label5.Text = "&Payee:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(33, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Date:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.lblModifiedDate);
			this.groupBox2.Controls.Add(this.cmdSave);
			this.groupBox2.Controls.Add(this.cmdCancel);
			this.groupBox2.Location = new System.Drawing.Point(12, 435);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(657, 44);
			this.groupBox2.TabIndex = 17;
			this.groupBox2.TabStop = false;
			// 
			// lblModifiedDate
			// 
			this.lblModifiedDate.AutoSize = true;
			this.lblModifiedDate.Location = new System.Drawing.Point(12, 18);
			this.lblModifiedDate.Name = "lblModifiedDate";
			this.lblModifiedDate.Size = new System.Drawing.Size(73, 13);
			this.lblModifiedDate.TabIndex = 32;
			this.lblModifiedDate.Text = "Modified Date";
			this.lblModifiedDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(488, 13);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(75, 23);
			this.cmdSave.TabIndex = 12;
			this.cmdSave.Text = "&Import";
			this.cmdSave.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.cmdSave.UseVisualStyleBackColor = true;
			this.cmdSave.Click += new System.EventHandler(this.Save_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(569, 13);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 13;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// frmTxnImportPreview
			// 
			this.AcceptButton = this.cmdAdd;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(682, 491);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTxnImportPreview";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmTxnImportPreview";
			this.Load += new System.EventHandler(this.frmTxnSplitDetail_Load);
			this.Activated += new System.EventHandler(this.frmTxnSplitDetail_Activated);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// The order matters: the list is made non-null first because every later step counts it,
		/// and the columns must exist before LoadRecords writes cells.
		/// </summary>
		private void frmTxnSplitDetail_Load(object sender, System.EventArgs e)
		{
			if(_ArrayTxnImported == null)
			{
				_ArrayTxnImported = new ArrayList();
			}
			
			InitializeControls();
			
			InitializeDataGrid();
			
			LoadReference();
				
			LoadRecords();
		}
		#endregion Form Events

		#region Event Procedures
		private void InitializeControls()
		{
			txtTxnAmount.SelectAll();
			
			this.Text = string.Format("Import Preview [{0}]", _AcctName);
			lblNewPayee.BackColor = _NewPayee;
			
			lblModifiedDate.Text = string.Format("FileDate: {0}", _FileDateTime);
		}
		
		private void InitializeDataGrid()
		{
			dataGrid.Columns.Add("TxnID", "TxnID");
			dataGrid.Columns.Add("Date", "Date");
			dataGrid.Columns.Add("PayeeID", "PayeeID");
			dataGrid.Columns.Add("PayeeName", "Payee");
			dataGrid.Columns.Add("Notes", "Notes");
			dataGrid.Columns.Add("Amount", "Amount");
			
			// The "N" format shows amounts with group separators, which is why Apply strips the
			// group separator before parsing.
			dataGrid.Columns[(int)gridMapping.TxnAmount].DefaultCellStyle.Format = "N";
			dataGrid.Columns[(int)gridMapping.TxnAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			// TxnID, PayeeID and Notes stay hidden, but the edit, apply and delete handlers still
			// read them back.
			dataGrid.Columns[(int)gridMapping.TxnID].Visible = false;
			dataGrid.Columns[(int)gridMapping.PayeeID].Visible = false;
			dataGrid.Columns[(int)gridMapping.Notes].Visible = false;
			
			dataGrid.Columns[(int)gridMapping.TxnDate].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGrid.Columns[(int)gridMapping.TxnDate].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGrid.Columns[(int)gridMapping.TxnAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
			
			dataGrid.Columns[(int)gridMapping.TxnDate].Width = 100;
			dataGrid.Columns[(int)gridMapping.PayeeName].Width = 350;
			dataGrid.Columns[(int)gridMapping.TxnAmount].Width = 120;

			dataGrid.RowsDefaultCellStyle.BackColor = Color.Bisque;
			dataGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.Beige;	

		}
		
		/// <summary>
		/// Stores each remaining entry in list order, creating missing payees first, with both data
		/// objects sharing one connection. On success the dialog returns OK and closes. On any
		/// exception the grid is rebuilt from the entries not yet saved, the message is shown, and
		/// the form stays open.
		/// </summary>
		private void Save_Click(object sender, System.EventArgs e)
		{
			TxnMaster Txn = null;
			Payee PS = null;
			
			try
			{
				Txn = new TxnMaster();
				PS = new Payee(Txn.Connection);
				
				ImportedTxnMaster txnRecord;
				TxnMasterRecord TxnMasterRecord;
				PayeeRecord PayeeRecord;

				for(int x=0; x < _ArrayTxnImported.Count; x++)
				{
					txnRecord = (ImportedTxnMaster)_ArrayTxnImported[x];
					
					TxnMasterRecord = new TxnMasterRecord();
					PayeeRecord = new PayeeRecord();

					// if payee is not found, insert it to Payee table.
					try
					{
						PayeeRecord.PayeeID = txnRecord.TxnPayeeID;
						PayeeRecord.PayeeName = txnRecord.TxnPayeeName.Trim();
						PayeeRecord.Notes = txnRecord.Notes;
						PayeeRecord.ModifiedDate = DateTime.Now.ToString();
						
						// A new payee row is added only when the entry has no payee ID and a
						// non-blank name. The returned ID is put on the entry before PrepareRecord
						// copies it.
						if(txnRecord.TxnPayeeID.Equals(0) && PayeeRecord.PayeeName.Length > 0)
						{
							txnRecord.TxnPayeeID = PS.Insert(ref PayeeRecord);
						}
					}
					catch
					{
						// If the payee insert throws, the entry takes the ID held in PayeeRecord,
						// which started as the entry's own ID, and the import carries on instead
						// of stopping.
						txnRecord.TxnPayeeID = PayeeRecord.PayeeID;
					}
					
					if(PrepareRecord(txnRecord, ref TxnMasterRecord))
					{
						// An insert result of 0 counts as failure. It stops the loop and falls
						// into the catch, leaving this entry and all later ones in the list.
						if(Txn.Insert(ref TxnMasterRecord, null) == 0)
						{
							throw new Exception("Error in importing.");
						}
						// Saved rows leave the list, so a repeated Import does not save them again.
						_ArrayTxnImported.RemoveAt(x);
						// Stepping back keeps the index on the entry that slid into this slot
						// after RemoveAt. For example, with three entries, saving entry 0 leaves x
						// at 0 for the next pass instead of skipping one.
						x--;
					}
				}						
			
				DialogResult = DialogResult.OK;
			}
			catch (Exception e1)
			{
				// Screens are refreshed here because the entries before the failure are already
				// stored.
				Common.RefreshAllScreens(this.MdiParent);
				LoadRecords();
				MessageBox.Show(e1.Message, "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			finally
			{
				if (PS != null)
				{
					PS.Dispose();
				}
				
				if (Txn != null)
				{
					Txn.Dispose();
				}
			}

			Close();		
		}

		private void Cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		#endregion Event Procedures

		#region Main Procedures
		/// <summary>
		/// Fills the payee combo from the Payee table, sorted by name, and puts a "--New--" item
		/// with value 0 at index 0. Apply and cmdPayee_Click treat index 0 as meaning no existing
		/// payee. If the query fails, it shows the error and returns false.
		/// </summary>
		private bool LoadReference()
		{
			SqlCeDataReader reader = null;
			Payee PS = null;

			try
			{
				PS = new Payee();
				
				if (PS.GetAllRows(ref reader, "", "PayeeName") == false)
				{
					throw new Exception("Error in loading.");
				}
				
				cboPayee.Items.Clear();
				cboPayee.Items.Add(new ListItem("--New--", 0, 0));
				while (reader.Read())
				{
					ListItem li = new ListItem((string)reader["PayeeName"], Convert.ToInt32(reader["PayeeID"]));
					cboPayee.Items.Add(li);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			finally
			{
				if (reader != null && reader.IsClosed != true)
				{
					reader.Close();
				}

				if(PS != null)
				{
					PS.Dispose();
				}
			}

			return true;		
		}
		
		/// <summary>
		/// Rebuilds the grid from the list, in list order, and recomputes the total. The payee ID
		/// is looked up by the trimmed name for display and colouring only; the list entries
		/// themselves are not changed.
		/// </summary>
		private bool LoadRecords()
		{
			Payee PS = null;
			decimal total;
			int PayeeID;

			try
			{
				total = new decimal();
				PayeeID = 0;
				IsLoading = true;				
				dataGrid.Rows.Clear();
				PS = new Payee();
				
				for(int rowCount = 0; rowCount < _ArrayTxnImported.Count; rowCount++)
				{
					ImportedTxnMaster txnRecord = (ImportedTxnMaster)_ArrayTxnImported[rowCount];
				
					DataGridViewRow dr = new DataGridViewRow();
					dr = dataGrid.Rows[dataGrid.Rows.Add()];
					dr.Cells[(int)gridMapping.TxnID].Value = txnRecord.TxnID;
					// The date is stored as short-date text, which cmdEdit_Click later reads back
					// as a string.
					dr.Cells[(int)gridMapping.TxnDate].Value = Convert.ToDateTime(txnRecord.TxnDate).ToString("d");
					PayeeID = PS.GetPayeeID(txnRecord.TxnPayeeName.Trim());
					dr.Cells[(int)gridMapping.PayeeID].Value = PayeeID;
					dr.Cells[(int)gridMapping.PayeeName].Value = txnRecord.TxnPayeeName;
					dr.Cells[(int)gridMapping.Notes].Value = txnRecord.Notes;
					dr.Cells[(int)gridMapping.TxnAmount].Value = txnRecord.TxnAmount;
					
					// A lookup result of 0 means the name is not in the Payee table, so the row
					// gets the new-payee colour.
					if(PayeeID.Equals(0))
					{
						dr.DefaultCellStyle.BackColor = _NewPayee;
					}

					total += txnRecord.TxnAmount;
				}
				
				// This is cleared before a row is selected, so setting CurrentCell below raises
				// CellEnter with editing enabled and loads that row into the editor.
				IsLoading = false;
				
				lblTotAmount.Text = total.ToString("N");
				dataGrid.Select();
				// _CurrentRow can be -1 after the first row is deleted, so it is clamped to 0.
				// When the index is past the last row, as with an empty list, Edit and Delete are
				// disabled instead.
				if(_CurrentRow < 0)
				{
					_CurrentRow = 0;
				}
				if(dataGrid.Rows.Count > _CurrentRow)
				{
					dataGrid.ClearSelection();
					dataGrid.Rows[_CurrentRow].Selected = true;
					// The first displayed column is used because TxnID is hidden, and a hidden
					// cell cannot become CurrentCell.
					dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedScrollingColumnIndex];
				}
				else
				{
					cmdEdit.Enabled = false;
					cmdDelete.Enabled = false;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			finally
			{
				IsLoading = false;
			}

			return true;			
		}
		
		/// <summary>
		/// Checks the payee and the amount. Only when both pass does it remove the list entry whose
		/// TxnID equals _TxnID, so that Apply can add the replacement. On failure it shows a
		/// warning, focuses the failing control and returns false.
		/// </summary>
		private bool ValidateInputs()
		{
			string errMsg = "";
			int amountFlag = 0;
			Control ctrl = null;

			try
			{
				ctrl = cboPayee;
				// A SelectedIndex of -1 means no combo item is chosen, and the input is refused.
				if(cboPayee.SelectedIndex == -1)
				{
					errMsg = string.Format("Please select the payee.");
					throw new Exception(errMsg);
				}

				// If several entries share the TxnID, the last one is taken. If none match, the
				// index stays -1 and nothing is removed.
				int index = -1;
				for(int i = 0; i < _ArrayTxnImported.Count; i++)
				{
					ImportedTxnMaster txn = (ImportedTxnMaster)_ArrayTxnImported[i];
					
					if(_TxnID.Equals(txn.TxnID))
					{
						index = i;
					}
				}

				ctrl = txtTxnAmount;
				// Amount				
				if(txtTxnAmount.Text.Trim().Equals(""))
				{
					txtTxnAmount.Text = "0.00";
				}
				// The value 25 matches the MaxLength of txtTxnAmount. Results -2, -1 and 1 are
				// rejected, while 0 and any other value pass.
				amountFlag = WeltaDor.WM.Utility.Common.ValidateNumber(txtTxnAmount.Text.Trim(), 25, 2);
				
				switch (amountFlag)
				{
					case -2:
					case -1:
						errMsg = string.Format("Please enter a valid amount.");
						throw new Exception(errMsg);
					case 1:
						errMsg = string.Format("Please enter a valid amount.");
						throw new Exception(errMsg);
					case 0:
					default:
					{
						if(index >= 0)
						{
							_ArrayTxnImported.RemoveAt(index);
						}
					}
					break;
				}
			}
			catch (Exception e)
			{
				
				// The warning shows errMsg, not the exception text. ctrl is whichever control was
				// being checked when the exception was thrown.
				MessageBox.Show(errMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				ctrl.Focus();
				return false;
			}

			return true;				

		}
		
		/// <summary>
		/// Maps an imported entry onto a new transaction row for _AcctID. The sign of the amount
		/// picks the type, and the stored amount is unsigned: -45.20 gives type 1 and 45.20, while
		/// 0 or 12.00 gives type 2. The category is left at 0 and the notes are cut to 100
		/// characters. It returns true or throws with the original message.
		/// </summary>
		private bool PrepareRecord(ImportedTxnMaster importedRecord, ref TxnMasterRecord record)
		{
			try
			{
				record.TxnID = 0;
				record.TxnAcctID = _AcctID;
				record.TxnRefNbr = "";
				record.TxnDate = importedRecord.TxnDate;
				record.TxnTypeID = (importedRecord.TxnAmount < 0? 1 : 2);
				record.TxnPayeeID = importedRecord.TxnPayeeID;
				record.TxnAmount = Math.Abs(importedRecord.TxnAmount);
				record.TxnCatID = 0;
				record.PreviousTxnCatID = 0;
				record.StatusID = importedRecord.StatusID;
				record.Notes = (importedRecord.Notes.Length > 100)? importedRecord.Notes.Substring(0, 100) : importedRecord.Notes;
				record.ModifiedDate = DateTime.Now.ToString();
			}
			catch (Exception e)
			{
				Exception e1 = new Exception(e.Message);
				throw e1;
			}

			return true;
		}
		
		/// <summary>
		/// Applies the editor values to the row at _CurrentRow and replaces the list entry.
		/// ValidateInputs removes the old entry and the new one is appended, so the edited entry
		/// moves to the end of the list while its grid row stays in place until the next reload.
		/// </summary>
		private void cmdAdd_Click(object sender, System.EventArgs e)
		{	
			// The entry being edited is found before ValidateInputs removes it, so its status is kept.
			ImportedTxnMaster original = new ImportedTxnMaster();
			for(int i = 0; i < _ArrayTxnImported.Count; i++)
			{
				if(_TxnID.Equals(((ImportedTxnMaster)_ArrayTxnImported[i]).TxnID))
				{
					original = (ImportedTxnMaster)_ArrayTxnImported[i];
				}
			}
			
			if(ValidateInputs() == false) {return;}
			
			ImportedTxnMaster txnRecord = new ImportedTxnMaster();
			DataGridViewRow dr = new DataGridViewRow();
			dr = dataGrid.Rows[_CurrentRow];

			ListItem li = (ListItem)cboPayee.Items[cboPayee.SelectedIndex];
			
			txnRecord.TxnID = _TxnID;
			txnRecord.TxnDate = dtpTxnDate.Text;
			txnRecord.TxnPayeeID = (int)li.Value;
			// "--New--" keeps the row's own new payee name.
			txnRecord.TxnPayeeName = cboPayee.SelectedIndex > 0 ? li.Text : (string)dr.Cells[(int)gridMapping.PayeeName].Value;
			txnRecord.Notes = (string)dr.Cells[(int)gridMapping.Notes].Value;
			txnRecord.StatusID = original.StatusID;
			// Amounts are shown with the "N" format, which adds group separators, so the culture's
			// group separator is removed before parsing. For example, "1,234.50" becomes 1234.50.
			txnRecord.TxnAmount = Convert.ToDecimal(txtTxnAmount.Text.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, "").Trim());
			
			dr.Cells[(int)gridMapping.TxnDate].Value = txnRecord.TxnDate;
			dr.Cells[(int)gridMapping.PayeeID].Value = txnRecord.TxnPayeeID;
			dr.Cells[(int)gridMapping.PayeeName].Value = txnRecord.TxnPayeeName;
			dr.Cells[(int)gridMapping.Notes].Value = txnRecord.Notes;
			dr.Cells[(int)gridMapping.TxnAmount].Value = txnRecord.TxnAmount;
			
			// Restores the grid's alternating colours, which also drops the new-payee highlight.
			// For example, row 4 becomes Bisque and row 5 becomes Beige.
			dr.DefaultCellStyle.BackColor = (_CurrentRow % 2 == 0? Color.Bisque : Color.Beige);

			_ArrayTxnImported.Add(txnRecord);
	
			CalculateTotal();

			dataGrid.Enabled = true;
			cboPayee.Enabled = true;
			cmdEdit.Enabled = true;
			cmdDelete.Enabled = true;
		}
		
		/// <summary>
		/// Sums the amounts in the list, not in the grid, using the same "N" format as LoadRecords.
		/// </summary>
		private void CalculateTotal()
		{
			decimal total = new decimal();

			for(int x = 0; x < _ArrayTxnImported.Count; x++)
			{
				ImportedTxnMaster txnRecord = (ImportedTxnMaster)_ArrayTxnImported[x];
				
				total += txnRecord.TxnAmount;
			}

			lblTotAmount.Text = total.ToString("N");
		}
		
		/// <summary>
		/// Removes the current row's entry from the list, taking the first match on TxnID. It moves
		/// _CurrentRow back one so the row above is selected afterwards, and LoadRecords then
		/// rebuilds the grid from the list. With an empty grid it clears and disables the editor
		/// instead.
		/// </summary>
		private void Delete()
		{
			if (dataGrid.Rows.Count > 0)
			{
				_CurrentRow = dataGrid.CurrentRow.Index;
				
				int TxnID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnID].Value;
				string Notes = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.Notes].Value;
				decimal TxnAmount = (decimal)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnAmount].Value;

				for(int x = 0; x < _ArrayTxnImported.Count; x++)
				{
					if(TxnID.Equals(((ImportedTxnMaster)_ArrayTxnImported[x]).TxnID))
					{						
						_ArrayTxnImported.RemoveAt(x);
						// Deleting row 2 leaves _CurrentRow at 1. Deleting row 0 leaves -1, which
						// LoadRecords turns into 0.
						_CurrentRow--;
						break;
					}
				}
				
				dataGrid.Rows.RemoveAt(dataGrid.CurrentRow.Index);
					
				LoadRecords();
				
			}
			else
			{
				txtTxnAmount.Text = "";
				dtpTxnDate.Enabled = false;
				txtTxnAmount.Enabled = false;
				cmdAdd.Enabled = false;
			}
		}
		
		private void cmdDelete_Click(object sender, System.EventArgs e)
		{
			Delete();
			
			return;
		}
		
		/// <summary>
		/// Copies the current row's date, payee and amount into the editor and records its row
		/// index and TxnID for Apply. The payee combo is positioned through Common.GetSelectedIndex
		/// using the row's PayeeID. Any error while reading the cells is shown as a warning.
		/// </summary>
		private void cmdEdit_Click(object sender, System.EventArgs e)
		{
			if (dataGrid.Rows.Count > 0)
			{
				try
				{
					_CurrentRow = dataGrid.CurrentRow.Index;

					_TxnID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnID].Value;
					string TxnDate = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnDate].Value;
					int PayeeID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.PayeeID].Value;
					string Notes = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.Notes].Value;
					decimal TxnAmount = (decimal)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.TxnAmount].Value;

					dtpTxnDate.Text = TxnDate;
					cboPayee.SelectedIndex = Common.GetSelectedIndex(cboPayee, PayeeID);
					// The amount is formatted with "N", so the text may hold group separators that
					// Apply later removes.
					txtTxnAmount.Text = TxnAmount.ToString("N");

					cmdAdd.Text = "&Apply";
					cmdAdd.Enabled = true;
				}
				catch(Exception e1)
				{
					MessageBox.Show(e1.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
		
		private void frmTxnSplitDetail_Activated(object sender, System.EventArgs e)
		{
		}
		#endregion Main Procedures
		
		#region Grid Events
		/// <summary>
		/// Runs for every cell the user enters, so moving through the grid keeps the editor in step
		/// with the current row. While LoadRecords is running, only the selection is set.
		/// </summary>
		private void dataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			dataGrid.CurrentRow.Selected = true;
			
			if(!IsLoading)
			{
				cmdEdit_Click(cmdEdit, null);
				dataGrid.CurrentRow.Selected = true;
			}
		}

		private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			cmdEdit_Click(cmdEdit, null);			
		}
		
		/// <summary>
		/// F5 rebuilds the grid from the list, discarding any cell values that are not in it. The
		/// Delete key removes the current entry.
		/// </summary>
		private void dataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F5:
				{
					LoadRecords();
				}
				break;
				
				case Keys.Delete:
				{
					Delete();
				}
				break;
			}
		}
		#endregion Grid Events
		
		#region Payee Events
		/// <summary>
		/// Opens the payee dialog, prefilled with the chosen payee unless "--New--" or nothing is
		/// chosen. On OK it passes the dialog's ListItem to Common.InsertOrUpdate for the combo.
		/// </summary>
		private void cmdPayee_Click(object sender, System.EventArgs e)
		{
			frmPayeeDetail Payee = new frmPayeeDetail();

			if(cboPayee.SelectedIndex > 0)
			{
				ListItem li = (ListItem)cboPayee.Items[cboPayee.SelectedIndex];
				
				Payee.PayeeID = Convert.ToInt32(li.Value);
				Payee.PayeeName = li.Text;
			}
			
			if (Payee.ShowDialog(this) == DialogResult.OK)
			{
				Common.InsertOrUpdate(cboPayee, Payee.ListItem, -1);
			}
		}
		#endregion Payee Events
		
		
	}
    
}
