namespace QuaraVik
{
    partial class frmTxnMasterSummary
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTxnMasterSummary));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbrNew = new System.Windows.Forms.ToolStripButton();
            this.tbrEdit = new System.Windows.Forms.ToolStripButton();
            this.tbrDelete = new System.Windows.Forms.ToolStripButton();
            this.tbrReconcile = new System.Windows.Forms.ToolStripButton();
            this.tbrRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExport = new System.Windows.Forms.ToolStripButton();
            this.tbrPurge = new System.Windows.Forms.ToolStripButton();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkUnclearedOnly = new System.Windows.Forms.CheckBox();
            this.chkTransfersOnly = new System.Windows.Forms.CheckBox();
            this.cmdRefresh = new System.Windows.Forms.Button();
            this.chkHomePage = new System.Windows.Forms.CheckBox();
            this.grpSummary = new System.Windows.Forms.GroupBox();
            this.lblBalTotalText = new System.Windows.Forms.Label();
            this.lblBalTotal = new System.Windows.Forms.Label();
            this.lblCrTotalText = new System.Windows.Forms.Label();
            this.lblCrTotal = new System.Windows.Forms.Label();
            this.lblDrTotalText = new System.Windows.Forms.Label();
            this.lblDrTotal = new System.Windows.Forms.Label();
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
            this.toolStrip1.SuspendLayout();
            this.pnlGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grpSummary.SuspendLayout();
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
            this.tbrReconcile,
            this.tbrRefresh,
            this.toolStripSeparator1,
            this.mnuPrint,
            this.toolStripSeparator2,
            this.mnuExport,
            this.tbrPurge});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(992, 25);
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
            // tbrReconcile
            // 
            this.tbrReconcile.Image = global::QuaraVik.Properties.Resources.Delete16;
            this.tbrReconcile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrReconcile.Name = "tbrReconcile";
            this.tbrReconcile.Size = new System.Drawing.Size(72, 22);
            this.tbrReconcile.Text = "Reconci&le";
            this.tbrReconcile.Visible = false;
            this.tbrReconcile.Click += new System.EventHandler(this.tbrReconcile_Click);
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
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator2.Visible = false;
            // 
            // mnuExport
            // 
            this.mnuExport.Image = ((System.Drawing.Image)(resources.GetObject("mnuExport.Image")));
            this.mnuExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Size = new System.Drawing.Size(59, 22);
            this.mnuExport.Text = "&Export";
            this.mnuExport.Visible = false;
            this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
            // 
            // tbrPurge
            // 
            this.tbrPurge.Image = global::QuaraVik.Properties.Resources.Purge16;
            this.tbrPurge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrPurge.Name = "tbrPurge";
            this.tbrPurge.Size = new System.Drawing.Size(55, 22);
            this.tbrPurge.Text = "P&urge";
            this.tbrPurge.ToolTipText = "Purge transactions and reset opening balance";
            this.tbrPurge.Visible = false;
            this.tbrPurge.Click += new System.EventHandler(this.tbrPurge_Click);
            // 
            // pnlGrid
            // 
            this.pnlGrid.Controls.Add(this.dataGrid);
            this.pnlGrid.Location = new System.Drawing.Point(0, 118);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(976, 438);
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
            this.dataGrid.Size = new System.Drawing.Size(968, 422);
            this.dataGrid.TabIndex = 5;
            this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
            this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
            this.dataGrid.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGrid_SortCompare);
            this.dataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEnter);
            this.dataGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellContentClick);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.groupBox2);
            this.pnlTop.Controls.Add(this.cmdRefresh);
            this.pnlTop.Controls.Add(this.chkHomePage);
            this.pnlTop.Controls.Add(this.grpSummary);
            this.pnlTop.Controls.Add(this.groupBox1);
            this.pnlTop.Controls.Add(this.groupBox6);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 25);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(992, 90);
            this.pnlTop.TabIndex = 10;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkUnclearedOnly);
            this.groupBox2.Controls.Add(this.chkTransfersOnly);
            this.groupBox2.Location = new System.Drawing.Point(399, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(153, 80);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Options";
            // 
            // chkUnclearedOnly
            // 
            this.chkUnclearedOnly.AutoSize = true;
            this.chkUnclearedOnly.Location = new System.Drawing.Point(15, 50);
            this.chkUnclearedOnly.Name = "chkUnclearedOnly";
            this.chkUnclearedOnly.Size = new System.Drawing.Size(99, 17);
            this.chkUnclearedOnly.TabIndex = 8;
            this.chkUnclearedOnly.Text = "Uncleared Only";
            this.chkUnclearedOnly.UseVisualStyleBackColor = true;
            // 
            // chkTransfersOnly
            // 
            this.chkTransfersOnly.AutoSize = true;
            this.chkTransfersOnly.Location = new System.Drawing.Point(15, 21);
            this.chkTransfersOnly.Name = "chkTransfersOnly";
            this.chkTransfersOnly.Size = new System.Drawing.Size(94, 17);
            this.chkTransfersOnly.TabIndex = 7;
            this.chkTransfersOnly.Text = "Transfers Only";
            this.chkTransfersOnly.UseVisualStyleBackColor = true;
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Location = new System.Drawing.Point(865, 63);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(91, 26);
            this.cmdRefresh.TabIndex = 11;
            this.cmdRefresh.Text = "Refresh";
            this.cmdRefresh.UseVisualStyleBackColor = true;
            this.cmdRefresh.Click += new System.EventHandler(this.tbrRefresh_Click);
            // 
            // chkHomePage
            // 
            this.chkHomePage.AutoSize = true;
            this.chkHomePage.Location = new System.Drawing.Point(865, 40);
            this.chkHomePage.Name = "chkHomePage";
            this.chkHomePage.Size = new System.Drawing.Size(82, 17);
            this.chkHomePage.TabIndex = 10;
            this.chkHomePage.Text = "&Home Page";
            this.chkHomePage.UseVisualStyleBackColor = true;
            this.chkHomePage.CheckedChanged += new System.EventHandler(this.chkHomePage_CheckedChanged);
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
            this.grpSummary.Location = new System.Drawing.Point(558, 7);
            this.grpSummary.Name = "grpSummary";
            this.grpSummary.Size = new System.Drawing.Size(301, 80);
            this.grpSummary.TabIndex = 12;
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
            this.groupBox1.TabIndex = 1;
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
            this.chkDateRange.CheckStateChanged += new System.EventHandler(this.chkDateRange_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 53;
            this.label1.Text = "End Date:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 13);
            this.label7.TabIndex = 52;
            this.label7.Text = "Start Date:";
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
            this.groupBox6.TabIndex = 4;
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
            // frmTxnMasterSummary
            // 
            this.AcceptButton = this.cmdRefresh;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 575);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlGrid);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmTxnMasterSummary";
            this.Text = "frmTxnMasterSummary";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.SizeChanged += new System.EventHandler(this.frmTxnMasterSummary_SizeChanged);
            this.Resize += new System.EventHandler(this.frmTxnMasterSummary_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTxnMasterSummary_FormClosing);
            this.Load += new System.EventHandler(this.frmTxnMasterSummary_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grpSummary.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tbrNew;
        private System.Windows.Forms.ToolStripButton tbrEdit;
        private System.Windows.Forms.ToolStripButton tbrReconcile;
        private System.Windows.Forms.ToolStripButton tbrRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton mnuPrint;
        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tbrPurge;
        private System.Windows.Forms.ToolStripButton mnuExport;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.GroupBox grpSummary;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DateTimePicker dtpToDate;
        private System.Windows.Forms.DateTimePicker dtpFromDate;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox txtMaxAmount;
        private System.Windows.Forms.TextBox txtMinAmount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblDrTotalText;
        private System.Windows.Forms.Label lblDrTotal;
        private System.Windows.Forms.Label lblBalTotalText;
        private System.Windows.Forms.Label lblBalTotal;
        private System.Windows.Forms.Label lblCrTotalText;
        private System.Windows.Forms.Label lblCrTotal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkAmountRange;
        private System.Windows.Forms.CheckBox chkDateRange;
        private System.Windows.Forms.CheckBox chkHomePage;
        private System.Windows.Forms.Button cmdRefresh;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkTransfersOnly;
        private System.Windows.Forms.CheckBox chkUnclearedOnly;
        private System.Windows.Forms.ToolStripButton tbrDelete;
    }
}
