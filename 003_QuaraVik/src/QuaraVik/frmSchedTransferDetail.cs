/*
 * Adds schedule fields to the transaction detail form it inherits: frequency, next date, repeat
 * count and an automatic flag. The constructor fills the frequency list. LoadRecord fills the form
 * either from a stored schedule and its split rows, or, for a new schedule, through the base load
 * of transaction TxnID. SaveRecord maps the base form's TxnMasterRecord and split list onto a
 * SchedTransferRecord. SchID decides both paths: above 0 it loads and updates, and at 0 it inserts
 * and keeps the new ID. InitializeComponent puts the schedule group where the base form's button
 * group stood and moves that group down.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using QuaraVik.DataMgr;


namespace QuaraVik
{
    /// <summary>
    /// Adds or edits a scheduled transfer: the fields of frmTxnMasterDetail plus frequency, next
    /// date, repeat count and automatic posting. A new schedule may be prefilled from the
    /// transaction TxnID.
    /// </summary>
    internal class frmSchedTransferDetail : frmTxnMasterDetail
    {
        #region Variable
        private int _SchID = 0;
        #endregion

        #region Properties
        /// <summary>
        /// 0 for a new schedule; after a save it holds the saved ID, as SavedID does.
        /// </summary>
        internal int SchID
        {
            get
            {
                return _SchID;
            }
            set
            {
                _SchID = value;
            }
        }
        #endregion

        public frmSchedTransferDetail()
        {
            InitializeComponent();
            // This has to run after InitializeComponent, because that method creates cboFrequency
            // and dtNextDate.
            LoadFrequency();
        }

        #region LoadForm
        private void LoadFrequency()
        {
            foreach (ScheduleFrequency frequency in Enum.GetValues(typeof(ScheduleFrequency)))
            {
                // Each item carries the frequency's int value, which SaveRecord reads back and
                // LoadRecord matches against the stored SchFrequency.
                cboFrequency.Items.Add(new ListItem(Common.GetScheduleFrequency((int)frequency), (int)frequency));
            }
            // Monthly's numeric value is used as a list index, and items were added in
            // Enum.GetValues order. So this selects Monthly only while the enum values run 0, 1, 2
            // and so on.
            cboFrequency.SelectedIndex = (int)ScheduleFrequency.Monthly;
            // A new schedule starts today; LoadRecord overwrites this for a stored one.
            dtNextDate.Value = DateTime.Today;
        }

        /// <summary>
        /// Fills the form from schedule SchID of AcctID with its split rows, or, for a new schedule
        /// with a TxnID, from that transaction.
        /// </summary>
        protected override bool LoadRecord()
        {
            if (_SchID > 0)
            {
                SchedTransferRecord record = new SchedTransferRecord();
                SchedTransfer clsSchedTransfer = null;
                SchedSplit clsSchedSplit = null;
                try
                {
                    clsSchedTransfer = new SchedTransfer();
                    // The split reader is given the transfer object's connection, and the finally
                    // block disposes it before clsSchedTransfer.
                    clsSchedSplit = new SchedSplit(clsSchedTransfer.Connection);
                    // A false return becomes an exception, so the catch shows the message and
                    // LoadRecord returns false.
                    if (!clsSchedTransfer.GetRow(ref record, AcctID, _SchID))
                    {
                        throw new Exception("Error in loading scheduled transfer.");
                    }
                    // A new list replaces any earlier splits before GetRow fills it by reference.
                    _ArrayTxnSplit = new ArrayList();
                    clsSchedSplit.GetRow(ref _ArrayTxnSplit, _SchID);

                    // The schedule's shared fields are copied into a TxnMasterRecord so that the
                    // base ShowRecord fills the common controls.
                    TxnMasterRecord txnRecord = new TxnMasterRecord();
                    txnRecord.TxnRefNbr = record.SchRefNbr;
                    txnRecord.TxnDate = record.SchDate;
                    txnRecord.TxnTypeID = record.SchTypeID;
                    txnRecord.TxnPayeeID = record.SchPayeeID;
                    txnRecord.TxnAmount = record.SchAmount;
                    txnRecord.TxnCatID = record.TxnCatID;
                    txnRecord.StatusID = record.StatusID;
                    txnRecord.Notes = record.Notes;
                    txnRecord.ModifiedDate = record.ModifiedDate;
                    ShowRecord(txnRecord);

                    cboFrequency.SelectedIndex = Common.GetSelectedIndex(cboFrequency, record.SchFrequency);
                    // SaveRecord stores the date as a short date string, so it is parsed back with
                    // the current culture.
                    dtNextDate.Value = Convert.ToDateTime(record.SchNextDate);
                    // Setting Value outside 0..9999 throws, and the catch then makes the load
                    // fail.
                    nudRepeatUntil.Value = record.SchRepeatUntil;
                    chkAutomatic.Checked = record.IsAutomatic;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }
                finally
                {
                    if (clsSchedSplit != null)
                    {
                        clsSchedSplit.Dispose();
                    }
                    if (clsSchedTransfer != null)
                    {
                        clsSchedTransfer.Dispose();
                    }
                }
                this.Text = string.Format("Scheduled Transfer [{0}] - Edit", AcctName);
            }
            else
            {
                // With no TxnID the form stays blank, and the method returns true here whether or
                // not the base load succeeds.
                if (TxnID > 0 && base.LoadRecord())
                {
                    // The schedule is new, so the transaction's modified date does not apply.
                    lblModifiedDate.Text = "";
                }
                this.Text = "Scheduled Transfer - New";
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Inserts when SchID is 0, otherwise updates; returns the schedule's ID and keeps it in
        /// SchID.
        /// </summary>
        protected override int SaveRecord(TxnMasterRecord txnRecord, ArrayList arrayTxnSplit)
        {
            SchedTransferRecord record = new SchedTransferRecord();
            record.SchID = _SchID;
            record.SchAcctID = AcctID;
            record.SchRefNbr = txnRecord.TxnRefNbr;
            record.SchDate = txnRecord.TxnDate;
            record.SchTypeID = txnRecord.TxnTypeID;
            record.SchPayeeID = txnRecord.TxnPayeeID;
            record.SchAmount = txnRecord.TxnAmount;
            record.TxnCatID = txnRecord.TxnCatID;
            record.StatusID = txnRecord.StatusID;
            record.Notes = txnRecord.Notes;
            record.SchFrequency = (int)((ListItem)cboFrequency.SelectedItem).Value;
            record.SchNextDate = dtNextDate.Value.ToShortDateString();
            // Mono misses a count typed over the field's first text until the field validates,
            // so the count is taken from what the field shows.
            decimal repeat;
            // The count is clamped to the field's range: typing 12000 saves 9999, and -3 saves 0.
            // Text that does not parse leaves Value unchanged.
            if (decimal.TryParse(nudRepeatUntil.Text, out repeat))
                nudRepeatUntil.Value = Math.Min(Math.Max(repeat, nudRepeatUntil.Minimum), nudRepeatUntil.Maximum);
            record.SchRepeatUntil = (int)nudRepeatUntil.Value;
            record.IsAutomatic = chkAutomatic.Checked;
            record.ModifiedDate = txnRecord.ModifiedDate;

            SchedTransfer clsSchedTransfer = null;
            try
            {
                clsSchedTransfer = new SchedTransfer();
                if (_SchID > 0)
                {
                    clsSchedTransfer.Update(ref record, arrayTxnSplit);
                }
                else
                {
                    // The new ID is kept, so a later save of the same form updates instead of
                    // inserting again.
                    _SchID = clsSchedTransfer.Insert(ref record, arrayTxnSplit);
                }
                // There is no catch, so an Insert or Update exception reaches the caller after the
                // finally block disposes clsSchedTransfer.
                return _SchID;
            }
            finally
            {
                if (clsSchedTransfer != null)
                {
                    clsSchedTransfer.Dispose();
                }
            }
        }

        #region Windows Form Designer generated code

        private GroupBox grpSchedule;
        private Label label8;
        private ComboBox cboFrequency;
        private Label label9;
        private DateTimePicker dtNextDate;
        private Label label10;
        private NumericUpDown nudRepeatUntil;
        private CheckBox chkAutomatic;

        /// <summary>
        /// The controls are laid out in 6x13 font units. The block at the end relies on the base
        /// constructor, which runs first, having already sized ClientSize and placed groupBox2.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpSchedule = new GroupBox();
            this.label8 = new Label();
            this.cboFrequency = new ComboBox();
            this.label9 = new Label();
            this.dtNextDate = new DateTimePicker();
            this.label10 = new Label();
            this.nudRepeatUntil = new NumericUpDown();
            this.chkAutomatic = new CheckBox();
            this.grpSchedule.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRepeatUntil)).BeginInit();
            this.SuspendLayout();
            // 
            // grpSchedule
            // 
            this.grpSchedule.Controls.Add(this.label8);
            this.grpSchedule.Controls.Add(this.cboFrequency);
            this.grpSchedule.Controls.Add(this.label9);
            this.grpSchedule.Controls.Add(this.dtNextDate);
            this.grpSchedule.Controls.Add(this.label10);
            this.grpSchedule.Controls.Add(this.nudRepeatUntil);
            this.grpSchedule.Controls.Add(this.chkAutomatic);
            this.grpSchedule.Name = "grpSchedule";
            this.grpSchedule.Size = new Size(457, 64);
            this.grpSchedule.TabIndex = 20;
            this.grpSchedule.TabStop = false;
            this.grpSchedule.Text = "Schedule";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(12, 16);
            this.label8.Name = "label8";
            this.label8.Size = new Size(60, 13);
            this.label8.TabIndex = 21;
            this.label8.Text = "&Frequency:";
            // 
            // cboFrequency
            // 
            this.cboFrequency.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboFrequency.FormattingEnabled = true;
            this.cboFrequency.Location = new Point(15, 32);
            this.cboFrequency.Name = "cboFrequency";
            this.cboFrequency.Size = new Size(145, 21);
            this.cboFrequency.TabIndex = 22;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(163, 16);
            this.label9.Name = "label9";
            this.label9.Size = new Size(58, 13);
            this.label9.TabIndex = 23;
            this.label9.Text = "Ne&xt Date:";
            // 
            // dtNextDate
            // 
            this.dtNextDate.Format = DateTimePickerFormat.Short;
            this.dtNextDate.Location = new Point(166, 32);
            this.dtNextDate.Name = "dtNextDate";
            this.dtNextDate.Size = new Size(110, 20);
            this.dtNextDate.TabIndex = 24;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(279, 16);
            this.label10.Name = "label10";
            this.label10.Size = new Size(101, 13);
            this.label10.TabIndex = 25;
            this.label10.Text = "&Repeat (0 = always):";
            // 
            // nudRepeatUntil
            // 
            this.nudRepeatUntil.Location = new Point(282, 32);
            this.nudRepeatUntil.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudRepeatUntil.Name = "nudRepeatUntil";
            this.nudRepeatUntil.Size = new Size(70, 20);
            this.nudRepeatUntil.TabIndex = 26;
            // 
            // chkAutomatic
            // 
            this.chkAutomatic.AutoSize = true;
            this.chkAutomatic.Location = new Point(361, 34);
            this.chkAutomatic.Name = "chkAutomatic";
            this.chkAutomatic.Size = new Size(73, 17);
            this.chkAutomatic.TabIndex = 27;
            this.chkAutomatic.Text = "A&utomatic";
            this.chkAutomatic.UseVisualStyleBackColor = true;
            // 
            // frmSchedTransferDetail
            // 
            // The base form is already scaled to the screen font, so the schedule group is scaled
            // by the same factor and takes the buttons' place; the buttons move down below it.
            this.grpSchedule.Scale(new SizeF(this.CurrentAutoScaleDimensions.Width / 6F, this.CurrentAutoScaleDimensions.Height / 13F));
            this.grpSchedule.Location = this.groupBox2.Location;
            this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height + this.grpSchedule.Height + 6);
            this.groupBox2.Top = this.grpSchedule.Bottom + 6;
            this.Controls.Add(this.grpSchedule);
            this.Name = "frmSchedTransferDetail";
            this.Text = "frmSchedTransferDetail";
            this.grpSchedule.ResumeLayout(false);
            this.grpSchedule.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRepeatUntil)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
