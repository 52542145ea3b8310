/*
 * Builds a menu-driven dialog with a message label and one input control, which the constructor's
 * display type selects. Done accepts the entry, checking only amounts, and Cancel dismisses it.
 * The caller reads the result through Value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using WeltaDor.WM.Controls;

namespace QuaraVik
{
    /// <summary>
    /// Asks the user for one date or one amount under a message; Value carries it as text in and
    /// out.
    /// </summary>
    public class frmInput : System.Windows.Forms.Form
    {
        public enum DisplayTypeConstants
        {
            InputDate = 0,
            InputNumber
        }

        private DisplayTypeConstants _DisplayType;

        private Label lblMessage;
        private WeltaDor.WM.Controls.DatePicker dtValue;
        private WeltaDor.WM.Controls.NumericTextBox txtValue;
        private MainMenu mainMenu1;
        private MenuItem mnuDone;
        private MenuItem mnuCancel;

        /// <summary>
        /// The display type is stored before the controls are built because NewInitializeComponent
        /// creates only the date picker or the numeric box, and the other field stays null.
        /// </summary>
        public frmInput(DisplayTypeConstants displayType, Form parentForm, string message, string title)
        {
            _DisplayType = displayType;
            this.NewInitializeComponent();
            this.lblMessage.Text = message;
            this.Text = title;
        }

        internal string Value
        {
            // Date text comes from ToShortDateString and is read back with DateTime.Parse, both
            // under the current culture, so a value read here can be set again.
            get { return (_DisplayType == DisplayTypeConstants.InputDate) ? dtValue.Value.ToShortDateString() : txtValue.Text; }
            set
            {
                if (_DisplayType == DisplayTypeConstants.InputDate)
                    dtValue.Value = DateTime.Parse(value);
                else
                    txtValue.Text = value;
            }
        }

        private void NewInitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuDone = new MenuItem();
            this.mnuCancel = new MenuItem();
            this.lblMessage = new Label();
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
            // lblMessage
            // 
            this.lblMessage.Location = new Point(3, 4);
            this.lblMessage.Size = new Size(234, 90);
            this.Controls.Add(this.lblMessage);

            Control input;
            if (_DisplayType == DisplayTypeConstants.InputDate)
            {
                this.dtValue = new WeltaDor.WM.Controls.DatePicker();
                this.dtValue.Value = DateTime.Today;
                input = this.dtValue;
            }
            else
            {
                this.txtValue = new WeltaDor.WM.Controls.NumericTextBox();
                this.txtValue.ShowDecimal = true;
                input = this.txtValue;
            }
            input.Location = new Point(3, 100);
            input.Size = new Size(234, 24);
            this.Controls.Add(input);
            // 
            // frmInput
            // 
            this.ClientSize = new Size(240, 268);
            this.Menu = this.mainMenu1;
            this.Activated += new System.EventHandler(this.frmInput_Activated);
            this.Deactivate += new System.EventHandler(this.frmInput_Deactivate);
            this.ResumeLayout(false);
        }

        private void mnuDone_Click(object sender, EventArgs e)
        {
            // Only amount mode is checked; a date from the picker is accepted as it is. An invalid
            // amount keeps the dialog open.
            if (_DisplayType == DisplayTypeConstants.InputNumber && !WeltaDor.WM.Utility.Common.IsNumber(txtValue.Text))
            {
                MessageBox.Show("Please enter a valid amount.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void mnuCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Program is notified each time this form becomes or stops being the active form.
        /// </summary>
        private void frmInput_Activated(object sender, EventArgs e)
        {
            Program.ArrivingForm(this);
        }

        private void frmInput_Deactivate(object sender, EventArgs e)
        {
            Program.LeavingForm(this);
        }
    }
}
