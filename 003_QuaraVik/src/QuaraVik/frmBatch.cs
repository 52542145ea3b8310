/*
 * Shows a small dialog whose Run button calls the Account and SchedTransfer data managers in
 * sequence; the layout code only places two descriptive labels and two buttons.
 */
using System;
using System.Windows.Forms;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    /// <summary>
    /// Runs the batch jobs in one go: recalculates every account balance and processes the due
    /// automatic scheduled transfers.
    /// </summary>
    public class frmBatch : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblSchedTransfer;
        private System.Windows.Forms.Label lblRecalcBalance;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdRun;
        private System.Windows.Forms.Button cmdCancel;

        public frmBatch()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblRecalcBalance = new System.Windows.Forms.Label();
            this.lblSchedTransfer = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdRun = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblRecalcBalance);
            this.groupBox1.Controls.Add(this.lblSchedTransfer);
            this.groupBox1.Location = new System.Drawing.Point(12, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(395, 80);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            // 
            // lblRecalcBalance
            // 
            this.lblRecalcBalance.Location = new System.Drawing.Point(6, 16);
            this.lblRecalcBalance.Name = "lblRecalcBalance";
            this.lblRecalcBalance.Size = new System.Drawing.Size(383, 26);
            this.lblRecalcBalance.TabIndex = 13;
            this.lblRecalcBalance.Text = "Recalculate the balances of all accounts.";
            // 
            // lblSchedTransfer
            // 
            this.lblSchedTransfer.Location = new System.Drawing.Point(6, 46);
            this.lblSchedTransfer.Name = "lblSchedTransfer";
            this.lblSchedTransfer.Size = new System.Drawing.Size(383, 26);
            this.lblSchedTransfer.TabIndex = 14;
            this.lblSchedTransfer.Text = "Process the automatic scheduled transfers that are due.";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdRun);
            this.groupBox2.Controls.Add(this.cmdCancel);
            this.groupBox2.Location = new System.Drawing.Point(12, 87);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(395, 44);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            // 
            // cmdRun
            // 
            this.cmdRun.Location = new System.Drawing.Point(228, 13);
            this.cmdRun.Name = "cmdRun";
            this.cmdRun.Size = new System.Drawing.Size(75, 23);
            this.cmdRun.TabIndex = 3;
            this.cmdRun.Text = "&Run";
            this.cmdRun.UseVisualStyleBackColor = true;
            this.cmdRun.Click += new System.EventHandler(this.Run_Click);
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
            // 
            // frmBatch
            // 
            this.AcceptButton = this.cmdRun;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(419, 141);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBatch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Batch";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Balances are recalculated before scheduled transfers are processed, and if the first
        /// step throws, the second is skipped. On failure the error is shown and DialogResult stays
        /// unset, so the dialog remains open. Both managers are disposed in finally on either path.
        /// </summary>
        private void Run_Click(object sender, System.EventArgs e)
        {
            Account accountMgr = null;
            SchedTransfer schedTransferMgr = null;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                accountMgr = new Account();
                accountMgr.RecalculateBalance();
                schedTransferMgr = new SchedTransfer();
                schedTransferMgr.ProcessPendingSchedules(1);
                // The cursor is reset before each message box so the wait cursor is not shown
                // while the result is read.
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Batch is successful.", "Batch", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Batch", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                if (accountMgr != null)
                    accountMgr.Dispose();
                if (schedTransferMgr != null)
                    schedTransferMgr.Dispose();
            }
        }
    }
}
