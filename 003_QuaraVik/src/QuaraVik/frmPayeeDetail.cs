/*
 * Edits the name and notes of one payee, creating a new row when PayeeID is zero or less and
 * updating the row otherwise. The caller sets PayeeID, and for editing also PayeeName, before
 * showing the form. Load sets the title and reads the row through a Payee manager into the text
 * boxes. Save_Click validates the name and writes a PayeeRecord through a new Payee manager. On
 * success it stores the resulting ID and trimmed name in the fields that PayeeID and ListItem
 * read.
 */
using System;
using System.Windows.Forms;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    /// <summary>
    /// Adds (PayeeID 0) or edits a payee. On OK, PayeeID holds the saved payee and ListItem its
    /// name and ID.
    /// </summary>
    public partial class frmPayeeDetail : Form
    {
        #region Variable
        private int _PayeeID = 0;
        /// <summary>
        /// Used for the edit title until a save replaces it with the saved, trimmed name.
        /// </summary>
        private string _PayeeName = "";
        #endregion

        #region Properties
        internal int PayeeID
        {
            get { return _PayeeID; }
            set { _PayeeID = value; }
        }

        internal string PayeeName
        {
            get { return _PayeeName; }
            set { _PayeeName = value; }
        }

        /// <summary>
        /// Built anew on each read from the current fields, so it shows the saved payee only after
        /// a successful save.
        /// </summary>
        internal ListItem ListItem
        {
            get { return new ListItem(_PayeeName, _PayeeID); }
        }
        #endregion

        public frmPayeeDetail()
        {
            InitializeComponent();
        }

        private void frmPayeeDetail_Load(object sender, EventArgs e)
        {
            InitializeControls();
            // Title first, then the row; LoadRecord reads nothing for a new payee, so the boxes
            // stay empty.
            LoadRecord();
        }

        #region Initialization Function
        private void InitializeControls()
        {
            if (_PayeeID > 0)
            {
                this.Text = string.Format("Payee [{0}] - Edit", _PayeeName);
            }
            else
            {
                this.Text = "Payee - New";
            }
        }

        private bool LoadRecord()
        {
            Payee objPayee = null;
            PayeeRecord record = new PayeeRecord();
            try
            {
                if (_PayeeID > 0)
                {
                    objPayee = new Payee();
                    objPayee.GetRow(ref record, _PayeeID);
                    txtPayeeName.Text = record.PayeeName;
                    txtNotes.Text = record.Notes;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (objPayee != null)
                {
                    objPayee.Dispose();
                }
            }
            return true;
        }
        #endregion

        #region Event Handling
        private bool ValidateInputs()
        {
            string strError = "";
            Control ctrl = null;
            try
            {
                ctrl = txtPayeeName;
                // The name is trimmed first, so a name of only spaces is rejected. The exception
                // only carries the message to the catch, which shows it and focuses the box.
                if (ctrl.Text.Trim().Equals(""))
                {
                    strError = string.Format("Please enter a valid payee.");
                    throw new Exception(strError);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(strError, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                ctrl.Focus();
                return false;
            }
            return true;
        }

        private void Save_Click(object sender, EventArgs e)
        {
            if (!ValidateInputs())
            {
                return;
            }

            Payee objPayee = null;
            PayeeRecord record = new PayeeRecord();
            try
            {
                record.PayeeID = _PayeeID;
                record.PayeeName = txtPayeeName.Text.Trim();
                record.Notes = txtNotes.Text.Trim();
                // Stored as text in the current culture's date and time format.
                record.ModifiedDate = DateTime.Now.ToString();

                objPayee = new Payee();
                if (_PayeeID > 0)
                {
                    objPayee.Update(ref record);
                }
                else
                {
                    // Insert returns the new row's ID, which becomes PayeeID for the caller. If
                    // Insert throws, _PayeeID stays at its old value.
                    _PayeeID = objPayee.Insert(ref record);
                }
                _PayeeName = record.PayeeName;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The dialog stays open, so the name can be corrected.
                MessageBox.Show(ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            finally
            {
                if (objPayee != null)
                {
                    objPayee.Dispose();
                }
            }
            Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
    }
}
