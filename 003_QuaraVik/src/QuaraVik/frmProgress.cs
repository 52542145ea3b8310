/*
 * Runs one import or export job inside a progress dialog and shows its status in a label and a
 * progress bar. Loading the form starts a timer whose first tick disables it and, by the display
 * type given to the constructor, runs a transaction import from a QIF or CSV file, a transaction
 * export to a file, or a CSV export of one of two report list views on the parent form. Each job
 * runs on the UI thread, so DisplayMessage pumps messages with Application.DoEvents; that lets a
 * Cancel click set a shared flag, which the record loops poll and confirm with the user. Imported
 * rows go to the parent form, which creates the transactions, while exports are built in memory
 * and written in one step. When a job ends Done is enabled, and the Closing handler keeps the form
 * open while its result is still Cancel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Data;
using System.Text;

using WeltaDor.WM.Utility;
using QuaraVik.DataMgr;


namespace QuaraVik
{
    /// <summary>
    /// Progress dialog whose work starts from its own timer, so the caller only constructs it with
    /// a parent and a display type and shows it.
    /// </summary>
    public class frmProgress : Form
    {
        /// <summary>
        /// Owner form that the job reads from or writes through: it is cast to frmReport for the
        /// report exports and to frmTransSummary for the imports, so the type passed in must match
        /// the display type.
        /// </summary>
        private System.Windows.Forms.Form parentForm;

        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private MenuItem mnuDone;
        private MenuItem mnuCancel;
        private Label lblMessage;
        private ProgressBar progressBar1;
        /// <summary>
        /// Drives the single run of the job; the designer enables it with a 500 ms interval and the
        /// Tick handler turns it off before doing any work.
        /// </summary>
        private Timer timer1;
        /// <summary>
        /// Chooses which job timer1_Tick runs; ExportTrans is used unless a constructor sets
        /// another value.
        /// </summary>
        private DisplayTypeConstants _DisplayType = DisplayTypeConstants.ExportTrans;
        /// <summary>
        /// Set by the Cancel menu item and polled between records; ConfirmCancel turns it back to
        /// false when the user answers No, so one click asks only once.
        /// </summary>
        private bool _CancelClicked = false;
        /// <summary>
        /// Account whose transactions Export selects through the filter "TxnAcctID = id"; the
        /// shorter constructor leaves it at 0.
        /// </summary>
        private int _AcctID = 0;
        /// <summary>
        /// Passed with the account name to the QIF header writer; stays 0 with the shorter
        /// constructor.
        /// </summary>
        private int _AcctGrpId = 0;
        private string _AcctName = String.Empty;

        // Summary of enums related to this form below:
        public enum DisplayTypeConstants
        {
            /// <summary>
            /// Import reads a file, the two Export values write a file, and both report values
            /// share the ExportReport path.
            /// </summary>
            ImportTrans = 0,
            ExportTrans,
            ExportReportGroup,
            ExportReportTrans
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public frmProgress(System.Windows.Forms.Form parent, DisplayTypeConstants type)
        {
            // Used for report exports and imports, which need no account details; Export with this
            // constructor filters on account 0 and an empty name.
            parentForm = parent;
            _DisplayType = type;
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public frmProgress(System.Windows.Forms.Form parent,
            DisplayTypeConstants type,
            int acctId, int acctGrpId, string acctName)
        {
            parentForm = parent;
            _DisplayType = type;
            _AcctGrpId = acctGrpId;
            _AcctID = acctId;
            _AcctName = acctName;
            // InitializeComponent is called after the fields are set, and nothing reads them until
            // the timer fires after Load.
            InitializeComponent();
        }

        #region "Event Handling Methods"

        private void mnuDone_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form; OK passes the Closing check because that
            // check only blocks Cancel.
            DialogResult = DialogResult.OK;
        }
        private void mnuCancel_Click(object sender, EventArgs e)
        {
            // Only raises a flag; the running loop sees it after its next DisplayMessage call,
            // whose DoEvents is what lets this handler run at all.
            _CancelClicked = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabled first so the job runs only once even though the handler stays attached and
            // the loops below pump messages.
            timer1.Enabled = false;
            // Handles a Cancel click made before any work began; after a Yes the flag stays true,
            // so the loops in the job below stop at their first check.
            if ((_CancelClicked == true) && (ConfirmCancel() == true))
            {
                DialogResult = DialogResult.Abort;
            }

            // Each job returns false only when the user backs out of a dialog or cancels
            // mid-export; setting Abort then closes the form, while true leaves it open with Done
            // enabled.
            switch (_DisplayType)
            {
                case DisplayTypeConstants.ImportTrans:
                    if (Import() == false)
                        DialogResult = DialogResult.Abort;
                    break;
                case DisplayTypeConstants.ExportTrans:
                    if (Export() == false)
                        DialogResult = DialogResult.Abort;
                    break;
                case DisplayTypeConstants.ExportReportGroup:
                // Both report types fall through to ExportReport, which picks the list view by the
                // same display type.
                case DisplayTypeConstants.ExportReportTrans:
                    if (ExportReport() == false)
                        DialogResult = DialogResult.Abort;
                    break;
            }
        }

        /// <summary>
        /// Writes the parent report's rows straight to a CSV file; returns false only when the file
        /// dialog is not confirmed, and true after both success and a write error, which is
        /// reported on the form instead.
        /// </summary>
        private bool ExportReport()
        {
            frmFileDialog objFileDialog = new frmFileDialog(this,
                DialogType.Save,
                ImpExpFileType.CSV);
            objFileDialog.Text = "Enter a file name";
            if (Program.ShowForm(this, objFileDialog) == DialogResult.OK)
            {
                string strPath = objFileDialog.FilePath;

                StreamWriter sw = null;
                try
                {
                    // Opened only after a path was confirmed; any error from here on, including
                    // the parent not being a frmReport, lands in the catch below.
                    sw = new StreamWriter(strPath);
                    switch (_DisplayType)
                    {
                        case DisplayTypeConstants.ExportReportGroup:
                            // Group report rows: each list item yields one line with its text and
                            // first sub-item, both quoted.
                            foreach (ListViewItem li in ((frmReport)parentForm).lvRptList.Items)
                            {
                                sw.WriteLine("\"{0}\",\"{1}\"", li.Text, li.SubItems[1].Text);
                            }

                            break;
                        case DisplayTypeConstants.ExportReportTrans:
                            // Transaction report rows: one quoted line of four values, the item
                            // text plus sub-items 1 to 3.
                            foreach (ListViewItem li in ((frmReport)parentForm).lvTransList.Items)
                            {
                                sw.WriteLine("\"{0}\",\"{1}\",\"{2}\",\"{3}\"", li.Text, li.SubItems[1].Text, li.SubItems[2].Text,
                                    li.SubItems[3].Text);
                            }

                            break;

                    }
                    Application.DoEvents();
                    DisplayMessage("Records exported successfully!", 100);
                }
                catch (System.Exception err)
                {
                    MessageBox.Show(err.Message, "Error", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Warning, 
                        MessageBoxDefaultButton.Button1);
                    // Progress 0 empties the bar so a failure is not shown as complete.
                    DisplayMessage(String.Format("There is an error when exporting!\n{0}", err.Message), 0);
                }
                finally
                {
                    // The writer is closed here on both paths so the file handle is released even
                    // after a write error.
                    if (sw != null)
                        sw.Close();
                    // Enables Done even after an error, because ExportReport still returns true
                    // and the form waits for the user.
                    EnableButton();
                }

                return true;
            }
            else
                return false;
        }

        #endregion

        #region "Local Methods"
        /// <summary>
        /// Marks the end of a job: Done, disabled by the designer, becomes the way out, and Cancel
        /// is turned off.
        /// </summary>
        private void EnableButton()
        {
            mnuDone.Enabled = true;
            mnuCancel.Enabled = false;
        }

        /// <summary>
        /// Shows a status text and a progress value, and is the one place the long jobs pump
        /// messages through Application.DoEvents, which keeps the form painted and lets the Cancel
        /// click reach mnuCancel_Click.
        /// </summary>
        private void DisplayMessage(string msg, int progress)
        {
            lblMessage.Text = msg;
            lblMessage.Refresh();
            // Clamps to the bar's range before assigning, since ProgressBar.Value throws outside
            // Minimum..Maximum; with the default 0..100, a value of 110 becomes 100.
            if (progress < progressBar1.Minimum)
                progress = progressBar1.Minimum;
            else if (progress > progressBar1.Maximum)
                progress = progressBar1.Maximum;

            progressBar1.Value = progress;
            progressBar1.Refresh();
            Application.DoEvents();
        }

        private bool ConfirmCancel()
        {
            // No is the default button, so pressing Enter keeps the job running.
            if (MessageBox.Show("Are you sure you want to cancel this task?",
                "Confirm",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, 
                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                _CancelClicked = true;
            else
                _CancelClicked = false;
            // The flag is the returned answer too, so after a No the next poll of _CancelClicked
            // is false and the job carries on.
            return _CancelClicked;
        }

        private void frmProgress_Load(object sender, EventArgs e)
        {
            // The job starts on the next tick after Load, from the message loop, rather than
            // inside Load itself.
            timer1.Enabled = true;
        }

        private void frmProgress_Activated(object sender, EventArgs e)
        {
            Program.ArrivingForm(this);
        }
        private void frmProgress_Closed(object sender, EventArgs e)
        {
        }

        private void frmProgress_Deactivate(object sender, EventArgs e)
        {
            Program.LeavingForm(this);
        }

        private void frmProgress_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Refuses any close while DialogResult is still Cancel, so the form closes only after
            // Done sets OK or a job sets Abort.
            if (DialogResult == DialogResult.Cancel)
                e.Cancel = true;
        }
        #endregion

        #region "File Methods"
        /// <summary>
        /// Asks for a date filter and a file, loads the account's transactions, formats them by the
        /// chosen file type and writes the file in one call. Returns false if either dialog is
        /// dismissed or the user confirms a cancel while formatting; errors after the dialogs are
        /// shown on the form and still return true.
        /// </summary>
        private bool Export()
        {
            // Default filter offered to the user: the 30 days ending now.
            DateTime dStartDate = DateTime.Now.Subtract(new TimeSpan(30, 0, 0, 0));
            DateTime dEndDate = DateTime.Now;
            bool bAllRecords = false;
            if (GetExportFilter(ref dStartDate, ref dEndDate, ref bAllRecords) == false)
                return false;

            string sFileName = string.Empty;
            ImpExpFileType ft = ImpExpFileType.CSV;

            if (GetFileName(ref sFileName, ref ft, DialogType.Save) == false)
                return false;

            QuaraVik.DataMgr.TxnMaster TxnObj = null;
            DataSet objDs = null;
            StringBuilder sbFileContent;

            try
            {
                sbFileContent = new StringBuilder();

                TxnObj = new QuaraVik.DataMgr.TxnMaster();
                // Convert.ToDateTime(null) gives DateTime.MinValue, the starting value kept when
                // all records are exported.
                TxnObj.FromDate = Convert.ToDateTime(null);
                TxnObj.ToDate = Convert.ToDateTime(null);
                TxnObj.MinAmount = 0;
                TxnObj.MaxAmount = 0;
                
                try
                {
                    // Only a custom range replaces the MinValue dates; with all records chosen
                    // they stay as set above.
                    if (bAllRecords == false)
                    {
                        TxnObj.FromDate = dStartDate;
                        TxnObj.ToDate = dEndDate;
                    }
                }
                catch { }
                // Only rows for this form's account are selected; the id is an int, so the filter
                // text holds just digits.
                string strWhere = String.Format("TxnAcctID = {0}", _AcctID);

                TxnObj.GetRowsToExport(ref objDs, strWhere, "TxnDate", true);

                switch (ft)
                {
                    case ImpExpFileType.QIF:
                        // QIF output gets its own header line from QIFFormat; the false argument
                        // is not read by Export2QIF.
                        sbFileContent = Export2QIF(objDs.Tables[0], false);
                        break;
                    case ImpExpFileType.CSV:
                        sbFileContent = Export2CSV(objDs.Tables[0], true);
                        break;
                    case ImpExpFileType.XML:
                        sbFileContent = Export2CSV(objDs.Tables[0], true);
                        break;
                }
                // A formatter returns the literal text "cancel" when the user stops it, so that
                // result is checked before anything is written.
                if (sbFileContent.Length > 0)
                {
                    if (sbFileContent.ToString().Equals("cancel"))
                        return false;
                    // The whole content is written in one call; a false result becomes an
                    // exception so it is reported by the catch below.
                    if (!Common.WriteFile(sFileName, sbFileContent.ToString()))
                        throw new Exception("Unable to write the export file.");
                }
                else
                    DisplayMessage("No data available to export!", 0);
            }
            catch (System.Exception err)
            {
                DisplayMessage(String.Format("There is an error when exporting!\n{0}", err.Message), 0);
            }
            finally
            {
                // The data set and the TxnMaster are released on every path, before Done is
                // enabled.
                if (objDs != null)
                    objDs.Dispose();
                if (TxnObj != null)
                    TxnObj.Dispose();
                EnableButton();
            }
            return true;
        }

        /// <summary>
        /// Builds QIF text: one account header line from QIFFormat, then one record per row,
        /// updating progress after each. The writeHeader argument is not used.
        /// </summary>
        private StringBuilder Export2QIF(DataTable dataTable, bool writeHeader)
        {
            StringBuilder sbFileContent = new StringBuilder();

            try
            {
                int iRecords = dataTable.Rows.Count,
                    iCounter = 0, iPercent = 0;

                //Category header line. 
                sbFileContent.Append(String.Format("{0}",
                    QIFFormat.WriteTxnHeader(_AcctName, _AcctGrpId)));
                foreach (DataRow dtFortRow in dataTable.Rows)
                {
                    sbFileContent.Append(String.Format("{0}",
                        QIFFormat.WriteTxnRecord(dtFortRow)));
                    iCounter++;
                    // Integer percent done; for example row 3 of 8 gives 300 / 8 = 37. With no
                    // rows the loop body never runs, so there is no division by zero.
                    iPercent = iCounter * 100 / iRecords;
                    DisplayMessage(
                        String.Format("Exporting {0} of {1} to QIF file...", iCounter, iRecords),
                        iPercent);
                    // Checked after each row, so a confirmed cancel returns the "cancel" marker
                    // and everything built so far is dropped.
                    if ((_CancelClicked == true) && (ConfirmCancel() == true))
                    {
                        return new StringBuilder("cancel");
                    }
                }
                DisplayMessage(String.Format("Exported {0} record(s) successfully!", iRecords), 100);
            }
            catch (Exception err)
            {
                // Rethrown as a new Exception carrying only the message, which Export shows on the
                // form.
                throw new Exception(err.Message);
            }
            return sbFileContent;
        }

        /// <summary>
        /// Builds CSV text with a quoted Date, payee, Amount header when writeHeader is true and
        /// one quoted line of those three values per row.
        /// </summary>
        private StringBuilder Export2CSV(DataTable dataTable, bool writeHeader)
        {
            StringBuilder sbFileContent = new StringBuilder();

            try
            {
                int iRecords = dataTable.Rows.Count,
                    iCounter = 0, iPercent = 0;
                string strPayeeName = string.Empty,
                    strRefNum = string.Empty,
                    strCatTag = string.Empty,
                    strNotes = string.Empty,
                    strPayeeFormat = string.Empty;

                //Category header line. 
                if (writeHeader)
                    sbFileContent.Append(String.Format("\"{0}\",\"{1}\",\"{2}\"\r\n",
                        "Date",
                        "payee",
                        "Amount"));
                foreach (DataRow dtFortRow in dataTable.Rows)
                {
                    // A DBNull payee becomes an empty field instead of failing the string cast.
                    strPayeeName = System.DBNull.Value.Equals(dtFortRow["PayeeName"]) ? "" : (string)dtFortRow["PayeeName"];
                    strRefNum = (dtFortRow["TxnRefNbr"].ToString() == "") ? "" : (string)dtFortRow["TxnRefNbr"];
                    strCatTag = System.DBNull.Value.Equals(dtFortRow["TxnCatName"]) ? "" : (string)dtFortRow["TxnCatName"];
                    strNotes = (dtFortRow["Notes"].ToString() == "") ? "" : (string)dtFortRow["Notes"];

                    strPayeeFormat = strPayeeName;

                    // The date uses the current culture's short date pattern ("d") and the amount
                    // is written with its default ToString.
                    sbFileContent.Append(String.Format("\"{0}\",\"{1}\",\"{2}\"\r\n",
                        Convert.ToDateTime(dtFortRow["TxnDate"]).ToString("d"),
                        strPayeeFormat,
                        dtFortRow["TxnAmount"]));
                    
                    iCounter++;
                    // Same integer percent as the QIF export, for example 5 of 20 rows gives 25.
                    iPercent = iCounter * 100 / iRecords;
                    DisplayMessage(
                        String.Format("Exporting {0} of {1} to CSV file...", iCounter, iRecords),
                        iPercent);
                    // A confirmed cancel drops the partial content and returns the "cancel" marker
                    // that Export looks for.
                    if ((_CancelClicked == true) && (ConfirmCancel() == true))
                    {
                        return new StringBuilder("cancel");
                    }
                }
                DisplayMessage(String.Format("Exported {0} record(s) successfully!", iRecords), 100);
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            return sbFileContent;
        }

        /// <summary>
        /// Asks for a file and passes it to the QIF or CSV reader by the type chosen in the dialog;
        /// other types only get a message. Returns false only when the dialog is dismissed; read
        /// errors are shown on the form and Done is enabled.
        /// </summary>
        private bool Import()
        {
            string sFileName = string.Empty;
            ImpExpFileType ft = ImpExpFileType.CSV;

            if (GetFileName(ref sFileName, ref ft, DialogType.Open) == false)
                return false;

            try
            {
                switch (ft)
                {
                    case ImpExpFileType.QIF:
                        // The readers' true or false result is not used here; they report errors
                        // by throwing.
                        ImportQIF(sFileName);
                        break;
                    case ImpExpFileType.CSV:
                        ImportCSV(sFileName);
                        break;
                    default:
                        DisplayMessage("Can't import other than .qif or .csv files!", 0);
                        break;
                }
            }
            catch (System.Exception err)
            {
                DisplayMessage(String.Format("There is an error when exporting!\n{0}", err.Message), 0);
            }
            EnableButton();
            return true;
        }

        /// <summary>
        /// Reads a QIF file line by line: it first finds the account header, then gathers each
        /// transaction's lines up to a "^" line, turns them into a row through QIFFormat and hands
        /// the row to the parent frmTransSummary to create. Returns true when the loop ends,
        /// whether the file ran out or the user cancelled.
        /// </summary>
        private bool ImportQIF(string filename)
        {
            string readline = null;
            string strAccountType = "";
            int acctType = 0;
            // One TxnMaster is shared by every CreateTransaction call and disposed in the finally
            // block.
            QuaraVik.DataMgr.TxnMaster objTxn = null;
            DataTable dtDetail = null;
            try
            {
                objTxn = new QuaraVik.DataMgr.TxnMaster();

                int iPercent = 0, iCounter = 0;
                using (StreamReader sr = new StreamReader(filename))
                {
                    string strTxn = "";
                    string strAcctHeader = "";
                    readline = sr.ReadLine();
                    // Scratch table used only to shape rows for QIFFormat.ReadTxnRecord; rows are
                    // created from it but never added to it.
                    dtDetail = new DataTable("Detail");
                    dtDetail.Columns.Add("TxnDate");
                    dtDetail.Columns.Add("PayeeName");
                    dtDetail.Columns.Add("TxnAmount");
                    dtDetail.Columns.Add("StatusID");
                    DataRow objRow = null;
                    bool isRowComplete = false, isHeaderSet = false;
                    while (readline != null)
                    {
                        // A multi-line account header is being gathered: each line is appended
                        // with a "|" until a line starting with "^" ends it and is parsed for the
                        // account type.
                        if (strAcctHeader.Length > 0)
                        {
                            strAcctHeader += string.Format("{0}|", readline);
                            if (readline.StartsWith("^"))
                            {
                                isHeaderSet = true;
                                QIFFormat.ReadTxnHeader(strAcctHeader, ref strAccountType, ref acctType);
                                strAcctHeader = string.Empty;
                            }
                        }
                        else if (!isHeaderSet)
                        {
                            // "!Account" starts a multi-line header, while a "!Type:" line is a
                            // complete header by itself and sets only the account type.
                            if (readline.StartsWith("!Account"))
                            {
                                strAcctHeader += string.Format("{0}|", readline);
                            }
                            else if (readline.StartsWith("!Type:"))
                            {
                                strAcctHeader += string.Format("{0}", readline);
                                isHeaderSet = true;
                                QIFFormat.ReadTxnHeader(strAcctHeader, ref acctType);
                                strAcctHeader = string.Empty;
                            }
                        }

                        // The line that completes the header is also tested below as a transaction
                        // field, since this block runs for the same line.
                        if (isHeaderSet)
                        {
                            if (strTxn.Length > 0)
                            {
                                // Each line is wrapped as "|line|"; for example lines A, B and
                                // then ^ give "|A||B||^|" for ReadTxnRecord.
                                strTxn += string.Format("|{0}|", readline);
                                if (readline.StartsWith("^"))
                                {
                                    isRowComplete = true;
                                    objRow = dtDetail.NewRow();
                                    QIFFormat.ReadTxnRecord(strTxn, ref objRow);
                                    strTxn = string.Empty;
                                    iCounter++;
                                }
                            }
                            else if (QIFFormat.IsValidQIFField(readline))
                            {
                                strTxn += string.Format("|{0}|", readline);
                            }

                            if (isRowComplete)
                            {
                                ((frmTransSummary)parentForm).CreateTransaction(objRow, objTxn);
                                isRowComplete = false;
                            }
                        }
                        // The total line count is not known ahead, so the bar cycles: 10, 20 ...
                        // 100, then 110 resets it to 0.
                        iPercent += 10;
                        if (iPercent > 100) iPercent = 0;
                        DisplayMessage(String.Format("Imported {0} record(s) so far...", iCounter), iPercent);
                        readline = sr.ReadLine();
                        // The check comes after the next line is read, so a confirmed cancel
                        // leaves any half-gathered transaction unsaved.
                        if ((_CancelClicked == true) && (ConfirmCancel() == true))
                            break;
                    }
                }
                // After a No answer the flag is false again, so only a confirmed cancel gets the
                // interrupted message.
                if (_CancelClicked)
                    DisplayMessage(String.Format("Import was interrupted! {0} record(s) were imported however!", iCounter), 0);
                else
                    DisplayMessage(String.Format("Imported {0} record(s) successfully!", iCounter), 100);
                return true;
            }
            catch (Exception err)
            {
                // Any error ends the import; transactions already created stay in place and the
                // message is shown by Import.
                throw new Exception(err.Message);
            }
            finally
            {
                if (objTxn != null)
                    objTxn.Dispose();

                if (dtDetail != null)
                {
                    dtDetail.Clear();
                    dtDetail.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads a CSV file into records of date, payee and amount, joining a quoted field that
        /// runs over several lines, and hands each valid record to the parent frmTransSummary.
        /// Records whose parsing throws, including a first field that Common.IsDate rejects, are
        /// skipped and not counted.
        /// </summary>
        private bool ImportCSV(string filename)
        {
            string readline = null;
            string strThisTxn = string.Empty;
            QuaraVik.DataMgr.TxnMaster objTxn = null;
            DataTable dtDetail = null;
            try
            {
                objTxn = new QuaraVik.DataMgr.TxnMaster();

                int iPercent = 0, iCounter = 0;
                using (StreamReader sr = new StreamReader(filename))
                {
                    // Columns are filled by position, so a record's first three fields go to
                    // TxnDate, PayeeName and TxnAmount in that order.
                    dtDetail = new DataTable("Detail");
                    dtDetail.Columns.Add("TxnDate");
                    dtDetail.Columns.Add("PayeeName");
                    dtDetail.Columns.Add("TxnAmount");

                    DataRow objRow = null;
                    readline = sr.ReadLine();
                    while (readline != null)
                    {
                        // Blank lines are skipped without touching progress or the cancel check.
                        if (readline.Trim().Equals(string.Empty))
                        {
                            readline = sr.ReadLine();
                            continue;
                        }
                        else if ((readline.StartsWith("\"") && !readline.EndsWith("\"")) ||
                            (!readline.StartsWith("\"") && !readline.EndsWith("\"") && strThisTxn != string.Empty))
                        {
                            // A line that opens a quote without closing it, or an unquoted line
                            // while a record is pending, is kept with its line break; for example
                            // "a,b then c" becomes one record "a,b\r\nc".
                            strThisTxn = strThisTxn + readline + "\r\n";
                            readline = sr.ReadLine();
                            continue;
                        }
                        else
                        {
                            strThisTxn = strThisTxn + readline;
                            try
                            {
                                objRow = dtDetail.NewRow();
                                int index2 = 0;
                                int index3 = 0;
                                string tgrs = string.Empty;
                                // Splits the record into fields: a quoted field runs to the next
                                // "\"," and an unquoted one to the next comma. For example
                                // "D","Shop","-5" gives D, then Shop, then -5" from the rest,
                                // whose trailing quote is removed.
                                for (int index = 0; index < strThisTxn.Length; )
                                {
                                    int nextIndex = 0;
                                    if (strThisTxn.Substring(index, 1).Equals("\""))
                                    {
                                        index2 = strThisTxn.IndexOf("\",", index);
                                        nextIndex = index2 + 2;
                                        // Skips the opening quote; index2 still points at the
                                        // closing quote, so the field excludes both quotes.
                                        index++;
                                    }
                                    else
                                    {
                                        index2 = strThisTxn.IndexOf(',', index);
                                        nextIndex = index2 + 1;
                                    }

                                    // Without a further separator IndexOf gives -1, so the rest of
                                    // the record is the last field.
                                    if (index2 > 0)
                                    {
                                        tgrs = strThisTxn.Substring(index, index2 - index);
                                    }
                                    else
                                    {
                                        tgrs = strThisTxn.Substring(index);
                                        nextIndex = strThisTxn.Length;
                                        if (tgrs.EndsWith("\""))
                                            tgrs = tgrs.Replace("\"", "");
                                    }
                                    index = nextIndex;

                                    // The first field must pass Common.IsDate; otherwise the throw
                                    // marks the whole record as an error.
                                    if (index3 == 0 && !WeltaDor.WM.Utility.Common.IsDate(tgrs))
                                        throw new Exception("Not a valid record");

                                    // Fields past the three columns are ignored.
                                    if (index3 >= dtDetail.Columns.Count) break;

                                    objRow[index3] = tgrs;
                                    index3++;
                                }
                            }
                            catch (Exception)
                            {
                                // Flags the row so the check below skips it; a new DataRow's
                                // RowError is an empty string, so rows that parsed cleanly pass.
                                objRow.RowError = "error";
                            }

                            if (!objRow.RowError.Equals("error"))
                            {
                                ((frmTransSummary)parentForm).CreateTransaction(objRow, objTxn);
                                iCounter++;
                            }
                            // Progress cycles by 10 per completed record and wraps to 0 after 100,
                            // as in ImportQIF.
                            iPercent += 10;
                            if (iPercent > 100) iPercent = 0;
                            DisplayMessage(String.Format("Imported {0} record(s) so far...", iCounter), iPercent);
                            // Clears the pending text so the next record starts fresh.
                            strThisTxn = string.Empty;
                            readline = sr.ReadLine();
                            // Checked once per completed record; a confirmed cancel stops before
                            // the next one is parsed.
                            if ((_CancelClicked == true) && (ConfirmCancel() == true))
                                break;
                        }
                    }
                }
                if (_CancelClicked)
                    DisplayMessage(String.Format("Import was interrupted! {0} record(s) were imported however!", iCounter), 0);
                else
                    DisplayMessage(String.Format("Imported {0} record(s) successfully!", iCounter), 100);
                return true;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                if (objTxn != null)
                    objTxn.Dispose();

                if (dtDetail != null)
                {
                    dtDetail.Clear();
                    dtDetail.Dispose();
                }
            }
        }

        /// <summary>
        /// Get all the transactions from a secified date range to export, if
        /// customized filter is chosen.  Otherwise, export all transactions by
        /// default
        /// </summary>
        /// <param name="dStartDate">Starting date</param>
        /// <param name="dEndDate">Ending date</param>
        /// <returns>
        /// true: get filter successfully
        /// false: cancelled, no filter retrieved
        /// </returns>
        private bool GetExportFilter(ref DateTime dStartDate, ref DateTime dEndDate, ref bool bAllRecords)
        {
            // Starts the filter dialog from the caller's values, so it first shows the 30-day
            // default range.
            bool bResult = true;
            frmFilter objFilter = new frmFilter(this, frmFilter.DisplayTypeConstants.Export);
            objFilter.StartDate = dStartDate;
            objFilter.EndDate = dEndDate;
            objFilter.ShowAllTransactions = bAllRecords;
            if (Program.ShowForm(this, objFilter) == DialogResult.OK)
            {
                // Dates are copied back only for a custom range; with all records chosen the
                // caller's dates are left as they were.
                bAllRecords = objFilter.ShowAllTransactions;
                if (bAllRecords == false)
                {
                    dStartDate = objFilter.StartDate;
                    dEndDate = objFilter.EndDate;
                }
            }
            else
            {
                bResult = false;
            }

            // The dialog is closed and disposed whether or not it was confirmed.
            objFilter.Close();
            objFilter.Dispose();

            return bResult;
        }

        /// <summary>
        /// Shows the file dialog preset to the caller's file type; on OK both the path and the type
        /// the user chose are passed back through the ref parameters.
        /// </summary>
        private bool GetFileName(ref string sFileName, ref ImpExpFileType iFileType, DialogType dialogType)
        {
            bool bResult = true;
            frmFileDialog objFileDialog = new frmFileDialog(this, dialogType, iFileType);
            if (dialogType == DialogType.Save)
                objFileDialog.Text = "Save File...";
            else if (dialogType == DialogType.Open)
                objFileDialog.Text = "Open File...";

            if (Program.ShowForm(this, objFileDialog) == DialogResult.OK)
            {
                sFileName = objFileDialog.FilePath;
                // The user can change the type in the dialog, and the callers choose the reader or
                // writer by this returned value, not by the file's extension.
                iFileType = objFileDialog.FileType;
            }
            else
            {
                bResult = false;
            }

            // Released on both outcomes, after its values have been read.
            objFileDialog.Close();
            objFileDialog.Dispose();

            return bResult;
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Container components are released only on an explicit Dispose, not when the
            // finalizer runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuDone = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.lblMessage = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuDone);
            this.mainMenu1.MenuItems.Add(this.mnuCancel);
            // 
            // mnuDone
            // 
            this.mnuDone.Enabled = false;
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
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblMessage.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Regular);
            this.lblMessage.Location = new System.Drawing.Point(3, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(234, 97);
            this.lblMessage.Text = "Please wait...";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(4, 243);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(233, 20);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblMessage);
            this.Menu = this.mainMenu1;
            this.Name = "frmProgress";
            this.Text = "Progress";
            this.Deactivate += new System.EventHandler(this.frmProgress_Deactivate);
            this.Closed += new System.EventHandler(this.frmProgress_Closed);
            this.Activated += new System.EventHandler(this.frmProgress_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmProgress_Closing);
            this.Load += new System.EventHandler(this.frmProgress_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
