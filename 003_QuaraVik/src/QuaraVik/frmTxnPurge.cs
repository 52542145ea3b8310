/*
 * Purges one account's transactions after the user picks either purging cleared transactions or
 * clearing and purging those before a chosen date. The caller sets AcctID and AcctName before
 * showing the form, and the load handler puts the name in the title. Run_Click requires one option
 * to be selected, then calls PurgeTransaction. That method creates a TxnMaster, calls
 * PurgeClearedTxn or ClearNPurgeTxn with the account ID, and disposes it. On success the form
 * returns DialogResult.OK and closes; on failure it shows the message and stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using WeltaDor.WM.Utility;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    public class frmTxnPurge : System.Windows.Forms.Form
    {
        #region Private Variables
        /// <summary>
        /// Stays 0 unless the caller sets AcctID before the form runs.
        /// </summary>
        private int _AcctID = 0;
        private string _AcctName = string.Empty;
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdRun;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlBudgetType;
        private System.Windows.Forms.RadioButton rbPurgeBefore;
        private System.Windows.Forms.RadioButton rbPurgeCleared;
        private System.Windows.Forms.DateTimePicker dtpTxnDate;
        public frmTxnPurge()
        {
            InitializeComponent();
        }
        #endregion
        #region Class Properties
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
        #endregion
        #region Internal Events
        private void frmPayeeDetail_Load(object sender, System.EventArgs e)
        {
            this.InitializeControls();
        }
        #endregion
        #region Private and Protected Methods
        /// <summary>
        /// Initialize controls on the form
        /// </summary>
        private void InitializeControls()
        {
            // Example: an AcctName of "Checking" gives the title "Purge - Checking".
            this.Text = string.Format("Purge - {0}", _AcctName);
        }
        private void PurgeTransaction()
        {
            TxnMaster clsTxn = null;
            try
            {
                // The TxnMaster is created inside whichever branch runs, so nothing is opened when
                // neither option is checked.
                if (rbPurgeCleared.Checked)
                {
                    clsTxn = new TxnMaster();
                    clsTxn.PurgeClearedTxn(_AcctID);
                }
                else if (rbPurgeBefore.Checked)
                {
                    clsTxn = new TxnMaster();
                    // The date goes as the picker's displayed text, which its Short format renders
                    // in the current culture's short date form, not as a DateTime.
                    clsTxn.ClearNPurgeTxn(_AcctID, dtpTxnDate.Text);
                }
            }
            catch (Exception ex)
            {
                // Rethrown, so Run_Click reports the failure and keeps the form open.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after success and after the rethrow, so the TxnMaster is released either
                // way.
                if (clsTxn != null)
                    clsTxn.Dispose();
            }
        }

        #endregion
        #region Control Events
        private void Run_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The designer checks neither radio button, so clicking Run right after opening
                // reaches this message.
                if (!rbPurgeCleared.Checked && !rbPurgeBefore.Checked)
                {
                    MessageBox.Show("Please select an option.", "Purge", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    return;
                }
                PurgeTransaction();

                MessageBox.Show("Purge successful.", "Purge", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                // Reached only when PurgeTransaction returned without throwing; the catch returns
                // before Close, so a failure never reports OK.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Purge", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;//do not close form
            }
            this.Close();//close the form
        }
        private void Cancel_Click(object sender, System.EventArgs e)
        {
            // cmdCancel also carries DialogResult.Cancel, so the caller sees Cancel whether the
            // user clicks it or presses Escape.
            this.Close();
        }
        /// <summary>
        /// Validate input data and return true if success
        /// </summary>
        private bool ValidateInputs()
        {
            string s = "";
            Control ctrl = null;
            try
            {
                if (ctrl.Text.Trim().Equals(""))
                {
                    s = string.Format("Please enter a valid payee.");
                    throw new Exception(s);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                ctrl.Focus();//set focus on error control
                return false;
            }
            return true;
        }
        private void rbPurgeBefore_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the date picker usable only while the date option is selected; the designer
            // starts it disabled to match.
            dtpTxnDate.Enabled = rbPurgeBefore.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.dtpTxnDate = new System.Windows.Forms.DateTimePicker();
            this.rbPurgeBefore = new System.Windows.Forms.RadioButton();
            this.rbPurgeCleared = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdRun = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.pnlBudgetType.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pnlBudgetType);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(395, 101);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // pnlBudgetType
            // 
            this.pnlBudgetType.Controls.Add(this.dtpTxnDate);
            this.pnlBudgetType.Controls.Add(this.rbPurgeBefore);
            this.pnlBudgetType.Controls.Add(this.rbPurgeCleared);
            this.pnlBudgetType.Location = new System.Drawing.Point(6, 16);
            this.pnlBudgetType.Name = "pnlBudgetType";
            this.pnlBudgetType.Size = new System.Drawing.Size(378, 59);
            this.pnlBudgetType.TabIndex = 2;
            // 
            // dtpTxnDate
            // 
            this.dtpTxnDate.Enabled = false;
            this.dtpTxnDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTxnDate.Location = new System.Drawing.Point(222, 30);
            this.dtpTxnDate.Name = "dtpTxnDate";
            this.dtpTxnDate.Size = new System.Drawing.Size(91, 20);
            this.dtpTxnDate.TabIndex = 5;
            // 
            // rbPurgeBefore
            // 
            this.rbPurgeBefore.AutoSize = true;
            this.rbPurgeBefore.Location = new System.Drawing.Point(11, 32);
            this.rbPurgeBefore.Name = "rbPurgeBefore";
            this.rbPurgeBefore.Size = new System.Drawing.Size(196, 17);
            this.rbPurgeBefore.TabIndex = 4;
            this.rbPurgeBefore.Text = "C&lear transactions and purge before:";
            this.rbPurgeBefore.UseVisualStyleBackColor = true;
            this.rbPurgeBefore.CheckedChanged += new System.EventHandler(this.rbPurgeBefore_CheckedChanged);
            // 
            // rbPurgeCleared
            // 
            this.rbPurgeCleared.AutoSize = true;
            this.rbPurgeCleared.Location = new System.Drawing.Point(11, 5);
            this.rbPurgeCleared.Name = "rbPurgeCleared";
            this.rbPurgeCleared.Size = new System.Drawing.Size(151, 17);
            this.rbPurgeCleared.TabIndex = 3;
            this.rbPurgeCleared.Text = "&Purge cleared transactions";
            this.rbPurgeCleared.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(14, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(266, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "WARNING: This process can not be undone. ";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdRun);
            this.groupBox2.Controls.Add(this.cmdCancel);
            this.groupBox2.Location = new System.Drawing.Point(12, 108);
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
            this.cmdRun.TabIndex = 6;
            this.cmdRun.Text = "&Run";
            this.cmdRun.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.cmdRun.UseVisualStyleBackColor = true;
            this.cmdRun.Click += new System.EventHandler(this.Run_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(309, 13);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // frmTxnPurge
            // 
            this.AcceptButton = this.cmdRun;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(419, 164);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTxnPurge";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmTxnPurge";
            this.Load += new System.EventHandler(this.frmPayeeDetail_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlBudgetType.ResumeLayout(false);
            this.pnlBudgetType.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
