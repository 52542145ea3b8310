/*
 * Shows a filter dialog where the user picks a date range or checks a box to include everything.
 * Its controls are built in code, and the layout and captions depend on one of three display
 * modes. The caller sets StartDate, EndDate and ShowAllTransactions before showing the form, and
 * Load copies them into the controls. Done copies the control values back and returns OK. Cancel
 * returns Cancel and leaves the properties untouched. Activation and deactivation are reported to
 * Program.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using WeltaDor.WM.Controls;

namespace QuaraVik
{
    public class frmFilter : System.Windows.Forms.Form
    {

        /// <summary>
        /// The default range runs from 30 days before the form is created up to that moment.
        /// </summary>
        private DateTime _StartDate = DateTime.Now.Subtract(new TimeSpan(30, 0, 0, 0));
        private DateTime _EndDate = DateTime.Now;
        private DisplayTypeConstants _DisplayType;
        private Form _ParentForm;
        private bool _ShowAllTransactions = false;

        WeltaDor.WM.Controls.DatePicker dtStart;
        WeltaDor.WM.Controls.DatePicker dtEnd;
        internal System.Windows.Forms.CheckBox chkShowAll;
        private Label lblCheck;
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private MenuItem mnuDone;
        private MenuItem mnuCancel;
        private Label lblEndDate;
        private Label lblStartDate;

        internal Form ParentFrom
        {
            get { return _ParentForm; }
            set { _ParentForm = value; }
        }

        internal DateTime StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; }
        }

        internal DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }

        internal bool ShowAllTransactions
        {
            get { return _ShowAllTransactions; }
            set { _ShowAllTransactions = value; }
        }

        internal DisplayTypeConstants DisplayType
        {
            get { return _DisplayType; }
            set { _DisplayType = value; }
        }		

        public frmFilter()
        {
            this.NewInitializeComponent();
        }

        /// <summary>
        /// The fields must be assigned before the layout is built, because the layout reads
        /// _DisplayType. Setting DisplayType after construction does not rebuild the controls, and
        /// the parameterless constructor lays the form out as Transaction.
        /// </summary>
        public frmFilter(Form parentForm, frmFilter.DisplayTypeConstants dispType)
        {
            _ParentForm = parentForm;
            _DisplayType = dispType;
            this.NewInitializeComponent();
        }

        /// <summary>
        /// Labels stack in a left column with rows 29 pixels apart (24 + 5), at y = 4, 33 and 62.
        /// Checkbox and pickers sit to the right with rows 29 apart (28 + 1), at y = 2, 31 and 60.
        /// In Schedule mode the start row is skipped, so the end row moves up one step.
        /// </summary>
        private void NewInitializeComponent()
        {
            this.SuspendLayout();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuDone = new MenuItem();
            this.mnuCancel = new MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuDone);
            this.mainMenu1.MenuItems.Add(this.mnuCancel);
            // 
            // mnuDone
            // 
            this.mnuDone.Text = "Done";
            this.mnuDone.Click += new System.EventHandler(this.mnuDone_Click);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);

            int h = 24;
            int w = 85;
            int x = h + 5;

            Rectangle r = new Rectangle(3, 4, w, h);

            this.lblCheck = new Label();
            if (this._DisplayType == frmFilter.DisplayTypeConstants.Export)
            {
                this.SetControl(this.lblCheck, r, "Export All:", true, this);
            }
            else
            {
                this.SetControl(this.lblCheck, r, "Show All:", true, this);
            }


            if (this._DisplayType != frmFilter.DisplayTypeConstants.Schedule)
            {
                r.Offset(0, x);
                this.lblStartDate = new Label();
                this.SetControl(this.lblStartDate, r, "Start Date:", true, this);
            }

            r.Offset(0, x);
            this.lblEndDate = new Label();
            if (this._DisplayType == frmFilter.DisplayTypeConstants.Schedule)
            {
                this.SetControl(this.lblEndDate, r, "Show Until:", true, this);
            }
            else
            {
                this.SetControl(this.lblEndDate, r, "End Date:", true, this);
            }

            h = 28;
            w = Screen.PrimaryScreen.WorkingArea.Width - this.lblCheck.Width - 14;
            x = h + 1;

            r = new Rectangle(this.lblCheck.Right + 5, 2, 25, h);
            this.chkShowAll = new CheckBox();
            this.SetControl(this.chkShowAll, r, " ", false, this);
            this.chkShowAll.Checked = false;
            this.chkShowAll.CheckStateChanged += new EventHandler(this.chkShowAll_CheckStateChanged);

            r.Width = w;

            if (this._DisplayType != frmFilter.DisplayTypeConstants.Schedule)
            {
                r.Offset(0, x);
                this.dtStart = new DatePicker();
                this.SetControl(this.dtStart, r, string.Empty, false, this);
            }
            else
            {
                this.dtStart = new DatePicker();
                this.dtStart.Visible = false;
            }
            r.Offset(0, x);
            this.dtEnd = new DatePicker();
            this.SetControl(this.dtEnd, r, string.Empty, false, this);


            this.AutoScroll = true;
            this.Menu = this.mainMenu1;
            this.Name = "frmFilter";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFilter_Closing);
            this.Load += new System.EventHandler(this.frmFilter_Load);
            this.Activated += new System.EventHandler(this.frmFilter_Activated);
            this.Deactivate += new System.EventHandler(this.frmFilter_Deactivate);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmFilter_Paint);


            if (this._DisplayType == frmFilter.DisplayTypeConstants.Export)
            {
                this.Text = "Export Filter";
            }
            else if (this._DisplayType == frmFilter.DisplayTypeConstants.Schedule)
            {
                this.Text = "Schedule Filter";
            }
            else
            {
                this.Text = "Transactions Filter";
            }

            this.ResumeLayout(false);
        }

        private void frmFilter_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen pen = new Pen(System.Drawing.SystemColors.GrayText);
            int x1 = this.dtEnd.Left;
            int x2 = this.dtEnd.Right;
            // Starts at the checkbox bottom (2 + 28 = 30) and steps by the same 29-pixel row
            // pitch. This draws a rule under each row as far as the end picker's bottom edge.
            for (int y = this.chkShowAll.Bottom; y <= this.dtEnd.Bottom; y += 29)
            {
                e.Graphics.DrawLine(pen, x1, y, x2, y);
            }
            pen.Dispose();
        }

        private void SetControl(Control ctrl, Rectangle rect, string text, bool bAlignRight, Control parent)
        {
            ctrl.Bounds = rect;
            ctrl.Parent = parent;
            // When the text is empty it is not assigned, so the pickers keep their own displayed
            // text.
            if (!text.Equals(""))
            {
                ctrl.Text = text;
            }

            // The cast assumes ctrl is a Label, so pass true only for labels.
            if (bAlignRight)
            {
                ((Label)ctrl).TextAlign = System.Drawing.ContentAlignment.TopRight;
            }
        }

        private void mnuCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void mnuDone_Click(object sender, System.EventArgs e)
        {
            // In Schedule mode dtStart is hidden but still read here, so StartDate keeps the value
            // that Load put into it.
            this._StartDate = this.dtStart.Value;
            this._EndDate = this.dtEnd.Value;
            this._ShowAllTransactions = this.chkShowAll.Checked;
            this.DialogResult = DialogResult.OK;
        }

        private void frmFilter_Load(object sender, System.EventArgs e)
        {
            this.dtStart.Value = this._StartDate;
            this.dtEnd.Value = this._EndDate;
            this.chkShowAll.Checked = this._ShowAllTransactions;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        private void chkShowAll_CheckStateChanged(object sender, System.EventArgs e)
        {
            // Checking the box only disables the pickers. Done still stores their dates alongside
            // the flag.
            if (this.chkShowAll.Checked)
            {
                this.dtStart.Enabled = false;
                this.dtEnd.Enabled = false;
            }
            else
            {
                this.dtStart.Enabled = true;
                this.dtEnd.Enabled = true;
            }
        }

        private void frmFilter_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void frmFilter_Deactivate(object sender, System.EventArgs e)
        {
            Program.LeavingForm(this);
        }

        private void frmFilter_Activated(object sender, System.EventArgs e)
        {
            Program.ArrivingForm(this);
        }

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



        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuDone = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.lblEndDate = new System.Windows.Forms.Label();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.chkShowAll = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuDone);
            this.mainMenu1.MenuItems.Add(this.mnuCancel);
            // 
            // mnuDone
            // 
            this.mnuDone.Text = "Done";
            this.mnuDone.Click += new System.EventHandler(this.mnuDone_Click);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            // 
            // lblEndDate
            // 
            this.lblEndDate.Location = new System.Drawing.Point(3, 62);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new System.Drawing.Size(74, 27);
            this.lblEndDate.Text = "End date:";
            // 
            // lblStartDate
            // 
            this.lblStartDate.Location = new System.Drawing.Point(3, 33);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(74, 27);
            this.lblStartDate.Text = "Start date:";
            // 
            // chkShowAll
            // 
            this.chkShowAll.Location = new System.Drawing.Point(3, 3);
            this.chkShowAll.Name = "chkShowAll";
            this.chkShowAll.Size = new System.Drawing.Size(231, 27);
            this.chkShowAll.TabIndex = 0;
            this.chkShowAll.Text = "Show All";
            this.chkShowAll.CheckStateChanged += new System.EventHandler(this.chkShowAll_CheckStateChanged);
            // 
            // frmFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.chkShowAll);
            this.Controls.Add(this.lblEndDate);
            this.Controls.Add(this.lblStartDate);
            this.Menu = this.mainMenu1;
            this.Name = "frmFilter";
            this.Text = "Filter";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFilter_Closing);
            this.Load += new System.EventHandler(this.frmFilter_Load);
            this.Activated += new System.EventHandler(this.frmFilter_Activated);
            this.Deactivate += new System.EventHandler(this.frmFilter_Deactivate);
            this.ResumeLayout(false);

        }
        
        #endregion

        /// <summary>
        /// Transaction is 0, so it is the value an unset DisplayType takes.
        /// </summary>
        public enum DisplayTypeConstants
        {
            Transaction = 0,
            Schedule = 1,
            Export = 2
        }
    }
}
