/*
 * Settings dialog that switches the application between Integrated and Stand alone mode through
 * the shared GlobalVariable.IsIntegrated flag. On load, the radio buttons are set from the flag
 * and the blue label gets a description of the chosen mode, which ApplicationMode_Changed keeps in
 * step as the selection changes. Save copies the choice back to the flag and ends with
 * DialogResult OK, while Cancel only closes, leaving the flag as it was.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    public partial class frmSettings : Form
    {
        public frmSettings()
        {
            InitializeComponent();
        }

        private void frmPayeeDetail_Load(object sender, EventArgs e)
        {
            InitializeControls();
        }

        private void InitializeControls()
        {
            this.Text = string.Format("Settings");

            try
            {
                rbIntegrated.Checked = GlobalVariable.IsIntegrated;
                // Set explicitly so that exactly one button is checked, whatever the designer
                // defaults were.
                rbStandalone.Checked = !rbIntegrated.Checked;
                // Called directly because assigning Checked the value it already has raises no
                // CheckedChanged, so the label would otherwise keep its designer text on load.
                ApplicationMode_Changed(null, null);
            }
            catch 
            {
            }
        }       

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private bool ValidateInputs()
        {
            string strError = "";
            Control ctrl = null;
            try
            {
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

        /// <summary>
        /// Wired only to rbIntegrated.CheckedChanged, which fires both when it becomes checked and
        /// when it is cleared, so this one handler covers a switch in either direction.
        /// </summary>
        private void ApplicationMode_Changed(object sender, EventArgs e)
        {
            string strmsg = "";
            if (rbIntegrated.Checked)
            {
                strmsg = "This option allows you to access windows mobile which is connected to this computer.";
            }
            else
            {
                strmsg = "This option allows you to work with multiple database and option of saving to windows mobile device.";
            }
            lblMessage.Text = strmsg;
        }

        private void Save_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is written only here, so closing the dialog with Cancel or the title
                // bar leaves IsIntegrated unchanged.
                GlobalVariable.IsIntegrated = rbIntegrated.Checked;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            Close();
        }

    }
}
