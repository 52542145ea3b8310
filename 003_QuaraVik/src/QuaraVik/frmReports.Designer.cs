namespace QuaraVik
{
    partial class frmReports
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReports));
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cmdCategory = new System.Windows.Forms.Button();
            this.cmdPayee = new System.Windows.Forms.Button();
            this.cmdAccount = new System.Windows.Forms.Button();
            this.chkCategory = new System.Windows.Forms.CheckBox();
            this.chkPayee = new System.Windows.Forms.CheckBox();
            this.chkAccount = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cboTemplateDate = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.dtpToDate = new System.Windows.Forms.DateTimePicker();
            this.dtpFromDate = new System.Windows.Forms.DateTimePicker();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cboReportName = new System.Windows.Forms.ToolStripComboBox();
            this.tbrRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbrPrint = new System.Windows.Forms.ToolStripButton();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMaxAmount = new System.Windows.Forms.TextBox();
            this.txtMinAmount = new System.Windows.Forms.TextBox();
            this.cmdRefresh = new System.Windows.Forms.Button();
            this.grpGrid = new System.Windows.Forms.GroupBox();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.groupBox5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.grpGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.cmdCategory);
            this.groupBox5.Controls.Add(this.cmdPayee);
            this.groupBox5.Controls.Add(this.cmdAccount);
            this.groupBox5.Controls.Add(this.chkCategory);
            this.groupBox5.Controls.Add(this.chkPayee);
            this.groupBox5.Controls.Add(this.chkAccount);
            this.groupBox5.Location = new System.Drawing.Point(443, 7);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(180, 80);
            this.groupBox5.TabIndex = 8;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Options";
            // 
            // cmdCategory
            // 
            this.cmdCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCategory.Location = new System.Drawing.Point(145, 53);
            this.cmdCategory.Name = "cmdCategory";
            this.cmdCategory.Size = new System.Drawing.Size(29, 21);
            this.cmdCategory.TabIndex = 15;
            this.cmdCategory.Text = "...";
            this.cmdCategory.UseVisualStyleBackColor = true;
            this.cmdCategory.Click += new System.EventHandler(this.cmdCategory_Click);
            // 
            // cmdPayee
            // 
            this.cmdPayee.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPayee.Location = new System.Drawing.Point(145, 31);
            this.cmdPayee.Name = "cmdPayee";
            this.cmdPayee.Size = new System.Drawing.Size(29, 21);
            this.cmdPayee.TabIndex = 14;
            this.cmdPayee.Text = "...";
            this.cmdPayee.UseVisualStyleBackColor = true;
            this.cmdPayee.Click += new System.EventHandler(this.cmdPayee_Click);
            // 
            // cmdAccount
            // 
            this.cmdAccount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAccount.Location = new System.Drawing.Point(145, 9);
            this.cmdAccount.Name = "cmdAccount";
            this.cmdAccount.Size = new System.Drawing.Size(29, 21);
            this.cmdAccount.TabIndex = 13;
            this.cmdAccount.Text = "...";
            this.cmdAccount.UseVisualStyleBackColor = true;
            this.cmdAccount.Click += new System.EventHandler(this.cmdAccount_Click);
            // 
            // chkCategory
            // 
            this.chkCategory.AutoSize = true;
            this.chkCategory.Location = new System.Drawing.Point(6, 57);
            this.chkCategory.Name = "chkCategory";
            this.chkCategory.Size = new System.Drawing.Size(93, 17);
            this.chkCategory.TabIndex = 12;
            this.chkCategory.Text = "Filter Ca&tegory";
            this.chkCategory.UseVisualStyleBackColor = true;
            this.chkCategory.CheckedChanged += new System.EventHandler(this.chkCategory_CheckedChanged);
            // 
            // chkPayee
            // 
            this.chkPayee.AutoSize = true;
            this.chkPayee.Location = new System.Drawing.Point(6, 35);
            this.chkPayee.Name = "chkPayee";
            this.chkPayee.Size = new System.Drawing.Size(81, 17);
            this.chkPayee.TabIndex = 10;
            this.chkPayee.Text = "Filter &Payee";
            this.chkPayee.UseVisualStyleBackColor = true;
            this.chkPayee.CheckedChanged += new System.EventHandler(this.chkPayee_CheckedChanged);
            // 
            // chkAccount
            // 
            this.chkAccount.AutoSize = true;
            this.chkAccount.Location = new System.Drawing.Point(6, 12);
            this.chkAccount.Name = "chkAccount";
            this.chkAccount.Size = new System.Drawing.Size(91, 17);
            this.chkAccount.TabIndex = 8;
            this.chkAccount.Text = "Filter &Account";
            this.chkAccount.UseVisualStyleBackColor = true;
            this.chkAccount.CheckedChanged += new System.EventHandler(this.chkAccount_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cboTemplateDate);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.dtpToDate);
            this.groupBox1.Controls.Add(this.dtpFromDate);
            this.groupBox1.Location = new System.Drawing.Point(7, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(238, 80);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Date Range";
            // 
            // cboTemplateDate
            // 
            this.cboTemplateDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTemplateDate.FormattingEnabled = true;
            this.cboTemplateDate.Location = new System.Drawing.Point(16, 19);
            this.cboTemplateDate.Name = "cboTemplateDate";
            this.cboTemplateDate.Size = new System.Drawing.Size(214, 21);
            this.cboTemplateDate.TabIndex = 2;
            this.cboTemplateDate.SelectedIndexChanged += new System.EventHandler(this.cboTemplateDate_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(113, 53);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(20, 13);
            this.label7.TabIndex = 52;
            this.label7.Text = "To";
            // 
            // dtpToDate
            // 
            this.dtpToDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpToDate.Location = new System.Drawing.Point(139, 49);
            this.dtpToDate.Name = "dtpToDate";
            this.dtpToDate.Size = new System.Drawing.Size(91, 20);
            this.dtpToDate.TabIndex = 4;
            // 
            // dtpFromDate
            // 
            this.dtpFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFromDate.Location = new System.Drawing.Point(16, 49);
            this.dtpFromDate.Name = "dtpFromDate";
            this.dtpFromDate.Size = new System.Drawing.Size(91, 20);
            this.dtpFromDate.TabIndex = 3;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.cboReportName,
            this.tbrRefresh,
            this.toolStripSeparator1,
            this.tbrPrint});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip1.Size = new System.Drawing.Size(1028, 25);
            this.toolStrip1.TabIndex = 9;
            this.toolStrip1.Text = "toolStrip2";
            this.toolStrip1.Visible = false;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(98, 22);
            this.toolStripLabel1.Text = "   Report &Name:     ";
            // 
            // cboReportName
            // 
            this.cboReportName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboReportName.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.cboReportName.Name = "cboReportName";
            this.cboReportName.Size = new System.Drawing.Size(214, 25);
            // 
            // tbrRefresh
            // 
            this.tbrRefresh.Image = global::QuaraVik.Properties.Resources.Refresh16;
            this.tbrRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbrRefresh.Name = "tbrRefresh";
            this.tbrRefresh.Size = new System.Drawing.Size(46, 22);
            this.tbrRefresh.Text = "&Run";
            this.tbrRefresh.Visible = false;
            this.tbrRefresh.Click += new System.EventHandler(this.tbrRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator1.Visible = false;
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
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.groupBox6);
            this.pnlTop.Controls.Add(this.cmdRefresh);
            this.pnlTop.Controls.Add(this.groupBox1);
            this.pnlTop.Controls.Add(this.groupBox5);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1028, 89);
            this.pnlTop.TabIndex = 10;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label3);
            this.groupBox6.Controls.Add(this.label2);
            this.groupBox6.Controls.Add(this.txtMaxAmount);
            this.groupBox6.Controls.Add(this.txtMinAmount);
            this.groupBox6.Location = new System.Drawing.Point(247, 7);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(190, 80);
            this.groupBox6.TabIndex = 5;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Amount Range";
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
            this.txtMaxAmount.TabIndex = 7;
            this.txtMaxAmount.Text = "0.00";
            this.txtMaxAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMinAmount
            // 
            this.txtMinAmount.Location = new System.Drawing.Point(88, 19);
            this.txtMinAmount.MaxLength = 25;
            this.txtMinAmount.Name = "txtMinAmount";
            this.txtMinAmount.Size = new System.Drawing.Size(91, 20);
            this.txtMinAmount.TabIndex = 6;
            this.txtMinAmount.Text = "0.00";
            this.txtMinAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Location = new System.Drawing.Point(629, 61);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(91, 26);
            this.cmdRefresh.TabIndex = 14;
            this.cmdRefresh.Text = "&Run";
            this.cmdRefresh.UseVisualStyleBackColor = true;
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRun_Click);
            // 
            // grpGrid
            // 
            this.grpGrid.Controls.Add(this.dataGrid);
            this.grpGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpGrid.Location = new System.Drawing.Point(0, 89);
            this.grpGrid.Name = "grpGrid";
            this.grpGrid.Size = new System.Drawing.Size(1028, 468);
            this.grpGrid.TabIndex = 15;
            this.grpGrid.TabStop = false;
            this.grpGrid.Text = "Result";
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Location = new System.Drawing.Point(8, 19);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.Size = new System.Drawing.Size(1007, 442);
            this.dataGrid.TabIndex = 15;
            this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
            this.dataGrid.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGrid_SortCompare);
            this.dataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEnter);
            // 
            // frmReports
            // 
            this.AcceptButton = this.cmdRefresh;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1028, 562);
            this.Controls.Add(this.grpGrid);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.pnlTop);
            this.Name = "frmReports";
            this.Text = "frmReports";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.SizeChanged += new System.EventHandler(this.frmReports_SizeChanged);
            this.Activated += new System.EventHandler(this.frmReports_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmReports_FormClosing);
            this.Load += new System.EventHandler(this.frmAccountSummary_Load);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.grpGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ComboBox cboTemplateDate;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DateTimePicker dtpToDate;
        private System.Windows.Forms.DateTimePicker dtpFromDate;
        private System.Windows.Forms.CheckBox chkAccount;
        private System.Windows.Forms.CheckBox chkCategory;
        private System.Windows.Forms.CheckBox chkPayee;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tbrPrint;
        private System.Windows.Forms.ToolStripButton tbrRefresh;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox cboReportName;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.GroupBox grpGrid;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.Button cmdAccount;
        private System.Windows.Forms.Button cmdCategory;
        private System.Windows.Forms.Button cmdPayee;
        private System.Windows.Forms.Button cmdRefresh;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMaxAmount;
        private System.Windows.Forms.TextBox txtMinAmount;
    }
}
