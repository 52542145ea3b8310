/*
 * Shows one money record, either an account transaction or a scheduled transfer, for a new entry
 * or an edit, and writes it back through the DataMgr classes. The constructor records the IDs and
 * the display type, then builds every control in code; the schedule-only controls are created only
 * in Schedule mode. On Load the account, payee and category combos are filled, the inputs are
 * reset, and an existing record is loaded when both account and record IDs are positive. Save
 * validates, inserts or updates, and sets DialogResult to OK. The split dialog, a payee lookup on
 * a worker thread, and the _ChangedFromCode flag all share the split list, the split total and the
 * combo selections.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlServerCe;
using WeltaDor.WM.Utility;
using WeltaDor.WM.Controls;
using System.Threading;

namespace QuaraVik
{
    public class frmTransDetail : System.Windows.Forms.Form
    {
        private const int SCROLLBAR_WIDTH = 14;
        /// <summary>
        /// Chooses which controls NewInitializeComponent builds, which record Load reads, and which
        /// save routine Save_Click calls.
        /// </summary>
        public enum DisplayTypeConstants
        {
            Transaction = 0,
            Schedule = 1
        }

        #region "Properties/Variables"
        /// <summary>
        /// NewInitializeComponent reads this during construction, so the frequency, repeat and
        /// entry controls exist only when it was Schedule at that moment.
        /// </summary>
        DisplayTypeConstants _DisplayType;

        System.Windows.Forms.Form _ParentForm;
        /// <summary>
        /// Only a positive value counts as an existing account for loading and for choosing update
        /// over insert. ValidateInputs overwrites it with the account selected in cboAcctName
        /// before every save.
        /// </summary>
        int _AcctID = 0;
        int _TxnID;
        int _SchID;
        string _AcctName;
        /// <summary>
        /// Holds the split rows as DataMgr.TxnSplitRecord items, which is how ValidateInputs
        /// iterates them. It stays null until a record is loaded or the split dialog returns, and
        /// it is passed unchanged to Insert or Update.
        /// </summary>
        System.Collections.ArrayList _ArrayTxnSplit;
        /// <summary>
        /// Sum reported by the split dialog, or the stored amount of a loaded record.
        /// ValidateInputs requires it to equal the amount field whenever Split is the chosen
        /// category.
        /// </summary>
        decimal _SplitTotal;
        /// <summary>
        /// Category ID of the record as it was loaded, 0 for a new record. It goes to the data
        /// layer in every saved record alongside the current category.
        /// </summary>
        int _PreviousTxnCatID;
        /// <summary>
        /// Replaced by the record just written after a successful SaveTransaction, so a caller can
        /// read the saved values through TransRecord.
        /// </summary>
        DataMgr.TxnMasterRecord _TransRecord = new DataMgr.TxnMasterRecord();
        DataMgr.SchedTransferRecord _SchedRecord = new QuaraVik.DataMgr.SchedTransferRecord();


        /// <summary>
        /// Set to true around selection changes made by code, so cboCategory_SelectedIndexChanged
        /// does not start the timer that opens the split dialog, and cboRepeat_SelectedIndexChanged
        /// does not move focus.
        /// </summary>
        bool _ChangedFromCode = false;
        /// <summary>
        /// Category ID returned by the category dialog. PopulateCategory prefers it over the
        /// current selection when it reselects after a reload.
        /// </summary>
        int _SelectedCatId = 0;
        /// <summary>
        /// Payee ID returned by the payee dialog. PopulatePayee prefers it over the current
        /// selection in the same way.
        /// </summary>
        int _SelectedPayee = 0;

        internal System.Windows.Forms.Form ParentForm
        {
            get { return _ParentForm; }
            set { _ParentForm = value; }
        }
        internal int TxnID
        {
            get { return _TxnID; }
            set { _TxnID = value; }
        }

        internal int SchID
        {
            get { return _SchID; }
            set { _SchID = value; }
        }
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
        internal System.Collections.ArrayList SplitArray
        {
            get { return _ArrayTxnSplit; }
            set { _ArrayTxnSplit = value; }
        }

        internal DataMgr.TxnMasterRecord TransRecord
        {
            set { _TransRecord = value; }
            get { return _TransRecord; }
        }
        internal DataMgr.SchedTransferRecord ScheduleRecord
        {
            set { _SchedRecord = value; }
            get { return _SchedRecord; }
        }
        internal DisplayTypeConstants DisplayType
        {
            set { _DisplayType = value; }
            get { return _DisplayType; }
        }


        // display screen size
        int SCREEN_HEIGHT = Screen.PrimaryScreen.WorkingArea.Height;
        /// <summary>
        /// Read when the form object is created; NewInitializeComponent uses it to size every input
        /// column.
        /// </summary>
        int SCREEN_WIDTH = Screen.PrimaryScreen.WorkingArea.Width;

        
        /// <summary>
        /// Left edge and bottom of the control that last got focus; frmTransDetail_Paint draws its
        /// guide lines from this point.
        /// </summary>
        Point _pCurrentControl = new Point();

        /// <summary>
        /// Tells timer1_Tick which delayed action is pending; the tick opens the split dialog when
        /// this is Category.
        /// </summary>
        private TimerType _TimerType = TimerType.Category;
        private enum TimerType
        {
            Payee = 0,
            Category = 1
        }
        /// <summary>
        /// Payee index for which the last type and category lookup ran, or -1 before any. Loading a
        /// record sets it to the loaded payee so that leaving the payee box unchanged does not
        /// overwrite the loaded type and category.
        /// </summary>
        int _PrevPayeeIndex = -1;

        // For asynchronous access
        private delegate void SetIndexDelegate(int id);
        /// <summary>
        /// Delegate types used to re-enter the setters and getter below on the UI thread through
        /// Control.Invoke.
        /// </summary>
        private delegate int GetIndexDelegate(int id);
        #endregion

        /// <summary>
        /// A new transaction with no parent form; the -1 IDs fail every "&gt; 0" test, so Load
        /// treats the record as new.
        /// </summary>
        public frmTransDetail()
        {
            FormContructor(null, -1, -1, DisplayTypeConstants.Transaction);
        }
        public frmTransDetail(Form parentForm, int transID, int acctID)
        {
            FormContructor(parentForm, transID, acctID, DisplayTypeConstants.Transaction);
        }
        public frmTransDetail(Form parentForm, int transID, int acctID, DisplayTypeConstants dispType)
        {
            FormContructor(parentForm, transID, acctID, dispType);
        }
        /// <summary>
        /// The single ID argument goes to _TxnID or _SchID depending on dispType. The controls must
        /// exist before LoadScheduleCombos fills the schedule combos, hence the call order.
        /// </summary>
        private void FormContructor(Form parentForm, int transID, int acctID, DisplayTypeConstants dispType)
        {
            _ParentForm = parentForm;
            _AcctID = acctID;
            if (dispType == DisplayTypeConstants.Transaction)
                _TxnID = transID;
            else
                _SchID = transID;
            _DisplayType = dispType;

            //-- Create all the Controls for the form
            NewInitializeComponent();

            //-- Load all Combo Boxes - just read the information from reference class
            if (_DisplayType == DisplayTypeConstants.Schedule)
                LoadScheduleCombos();
        }
        /// <summary>
        /// Repeat index 0 means indefinitely and index 1 means a count, which SaveScheduledTransfer
        /// and LoadScheduleRecord depend on. Entry index 0 means automatic.
        /// </summary>
        private void LoadScheduleCombos()
        {
            cboRepeat.Items.Add(new ListItem("Indefinitely", 1));
            cboRepeat.Items.Add(new ListItem("# of times:", 2));
            cboRepeat.SelectedIndex = 0;

            FillFrequency();

            cboEntry.Items.Add(new ListItem("Automatic", 1));
            cboEntry.Items.Add(new ListItem("Manual", 2));
            cboEntry.SelectedIndex = 0;
        } //LoadScheduleCombos()

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region - Windows Form Designer generated code
        public DatePicker dtPicker;
        public NumericTextBox numTxtAmount;
        public EditableComboBox eCboPayee;
        public EditableComboBox eCboCategory;
        private System.Windows.Forms.Label lblAcctName;
        private System.Windows.Forms.Label lblPayee;
        private System.Windows.Forms.Label lblDate;
        public System.Windows.Forms.ComboBox cboAcctName;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblRef;
        private System.Windows.Forms.Label lblNotes;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblAmount;
        private System.Windows.Forms.TextBox txtNotes;
        private System.Windows.Forms.MenuItem mnuSave;
        private System.Windows.Forms.MenuItem mnuMenu;
        private System.Windows.Forms.MenuItem mnuCategories;
        private System.Windows.Forms.MenuItem mnuPayees;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.MenuItem mnuSplit;
        private System.Windows.Forms.MenuItem menuItem1;
        public System.Windows.Forms.CheckBox chkCleared;
        public System.Windows.Forms.ComboBox cboType;
        public System.Windows.Forms.TextBox txtRef;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label lblCleared;
        private System.Windows.Forms.Label lblFrequency;
        private System.Windows.Forms.Label lblRepeat;
        private System.Windows.Forms.Label lblEntry;
        private System.Windows.Forms.ComboBox cboFrequency;
        private System.Windows.Forms.ComboBox cboRepeat;
        private NumericTextBox numNoOfTimes;
        private System.Windows.Forms.ComboBox cboEntry;
        private System.Windows.Forms.MainMenu mainMenu1;

        private void InitializeComponent()
        {
        } 
        #endregion

        /*****************************   CONTROLS     ********************************/
        private void CreateControl(Control ctrl, Rectangle rect, string text)
        {
            // Sets bounds and parent, so the form owns the control. Text is assigned only when
            // non-empty: inputs pass "" to keep their default text, and chkCleared passes a single
            // space.
            ctrl.Bounds = rect;
            ctrl.Parent = this;
            if (!text.Equals(""))
                ctrl.Text = text;
        }
        private void CreateControl(Control ctrl, Rectangle rect, string text, bool isLabel)
        {
            // The cast to Label means isLabel may be true only for Label controls, or it throws
            // InvalidCastException.
            CreateControl(ctrl, rect, text);
            if (isLabel)
                ((Label)ctrl).TextAlign = ContentAlignment.TopRight;
        }
        /// <summary>
        /// Labels go in a 75-pixel column at x=3 that starts at y=4 and steps 29 pixels (24 high
        /// plus 5). Inputs go at x=80, start at y=2, are 28 high and step 29 pixels, so each input
        /// lines up with its label. Input width is SCREEN_WIDTH minus the 75-pixel label width
        /// minus 14; on a 240-pixel working area that gives 151. In Schedule mode three extra rows
        /// are placed after the date, so every later row moves down 87 pixels.
        /// </summary>
        private void NewInitializeComponent()
        {
            this.SuspendLayout();

            // create main menu items
            mainMenu1 = new MainMenu();
            mnuSave = new MenuItem();
            mnuMenu = new MenuItem();
            mnuSplit = new MenuItem();
            menuItem1 = new MenuItem();
            mnuPayees = new MenuItem();
            mnuCategories = new MenuItem();
            menuItem4 = new MenuItem();
            mnuCancel = new MenuItem();

            // setup main menu items and their properties
            mainMenu1.MenuItems.Add(mnuSave);
            mainMenu1.MenuItems.Add(mnuMenu);

            // Save
            mnuSave.Text = "&Save";
            mnuSave.Click += new EventHandler(Save_Click);

            // Menu Items
            mnuMenu.MenuItems.Add(mnuSplit);
            mnuMenu.MenuItems.Add(menuItem1);
            mnuMenu.MenuItems.Add(mnuPayees);
            mnuMenu.MenuItems.Add(mnuCategories);
            mnuMenu.MenuItems.Add(menuItem4);
            mnuMenu.MenuItems.Add(mnuCancel);
            mnuMenu.Text = "Menu";

            mnuSplit.Text = "View Split";
            mnuSplit.Click += new EventHandler(mnuSplit_Click);
            menuItem1.Text = "-";
            mnuPayees.Text = "Payees";
            mnuPayees.Click += new EventHandler(mnuPayees_Click);
            mnuCategories.Text = "Categories";
            mnuCategories.Click += new EventHandler(mnuCategories_Click);
            menuItem4.Text = "-";
            mnuCancel.Text = "Cancel";
            mnuCancel.Click += new EventHandler(mnuCancel_Click);
            

            // Create all controls and labels and then add them on the form and stich
            // them together using Anchor and Dock Properties.

            // Regenerated code from Form designer will cause Form to look different when
            // it runs.

            // Labels -------- Common for all 
            int h = 24;
            int w = 75;
            int move = h + 5;
            Rectangle r = new Rectangle(3, 4, w, h);

            lblAcctName = new Label();
            CreateControl(lblAcctName, r, "A/c Name:", true);
            //--
            r.Offset(0, move);
            lblDate = new Label();
            if (_DisplayType == DisplayTypeConstants.Transaction)
            {
                CreateControl(lblDate, r, "Date:", true);
            }
            else
            {
                CreateControl(lblDate, r, "Next Due:", true);
                //-- show additional controls
                r.Offset(0, move);
                lblFrequency = new Label();
                CreateControl(lblFrequency, r, "Frequency:", true);
                r.Offset(0, move);
                lblRepeat = new Label();
                CreateControl(lblRepeat, r, "Repeat:", true);
                r.Offset(0, move);
                lblEntry = new Label();
                CreateControl(lblEntry, r, "Entry:", true);
            }
            r.Offset(0, move);
            lblPayee = new Label();
            CreateControl(lblPayee, r, "Payee:", true);
            r.Offset(0, move);
            lblType = new Label();
            CreateControl(lblType, r, "Type:", true);
            r.Offset(0, move);
            lblAmount = new Label();
            CreateControl(lblAmount, r, "Amount:", true);
            r.Offset(0, move);
            lblCategory = new Label();
            CreateControl(lblCategory, r, "Category:", true);
            r.Offset(0, move);
            lblRef = new Label();
            CreateControl(lblRef, r, "Ref/Check:", true);
            r.Offset(0, move);
            lblNotes = new Label();
            CreateControl(lblNotes, r, "Notes:", true);
            r.Offset(0, move);
            lblCleared = new Label();
            CreateControl(lblCleared, r, "Cleared:", true);

            // Combos, TextBoxes, NumericTxtBoxes -------- Common for all
            h = 28;
            w = SCREEN_WIDTH - lblAcctName.Width - 14;
            r = new Rectangle(80, 2, w, h);
            move = h + 1;
            //--
            cboAcctName = new ComboBox();
            CreateControl(cboAcctName, r, "");
            cboAcctName.SelectedIndexChanged += new EventHandler(cboAcctName_SelectedIndexChanged);
            cboAcctName.GotFocus += new EventHandler(Control_GotFocus);
            //--
            r.Offset(0, move);
            dtPicker = new DatePicker();
            CreateControl(dtPicker, r, "");
            dtPicker.GotFocus += new EventHandler(Control_GotFocus);

            if (_DisplayType == DisplayTypeConstants.Schedule)
            {
                //-- show additional controls
                r.Offset(0, move);
                cboFrequency = new ComboBox();
                CreateControl(cboFrequency, r, "");
                cboFrequency.SelectedIndexChanged += new EventHandler(cboFrequency_SelectedIndexChanged);
                cboFrequency.GotFocus += new EventHandler(Control_GotFocus);
                //--
                r.Offset(0, move);
                cboRepeat = new ComboBox();
                CreateControl(cboRepeat, new Rectangle(r.X, r.Y, r.Width - 42, r.Height), "");
                cboRepeat.SelectedIndexChanged += new EventHandler(cboRepeat_SelectedIndexChanged);
                cboRepeat.GotFocus += new EventHandler(Control_GotFocus);
                //--
                numNoOfTimes = new NumericTextBox();
                CreateControl(numNoOfTimes, new Rectangle(cboRepeat.Right+2, r.Y, 40, r.Height), "0");
                numNoOfTimes.ShowDecimal = false;
                numNoOfTimes.MaxLength = 4;
                numNoOfTimes.GotFocus += new EventHandler(Control_GotFocus);
                //--
                r.Offset(0, move);
                cboEntry = new ComboBox();
                CreateControl(cboEntry, r, "");
                cboEntry.GotFocus += new EventHandler(Control_GotFocus);
            }
            //--            
            r.Offset(0, move);
            eCboPayee = new EditableComboBox();
            CreateControl(eCboPayee, r, "");
            eCboPayee.GotFocus += new EventHandler(Control_GotFocus);
            eCboPayee.LostFocus +=new EventHandler(eCboPayee_LostFocus);
            //--
            r.Offset(0, move);
            cboType = new ComboBox();
            CreateControl(cboType, r, "");
            cboType.GotFocus += new EventHandler(Control_GotFocus);
            //--
            r.Offset(0, move);
            numTxtAmount = new NumericTextBox();
            CreateControl(numTxtAmount, r, "");
            numTxtAmount.GotFocus += new EventHandler(Control_GotFocus);
            //--
            r.Offset(0, move);
            eCboCategory = new EditableComboBox();
            CreateControl(eCboCategory, r, "");
            eCboCategory.SelectedIndexChanged += new EventHandler(cboCategory_SelectedIndexChanged);
            eCboCategory.GotFocus += new EventHandler(Control_GotFocus);
            //--
            r.Offset(0, move);
            txtRef = new TextBox();
            CreateControl(txtRef, r, "");
            txtRef.MaxLength = 10;
            txtRef.GotFocus += new EventHandler(Control_GotFocus);
            //--
            r.Offset(0, move);
            txtNotes = new TextBox();
            CreateControl(txtNotes, r, "");
            txtNotes.MaxLength = 100;
            txtNotes.Multiline = true;
            txtNotes.GotFocus += new EventHandler(Control_GotFocus);
            //--
            r.Offset(0, move);
            r.Width = 25;
            chkCleared = new CheckBox();
            CreateControl(chkCleared, r, " ");
            chkCleared.Checked = false;
            chkCleared.GotFocus += new EventHandler(Control_GotFocus);

            //-- Initialize Timers
            timer1 = new System.Windows.Forms.Timer();
            timer1.Interval = 500;
            timer1.Tick += new EventHandler(timer1_Tick);

            this.AutoScroll = true;
            this.Menu = mainMenu1;
            this.Activated +=new EventHandler(frmTransDetail_Activated);
            this.Deactivate +=new EventHandler(frmTransDetail_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(Form_Closing);
            this.Load += new EventHandler(frmTransDetail_Load);
            this.Paint += new PaintEventHandler(frmTransDetail_Paint);
            this.ResumeLayout(false);
        }
        private void eCboPayee_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            
        }
        /// <summary>
        /// A lookup runs only when the payee index differs from the one last handled, so tabbing
        /// through without a change keeps what the user or the loaded record already set.
        /// </summary>
        private void eCboPayee_LostFocus(object sender, System.EventArgs e)
        {
            //-- Keep this as previous index already loaded the default values
            //   and this won't change it.
            if (_PrevPayeeIndex != eCboPayee.SelectedIndex)
            {
                _PrevPayeeIndex = eCboPayee.SelectedIndex;
                //-- show last transaction type/category for this payee
                if (_PrevPayeeIndex >= 0)
                {
                    ListItem item = (ListItem) eCboPayee.Items[_PrevPayeeIndex];
                    // The lookup reads the database on a thread-pool thread so the UI does not
                    // wait; its results reach the combos through the Invoke wrappers below.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetCategoryForPayee), item.Value);
                }
            }
        }
        /// <summary>
        /// When called from a worker thread it re-invokes itself on cboType's thread, where the
        /// second call takes the else branch and sets the index.
        /// </summary>
        private void SetTypeIndex(int index)
        {
            if (this.cboType.InvokeRequired) {
                SetIndexDelegate d = new SetIndexDelegate(SetTypeIndex);
                cboType.Invoke(d, new object[] { index });
            }
            else {
                this.cboType.SelectedIndex = index;
            }
        }
        private void SetCategoryIndex(int index)
        {
            if (this.eCboCategory.InvokeRequired) {
                SetIndexDelegate d = new SetIndexDelegate(SetCategoryIndex);
                eCboCategory.Invoke(d, new object[] { index });
            }
            else {
                this.eCboCategory.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Returns the boxed int that Invoke passes back from the UI-thread call to
        /// GetSelectedIndex for the given category ID.
        /// </summary>
        private int GetCategoryIndex(int id)
        {
            if (this.eCboCategory.InvokeRequired) {
                GetIndexDelegate d = new GetIndexDelegate(GetCategoryIndex);
                return (int)eCboCategory.Invoke(d, new object[] { id });
            }
            else {
                return eCboCategory.GetSelectedIndex(id);
            }
        }
        /// <summary>
        /// Runs on a pool thread. recType starts as Deposit and recCat as 0, so a payee with no
        /// earlier transaction leaves the category alone. Every exception is swallowed, so a failed
        /// lookup simply changes nothing.
        /// </summary>
        private void GetCategoryForPayee(object PayeeId)
        {
            DataMgr.TxnMaster clsTxnMaster = null;
            int recType = (int) Common.RecTypeEnum.Deposit;
            int recCat = 0;
            try
            {
                clsTxnMaster = new QuaraVik.DataMgr.TxnMaster();
                clsTxnMaster.GetPayeeLastTxnInfo((int) PayeeId, ref recType, ref recCat);
                if (recType > 0)
                {
                    // Type IDs are treated as one-based positions in cboType; for example a stored
                    // type 2 selects index 1, the second entry.
                    SetTypeIndex(recType - 1);
                }
                if (recCat > 0)
                {
                    // The flag keeps the category change handler from starting the split timer if
                    // the payee's last category happens to be Split.
                    _ChangedFromCode = true;
                    SetCategoryIndex(GetCategoryIndex(recCat));
                    _ChangedFromCode = false;
                }
            }
            catch {}
            finally
            {
                if (clsTxnMaster != null) clsTxnMaster.Dispose();
            }
        }
        private void frmTransDetail_Paint(object sender, PaintEventArgs e)
        {
            Pen hPen = new Pen(SystemColors.GrayText);
            // Draws a horizontal line every 29 pixels, the input row step, upward from the focused
            // control's bottom to the account combo's bottom and then downward to the Cleared
            // check box, spanning from the control's left edge to the right edge of the inputs.
            int right = cboAcctName.Right;

            // up
            for (int i = _pCurrentControl.Y; i > 0 && i >= cboAcctName.Bottom; i -= 29)
            {
                e.Graphics.DrawLine(hPen, _pCurrentControl.X, i, right, i);
            }
            // down
            for (int i = _pCurrentControl.Y; i < chkCleared.Bottom; i += 29)
            {
                e.Graphics.DrawLine(hPen, _pCurrentControl.X, i, right, i);
            }
            hPen.Dispose();
        }

        /*****************************   EVENTS     ********************************/
        private void Save_Click(object sender, System.EventArgs e)
        {
            // Nothing is written unless every check in ValidateInputs passes; ValidateInputs has
            // already shown the message and moved focus.
            if (!ValidateInputs()) return;
            
            Cursor.Current = Cursors.WaitCursor;
            //-- Save any info on the form to the database

            //-- Common Information between Txn and Schedule is Saved.       
            bool saved;
            if (_DisplayType == DisplayTypeConstants.Transaction)
                saved = SaveTransaction();
            else
                saved = SaveScheduledTransfer();

            Cursor.Current = Cursors.Default;
            // DialogResult is left unset when the save fails, so the form stays open after the
            // save routine has shown its error.
            if (saved)
                DialogResult = DialogResult.OK;
        }

        private void Cancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Builds a fresh record from the controls, creates a category or payee first when text was
        /// typed that matches no list item, then inserts or updates through one TxnMaster. Any
        /// exception, including the ones thrown here for a failed insert or update, is shown and
        /// turns into false.
        /// </summary>
        private bool SaveTransaction()
        {
            DataMgr.TxnMasterRecord record = new DataMgr.TxnMasterRecord();
            DataMgr.TxnMaster clsTxnMaster = null;

            try
            {
                clsTxnMaster = new QuaraVik.DataMgr.TxnMaster();

                //-- segregate common information between Transaction and Schedule

                // Form Level Information
                record.TxnID = _TxnID;
                // _AcctID was set from the selected account by ValidateInputs just before this
                // call.
                record.TxnAcctID = _AcctID;
                record.TxnRefNbr = txtRef.Text;
                record.TxnDate = dtPicker.Text;
                // Inverse of the TxnTypeID - 1 used when loading, so index 0 is stored as 1 and
                // index 1 as 2.
                record.TxnTypeID = cboType.SelectedIndex + 1;
                record.PreviousTxnCatID = _PreviousTxnCatID;
                // Category - Build if exists
                if (eCboCategory.SelectedIndex >= 0)
                {
                    // A selected item supplies its ID directly; index 0 is the Split entry, whose
                    // value comes from TableConstEnum.TXNCAT_SPLIT.
                    ListItem item = (ListItem) eCboCategory.Items[eCboCategory.SelectedIndex];
                    record.TxnCatID = Convert.ToInt32(item.Value);
                }
                else if (!eCboCategory.Text.Trim().Equals(String.Empty))
                {
                    // Typed text with no selection becomes a new category on this TxnMaster's
                    // connection; a 0 result leaves TxnCatID at 0 and the combo unchanged.
                    record.TxnCatID = CreateCategory(eCboCategory.Text.Trim(), new DataMgr.TxnCategory(clsTxnMaster.Connection)); 
                    if (record.TxnCatID != 0)
                    {
                        // The new category is appended and selected so that a later save finds it
                        // by index instead of creating it again.
                        eCboCategory.Items.Add(new ListItem(eCboCategory.Text, record.TxnCatID));
                        eCboCategory.SelectedIndex = eCboCategory.Items.Count-1;
                    }
                }
                // Payee - Build if exists
                if (eCboPayee.SelectedIndex >= 0)
                {
                    record.TxnPayeeID = Convert.ToInt32(((ListItem)this.eCboPayee.Items[this.eCboPayee.SelectedIndex]).Value);
                }
                else if (!eCboPayee.Text.Trim().Equals(String.Empty))
                {
                    record.TxnPayeeID = CreatePayee(eCboPayee.Text.Trim(), new DataMgr.Payee(clsTxnMaster.Connection));
                    if (record.TxnPayeeID != 0)
                    {
                        eCboPayee.Items.Add(new ListItem(eCboPayee.Text, record.TxnPayeeID));
                        // The guard keeps a code-driven payee selection from being treated as user
                        // input.
                        _ChangedFromCode = true;
                        eCboPayee.SelectedIndex = eCboPayee.Items.Count-1;
                        _ChangedFromCode = false;
                    }
                }

                // Cleared is stored as StatusID 1 and uncleared as 0; LoadTransRecord reads it
                // back by testing for 1.
                record.TxnAmount = numTxtAmount.DecimalValue;
                record.StatusID = chkCleared.Checked ? 1 : 0;
                record.Notes = txtNotes.Text.Trim();
                record.ModifiedDate = DateTime.Now.ToString();
                
                // Update only when both IDs are positive; otherwise insert and keep the returned
                // ID, so that saving again from this form updates the row that was just inserted.
                if (_AcctID > 0 && _TxnID > 0)
                {
                    if (!clsTxnMaster.Update(ref record, _ArrayTxnSplit))
                        throw(new Exception("Error in updating a transaction!"));
                }
                else
                {
                    // An ID of 0 is taken as a failed insert and is reported through the catch
                    // below.
                    _TxnID = clsTxnMaster.Insert(ref record, _ArrayTxnSplit);
                    if (_TxnID == 0)
                        throw(new Exception("Error in inserting a transaction!"));
                    record.TxnID = _TxnID;
                }
                _TransRecord = record;
            }
            catch (Exception  ex)
            {
                // Covers database failures as well as the two exceptions thrown above; the caller
                // then leaves the form open.
                MessageBox.Show(ex.Message, "Error", 
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning, 
                                MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                // Runs on both success and failure, so the TxnMaster instance is always released.
                if (clsTxnMaster != null) clsTxnMaster.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Same flow as SaveTransaction, using SchedTransfer and the Sch fields, plus the
        /// frequency, next date, repeat count and entry mode read from the schedule-only controls.
        /// </summary>
        private bool SaveScheduledTransfer()
        {
            DataMgr.SchedTransferRecord record = new DataMgr.SchedTransferRecord();
            DataMgr.SchedTransfer clsSchedTransfer = null;

            try
            {
                clsSchedTransfer = new QuaraVik.DataMgr.SchedTransfer();

                //-- segregate common information between Transaction and Schedule

                // Form Level Information
                record.SchID = _SchID;
                record.SchAcctID = _AcctID;
                record.SchRefNbr = txtRef.Text;
                // Type uses the same one-based mapping as transactions, undone by SchTypeID - 1 in
                // LoadScheduleRecord.
                record.SchTypeID = cboType.SelectedIndex + 1;
                record.PreviousTxnCatID = _PreviousTxnCatID;
                // Category - Build if exists
                if (eCboCategory.SelectedIndex >= 0)
                {
                    ListItem item = (ListItem) eCboCategory.Items[eCboCategory.SelectedIndex];
                    record.TxnCatID = Convert.ToInt32(item.Value);
                }
                else if (!eCboCategory.Text.Trim().Equals(String.Empty))
                {
                    record.TxnCatID = CreateCategory(eCboCategory.Text.Trim(), new DataMgr.TxnCategory(clsSchedTransfer.Connection)); 
                    if (record.TxnCatID != 0)
                    {
                        eCboCategory.Items.Add(new ListItem(eCboCategory.Text, record.TxnCatID));
                        eCboCategory.SelectedIndex = eCboCategory.Items.Count-1;
                    }
                }
                // Payee - Build if exists
                if (eCboPayee.SelectedIndex >= 0)
                {
                    record.SchPayeeID = Convert.ToInt32(((ListItem)this.eCboPayee.Items[this.eCboPayee.SelectedIndex]).Value);
                }
                else if (!eCboPayee.Text.Trim().Equals(String.Empty))
                {
                    record.SchPayeeID = CreatePayee(eCboPayee.Text.Trim(), new DataMgr.Payee(clsSchedTransfer.Connection));
                    if (record.SchPayeeID != 0)
                    {
                        eCboPayee.Items.Add(new ListItem(eCboPayee.Text, record.SchPayeeID));
                        _ChangedFromCode = true;
                        eCboPayee.SelectedIndex = eCboPayee.Items.Count-1;
                        _ChangedFromCode = false;
                    }
                }

                record.SchAmount = numTxtAmount.DecimalValue;
                record.StatusID = chkCleared.Checked ? 1 : 0;
                record.Notes = txtNotes.Text.Trim();
                //-- Frequency
                ListItem freq = new ListItem("", 0);
                // With nothing selected the placeholder item's value 0 is stored as the frequency.
                if (cboFrequency.SelectedIndex >= 0)
                    freq = (ListItem)cboFrequency.Items[cboFrequency.SelectedIndex];
                record.SchFrequency = Convert.ToInt32(freq.Value);
                
                // The date picker doubles as the next due date, and ValidateInputs has already
                // rejected past dates.
                record.SchNextDate = dtPicker.Text;
                //-- Repeat
                if (cboRepeat.SelectedIndex > 0)
                    record.SchRepeatUntil = numNoOfTimes.IntValue;
                else
                    record.SchRepeatUntil = 0;
                //-- Entry
                int nAutomatic = (cboEntry.SelectedIndex == 0) ? 1 : 0;
                // Entry index 0 is Automatic, so it is stored as IsAutomatic true and index 1 as
                // false.
                record.IsAutomatic = (nAutomatic == 1);
                
                record.ModifiedDate = DateTime.Now.ToString();
                
                // Same update-or-insert rule as transactions, keyed on _SchID.
                if (_AcctID > 0 && _SchID > 0)
                {
                    if (!clsSchedTransfer.Update(ref record, _ArrayTxnSplit))
                        throw(new Exception("Error in updating a scheduled transfer!"));
                }
                else
                {
                    _SchID = clsSchedTransfer.Insert(ref record, _ArrayTxnSplit);
                    if (_SchID == 0)
                        throw(new Exception("Error in inserting a scheduled transfer!"));
                    record.SchID = _SchID;
                }
                _SchedRecord = record;
            }
            catch (Exception  ex)
            {
                MessageBox.Show(ex.Message, "Error", 
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning, 
                                MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (clsSchedTransfer != null) clsSchedTransfer.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order, and ctrlFocus is set before each one, so the catch can
        /// focus the control behind the first failure. Any failure shows one message and returns
        /// false.
        /// </summary>
        private bool ValidateInputs()
        {
            string strMessage = "";
            Control ctrlFocus = null;
            try
            {
                // Account, type and a nonzero amount are required for both display types.
                ctrlFocus = cboAcctName;
                if (cboAcctName.SelectedIndex < 0)
                {
                    strMessage = String.Format("Please select an account for this transaction!");
                    throw (new Exception(strMessage));
                }
                ctrlFocus = cboType;
                if (cboType.SelectedIndex < 0)
                {
                    strMessage = String.Format("Please select the transaction type.");
                    throw (new Exception(strMessage));
                }
                ctrlFocus = numTxtAmount;
                if (numTxtAmount.DecimalValue == 0)
                {
                    strMessage = String.Format("Amount is 0. Please enter a valid transaction amount!");
                    throw (new Exception(strMessage));
                }
                // The selected account's ID becomes _AcctID here, so the save uses the combo's
                // current account rather than the one passed to the constructor.
                _AcctID = (int)((ListItem) cboAcctName.Items[cboAcctName.SelectedIndex]).Value;
                if (eCboCategory.SelectedIndex >= 0)
                {
                    ListItem itemAcctName = (ListItem) cboAcctName.Items[cboAcctName.SelectedIndex];
                    ListItem itemTxnCat = (ListItem) eCboCategory.Items[eCboCategory.SelectedIndex];
                    ctrlFocus = eCboCategory;
                    // The category list's item values are compared directly with the account's ID;
                    // equal values are rejected as a transfer into the same account.
                    if (itemAcctName.Value.Equals(itemTxnCat.Value))
                    {
                        strMessage = String.Format("Can't transfer to the same account. Please select a different account or category!");
                        throw (new Exception(strMessage));
                    }
                    // Index 0 is the Split entry added first by PopulateCategory, so choosing it
                    // requires split rows whose total matches the amount, for example rows of 40
                    // and 60 against an amount of 100.
                    if (eCboCategory.SelectedIndex == 0)
                    {
                        if (_ArrayTxnSplit == null || _ArrayTxnSplit.Count == 0)
                        {
                            strMessage = String.Format("Category was selected as 'Split', but there is nothing entered for split! Select Menu/View Split to enter a split transaction!");
                            throw (new Exception(strMessage));
                        }
                        if (_SplitTotal != numTxtAmount.DecimalValue)
                        {
                            strMessage = String.Format("Split amount is not same as transaction amount. Please check the amount and try again!");
                            throw (new Exception(strMessage));
                        }
                        // check everything had different category than accts
                        foreach (DataMgr.TxnSplitRecord row in _ArrayTxnSplit)
                        {
                            // Each split row's category is checked against the account being
                            // saved, with the same same-account rule as the main category.
                            if (row.TxnCatID.Equals(_AcctID))
                            {
                                strMessage = String.Format("One of the split has the same account that you want to transfer money from. Can't transfer to the same account. Please select a different account or category!");
                                throw (new Exception(strMessage));
                            } 
                        }
                    }
                }
                if (_DisplayType == DisplayTypeConstants.Schedule)
                {
                    ctrlFocus = dtPicker;
                    // Only the date part is compared, so today is allowed and yesterday is
                    // rejected.
                    if (dtPicker.Value.Date < DateTime.Today.Date)
                    {
                        throw (new Exception("Date can't be a past date, please enter a future date for this scheduled transfer!"));
                    }
                    ctrlFocus = numNoOfTimes;
                    // The count is required only for a repeating frequency (not index 0, Once)
                    // combined with "# of times"; an empty box or 0 fails.
                    if (cboFrequency.SelectedIndex > 0 && cboRepeat.SelectedIndex == 1)
                    {
                        if (numNoOfTimes.Text.Trim() == String.Empty || numNoOfTimes.IntValue == 0)
                        {
                            throw (new Exception("Please enter a value for '# of times' to repeat this scheduled transfer!"));
                        }
                    }
                }
            }
            catch (Exception  ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Warning", 
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning, 
                                MessageBoxDefaultButton.Button1);
                // Focuses the control whose check failed, since ctrlFocus is updated just before
                // each test.
                ctrlFocus.Focus();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Inserts a payee with only a name and timestamp and returns the new ID, or 0 when the
        /// insert fails. The Payee object is disposed here whether it was passed in or created.
        /// </summary>
        private int CreatePayee(string name, DataMgr.Payee clsPayee)
        {
            int id = 0;
            DataMgr.PayeeRecord record = new DataMgr.PayeeRecord();

            try
            {
                if (clsPayee == null)
                    clsPayee = new DataMgr.Payee();

                record.PayeeID= 0;
                record.PayeeName = name.Trim();
                record.Notes = string.Empty;
                record.ModifiedDate = DateTime.Now.ToString();

                id = clsPayee.Insert(ref record);
            }
            catch (Exception)
            {
                // After a failure the result is whatever PayeeID the record holds, which stays 0
                // unless Insert assigned one before failing.
                id = record.PayeeID;
            }
            finally
            {
                if (clsPayee != null) clsPayee.Dispose();
            }
            return id;
        }
        /// <summary>
        /// Same pattern as CreatePayee for a category; the new category gets no parent, a zero
        /// budget, the Income budget type and a Monthly period.
        /// </summary>
        private int CreateCategory(string name, DataMgr.TxnCategory clsTxnCategory)
        {
            int id = 0;
            DataMgr.TxnCategoryRecord record = new DataMgr.TxnCategoryRecord();

            try
            {
                if (clsTxnCategory == null)
                    clsTxnCategory = new DataMgr.TxnCategory();

                record.TxnCatID= 0;
                record.TxnCatName = name.Trim();
                record.ParentTxnCatID = 0;
                record.BudgetAmount = 0;
                record.BudgetType = (int)Common.BudgetTypeEnum.Income;
                record.BudgetPeriod = (int)Common.BudgetPeriodEnum.Monthly;
                record.Notes = string.Empty;
                record.ModifiedDate = DateTime.Now.ToString();

                id = clsTxnCategory.Insert(ref record);
            }
            catch (Exception)
            {
                // As in CreatePayee, a failure yields the record's TxnCatID, 0 unless Insert set
                // it.
                id = record.TxnCatID;
            }
            finally
            {
                if (clsTxnCategory != null) clsTxnCategory.Dispose();
            }
            return id;
        }
        /// <summary>
        /// Shows the parent form again, undoing the Hide done in frmTransDetail_Activated.
        /// </summary>
        private void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_ParentForm != null)
                _ParentForm.Show();
        }

        /// <summary>
        /// Fills the reference combos first, then resets every input to a blank state, then loads
        /// the stored record over those defaults when editing.
        /// </summary>
        private void frmTransDetail_Load(object sender, System.EventArgs e)
        {
            // Load Combo Info
            LoadReference();

            // These resets come before the record load, so a new record starts blank while an
            // edited one has its values applied afterwards.
            dtPicker.Value = DateTime.Today;
            txtNotes.Text = string.Empty;
            txtRef.Text = string.Empty;
            numTxtAmount.Text = "0";
            chkCleared.Checked = false;
            mnuSave.Enabled = true;
            if (_ArrayTxnSplit != null)
                _ArrayTxnSplit.Clear();
            _SplitTotal = 0;
            _PreviousTxnCatID = 0;

            // load txn info if editing
            if (_DisplayType == DisplayTypeConstants.Transaction)
                LoadTransRecord();
            else
                LoadScheduleRecord();
            
            // remove the waitcursor
            Cursor.Current = Cursors.Default;
            // Starts the paint guide lines under the account combo until another control gets
            // focus.
            _pCurrentControl = new Point(cboAcctName.Left, cboAcctName.Bottom);
            if (_DisplayType == DisplayTypeConstants.Transaction)
                eCboPayee.Focus();
            else
                cboFrequency.Focus();
            // adjust screen
            this.AutoScrollPosition = new Point(0, 0);
        }

        /// <summary>
        /// Reloads accounts when Program.ReloadAcct is set or in Schedule mode; otherwise it only
        /// reselects _AcctID among the items already in the combo. Payees and categories follow
        /// their own reload flags. Returns false when account loading fails.
        /// </summary>
        private bool LoadReference()
        {
            SqlCeDataReader rdr = null;
            DataMgr.Account clsAccount = null;
            bool blnUseDataReader = true;

            // Schedule mode reloads every list regardless of the flags.
            if (Program.ReloadAcct || _DisplayType == DisplayTypeConstants.Schedule)
            {
                //-- Describes Account
                try
                {
                    clsAccount = new QuaraVik.DataMgr.Account();
                    if (!clsAccount.GetAllRows(ref rdr, "", "AcctName"))
                    {
                        MessageBox.Show("Error in loading account.", "Error", 
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning, 
                            MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    cboAcctName.Items.Clear();
                    while (rdr.Read())
                    {
                        ListItem lstItem = new ListItem((string)rdr["AcctName"], 
                                                System.Convert.ToInt32(rdr["AcctID"]),
                                                System.Convert.ToInt32(rdr["AcctGrpID"]));
                        cboAcctName.Items.Add(lstItem);
                    }
                    // Reselects the account passed in, so opening the form for an account
                    // preselects it.
                    if (cboAcctName.Items.Count > 0)
                        cboAcctName.SelectedIndex = Common.GetSelectedIndex(cboAcctName, _AcctID);
                    rdr.Close();
                    //--
                    Program.ReloadAcct = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning, 
                        MessageBoxDefaultButton.Button1);
                        // An exception while reading accounts is shown and recorded as a false
                        // result, but payee and category loading still run.
                        blnUseDataReader = false;
                }
                finally
                {
                    if (rdr != null && !rdr.IsClosed)
                        rdr.Close();
                }
            }
            else
            {
                if (cboAcctName.Items.Count > 0)
                    cboAcctName.SelectedIndex = Common.GetSelectedIndex(cboAcctName, _AcctID);
            }

            // Describes Payee
            if (Program.ReloadPayee || _DisplayType == DisplayTypeConstants.Schedule)
            {
                // When accounts were read, the payee and category loaders reuse that account
                // object's connection; with null each loader creates its own DataMgr object.
                if (clsAccount == null)
                    PopulatePayee(null);
                else
                    PopulatePayee(new DataMgr.Payee(clsAccount.Connection));
            }

            // Describes Category
            if (Program.ReloadAcct || Program.ReloadCategory || _DisplayType == DisplayTypeConstants.Schedule)
            {
                if (clsAccount == null)
                    PopulateCategory(null);
                else
                    PopulateCategory(new DataMgr.TxnCategory(clsAccount.Connection));
            }

            // Disposed only after the payee and category loaders, since they were given its
            // connection.
            if (clsAccount != null)
                clsAccount.Dispose();

            return blnUseDataReader;
        }

        /// <summary>
        /// The two arrays are parallel, so index i's label is stored with the i-th
        /// ScheduleFrequency value; they must stay the same length and order. Once comes first
        /// because cboFrequency_SelectedIndexChanged treats index 0 as a one-off.
        /// </summary>
        void FillFrequency()
        {
            string[] arFreq = {  "Once", 
			                     "Every Day",	
				                 "Every Week",			
				                 "Every 2 Weeks",		
				                 "Twice A Month",	
				                 "Every 4 Weeks",		
				                 "Monthly",	
				                 "End Of Month",	
				                 "Every 2 Months",		
				                 "Quarterly",	
				                 "Twice A Year",
				                 "Yearly" };
            ScheduleFrequency[] arPeriod = {   ScheduleFrequency.Once,
			                                   ScheduleFrequency.Every_day,
				                               ScheduleFrequency.Every_week,
				                               ScheduleFrequency.Every_2_weeks,
				                               ScheduleFrequency.Twice_a_month,
				                               ScheduleFrequency.Every_4_weeks,
				                               ScheduleFrequency.Monthly,
				                               ScheduleFrequency.End_of_month,		
				                               ScheduleFrequency.Every_2_months,	
				                               ScheduleFrequency.Quarterly,			
				                               ScheduleFrequency.Twice_a_year,		
				                               ScheduleFrequency.Yearly	
                                            };
            string text = "";
            // Each item's value is the enum converted to int, which SaveScheduledTransfer stores
            // and LoadScheduleRecord finds again through Common.GetSelectedIndex.
            for (int index = 0; index < arPeriod.Length; index++)
            {
                text = arFreq.GetValue(index).ToString();
                ListItem item = new ListItem(text, Convert.ToInt32(arPeriod.GetValue(index)));
                cboFrequency.Items.Add(item);
            }
            cboFrequency.SelectedIndex = 0;
        }
        /// <summary>
        /// Rebuilds the payee list ordered by name and reselects the previously chosen payee by ID,
        /// since clearing the items loses the selection. It clears Program.ReloadPayee on success
        /// and always disposes the Payee object.
        /// </summary>
        private void PopulatePayee(DataMgr.Payee clsPayee)
        {
            SqlCeDataReader rdr = null;

            try
            {
                if (clsPayee == null)
                    clsPayee = new DataMgr.Payee();

                int index = -1;
                int payeeId = 0;
                // A payee picked in the payee dialog wins over the current selection; with
                // neither, payeeId stays 0 and index stays -1.
                if (_SelectedPayee > 0)
                {
                    payeeId = _SelectedPayee;
                }
                else if (this.eCboPayee.SelectedIndex >= 0)
                {
                    payeeId = Convert.ToInt32(((ListItem)this.eCboPayee.SelectedItem).Value);
                }
                if (!clsPayee.GetAllRows(ref rdr, "", "PayeeName"))
                {
                    MessageBox.Show("Error in loading payee.", "Error", 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning, 
                        MessageBoxDefaultButton.Button1);
                    return;
                }
                this.eCboPayee.Items.Clear();
                while (rdr.Read())
                {
                    int pid = Convert.ToInt32(rdr["PayeeID"]);
                    ListItem item = new ListItem((string)rdr["PayeeName"], pid);
                    this.eCboPayee.Items.Add(item);
                    // The last matching row gives the index; if no row matches, index stays -1 and
                    // the selection is cleared.
                    if (pid == payeeId)
                        index = this.eCboPayee.Items.Count - 1;
                }
                // select index here
                _ChangedFromCode = true;
                // Set under the flag so the rebuild is not taken as a user choice.
                this.eCboPayee.SelectedIndex = index;
                _ChangedFromCode = false;

                Program.ReloadPayee = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", 
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, 
                    MessageBoxDefaultButton.Button1);
                return;
            }
            finally
            {
                if (rdr != null && !rdr.IsClosed)
                    rdr.Close();
                if (clsPayee != null)
                    clsPayee.Dispose();
            }
        }
        /// <summary>
        /// Rebuilds the category list with a Split entry first and then every row returned by
        /// GetCategoryNAccounts, reselecting the earlier category by ID the same way PopulatePayee
        /// does, then clears Program.ReloadCategory.
        /// </summary>
        private void PopulateCategory(DataMgr.TxnCategory clsTxnCategory)
        {
            SqlCeDataReader rdr = null;

            try
            {
                if (clsTxnCategory == null)
                    clsTxnCategory = new DataMgr.TxnCategory();

                int index = -1;
                int catId = 0;
                if (_SelectedCatId >0)
                {
                    catId = _SelectedCatId;
                }
                else if (this.eCboCategory.SelectedIndex >= 0)
                {
                    catId = Convert.ToInt32(((ListItem)this.eCboCategory.SelectedItem).Value);
                }

                if (!clsTxnCategory.GetCategoryNAccounts(ref rdr, ""))
                {
                    MessageBox.Show("Error in loading category.", "Error", 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning, 
                        MessageBoxDefaultButton.Button1);
                    return;
                }
                string bullet = "";             
                this.eCboCategory.Items.Clear();
                // Split must stay at index 0, since ValidateInputs,
                // cboCategory_SelectedIndexChanged and mnuSplit_Click all identify it by that
                // index.
                this.eCboCategory.Items.Add(new ListItem("--Split--", (int)TableConstEnum.TXNCAT_SPLIT, 0));
                while (rdr.Read())
                {
                    string name = (string)rdr["TxnCatName"];
                    int cid = Convert.ToInt32(rdr["TxnCatID"]);
                    int pcid = Convert.ToInt32(rdr["ParentTxnCatID"]);
                    // bullet is empty, so child and top-level names look the same; the parent ID
                    // is still passed as the item's third argument.
                    ListItem item = new ListItem((pcid != 0 ? bullet + name : name), cid, pcid);
                    this.eCboCategory.Items.Add(item);
                    if (cid == catId)
                        index = this.eCboCategory.Items.Count - 1;
                }
                // select index here
                _ChangedFromCode = true;
                // Set under the flag so that reselecting Split after a reload does not open the
                // split dialog.
                this.eCboCategory.SelectedIndex = index;
                _ChangedFromCode = false;

                Program.ReloadCategory = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", 
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, 
                    MessageBoxDefaultButton.Button1);
                return;
            }
            finally
            {
                if (rdr != null && !rdr.IsClosed)
                    rdr.Close();
                if (clsTxnCategory != null)
                    clsTxnCategory.Dispose();
            }
        }

        /// <summary>
        /// Loads only when both IDs are positive, fills every control, then loads the split rows;
        /// otherwise only the title changes. Any failure is shown and returns false, and the
        /// controls filled before the failure keep their values.
        /// </summary>
        private bool LoadTransRecord()
        {
            if (_AcctID > 0 && _TxnID > 0)
            {
                DataMgr.TxnMasterRecord record = new DataMgr.TxnMasterRecord();
                DataMgr.TxnMaster clsTxnMaster = null;
                DataMgr.TxnSplit clsTxnSplit = null;

                try
                {
                    clsTxnMaster = new QuaraVik.DataMgr.TxnMaster();
                    clsTxnSplit = new QuaraVik.DataMgr.TxnSplit(clsTxnMaster.Connection);
                    if (!clsTxnMaster.GetRow(ref record, _AcctID, _TxnID))
                        throw(new Exception("Error in loading transaction."));
                    // The account is selected before the type because changing the account
                    // rebuilds cboType's items in cboAcctName_SelectedIndexChanged.
                    cboAcctName.SelectedIndex = Common.GetSelectedIndex(cboAcctName, record.TxnAcctID);
                    //--
                    dtPicker.Text = record.TxnDate;
                    txtRef.Text = record.TxnRefNbr;
                    // A stored type of 1 selects index 0; this relies on type IDs being one-based
                    // positions in the list.
                    cboType.SelectedIndex = record.TxnTypeID - 1;
                    numTxtAmount.Text = record.TxnAmount.ToString("F");
                    
                    // Guards the payee and category selections so that a loaded Split category
                    // does not open the split dialog.
                    _ChangedFromCode = true;
                    //--
                    eCboPayee.SelectedIndex = eCboPayee.GetSelectedIndex(record.TxnPayeeID);
                    //--
                    eCboCategory.SelectedIndex = eCboCategory.GetSelectedIndex(record.TxnCatID);
                    _ChangedFromCode = false;
                    _PreviousTxnCatID = record.TxnCatID;
                    // Marks the loaded payee as already handled, so leaving the payee box does not
                    // replace the loaded type and category.
                    _PrevPayeeIndex = eCboPayee.SelectedIndex;
                    //--
                    txtNotes.Text = record.Notes;
                    chkCleared.Checked = (record.StatusID == 1);
                    // A record flagged IsChild cannot be saved or split from here; both menu items
                    // follow the same state.
                    if (record.IsChild)
                    {
                        mnuSave.Enabled = false;
                    }
                    else
                    {
                        mnuSave.Enabled = true;
                    }
                    mnuSplit.Enabled = mnuSave.Enabled;
                    _ArrayTxnSplit = new ArrayList();
                    if (!clsTxnSplit.GetRow(ref _ArrayTxnSplit, _TxnID))
                        throw(new Exception("Error in loading transaction split."));
                    // The split total is taken from the stored amount, so an unchanged split
                    // record passes ValidateInputs' total check.
                    _SplitTotal = record.TxnAmount;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", 
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning, 
                                    MessageBoxDefaultButton.Button1);
                    return false;
                }
                finally
                {
                    if (clsTxnSplit != null) clsTxnSplit.Dispose();
                    if (clsTxnMaster != null) clsTxnMaster.Dispose();
                }
                this.Text = "Edit Transaction";
            }
            else // new transaction
            {
                this.Text = "New Transaction";
            }
            return true;
        }
        /// <summary>
        /// Same flow as LoadTransRecord, adding frequency, entry and repeat controls. The whole
        /// fill is under _ChangedFromCode, so setting repeat to index 1 does not move focus to the
        /// count box.
        /// </summary>
        private bool LoadScheduleRecord()
        {
            if (_AcctID > 0 && _SchID > 0)
            {
                DataMgr.SchedTransferRecord record = new DataMgr.SchedTransferRecord();
                DataMgr.SchedTransfer clsSchedTransfer = null;
                DataMgr.SchedSplit clsSchedSplit = null;

                try
                {
                    clsSchedTransfer = new QuaraVik.DataMgr.SchedTransfer();
                    clsSchedSplit = new QuaraVik.DataMgr.SchedSplit(clsSchedTransfer.Connection);
                    if (!clsSchedTransfer.GetRow(ref record, _AcctID, _SchID))
                        throw(new Exception("Error in loading scheduled transfer."));
                    _ChangedFromCode = true;
                    //--
                    cboAcctName.SelectedIndex = Common.GetSelectedIndex(cboAcctName, record.SchAcctID);
                    //--
                    cboFrequency.SelectedIndex = Common.GetSelectedIndex(cboFrequency, record.SchFrequency);
                    //--
                    dtPicker.Text = record.SchNextDate;
                    //--
                    cboEntry.SelectedIndex = (record.IsAutomatic) ? 0 : 1;
                    //--
                    if (record.SchRepeatUntil > 0)
                    {
                        // A stored count above 0 shows it and selects "# of times"; 0 means
                        // indefinitely.
                        numNoOfTimes.Text = record.SchRepeatUntil.ToString();
                        cboRepeat.SelectedIndex = 1;
                    }
                    else
                    {
                        numNoOfTimes.Text = "0";
                        cboRepeat.SelectedIndex = 0;
                    }

                    txtRef.Text = record.SchRefNbr;
                    cboType.SelectedIndex = record.SchTypeID - 1;
                    numTxtAmount.Text = record.SchAmount.ToString("F");
                    //--
                    eCboPayee.SelectedIndex = eCboPayee.GetSelectedIndex(record.SchPayeeID);
                    //--
                    eCboCategory.SelectedIndex = eCboCategory.GetSelectedIndex(record.TxnCatID);
                    _ChangedFromCode = false;
                    _PreviousTxnCatID = record.TxnCatID;
                    _PrevPayeeIndex = eCboPayee.SelectedIndex;
                    //--
                    txtNotes.Text = record.Notes;
                    chkCleared.Checked = (record.StatusID == 1);
                    _ArrayTxnSplit = new ArrayList();
                    if (!clsSchedSplit.GetRow(ref _ArrayTxnSplit, _SchID))
                        throw(new Exception("Error in loading scheduled transfer split."));
                    // As for transactions, the stored amount stands in for the split total.
                    _SplitTotal = record.SchAmount;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", 
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning, 
                                    MessageBoxDefaultButton.Button1);
                    return false;
                }
                finally
                {
                    if (clsSchedSplit != null) clsSchedSplit.Dispose();
                    if (clsSchedTransfer != null) clsSchedTransfer.Dispose();
                }
                this.Text = "Edit Schd. Transfer";
            }
            else // new scheduled transfer
            {
                this.Text = "New Schd. Transfer";
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the type list for the selected account's group, keeping the current type
        /// position or falling back to 0.
        /// </summary>
        private void cboAcctName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboAcctName.SelectedIndex < 0)
                return;
            ListItem item = (ListItem) cboAcctName.Items[cboAcctName.SelectedIndex];
            // The handler reads item.Tag as the account group ID that LoadReference supplies when
            // building account items.
            int acctGrpId = Convert.ToInt16(item.Tag);
            int selIndex = cboType.SelectedIndex;
            if (selIndex < 0)
                selIndex = 0;
            string desc1 = string.Empty;
            string desc2 = string.Empty;
            Common.GetTxnTypeDesc(acctGrpId, ref desc1, ref desc2, false);
            cboType.Items.Clear();
            cboType.Items.Add(new ListItem(desc1,(int)Common.RecTypeEnum.Deposit)); 
            cboType.Items.Add(new ListItem(desc2,(int)Common.RecTypeEnum.Withdrawal)); 
            // Only two items are added, so the kept index must be 0 or 1 to be valid here.
            cboType.SelectedIndex = selIndex;
        }

        /// <summary>
        /// After the category dialog returns, the list is rebuilt if the dialog set
        /// Program.ReloadCategory, and PopulateCategory then reselects the returned ID; otherwise
        /// the returned ID is selected directly.
        /// </summary>
        private void mnuCategories_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            frmCategory frmTemp = new frmCategory(this);
            Program.ShowForm(this, frmTemp);
            // Stored in a field so later category reloads keep preferring this choice.
            _SelectedCatId = frmTemp.SelectedCategoryId;
            if (Program.ReloadCategory)
            {
                PopulateCategory(null);
            }
            else if (_SelectedCatId >0)
            {
                _ChangedFromCode = true;
                this.eCboCategory.SelectedIndex = this.eCboCategory.GetSelectedIndex(_SelectedCatId);
                _ChangedFromCode = false;
            }
            frmTemp.Close();
            frmTemp.Dispose();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Same as mnuCategories_Click for payees, using Program.ReloadPayee and the payee dialog's
        /// selection.
        /// </summary>
        private void mnuPayees_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            frmPayee frmTemp = new frmPayee(this);
            Program.ShowForm(this, frmTemp);
            _SelectedPayee = frmTemp.SelectedPayee;
            if (Program.ReloadPayee)
            {
                PopulatePayee(null);
            }
            else if (_SelectedPayee > 0)
            {
                _ChangedFromCode = true;
                this.eCboPayee.SelectedIndex = this.eCboPayee.GetSelectedIndex(_SelectedPayee);
                _ChangedFromCode = false;
            }
            frmTemp.Close();
            frmTemp.Dispose();
            Cursor.Current = Cursors.Default;
        }

        private void mnuCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Needs a selected account, because the split dialog is given its ID and name. The dialog
        /// edits the current split rows against the current amount.
        /// </summary>
        private void mnuSplit_Click(object sender, System.EventArgs e)
        {
            if (this.cboAcctName.SelectedIndex < 0)
                return;
            Cursor.Current = Cursors.WaitCursor;
            frmSplit frmTemp = new frmSplit(this);
            frmTemp.TxnID = _TxnID;
            frmTemp.AcctID = (int)((ListItem)this.cboAcctName.Items[this.cboAcctName.SelectedIndex]).Value;
            frmTemp.AcctName = this.cboAcctName.Text;
            frmTemp.ArrayTxnSplit = _ArrayTxnSplit;
            // May have "Text" invalid numbers
            try
            {
                // Reading DecimalValue may throw on text that does not parse; the total then falls
                // back to 0.
                frmTemp.TxnTotal = numTxtAmount.DecimalValue;
            }
            catch
            {
                frmTemp.TxnTotal = 0;
            }
            if (Program.ShowForm(this, frmTemp) == DialogResult.OK)
            {
                // The returned list is cloned, so this form keeps its own ArrayList instead of the
                // dialog's.
                _ArrayTxnSplit = (ArrayList)frmTemp.ArrayTxnSplit.Clone();
                if (_ArrayTxnSplit.Count > 0)
                {
                    // Selects Split under the flag, so this code-driven change does not restart
                    // the timer and reopen the dialog.
                    _ChangedFromCode = true;
                    eCboCategory.SelectedIndex = 0;
                    _ChangedFromCode = false;
                    _SplitTotal = frmTemp.SplitTotal;
                    if (frmTemp.AdjustTotal)
                    {
                        numTxtAmount.Text = frmTemp.SplitTotal.ToString("F");
                    }
                }
                else
                {
                    // An empty split clears the category selection; index -1 is not 0, so the
                    // change handler only stops the timer.
                    eCboCategory.SelectedIndex = -1;
                }
            }
            frmTemp.Close();
            frmTemp.Dispose();
        }
        /// <summary>
        /// Turns on the split menu whenever Split is selected, by code or by the user; only a user
        /// choice of Split starts the delayed dialog.
        /// </summary>
        private void cboCategory_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (eCboCategory.SelectedIndex == 0) // split
                mnuSplit.Enabled = true;

            if (_ChangedFromCode)
                return;

            if (eCboCategory.SelectedIndex == 0) // user selected split option, must trigger menu event
            {
                //-- Timer prevents double events
                _TimerType = TimerType.Category;
                // The 500 ms timer opens the split dialog after the selection change has finished
                // instead of from inside the event.
                timer1.Enabled = true;
            }
            else
                timer1.Enabled = false;
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Disabled first so each start of the timer opens the dialog at most once.
            timer1.Enabled = false;
            if (_TimerType == TimerType.Category)
            {
                //-- split dialog follows
                mnuSplit_Click(this, e);
            }
        }

        /// <summary>
        /// Hides the parent so only this form shows; Form_Closing shows it again.
        /// </summary>
        private void frmTransDetail_Activated(object sender, System.EventArgs e)
        {
            //-- For single window display purposes
            if (_ParentForm != null)
                _ParentForm.Hide();

            Program.ArrivingForm(this);
        }

        private void frmTransDetail_Deactivate(object sender, System.EventArgs e)
        {
            Program.LeavingForm(this);
        }

        /// <summary>
        /// Records the focused control's position for the paint guide lines and selects all text in
        /// plain text boxes.
        /// </summary>
        private void Control_GotFocus(object sender, System.EventArgs e)
        {
            _pCurrentControl = new Point(((Control)sender).Left, ((Control)sender).Bottom);
            // The check is an exact type match, so a subclass of TextBox does not get SelectAll
            // here.
            if (sender.GetType().Equals(typeof(TextBox)))
                ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Index 0 is Once, so the repeat combo and the count box are disabled; a repeating
        /// frequency re-enables repeat, and the count box only when "# of times" is chosen.
        /// </summary>
        private void cboFrequency_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboFrequency.SelectedIndex == 0)
            {
                this.cboRepeat.Enabled = false;
                this.numNoOfTimes.Enabled = false;
            }
            else
            {
                this.cboRepeat.Enabled = true;
                if (cboRepeat.SelectedIndex > 0)
                    this.numNoOfTimes.Enabled = true;
            }
        }

        /// <summary>
        /// Index 0 (indefinitely) disables the count box; index 1 enables it and, when the user
        /// made the change, focuses it for typing.
        /// </summary>
        private void cboRepeat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboRepeat.SelectedIndex == 0)
            {
                this.numNoOfTimes.Enabled = false;
            }
            else
            {
                this.numNoOfTimes.Enabled = true;
                if (!_ChangedFromCode)
                    numNoOfTimes.Focus();
            }
        }
    }
}
