using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace QuaraVik
{
	public class frmSchedTransferSummary : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tbrNew;
		private System.Windows.Forms.ToolStripButton tbrEdit;
		private System.Windows.Forms.ToolStripButton tbrDelete;
		private System.Windows.Forms.ToolStripButton tbrRefresh;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton mnuPrint;
		private System.Windows.Forms.Panel pnlGrid;
		private System.Windows.Forms.DataGridView dataGrid;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkDateRange;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.DateTimePicker dtpToDate;
		private System.Windows.Forms.DateTimePicker dtpFromDate;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.CheckBox chkAmountRange;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtMaxAmount;
		private System.Windows.Forms.TextBox txtMinAmount;
		private System.Windows.Forms.Button cmdRefresh;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chkTransfersOnly;
		private System.Windows.Forms.GroupBox grpSummary;
		private System.Windows.Forms.Label lblBalTotalText;
		private System.Windows.Forms.Label lblBalTotal;
		private System.Windows.Forms.Label lblCrTotalText;
		private System.Windows.Forms.Label lblCrTotal;
		private System.Windows.Forms.Label lblDrTotalText;
		private System.Windows.Forms.Label lblDrTotal;
		private System.Windows.Forms.ComboBox cboAcct;
		private System.Windows.Forms.Button cmdProcessAll;
		private ContextMenuStrip mnuPopup;
		private ToolStripMenuItem mnuNew;
		private ToolStripMenuItem mnuEdit;
		private ToolStripMenuItem mnuDelete;
		private ToolStripMenuItem mnuProcess;
		private ToolStripMenuItem mnuSkip;
		private ToolStripSeparator mnuSep1;
		private ToolStripSeparator mnuSep2;
		private ToolStripMenuItem mnuRefresh;
		
		/// <summary>
		/// Each member's value is used as a column index, so the order here must match the order in
		/// which InitializeDataGrid adds columns. Lookups go by position, not by column name.
		/// Spacer has no column of its own.
		/// </summary>
		enum gridMapping
		{
			SchID,
			SchAcctID,
			SchNextDate,
			SchFrequencyDesc,
			SchPostingType,
			AcctName,
			SchRefNbr,
			SchPayeeName,
			SchCatID,
			SchCatName,
			DrAmount,
			CrAmount,
			SchAmount,
			StatusDesc,
			IsChild,
			Spacer
		};		

		private int _AcctID;
		private string _AcctName;
		private int _CurrentRow;
		private int _SchID;
		/// <summary>
		/// Set by the caller before the form loads. When true, the form lists only pending
		/// schedules, disables the filters and offers Process All.
		/// </summary>
		internal bool _ShowPending;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSchedTransferSummary));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbrNew = new System.Windows.Forms.ToolStripButton();
            this.tbrEdit = new System.Windows.Forms.ToolStripButton();
            this.tbrDelete = new System.Windows.Forms.ToolStripButton();
            this.tbrRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPrint = new System.Windows.Forms.ToolStripButton();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.grpSummary = new System.Windows.Forms.GroupBox();
            this.lblBalTotalText = new System.Windows.Forms.Label();
            this.lblBalTotal = new System.Windows.Forms.Label();
            this.lblCrTotalText = new System.Windows.Forms.Label();
            this.lblCrTotal = new System.Windows.Forms.Label();
            this.lblDrTotalText = new System.Windows.Forms.Label();
            this.lblDrTotal = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cboAcct = new System.Windows.Forms.ComboBox();
            this.chkTransfersOnly = new System.Windows.Forms.CheckBox();
            this.cmdRefresh = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkDateRange = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.dtpToDate = new System.Windows.Forms.DateTimePicker();
            this.dtpFromDate = new System.Windows.Forms.DateTimePicker();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.chkAmountRange = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMaxAmount = new System.Windows.Forms.TextBox();
            this.txtMinAmount = new System.Windows.Forms.TextBox();
            this.cmdProcessAll = new System.Windows.Forms.Button();
            this.toolStrip1.SuspendLayout();
            this.pnlGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.grpSummary.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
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
            this.mnuPrint});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1028, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tbrNew
            // 
            this.tbrNew.Image = global::QuaraVik.Properties.Resources.New16;
            this.tbrNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrNew.Name = "tbrNew";
            this.tbrNew.Size = new System.Drawing.Size(48, 22);
            this.tbrNew.Text = "&New";
            this.tbrNew.Click += new System.EventHandler(this.tbrNew_Click);
            // 
            // tbrEdit
            // 
            this.tbrEdit.Image = global::QuaraVik.Properties.Resources.Edit16;
            this.tbrEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrEdit.Name = "tbrEdit";
            this.tbrEdit.Size = new System.Drawing.Size(45, 22);
            this.tbrEdit.Text = "&Edit";
            this.tbrEdit.Click += new System.EventHandler(this.tbrEdit_Click);
            // 
            // tbrDelete
            // 
            this.tbrDelete.Image = global::QuaraVik.Properties.Resources.Delete16;
            this.tbrDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrDelete.Name = "tbrDelete";
            this.tbrDelete.Size = new System.Drawing.Size(58, 22);
            this.tbrDelete.Text = "&Delete";
            this.tbrDelete.Click += new System.EventHandler(this.tbrDelete_Click);
            // 
            // tbrRefresh
            // 
            this.tbrRefresh.Image = global::QuaraVik.Properties.Resources.Refresh16;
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
            this.toolStripSeparator1.Visible = false;
            // 
            // mnuPrint
            // 
            this.mnuPrint.Image = ((System.Drawing.Image)(resources.GetObject("mnuPrint.Image")));
            this.mnuPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuPrint.Name = "mnuPrint";
            this.mnuPrint.Size = new System.Drawing.Size(49, 22);
            this.mnuPrint.Text = "&Print";
            this.mnuPrint.Visible = false;
            this.mnuPrint.Click += new System.EventHandler(this.cmdPrint_Click);
            // 
            // pnlGrid
            // 
            this.pnlGrid.Controls.Add(this.dataGrid);
            this.pnlGrid.Location = new System.Drawing.Point(0, 118);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(1025, 406);
            this.pnlGrid.TabIndex = 5;
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Location = new System.Drawing.Point(7, 3);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.Size = new System.Drawing.Size(1019, 398);
            this.dataGrid.TabIndex = 5;
            this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
            this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
            this.dataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEnter);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.cmdProcessAll);
            this.pnlTop.Controls.Add(this.grpSummary);
            this.pnlTop.Controls.Add(this.groupBox2);
            this.pnlTop.Controls.Add(this.cmdRefresh);
            this.pnlTop.Controls.Add(this.groupBox1);
            this.pnlTop.Controls.Add(this.groupBox6);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 25);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1028, 90);
            this.pnlTop.TabIndex = 11;
            // 
            // grpSummary
            // 
            this.grpSummary.Controls.Add(this.lblBalTotalText);
            this.grpSummary.Controls.Add(this.lblBalTotal);
            this.grpSummary.Controls.Add(this.lblCrTotalText);
            this.grpSummary.Controls.Add(this.lblCrTotal);
            this.grpSummary.Controls.Add(this.lblDrTotalText);
            this.grpSummary.Controls.Add(this.lblDrTotal);
            this.grpSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSummary.Location = new System.Drawing.Point(607, 7);
            this.grpSummary.Name = "grpSummary";
            this.grpSummary.Size = new System.Drawing.Size(301, 80);
            this.grpSummary.TabIndex = 61;
            this.grpSummary.TabStop = false;
            this.grpSummary.Text = "Summary";
            // 
            // lblBalTotalText
            // 
            this.lblBalTotalText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBalTotalText.Location = new System.Drawing.Point(16, 51);
            this.lblBalTotalText.Name = "lblBalTotalText";
            this.lblBalTotalText.Size = new System.Drawing.Size(108, 14);
            this.lblBalTotalText.TabIndex = 53;
            this.lblBalTotalText.Text = "Closing Balance:";
            this.lblBalTotalText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBalTotal
            // 
            this.lblBalTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBalTotal.Location = new System.Drawing.Point(130, 51);
            this.lblBalTotal.Name = "lblBalTotal";
            this.lblBalTotal.Size = new System.Drawing.Size(167, 14);
            this.lblBalTotal.TabIndex = 52;
            this.lblBalTotal.Text = "0.00";
            this.lblBalTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCrTotalText
            // 
            this.lblCrTotalText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrTotalText.Location = new System.Drawing.Point(16, 35);
            this.lblCrTotalText.Name = "lblCrTotalText";
            this.lblCrTotalText.Size = new System.Drawing.Size(108, 14);
            this.lblCrTotalText.TabIndex = 51;
            this.lblCrTotalText.Text = "Deposit Total:";
            this.lblCrTotalText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCrTotal
            // 
            this.lblCrTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrTotal.Location = new System.Drawing.Point(130, 35);
            this.lblCrTotal.Name = "lblCrTotal";
            this.lblCrTotal.Size = new System.Drawing.Size(167, 14);
            this.lblCrTotal.TabIndex = 50;
            this.lblCrTotal.Text = "0.00";
            this.lblCrTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDrTotalText
            // 
            this.lblDrTotalText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDrTotalText.Location = new System.Drawing.Point(16, 19);
            this.lblDrTotalText.Name = "lblDrTotalText";
            this.lblDrTotalText.Size = new System.Drawing.Size(108, 14);
            this.lblDrTotalText.TabIndex = 49;
            this.lblDrTotalText.Text = "Withdrawal Total:";
            this.lblDrTotalText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDrTotal
            // 
            this.lblDrTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDrTotal.Location = new System.Drawing.Point(130, 19);
            this.lblDrTotal.Name = "lblDrTotal";
            this.lblDrTotal.Size = new System.Drawing.Size(167, 14);
            this.lblDrTotal.TabIndex = 48;
            this.lblDrTotal.Text = "0.00";
            this.lblDrTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cboAcct);
            this.groupBox2.Controls.Add(this.chkTransfersOnly);
            this.groupBox2.Location = new System.Drawing.Point(399, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(202, 80);
            this.groupBox2.TabIndex = 60;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Options";
            // 
            // cboAcct
            // 
            this.cboAcct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAcct.FormattingEnabled = true;
            this.cboAcct.Location = new System.Drawing.Point(15, 18);
            this.cboAcct.Name = "cboAcct";
            this.cboAcct.Size = new System.Drawing.Size(181, 21);
            this.cboAcct.TabIndex = 7;
            // 
            // chkTransfersOnly
            // 
            this.chkTransfersOnly.AutoSize = true;
            this.chkTransfersOnly.Location = new System.Drawing.Point(15, 50);
            this.chkTransfersOnly.Name = "chkTransfersOnly";
            this.chkTransfersOnly.Size = new System.Drawing.Size(94, 17);
            this.chkTransfersOnly.TabIndex = 8;
            this.chkTransfersOnly.Text = "Transfers Only";
            this.chkTransfersOnly.UseVisualStyleBackColor = true;
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Location = new System.Drawing.Point(914, 61);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(91, 26);
            this.cmdRefresh.TabIndex = 10;
            this.cmdRefresh.Text = "Refresh";
            this.cmdRefresh.UseVisualStyleBackColor = true;
            this.cmdRefresh.Click += new System.EventHandler(this.tbrRefresh_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkDateRange);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.dtpToDate);
            this.groupBox1.Controls.Add(this.dtpFromDate);
            this.groupBox1.Location = new System.Drawing.Point(7, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(190, 80);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "      Date Range";
            // 
            // chkDateRange
            // 
            this.chkDateRange.AutoSize = true;
            this.chkDateRange.Location = new System.Drawing.Point(9, 0);
            this.chkDateRange.Name = "chkDateRange";
            this.chkDateRange.Size = new System.Drawing.Size(15, 14);
            this.chkDateRange.TabIndex = 1;
            this.chkDateRange.UseVisualStyleBackColor = true;
            this.chkDateRange.CheckedChanged += new System.EventHandler(this.chkDateRange_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 53;
            this.label1.Text = "Due End Date:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(81, 13);
            this.label7.TabIndex = 52;
            this.label7.Text = "Due Start Date:";
            // 
            // dtpToDate
            // 
            this.dtpToDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpToDate.Location = new System.Drawing.Point(90, 45);
            this.dtpToDate.Name = "dtpToDate";
            this.dtpToDate.Size = new System.Drawing.Size(91, 20);
            this.dtpToDate.TabIndex = 3;
            // 
            // dtpFromDate
            // 
            this.dtpFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFromDate.Location = new System.Drawing.Point(90, 19);
            this.dtpFromDate.Name = "dtpFromDate";
            this.dtpFromDate.Size = new System.Drawing.Size(91, 20);
            this.dtpFromDate.TabIndex = 2;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.chkAmountRange);
            this.groupBox6.Controls.Add(this.label3);
            this.groupBox6.Controls.Add(this.label2);
            this.groupBox6.Controls.Add(this.txtMaxAmount);
            this.groupBox6.Controls.Add(this.txtMinAmount);
            this.groupBox6.Location = new System.Drawing.Point(203, 7);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(190, 80);
            this.groupBox6.TabIndex = 11;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "      Amount Range";
            // 
            // chkAmountRange
            // 
            this.chkAmountRange.AutoSize = true;
            this.chkAmountRange.Location = new System.Drawing.Point(9, 0);
            this.chkAmountRange.Name = "chkAmountRange";
            this.chkAmountRange.Size = new System.Drawing.Size(15, 14);
            this.chkAmountRange.TabIndex = 4;
            this.chkAmountRange.UseVisualStyleBackColor = true;
            this.chkAmountRange.CheckedChanged += new System.EventHandler(this.chkAmountRange_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 55;
            this.label3.Text = "Max Amount:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 13);
            this.label2.TabIndex = 54;
            this.label2.Text = "Min Amount:";
            // 
            // txtMaxAmount
            // 
            this.txtMaxAmount.Location = new System.Drawing.Point(88, 49);
            this.txtMaxAmount.MaxLength = 25;
            this.txtMaxAmount.Name = "txtMaxAmount";
            this.txtMaxAmount.Size = new System.Drawing.Size(91, 20);
            this.txtMaxAmount.TabIndex = 6;
            this.txtMaxAmount.Text = "0.00";
            this.txtMaxAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMinAmount
            // 
            this.txtMinAmount.Location = new System.Drawing.Point(88, 19);
            this.txtMinAmount.MaxLength = 25;
            this.txtMinAmount.Name = "txtMinAmount";
            this.txtMinAmount.Size = new System.Drawing.Size(91, 20);
            this.txtMinAmount.TabIndex = 5;
            this.txtMinAmount.Text = "0.00";
            this.txtMinAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmdProcessAll
            // 
            this.cmdProcessAll.Location = new System.Drawing.Point(914, 32);
            this.cmdProcessAll.Name = "cmdProcessAll";
            this.cmdProcessAll.Size = new System.Drawing.Size(91, 26);
            this.cmdProcessAll.TabIndex = 62;
            this.cmdProcessAll.Text = "&Process All";
            this.cmdProcessAll.UseVisualStyleBackColor = true;
            this.cmdProcessAll.Click += new System.EventHandler(this.cmdProcessAll_Click);
            // 
            // frmSchedTransferSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.cmdRefresh;
            this.ClientSize = new System.Drawing.Size(1028, 543);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlGrid);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmSchedTransferSummary";
            this.Text = "frmSchedTransferSummary";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.SizeChanged += new System.EventHandler(this.frmSchedTransferSummary_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSchedTransferSummary_FormClosing);
            this.Load += new System.EventHandler(this.frmTxnMasterSummary_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.grpSummary.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region FormProperties

		internal int AcctID
		{
			get { return _AcctID; }
			set { _AcctID = value; }
		}

		internal string AcctName
		{
			get { return _AcctName; }
			set { _AcctName = value; }
		}

		#endregion // FormProperties

		#region Constructor

		public frmSchedTransferSummary()
		{
			InitializeComponent();
		}
		#endregion // Constructor

		#region Form Events

		private void frmTxnMasterSummary_Load(object sender, System.EventArgs e)
		{
		    this.Text = string.Format("Scheduled Transfers");

			InitializeControls();
			LoadReference();
			LoadRecords();			
		}

		#endregion	// Form Events

		#region Private Method

		private void InitializeControls()
		{
			cmdProcessAll.Visible = false;
		    dtpFromDate.Enabled = dtpToDate.Enabled = false;
			txtMinAmount.Enabled = txtMaxAmount.Enabled = false;

			// Setup Grid
		    txtMinAmount.SelectAll();
		    txtMaxAmount.SelectAll();
		    InitializeDataGrid();
		    // This must run after InitializeDataGrid, because the popup menu is attached to each
		    // column that exists at that moment.
		    InitializePopupMenu();

		}

		private void EnableControls()
		{
			bool isAnyRowsExist = (dataGrid.Rows.Count == 0) ? false : true;

			tbrEdit.Enabled = isAnyRowsExist;
			tbrDelete.Enabled = isAnyRowsExist;
			mnuEdit.Enabled = isAnyRowsExist;
			mnuDelete.Enabled = isAnyRowsExist;
			mnuProcess.Enabled = isAnyRowsExist;
			mnuSkip.Enabled = isAnyRowsExist;
			
			// In pending mode with rows, Process All takes the Refresh button's place and becomes
			// the accept button, so Enter processes every due schedule.
			cmdProcessAll.Visible = (_ShowPending && dataGrid.Rows.Count > 0);
			cmdRefresh.Visible = !cmdProcessAll.Visible;
			// Pending schedules are loaded without the account, date, amount or transfer filters,
			// so those inputs are disabled to avoid suggesting they apply.
			groupBox1.Enabled = groupBox2.Enabled = groupBox6.Enabled = !_ShowPending;

			if (_ShowPending)
			{
				this.AcceptButton = cmdProcessAll;
				cmdProcessAll.Location = cmdRefresh.Location;
			}

			dataGrid.Focus();
		}

		private void InitializePopupMenu()
		{
            mnuPopup = new ContextMenuStrip();

            mnuNew = new ToolStripMenuItem();
            mnuNew.Text = "&New";
            mnuNew.Image = global::QuaraVik.Properties.Resources.New16;
            mnuNew.Click += new EventHandler(tbrNew_Click);

            mnuEdit = new ToolStripMenuItem();
            mnuEdit.Text = "&Edit";
            mnuEdit.Image = global::QuaraVik.Properties.Resources.Edit16;
            mnuEdit.Click += new EventHandler(tbrEdit_Click);

            mnuDelete = new ToolStripMenuItem();
            mnuDelete.Text = "&Delete";
            mnuDelete.Image = global::QuaraVik.Properties.Resources.Delete16;
            mnuDelete.Click += new EventHandler(tbrDelete_Click);

            mnuProcess = new ToolStripMenuItem();
            mnuProcess.Text = "&Process";
            mnuProcess.Click += new EventHandler(tbrProcess_Click);

			mnuSkip = new ToolStripMenuItem();
            mnuSkip.Text = "&Skip";
            mnuSkip.Click += new EventHandler(tbrSkip_Click);

            mnuRefresh = new ToolStripMenuItem();
            mnuRefresh.Text = "&Refresh";
            mnuRefresh.Image = global::QuaraVik.Properties.Resources.Refresh16;
            mnuRefresh.ShortcutKeys = Keys.F5;
            mnuRefresh.Click += new EventHandler(tbrRefresh_Click);

            mnuSep1 = new ToolStripSeparator();
            mnuSep2 = new ToolStripSeparator();

			mnuPopup.Items.AddRange(new ToolStripItem[] { mnuNew, mnuEdit, mnuDelete, 
                mnuSep1, mnuProcess, mnuSkip, mnuSep2, mnuRefresh });

			// The menu is attached per column, and to the grid itself for runtimes that do not show
			// column menus.
			foreach (DataGridViewColumn dgc in dataGrid.Columns)
			{
				dgc.ContextMenuStrip = mnuPopup;
			}
			dataGrid.ContextMenuStrip = mnuPopup;

		}

		private void InitializeDataGrid()
		{
			// Set Grid Properties
			dataGrid.Tag = _AcctName;
            dataGrid.MultiSelect = false;

			// Create Grid Columns
			dataGrid.Columns.Add("SchID", "Txn #");
			dataGrid.Columns.Add("SchAcctID", "SchAcctID");
			dataGrid.Columns.Add("SchNextDate", "Next Due");
			dataGrid.Columns.Add("SchFrequency", "Frequency");
			dataGrid.Columns.Add("SchPostingType", "Posting Type");
			dataGrid.Columns.Add("AcctName", "Account Name");
			dataGrid.Columns.Add("SchRefNbr", "RefNbr");
			dataGrid.Columns.Add("SchPayeeName", "Payee");
			dataGrid.Columns.Add("SchCatID", "SchCatID");
			dataGrid.Columns.Add("SchCatName", "Category");
			dataGrid.Columns.Add("DrAmount", "Withdrawal (-)");
			dataGrid.Columns.Add("CrAmount", "Deposit (+)");
			dataGrid.Columns.Add("TxnAmount", "Balance");
			dataGrid.Columns.Add("StatusDesc", "Status");
			dataGrid.Columns.Add("IsChild", "IsChild");

			dataGrid.Columns[(int)gridMapping.DrAmount].DefaultCellStyle.Format = "N";
			dataGrid.Columns[(int)gridMapping.CrAmount].DefaultCellStyle.Format = "N";

			// hide columns
			dataGrid.Columns[(int)gridMapping.SchID].Visible = false;
			dataGrid.Columns[(int)gridMapping.SchAcctID].Visible = false;
			dataGrid.Columns[(int)gridMapping.SchCatID].Visible = false;
			dataGrid.Columns[(int)gridMapping.SchRefNbr].Visible = false;
			
			dataGrid.Columns[(int)gridMapping.SchAmount].Visible = false;
			dataGrid.Columns[(int)gridMapping.StatusDesc].Visible = false;
			dataGrid.Columns[(int)gridMapping.IsChild].Visible = false;

			// column alignment
			dataGrid.Columns[(int)gridMapping.SchNextDate].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGrid.Columns[(int)gridMapping.SchNextDate].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			dataGrid.Columns[(int)gridMapping.SchFrequencyDesc].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGrid.Columns[(int)gridMapping.SchFrequencyDesc].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			dataGrid.Columns[(int)gridMapping.SchPostingType].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGrid.Columns[(int)gridMapping.SchPostingType].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			dataGrid.Columns[(int)gridMapping.DrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
			dataGrid.Columns[(int)gridMapping.DrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

			dataGrid.Columns[(int)gridMapping.CrAmount].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
			dataGrid.Columns[(int)gridMapping.CrAmount].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

			// column width
			dataGrid.Columns[(int)gridMapping.AcctName].Width = 140;
			dataGrid.Columns[(int)gridMapping.SchNextDate].Width = 85;
			dataGrid.Columns[(int)gridMapping.SchPostingType].Width = 85;
			dataGrid.Columns[(int)gridMapping.SchPayeeName].Width = 160;
			dataGrid.Columns[(int)gridMapping.SchCatName].Width = 160;
			dataGrid.Columns[(int)gridMapping.DrAmount].Width = 150;
			dataGrid.Columns[(int)gridMapping.CrAmount].Width = 150;
			dataGrid.Columns[(int)gridMapping.SchFrequencyDesc].Width = 100;

			dataGrid.AdvancedCellBorderStyle.All  = DataGridViewAdvancedCellBorderStyle.None;

			// Cell Back color settings
			dataGrid.Columns[(int)gridMapping.DrAmount].DefaultCellStyle.BackColor = Color.Wheat;
			dataGrid.Columns[(int)gridMapping.CrAmount].DefaultCellStyle.BackColor = Color.WhiteSmoke;

            DataGridViewRow oRow = dataGrid.RowTemplate;
            oRow.Height = 20;
            oRow.MinimumHeight = 20;
            oRow.Resizable = DataGridViewTriState.False;

            dataGrid.BackgroundColor = Color.White;
		}

		private bool LoadReference()
		{
			SqlCeDataReader dr = null;
			DataMgr.Account oData = null;

			try
			{
				oData = new DataMgr.Account();

				if (oData.GetAllRows(ref dr, "", "AcctName") == false)
				{
					throw new Exception("Error in loading.");
				}

				cboAcct.Items.Clear();
				cboAcct.Items.Add(new ListItem("--All--", 0, 0));

				while (dr.Read())
				{
					ListItem li = new ListItem((string)dr["AcctName"],
						Convert.ToInt32(dr["AcctID"]),
						Convert.ToInt32(dr["AcctGrpID"]));
					cboAcct.Items.Add(li);
				}
				
				cboAcct.SelectedIndex = Common.GetSelectedIndex(cboAcct,_AcctID);
				// This overrides the index chosen on the line above, so the list always opens on
				// "--All--". LoadRecords treats index 0 as no account filter.
				cboAcct.SelectedIndex = 0;  // display all transactions
				
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Load",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);
				return false;
			}
			finally
			{
				if ((null != dr) && (dr.IsClosed == false))
					dr.Close();

				if (null != oData)
					oData.Dispose();
			}

			return true;
		}

		public bool LoadRecords()
		{
			DataMgr.SchedTransfer oData = null;
			SqlCeDataReader dr = null;
			int ID = 0;
			decimal Dr = 0;
			decimal Cr = 0;
			decimal DrTotal=0, CrTotal=0;


			try
			{
				oData = new DataMgr.SchedTransfer();

				// Convert.ToDateTime(null) yields DateTime.MinValue. Together with the zero
				// amounts, these are the values sent when a filter is off.
				oData.FromDate = Convert.ToDateTime(null); ;
				oData.ToDate = Convert.ToDateTime(null); ;
				oData.MinAmount = 0;
                oData.MaxAmount = 0;

				// Parse failures are swallowed, and a filter keeps whatever fields were assigned
				// before the failure. For example, if the minimum parses but the maximum does not,
				// MinAmount is set and MaxAmount stays 0.
				try
				{
					if (chkDateRange.Checked == true)
					{
					    oData.FromDate = Convert.ToDateTime(dtpFromDate.Text);
						oData.ToDate = Convert.ToDateTime(dtpToDate.Text);
					}

					if (chkAmountRange.Checked == true)
					{
						oData.MinAmount = Convert.ToDecimal(txtMinAmount.Text.Trim());
						oData.MaxAmount = Convert.ToDecimal(txtMaxAmount.Text.Trim());
					}
				}
				catch
				{
					// Ignore Parse errors
				}

			    string where = "";
				if (cboAcct.SelectedIndex > 0)
				{
					ListItem li = (ListItem) cboAcct.Items[cboAcct.SelectedIndex];
					where += string.Format("SchAcctID = {0} ", (int) li.Value);
				}

				if (chkTransfersOnly.Checked == true)
				{
					where += string.Format(" {0} t.TxnCatID >= {1} ", 
						string.Format("{0}", (where.Length > 0) ? "AND " : ""),
						GlobalVariable.StartingAcctID);
				}

				// Pending mode ignores the where clause built above.
				if (_ShowPending == true)
				{
					if (oData.GetPendingScheduleTransfers(ref dr, 0, "SchNextDate", false) == false)
					{
						throw new Exception("Error in loading pending schedules.");					
					}
				}
				else
				{
					if (oData.GetAllRows(ref dr, where, "SchNextDate", false) == false)
					{
						throw new Exception("Error in loading schedules.");					
					}
				}

				//Create your font once, outside the loop.
				Font font = new Font(dataGrid.DefaultCellStyle.Font.FontFamily, 9, FontStyle.Bold);
				
				// Clear existing rows
				dataGrid.Rows.Clear();

				while (dr.Read())
				{
					// The withdrawal and deposit totals sum every loaded row. For example,
					// withdrawals of 100.00 and 25.50 show as 125.50.
					Dr = (decimal)dr["DrAmount"];
					Cr = (decimal) dr["CrAmount"];
					ID = (int) dr["SchID"];
					
					DataGridViewRow dgvrw = new DataGridViewRow();

					// add row
					dgvrw = dataGrid.Rows[dataGrid.Rows.Add()];
					
					// set column values
					dgvrw.Cells[(int)gridMapping.SchID].Value = ID;
					dgvrw.Cells[(int)gridMapping.SchAcctID].Value = (int)dr["SchAcctID"];
					
					dgvrw.Cells[(int)gridMapping.SchPostingType].Value  = (string)dr["PostingType"];
					dgvrw.Cells[(int)gridMapping.AcctName].Value  = (string)dr["AcctName"];
					dgvrw.Cells[(int)gridMapping.SchNextDate].Value  = 
						System.Convert.ToDateTime(dr["SchNextDate"]).ToString("d");
					dgvrw.Cells[(int)gridMapping.SchPayeeName].Value = 
						 (System.DBNull.Value.Equals(dr["PayeeName"]) == true) ? "" : (string)dr["PayeeName"];
					dgvrw.Cells[(int)gridMapping.SchCatID].Value = (int)dr["TxnCatID"];

					dgvrw.Cells[(int)gridMapping.SchCatName].Value = 
						(System.DBNull.Value.Equals(dr["TxnCatName"]) == true) ? "" : (string)dr["TxnCatName"];

					dgvrw.Cells[(int)gridMapping.DrAmount].Value = Dr;
					dgvrw.Cells[(int)gridMapping.CrAmount].Value = Cr;

					DrTotal += Dr;
					CrTotal += Cr;
					
					// Frequency
					dgvrw.Cells[(int)gridMapping.SchFrequencyDesc].Value = 
						Common.GetScheduleFrequency(System.Convert.ToInt16(dr["SchFrequency"]));
					
					dgvrw.Cells[(int)gridMapping.IsChild].Value = (bool)dr["IsChild"];
						
					// Compare selection
					if (ID.Equals(_SchID) == true)
					{
						_CurrentRow = dataGrid.Rows.Count - 1;
					}

				}

				lblDrTotal.Text = DrTotal.ToString("N");
				lblCrTotal.Text = CrTotal.ToString("N");
				lblBalTotal.Text = (CrTotal - DrTotal).ToString("N");

				dataGrid.Select();

				
				// Delete decrements _CurrentRow, so deleting the first row leaves -1. That value
				// is pulled back to the first row here.
				if (_CurrentRow < 0)
				{
					_CurrentRow = 0;  // first record
				}

				// If the remembered row is past the end of the new list, nothing is selected.
				if (dataGrid.Rows.Count > _CurrentRow)
				{
					dataGrid.ClearSelection();
					dataGrid.Rows[_CurrentRow].Selected = true;
					// SchID is a hidden column, and the grid cannot make a hidden cell current.
					// The first visible column (Next Due) is used instead.
					dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.SchNextDate];
				}

				// The text boxes are rewritten with the values actually used, so an unparsable
				// entry is replaced by what was applied.
				txtMinAmount.Text = oData.MinAmount.ToString("N");
				txtMaxAmount.Text = oData.MaxAmount.ToString("N");

				if (chkDateRange.Checked == true)
				{
					dtpFromDate.Text = oData.FromDate.ToString("d");
					dtpToDate.Text = oData.ToDate.ToString("d");
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Load",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);
			}
			finally
			{
				// This runs even when loading fails, so the toolbar and menu always match the rows
				// now in the grid.
				EnableControls();

				if ((dr != null) && (dr.IsClosed == false))
					dr.Close();

				if (oData != null)
					oData.Dispose();
			}

			// The method returns true even when loading fails; failures are shown only through the
			// message box.
			return true;
		}

		#endregion // Private Method


		#region Controls Events

		private void dataGrid_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			Open2Edit();			
		}

		private void dataGrid_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Select the clicked cell, in case the user changed it.
				DataGridView.HitTestInfo hitTest = dataGrid.HitTest(e.X, e.Y);

				if (hitTest.Type == DataGridViewHitTestType.Cell && 
					!dataGrid.Rows[hitTest.RowIndex].Selected )
				{
					_CurrentRow = hitTest.RowIndex;
					dataGrid.ClearSelection();
					dataGrid.Rows[_CurrentRow].Selected = true;
					dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[(int)gridMapping.SchNextDate];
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

		private void tbrProcess_Click(object sender, System.EventArgs e)
		{
			ProcessSchedule(false);
		}

		private void tbrSkip_Click(object sender, System.EventArgs e)
		{
			ProcessSchedule(true);
		}
		
		#endregion  //

		#region Public Method
		public void Open2Add()
		{
			// A new schedule belongs to the account chosen under Options; it has no account picker.
			int acctID = (cboAcct.SelectedIndex > 0) ? (int)((ListItem)cboAcct.SelectedItem).Value : _AcctID;
			if (acctID == 0)
			{
				MessageBox.Show("Please choose the account of the new schedule under Options.", "New",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

		    frmSchedTransferDetail f = new frmSchedTransferDetail();
			f.SchID = 0;
			f.AcctID = acctID;
			f.AcctName = "";

			f.ShowDialog(this);

			// The detail form reports SavedID > 0 only after a save. Storing the ID lets
			// LoadRecords reselect that row.
			if (f.SavedID > 0)
			{
				_SchID = f.SavedID;
				LoadRecords();
			}

		}

		public void Open2Edit()
		{
			if (dataGrid.Rows.Count > 0)
			{
				// get selected account
				_CurrentRow = dataGrid.CurrentRow.Index;

				frmSchedTransferDetail f = null;
				try
				{
					int ID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.SchID].Value;

					// A row with SchID 0 cannot be edited, so the current row moves to the second
					// row when there is one.
					if (ID.Equals(0) == true)
					{
						// Position to next record
						if (dataGrid.Rows.Count > 1)
						{
							_CurrentRow = 1;
							dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedCell.ColumnIndex];
						}
					}

					// Make sure only one row is selected otherwise
					// context menu open child window only
					dataGrid.Rows[_CurrentRow].Selected = true;

					// The values are read again, because the current row may have moved above.
					ID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.SchID].Value;
					int AcctID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.SchAcctID].Value;
					string AcctName = (string)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.AcctName].Value;
					bool IsChild = (bool)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.IsChild].Value;
					
					if (IsChild == true)
					{
						if (MessageBox.Show("This is a child of a transfer transaction and can not be edited.\nDo you want to edit the parent transaction?",
							"Edit", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button2) == DialogResult.No)
						{
							return;
						}

						// For a child row, the category ID cell is passed as the account ID when
						// the parent is opened.
						AcctID = (int)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.SchCatID].Value;
					}

					f = new frmSchedTransferDetail();
					f.SchID = ID;
					f.AcctID = AcctID;
					f.AcctName = AcctName;
					f.ShowDialog(this);

					if (f.SavedID > 0)
					{
						_SchID = f.SavedID;
						LoadRecords();
					}
				}
				finally
				{
					if (f != null)
						f.Dispose();
				}


			}
		}

		private void ProcessSchedule(bool skip)
		{
			if (dataGrid.Rows.Count > 0)
			{
				_CurrentRow = dataGrid.CurrentRow.Index;

				int SchID = Convert.ToInt32(dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.SchID].Value);
				int AcctID =  Convert.ToInt32(dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.SchAcctID].Value);

				// Make sure only one row is selected otherwise
				// context menu open child window only
				dataGrid.ClearSelection();
				dataGrid.Rows[_CurrentRow].Selected = true;

				DataMgr.SchedTransfer oData = null;
				try
				{
					oData = new DataMgr.SchedTransfer();

					if (skip)
					{
						oData.Skip(AcctID, SchID);
					}
					else
					{
						oData.Process(AcctID, SchID);
					}

					// In pending mode only this list is reloaded. Otherwise all screens are
					// refreshed through the MDI parent.
					if (_ShowPending == true)
					{
						LoadRecords();
					}
					else
					{
						Common.RefreshAllScreens(this.MdiParent);
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message, (skip? "Skip" : "Process"),
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button1);
				}
				finally
				{
					if (oData != null)
						oData.Dispose();
				}
			}
		}

		private void cmdProcessAll_Click(object sender, System.EventArgs e)
		{
			if (_ShowPending && dataGrid.Rows.Count > 0)
			{
				// processType 0 ignores the ID arguments; -1 only fills their places.
				if (ProcessSchedule(0, -1, -1))
				{
					dataGrid.Rows.Clear();
					LoadRecords();
				}

				// Once nothing is left pending, the form sets DialogResult to OK. If the form was
				// opened with ShowDialog, this closes it.
				if (dataGrid.Rows.Count == 0)
				{
					this.DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// processType selects the action: 0 processes all pending schedules, 1 processes one, 2
		/// skips one. Any other value leaves ret false and reports an error.
		/// </summary>
		private bool ProcessSchedule(int processType, int SchdID, int AcctID)
		{
			DataMgr.SchedTransfer oData = null;
			bool ret = false;

			try
			{
			    Cursor.Current = Cursors.WaitCursor;
                
                oData = new DataMgr.SchedTransfer();

				if (processType == 0)
				{
					ret = oData.ProcessPendingSchedules();
				}
				else if (processType == 1)
				{
					ret = oData.Process(AcctID, SchdID);
				}
				else if (processType == 2)
				{
					ret = oData.Skip(AcctID, SchdID);
				}

				if (ret == false)
				{
					throw new Exception("Error in processing schedule transfer!");
				}
				
			}
			catch(Exception ex)
			{
                // The cursor is reset before the message box, so the box is not shown under a wait
                // cursor.
                Cursor.Current = Cursors.Default;

				MessageBox.Show(ex.Message, "Schd. Transfer",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);
			}
			finally
			{
				if (oData != null)
					oData.Dispose();
			}

            Cursor.Current = Cursors.Default;

			return ret;
		}



		public void Delete()
		{
			if (dataGrid.Rows.Count > 0)
			{
				_CurrentRow = dataGrid.CurrentRow.Index;

				int ID = Convert.ToInt32(dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.SchID].Value);
				
				if (ID.Equals(0) == true)
				{
					// Position to next record
					if (dataGrid.Rows.Count > 1)
					{
						_CurrentRow = 1;
						dataGrid.CurrentCell = dataGrid.Rows[_CurrentRow].Cells[dataGrid.FirstDisplayedCell.ColumnIndex];
					}
				}

				// Make sure only one row is selected otherwise
				// context menu open child window only
				dataGrid.ClearSelection();
				dataGrid.Rows[_CurrentRow].Selected = true;

				ID = Convert.ToInt32(dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.SchID].Value);
				bool IsChild = (bool)dataGrid.Rows[dataGrid.CurrentRow.Index].Cells[(int)gridMapping.IsChild].Value;
					
				// Child rows are refused here, before the confirmation is asked.
				if (IsChild == true)
				{
					MessageBox.Show("Child transaction can not be deleted.",
						"Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				
				// The default button is No, so pressing Enter does not delete.
				if (MessageBox.Show("Are you sure that you want to delete?", 
					"Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					return;
				}

				// The current row is re-read, because it may have moved to the second row above.
				_CurrentRow = dataGrid.CurrentRow.Index;

				DataMgr.SchedTransfer oData = null;
				try
				{
					oData = new DataMgr.SchedTransfer();
					oData.Delete(ID);
					// After the reload, the row just above the deleted one is selected. For
					// example, deleting row 3 reselects row 2.
					_CurrentRow--;

					LoadRecords();
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message, "Delete",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button1);
				}
				finally
				{
					if (oData != null)
						oData.Dispose();
				}
			}
		}

		private void tbrRefresh_Click(object sender, System.EventArgs e)
		{
			LoadRecords();
		}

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
					if (dataGrid.CurrentRow != null)
						dataGrid.CurrentRow.Selected = true;
					e.Handled = true;
					Open2Edit();
					break;
			}

		}


		private void dataGrid_SortCompare(object sender, System.Windows.Forms.DataGridViewSortCompareEventArgs e)
		{
			if (e.RowIndex1 == 0)
			{
				e.Handled = true;
			}

		}

		private void dataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			// Keeps the whole row highlighted as the current cell moves, so the row-based actions
			// act on what the user sees.
			dataGrid.CurrentRow.Selected = true;
		}

		public void Print()
		{
			StringBuilder html = new StringBuilder();

			// The report file is named after the form's caption and written to
			// GlobalVariable.TempPath before it is launched.
			string strInputFileName = string.Format("{0}{1}",
				GlobalVariable.TempPath,
				string.Format("{0}.html", this.Text));

			DataGridPrint oData = new DataGridPrint();

			try
			{
				if (oData.GenerateHTML(ref html, dataGrid, _AcctName))
				{
					if (Common.WriteFile(strInputFileName, html.ToString()))
					{
						Common.LaunchApplication(strInputFileName);
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Print",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);
			}

		}

		private void cmdPrint_Click(object sender, System.EventArgs e)
		{
		    Print();
		}


		private void chkDateRange_CheckedChanged(object sender, System.EventArgs e)
		{
		    dtpFromDate.Enabled = dtpToDate.Enabled = chkDateRange.Checked;
		}

		private void chkAmountRange_CheckedChanged(object sender, System.EventArgs e)
		{
			txtMinAmount.Enabled = txtMaxAmount.Enabled = chkAmountRange.Checked;
		}

		private void ResizeForm()
		{
			pnlGrid.Width = this.Width - pnlGrid.Left - dataGrid.Left - 10;
			pnlGrid.Height = this.Height - pnlTop.Height - toolStrip1.Height - 40;

			dataGrid.Width = pnlGrid.Width - dataGrid.Left;
			dataGrid.Height = pnlGrid.Height - dataGrid.Top;
		}

		private void frmSchedTransferSummary_SizeChanged(object sender, System.EventArgs e)
		{
			ResizeForm();
		}

		private void frmSchedTransferSummary_FormClosing(object sender, FormClosingEventArgs e)
		{
            // Tells the MDI parent that this child window is closing.
            Common.ChildIsClosing(this.MdiParent);
		}

		#endregion // Controls Events

	}


}
