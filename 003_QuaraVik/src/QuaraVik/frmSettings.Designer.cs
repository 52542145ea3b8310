namespace QuaraVik
{
    partial class frmSettings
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
            this.pnlBudgetType = new System.Windows.Forms.Panel();
            this.rbStandalone = new System.Windows.Forms.RadioButton();
            this.lblMessage = new System.Windows.Forms.Label();
            this.rbIntegrated = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdSave = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbQIF = new System.Windows.Forms.RadioButton();
            this.lblImportExport = new System.Windows.Forms.Label();
            this.rbCSV = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.pnlBudgetType.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pnlBudgetType);
            this.groupBox1.Location = new System.Drawing.Point(12, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(395, 77);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Application Mode";
            // 
            // pnlBudgetType
            // 
            this.pnlBudgetType.Controls.Add(this.rbStandalone);
            this.pnlBudgetType.Controls.Add(this.lblMessage);
            this.pnlBudgetType.Controls.Add(this.rbIntegrated);
            this.pnlBudgetType.Location = new System.Drawing.Point(6, 16);
            this.pnlBudgetType.Name = "pnlBudgetType";
            this.pnlBudgetType.Size = new System.Drawing.Size(378, 55);
            this.pnlBudgetType.TabIndex = 41;
            // 
            // rbStandalone
            // 
            this.rbStandalone.AutoSize = true;
            this.rbStandalone.Location = new System.Drawing.Point(18, 28);
            this.rbStandalone.Name = "rbStandalone";
            this.rbStandalone.Size = new System.Drawing.Size(82, 17);
            this.rbStandalone.TabIndex = 4;
            this.rbStandalone.Text = "&Stand alone";
            this.rbStandalone.UseVisualStyleBackColor = true;
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = System.Drawing.Color.Blue;
            this.lblMessage.Location = new System.Drawing.Point(106, 7);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(269, 40);
            this.lblMessage.TabIndex = 15;
            this.lblMessage.Text = "lblMessage";
            // 
            // rbIntegrated
            // 
            this.rbIntegrated.AutoSize = true;
            this.rbIntegrated.Checked = true;
            this.rbIntegrated.Location = new System.Drawing.Point(18, 5);
            this.rbIntegrated.Name = "rbIntegrated";
            this.rbIntegrated.Size = new System.Drawing.Size(73, 17);
            this.rbIntegrated.TabIndex = 3;
            this.rbIntegrated.TabStop = true;
            this.rbIntegrated.Text = "&Integrated";
            this.rbIntegrated.UseVisualStyleBackColor = true;
            this.rbIntegrated.CheckedChanged += new System.EventHandler(this.ApplicationMode_Changed);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdSave);
            this.groupBox2.Controls.Add(this.cmdCancel);
            this.groupBox2.Location = new System.Drawing.Point(12, 84);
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
            this.cmdSave.TabIndex = 3;
            this.cmdSave.Text = "&Save";
            this.cmdSave.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.Save_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(309, 13);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel1);
            this.groupBox3.Location = new System.Drawing.Point(12, 145);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(395, 110);
            this.groupBox3.TabIndex = 18;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Import/Export";
            this.groupBox3.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbQIF);
            this.panel1.Controls.Add(this.lblImportExport);
            this.panel1.Controls.Add(this.rbCSV);
            this.panel1.Location = new System.Drawing.Point(6, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(378, 88);
            this.panel1.TabIndex = 41;
            // 
            // rbQIF
            // 
            this.rbQIF.AutoSize = true;
            this.rbQIF.Location = new System.Drawing.Point(18, 28);
            this.rbQIF.Name = "rbQIF";
            this.rbQIF.Size = new System.Drawing.Size(42, 17);
            this.rbQIF.TabIndex = 4;
            this.rbQIF.Text = "&QIF";
            this.rbQIF.UseVisualStyleBackColor = true;
            // 
            // lblImportExport
            // 
            this.lblImportExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImportExport.ForeColor = System.Drawing.Color.Blue;
            this.lblImportExport.Location = new System.Drawing.Point(131, 7);
            this.lblImportExport.Name = "lblImportExport";
            this.lblImportExport.Size = new System.Drawing.Size(244, 40);
            this.lblImportExport.TabIndex = 15;
            this.lblImportExport.Text = "label1";
            // 
            // rbCSV
            // 
            this.rbCSV.AutoSize = true;
            this.rbCSV.Checked = true;
            this.rbCSV.Location = new System.Drawing.Point(18, 5);
            this.rbCSV.Name = "rbCSV";
            this.rbCSV.Size = new System.Drawing.Size(46, 17);
            this.rbCSV.TabIndex = 3;
            this.rbCSV.TabStop = true;
            this.rbCSV.Text = "&CSV";
            this.rbCSV.UseVisualStyleBackColor = true;
            // 
            // frmSettings
            // 
            this.AcceptButton = this.cmdSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(418, 136);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmSettings";
            this.Load += new System.EventHandler(this.frmPayeeDetail_Load);
            this.groupBox1.ResumeLayout(false);
            this.pnlBudgetType.ResumeLayout(false);
            this.pnlBudgetType.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Panel pnlBudgetType;
        private System.Windows.Forms.RadioButton rbStandalone;
        private System.Windows.Forms.RadioButton rbIntegrated;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbQIF;
        private System.Windows.Forms.Label lblImportExport;
        private System.Windows.Forms.RadioButton rbCSV;
    }
}
