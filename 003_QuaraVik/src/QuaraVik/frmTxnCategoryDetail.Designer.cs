namespace QuaraVik
{
    partial class frmTxnCategoryDetail
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTxnCatName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboParentTxnCat = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlBudgetType = new System.Windows.Forms.Panel();
            this.rbExpense = new System.Windows.Forms.RadioButton();
            this.rbIncome = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBudgetAmount = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cboBudgetPeriod = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtNotes = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdSave = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.pnlBudgetType.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtTxnCatName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cboParentTxnCat);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.pnlBudgetType);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtBudgetAmount);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cboBudgetPeriod);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtNotes);
            this.groupBox1.Location = new System.Drawing.Point(12, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(395, 180);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Name = "label1";
            this.label1.TabIndex = 1;
            this.label1.Text = "Ca&tegory:";
            // 
            // txtTxnCatName
            // 
            this.txtTxnCatName.Location = new System.Drawing.Point(120, 19);
            this.txtTxnCatName.MaxLength = 100;
            this.txtTxnCatName.Name = "txtTxnCatName";
            this.txtTxnCatName.Size = new System.Drawing.Size(262, 20);
            this.txtTxnCatName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 48);
            this.label2.Name = "label2";
            this.label2.TabIndex = 3;
            this.label2.Text = "&Parent:";
            // 
            // cboParentTxnCat
            // 
            this.cboParentTxnCat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboParentTxnCat.FormattingEnabled = true;
            this.cboParentTxnCat.Location = new System.Drawing.Point(120, 45);
            this.cboParentTxnCat.Name = "cboParentTxnCat";
            this.cboParentTxnCat.Size = new System.Drawing.Size(262, 21);
            this.cboParentTxnCat.TabIndex = 4;
            this.cboParentTxnCat.SelectedIndexChanged += new System.EventHandler(this.cboParentTxnCat_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 74);
            this.label3.Name = "label3";
            this.label3.TabIndex = 5;
            this.label3.Text = "Type:";
            // 
            // pnlBudgetType
            // 
            this.pnlBudgetType.Controls.Add(this.rbIncome);
            this.pnlBudgetType.Controls.Add(this.rbExpense);
            this.pnlBudgetType.Location = new System.Drawing.Point(120, 71);
            this.pnlBudgetType.Name = "pnlBudgetType";
            this.pnlBudgetType.Size = new System.Drawing.Size(262, 22);
            this.pnlBudgetType.TabIndex = 6;
            // 
            // rbExpense
            // 
            this.rbExpense.AutoSize = true;
            this.rbExpense.Checked = true;
            this.rbExpense.Location = new System.Drawing.Point(0, 2);
            this.rbExpense.Name = "rbExpense";
            this.rbExpense.TabIndex = 7;
            this.rbExpense.TabStop = true;
            this.rbExpense.Text = "&Expense";
            this.rbExpense.UseVisualStyleBackColor = true;
            // 
            // rbIncome
            // 
            this.rbIncome.AutoSize = true;
            this.rbIncome.Location = new System.Drawing.Point(90, 2);
            this.rbIncome.Name = "rbIncome";
            this.rbIncome.TabIndex = 8;
            this.rbIncome.Text = "&Income";
            this.rbIncome.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 100);
            this.label4.Name = "label4";
            this.label4.TabIndex = 9;
            this.label4.Text = "Budget &Amount:";
            // 
            // txtBudgetAmount
            // 
            this.txtBudgetAmount.Location = new System.Drawing.Point(120, 97);
            this.txtBudgetAmount.MaxLength = 25;
            this.txtBudgetAmount.Name = "txtBudgetAmount";
            this.txtBudgetAmount.Size = new System.Drawing.Size(130, 20);
            this.txtBudgetAmount.TabIndex = 10;
            this.txtBudgetAmount.Text = "0.00";
            this.txtBudgetAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 126);
            this.label5.Name = "label5";
            this.label5.TabIndex = 11;
            this.label5.Text = "Budget Pe&riod:";
            // 
            // cboBudgetPeriod
            // 
            this.cboBudgetPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBudgetPeriod.FormattingEnabled = true;
            this.cboBudgetPeriod.Location = new System.Drawing.Point(120, 123);
            this.cboBudgetPeriod.Name = "cboBudgetPeriod";
            this.cboBudgetPeriod.Size = new System.Drawing.Size(130, 21);
            this.cboBudgetPeriod.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 152);
            this.label6.Name = "label6";
            this.label6.TabIndex = 13;
            this.label6.Text = "N&otes:";
            // 
            // txtNotes
            // 
            this.txtNotes.Location = new System.Drawing.Point(120, 149);
            this.txtNotes.MaxLength = 100;
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.Size = new System.Drawing.Size(262, 20);
            this.txtNotes.TabIndex = 14;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdSave);
            this.groupBox2.Controls.Add(this.cmdCancel);
            this.groupBox2.Location = new System.Drawing.Point(12, 186);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(395, 44);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            // 
            // cmdSave
            // 
            this.cmdSave.Location = new System.Drawing.Point(228, 13);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(75, 23);
            this.cmdSave.TabIndex = 15;
            this.cmdSave.Text = "&Save";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.Save_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(309, 13);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 16;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // frmTxnCategoryDetail
            // 
            this.AcceptButton = this.cmdSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(418, 238);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTxnCategoryDetail";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmTxnCategoryDetail";
            this.Load += new System.EventHandler(this.frmTxnCategoryDetail_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlBudgetType.ResumeLayout(false);
            this.pnlBudgetType.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtTxnCatName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboParentTxnCat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel pnlBudgetType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtBudgetAmount;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cboBudgetPeriod;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtNotes;
        private System.Windows.Forms.RadioButton rbExpense;
        private System.Windows.Forms.RadioButton rbIncome;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.Button cmdCancel;
    }
}
