/*
 * Lets the user enter a statement ending balance and compares it with the account's current
 * balance held in _CurrBalance. If they differ and the user agrees, it inserts one adjustment
 * transaction for the difference under a payee named "Adjustment". The Reconcile button first runs
 * ValidateInputs, then Reconcile, which computes the difference and passes it to the decimal
 * overload of CreateTransaction. That overload opens a TxnMaster, gets a payee ID from CreatePayee
 * on a Payee sharing the TxnMaster's connection, inserts the record and disposes the TxnMaster.
 * _AcctID and _CurrBalance must be set before the form loads, because the load handler shows
 * _CurrBalance in the text box.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using WeltaDor.WM.Utility;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    public class frmReconcile : System.Windows.Forms.Form
    {
        #region Private Variables
        /// <summary>
        /// Account that every transaction built here is posted to; the caller sets it, since
        /// nothing in the form assigns it.
        /// </summary>
        internal int _AcctID = 0;
        /// <summary>
        /// Book balance the statement balance is measured against; it also becomes the text box's
        /// starting value on load.
        /// </summary>
        internal decimal _CurrBalance = 0;
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdRun;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label lblSchedTransfer;
        private System.Windows.Forms.Label lblRecalcBalance;
        private System.Windows.Forms.TextBox txtStmtBalance;
        public frmReconcile()
        {
            InitializeComponent();
        }
        #endregion
        #region Internal Events
        /// <summary>
        /// Wired to Load in InitializeComponent, so it replaces the designer's "frmBatch" title and
        /// "0.00" text before the form is shown.
        /// </summary>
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
            this.Text = "Reconcile";
            // The "N" format adds group separators, which is why Reconcile removes the culture's
            // group separator before parsing.
            txtStmtBalance.Text = _CurrBalance.ToString("N");
            // Selecting the prefilled balance lets the user type the statement figure over it
            // directly.
            txtStmtBalance.SelectAll();
        }
        /// <summary>
        /// Returns true only when an adjustment was inserted; a zero difference, a No answer or a
        /// parse or insert failure returns false after a message. Run_Click closes the form only on
        /// true.
        /// </summary>
        private bool Reconcile()
        {
            try
            {
                // Example: "1,234.50" becomes "1234.50" and parses to 1234.50. Only the current
                // culture's group separator is removed.
                decimal dStmtBal = Convert.ToDecimal(txtStmtBalance.Text.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, ""));
                // Example: statement 1000.00 against a current 1050.00 gives -50.00, later stored
                // as type 1 with amount 50.00; a statement of 1100.00 gives +50.00 and type 2.
                decimal dDiff = dStmtBal - _CurrBalance;
                if (dDiff == 0)
                {
                    MessageBox.Show("There is no difference between your current balance and your statement balance! No change is necessary!", "Reconcile", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    return false;
                }
                if (MessageBox.Show(string.Format("Your account is off by {0}. Do you want to create an adjustment entry to correct the balance?", dDiff), "Reconcile", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    return false;
                }

                return CreateTransaction(dDiff);
            }
            catch (Exception ex)
            {
                // A Convert.ToDecimal failure lands here; the message is shown and false keeps the
                // form open for correction.
                MessageBox.Show(ex.Message, "Reconcile", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);//do not close form
            }
            return false;
        }
        /// <summary>
        /// Maps one row's TxnAmount, TxnDate and PayeeName columns to a record and inserts it
        /// through the caller's clsTxnMaster, which this method does not dispose. It returns true
        /// even after a failure the user chose to skip, and throws only when the user answers No,
        /// so a calling loop can stop.
        /// </summary>
        internal bool CreateTransaction(DataRow row, TxnMaster clsTxnMaster)
        {
            TxnMasterRecord row_new = new TxnMasterRecord();
            try
            {
                // Non-numeric TxnAmount text becomes 0, which then gets type 2 and amount 0.
                decimal d = WeltaDor.WM.Utility.Common.IsNumber(row["TxnAmount"].ToString()) ? Convert.ToDecimal(row["TxnAmount"]) : 0;

                row_new.TxnID = 0;
                row_new.TxnAcctID = _AcctID;
                row_new.TxnRefNbr = string.Empty;
                row_new.TxnDate = row["TxnDate"].ToString();
                // The sign is kept only in the type: negative gives 1, zero or positive gives 2,
                // and the amount is stored unsigned. Example: -25.00 becomes type 1 with amount
                // 25.00.
                row_new.TxnTypeID = d < 0 ? 1 : 2;
                row_new.TxnCatID = 0;
                // CreatePayee disposes the Payee it is given, so this Payee is not used
                // afterwards.
                row_new.TxnPayeeID = CreatePayee(row["PayeeName"].ToString(), new Payee(clsTxnMaster.Connection));
                row_new.TxnAmount = Math.Abs(d);
                row_new.StatusID = 1;
                row_new.Notes = string.Empty;
                row_new.ModifiedDate = DateTime.Now.ToString();
                
                // A return code of 0 is treated as a failed insert and turned into an exception so
                // the prompt below runs.
                int iReturnCode = clsTxnMaster.Insert(ref row_new, null);
                if (iReturnCode == 0)
                {
                    throw new Exception("Error in inserting a transaction!");
                }

            }
            catch (Exception ex)//skip errors
            {
                if (MessageBox.Show(string.Format("Error:{0}\nDo you want to continue importing the remaining transactions?", ex.Message), "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    // The original message was already shown in the prompt; callers get only this
                    // generic text.
                    throw new Exception("Can't import all transactions!");
                }
            }
            return true;
        }
        /// <summary>
        /// Used by Reconcile for the adjustment entry, dated with today's short date string. It
        /// owns its TxnMaster and disposes it in finally on both success and failure. Errors are
        /// shown here and reported as false.
        /// </summary>
        private bool CreateTransaction(decimal dAmount)
        {
            TxnMasterRecord row_new = new TxnMasterRecord();
            TxnMaster clsTxnMaster = null;
            string sPayeeName = "Adjustment";
            try
            {
                clsTxnMaster = new TxnMaster();
                row_new.TxnID = 0;
                row_new.TxnAcctID = _AcctID;
                row_new.TxnRefNbr = string.Empty;
                row_new.TxnDate = DateTime.Today.ToShortDateString();
                row_new.TxnTypeID = dAmount < 0 ? 1 : 2;
                row_new.TxnCatID = 0;
                // The payee is inserted through a connection taken from the TxnMaster before the
                // transaction itself is inserted.
                row_new.TxnPayeeID = CreatePayee(sPayeeName, new Payee(clsTxnMaster.Connection));
                row_new.TxnAmount = Math.Abs(dAmount);
                row_new.StatusID = 1;
                row_new.Notes = string.Empty;
                row_new.ModifiedDate = DateTime.Now.ToString();

                int iReturnCode = clsTxnMaster.Insert(ref row_new, null);
                if (iReturnCode == 0)
                {
                    throw new Exception("Error in inserting a transaction!");
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);//do not close form
                return false;
            }
            finally
            {
                if (clsTxnMaster != null)
                    clsTxnMaster.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Inserts a payee with the trimmed name and returns whatever Insert returns as the ID. If
        /// anything throws, it falls back to rCPayee.PayeeID, which is 0 unless Insert set it
        /// through the ref. Example: a null name throws at Trim and returns 0. The Payee is
        /// disposed in every case, including one passed in, and a null argument gets a new default
        /// Payee.
        /// </summary>
        internal int CreatePayee(string name, Payee clsPayee)
        {
            int PyID = 0;
            PayeeRecord rCPayee = new PayeeRecord();
            try
            {
                if (clsPayee == null)
                    clsPayee = new Payee();
   
                rCPayee.PayeeID = 0;
                rCPayee.PayeeName = name.Trim();
                rCPayee.Notes = string.Empty;
                rCPayee.ModifiedDate = DateTime.Now.ToString();
                PyID = clsPayee.Insert(ref rCPayee);
            }
            catch (Exception ex) { PyID = rCPayee.PayeeID; }
            finally
            {
                if (clsPayee != null)
                    clsPayee.Dispose();
            }
            return PyID;
        }

        /// <summary>
        /// Validate input data and return true if success
        /// </summary>
        private bool ValidateInputs()
        {
            string s = "";
            int i = 0;//check return code
            Control ctrl = null;//must point to a control object!
            try
            {
                ctrl = txtStmtBalance;
                // A blank box is treated as a statement balance of 0.00 rather than rejected.
                if (ctrl.Text.Trim().Equals(""))
                    ctrl.Text = "0.00";

                // The 25 matches the text box's MaxLength; only return codes -1 and -2 are
                // rejected, and every other code passes.
                i = WeltaDor.WM.Utility.Common.ValidateNumber(ctrl.Text.Trim(), 25, 2);
                switch (i)
                {
                    case -1:
                    case -2:
                        s = string.Format("Please enter a valid statement balance.");
                        throw new Exception(s);
                    default://0=valid
                        break;
                }

                
            }
            catch (Exception ex)
            {
                // s carries the message built in the try block; focus returns to the text box so
                // the user can correct it.
                MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                ctrl.Focus();//set focus on error control
                return false;
            }
            return true;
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
            this.txtStmtBalance = new System.Windows.Forms.TextBox();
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
            this.groupBox1.Controls.Add(this.txtStmtBalance);
            this.groupBox1.Controls.Add(this.lblRecalcBalance);
            this.groupBox1.Controls.Add(this.lblSchedTransfer);
            this.groupBox1.Location = new System.Drawing.Point(12, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(395, 80);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            // 
            // txtStmtBalance
            // 
            this.txtStmtBalance.Location = new System.Drawing.Point(228, 52);
            this.txtStmtBalance.MaxLength = 25;
            this.txtStmtBalance.Name = "txtStmtBalance";
            this.txtStmtBalance.Size = new System.Drawing.Size(154, 20);
            this.txtStmtBalance.TabIndex = 15;
            this.txtStmtBalance.Text = "0.00";
            this.txtStmtBalance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblRecalcBalance
            // 
            this.lblRecalcBalance.AutoSize = true;
            this.lblRecalcBalance.Location = new System.Drawing.Point(114, 55);
            this.lblRecalcBalance.Name = "lblRecalcBalance";
            this.lblRecalcBalance.Size = new System.Drawing.Size(100, 13);
            this.lblRecalcBalance.TabIndex = 14;
            this.lblRecalcBalance.Text = "Statement Balance:";
            // 
            // lblSchedTransfer
            // 
            this.lblSchedTransfer.Location = new System.Drawing.Point(6, 16);
            this.lblSchedTransfer.Name = "lblSchedTransfer";
            this.lblSchedTransfer.Size = new System.Drawing.Size(383, 33);
            this.lblSchedTransfer.TabIndex = 13;
            this.lblSchedTransfer.Text = "To reconcile your account, enter all the transactions from your statement and mar" +
                "k them cleared, then enter the ending balance from your statement here!";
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
            this.cmdRun.Text = "&Reconcile";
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
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // frmReconcile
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
            this.Name = "frmReconcile";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmBatch";
            this.Load += new System.EventHandler(this.frmPayeeDetail_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #region Control Events
        /// <summary>
        /// Also triggered by Enter, since cmdRun is the AcceptButton. Validation runs before
        /// Reconcile so empty text is already replaced with "0.00". DialogResult OK tells the
        /// caller that an adjustment was posted.
        /// </summary>
        private void Run_Click(object sender, System.EventArgs e)
        {
            if (ValidateInputs() == false)
                return;

            try
            {
                if (this.Reconcile() == true)
                {
                    MessageBox.Show("Reconcile is successful.", "Reconcile", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    this.DialogResult = DialogResult.OK;
                    this.Close();//close the form
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Reconcile", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// cmdCancel also carries DialogResult.Cancel and is the CancelButton, so Escape and this
        /// click both return Cancel.
        /// </summary>
        private void Cancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
