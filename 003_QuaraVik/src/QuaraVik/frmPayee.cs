/*
 * A payee list dialog that loads rows through the Payee data class and lets the user add, edit and
 * delete them. On Close it returns DialogResult.OK with the focused row's id in SelectedPayee. Two
 * panels share the screen: panelMain holds the list and panelEdit holds the name and notes boxes.
 * EnableEdit switches between them and relabels mnuSave ("New"/"Save") and mnuClose
 * ("Close"/"Cancel"). The click handlers branch on those labels, so the menu text doubles as the
 * mode. A successful save sets Program.ReloadPayee.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SqlServerCe;
using QuaraVik.DataMgr;

namespace QuaraVik {
	/// <summary>
	/// Maintain the list of payee/group where the money was spent in cashflow
	/// </summary>
	public class frmPayee : System.Windows.Forms.Form {
		#region Private/Public member variables

		internal System.Windows.Forms.ColumnHeader colPayee;
		internal System.Windows.Forms.TextBox TxtPayee;
		internal System.Windows.Forms.Label LblTitle;
		internal System.Windows.Forms.ColumnHeader colId;
		internal System.Windows.Forms.ListView ListPayees;
		internal System.Windows.Forms.MenuItem mnuClose;
		internal System.Windows.Forms.MenuItem mnuMenu;
		internal System.Windows.Forms.MenuItem mnuEdit;
		internal System.Windows.Forms.MenuItem mnuDelete;
		internal System.Windows.Forms.MenuItem MenuItem5;
		internal System.Windows.Forms.MenuItem mnuSave;
		internal System.Windows.Forms.MainMenu MainMenu1;
		internal System.Windows.Forms.Label LblName;
		internal System.Windows.Forms.Label LblSub;
		private System.Windows.Forms.Panel panelEdit;
		private System.Windows.Forms.Panel panelMain;
		internal System.Windows.Forms.TextBox TxtNotes;

		private System.Windows.Forms.Form ParentForm = null;
		/// <summary>
		/// True after "New", so the next save inserts a record; Edit sets it false, so the next
		/// save updates the focused row.
		/// </summary>
		private bool mbAddNew = false;
		/// <summary>
		/// Id of the record in the edit panel, 0 for a new one; it is copied into the record on
		/// save and then replaced by the resulting id.
		/// </summary>
		private int _PayeeID = 0;
		/// <summary>
		/// Sub-item indices of each list row, as built in PopulatePayee and mnuSave_Click: name,
		/// notes, id.
		/// </summary>
		private const int COL_PAYEE_NAME = 0;
		private const int COL_PAYEE_NOTES = 1;
		private const int COL_PAYEE_ID = 2;

		/// <summary>
		/// Result for the caller, read after the dialog returns OK; it stays 0 unless a row was
		/// focused at Close.
		/// </summary>
		public int SelectedPayee = 0;
		private System.ComponentModel.IContainer components;
		
		#endregion

		#region Constructor

		public frmPayee() {
			InitializeComponent();
		}

		/// <summary>
		/// To invoke this form, the calling form should pass its reference
		/// </summary>
		/// <param name="parent">Parent form</param>
		public frmPayee(Form parent) {
			InitializeComponent();
			ParentForm = parent;

			// Pins panelEdit to the bottom of the working area and hides it, while panelMain
			// covers the whole area; with a working height of 268 and a panel height of 154,
			// panelEdit.Top becomes 114.
			Rectangle scr;
			int iHeight, iWidth;
			scr = Screen.PrimaryScreen.WorkingArea;
			iHeight = scr.Height;
			iWidth = Screen.PrimaryScreen.WorkingArea.Width;

			panelEdit.Top = iHeight - panelEdit.Height;
			panelEdit.Visible = false;
			
			panelMain.Bounds = new Rectangle(0, 0, iWidth, iHeight);
			// Makes the name column nearly as wide as the list, leaving 10 pixels.
			ListPayees.Columns[0].Width = ListPayees.Width - 10;
			SetFont(FontSize.Medium);
		}

		/// <summary>
		/// Maps Small/Medium/Large to 9/10/11 points, keeps 10 for any other value, and keeps the
		/// list's current font family.
		/// </summary>
		private void SetFont(FontSize fontSize) {
			int fs = 10;

			switch (fontSize) {
				case FontSize.Small: fs = 9; break;
				case FontSize.Medium: fs = 10; break;
				case FontSize.Large: fs = 11; break;
			}
			System.Drawing.Font fontList = new Font(ListPayees.Font.Name, fs, FontStyle.Regular);
			ListPayees.Font = fontList;
		}

		#endregion

		#region Event Handlers

		private void TxtPayee_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			//************* Process Return Key to save *************
			if(e.KeyCode==Keys.Return)
			{
				// Return in the name box acts as Save; Handled stops the key's default processing.
				mnuSave_Click(sender, e);
				e.Handled=true;
			}
		}

		/// <summary>
		/// Arrow keys wrap around the list: with 5 rows, Up on row 0 focuses row 4 and Down on row
		/// 4 focuses row 0. Other positions keep default handling.
		/// </summary>
		private void ListPayees_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			int iCount = ListPayees.Items.Count;

			switch(e.KeyCode) {
				case Keys.Up:
					if (iCount > 0 && ListPayees.Items[0].Focused) {
						ListPayees.Items[iCount-1].Focused = true;
						ListPayees.Items[iCount-1].Selected = true;
						ListPayees.EnsureVisible(iCount-1);
						e.Handled=true;
					}
					break;

				case Keys.Down:
					if (iCount > 0 && ListPayees.Items[iCount-1].Focused) {
						ListPayees.Items[0].Focused = true;
						ListPayees.Items[0].Selected = true;
						ListPayees.EnsureVisible(0);
						e.Handled=true;
					}
					break;

				// With a focused row, Return opens it for editing; with none, it calls
				// mnuSave_Click, which in list mode (label "New") starts a new entry.
				case Keys.Return:
					if (ListPayees.FocusedItem != null) {
						mnuEdit_Click(sender, e);
					} else {
						mnuSave_Click(sender, e);
					}
					e.Handled=true;
					break;
			}
				
		}

		private void mnuClose_Click(object sender, System.EventArgs e) {
			// "Close" ends the dialog; "Cancel" appears only in edit mode and drops the typed
			// values without saving.
			if (mnuClose.Text=="Close")
			{
				if (ListPayees.FocusedItem != null) {
					// The id is read from sub-item COL_PAYEE_ID. If no row is focused,
					// SelectedPayee keeps its previous value, which starts at 0, and the dialog
					// still returns OK.
					SelectedPayee = Convert.ToInt32(ListPayees.FocusedItem.SubItems[COL_PAYEE_ID].Text);
				}
				DialogResult = DialogResult.OK;
			} else {
				EnableEdit(false);
				ListPayees.Focus();
			}
		}

		private void mnuEdit_Click(object sender, System.EventArgs e) {
			// Copies the focused row into the edit boxes and remembers its id; it does nothing
			// when no row is focused.
			if (ListPayees.FocusedItem != null) {
				mbAddNew = false;
				TxtPayee.Text = ListPayees.FocusedItem.Text.Trim();
				TxtNotes.Text = ListPayees.FocusedItem.SubItems[COL_PAYEE_NOTES].Text;
				_PayeeID = Convert.ToInt32(ListPayees.FocusedItem.SubItems[COL_PAYEE_ID].Text);
				LblTitle.Text = "Edit Payee";
				EnableEdit(true);
			}
		}

		private void mnuDelete_Click(object sender, System.EventArgs e) {
			if (ListPayees.FocusedItem == null) {
				return;
			}

			int payeeID = Convert.ToInt32(ListPayees.FocusedItem.SubItems[COL_PAYEE_ID].Text);

			string strMsg = "Are you sure you want to delete the payee '"+ ListPayees.FocusedItem.Text + "'?";
			// The confirmation defaults to No (Button2), so pressing Enter does not delete.
			if (MessageBox.Show(strMsg, GlobalVariable.ApplicationName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2) == DialogResult.No) {
				return;
			}

			Cursor.Current = Cursors.WaitCursor;

			Payee oData = null;
			try {
				oData = new Payee();
				// The row is removed only when Delete reports success; an exception is shown as a
				// warning and the list is left as it was.
				if (oData.Delete(payeeID)) {
					ListPayees.Items.Remove(ListPayees.FocusedItem);
				}
				// After a removal, selects whichever row the list now reports as focused.
				if (ListPayees.FocusedItem != null) {
					ListPayees.FocusedItem.Selected = true;
				}
			} catch(System.Exception err) {
				Cursor.Current = Cursors.Default;
				MessageBox.Show(err.Message,  "Delete", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			} finally {
				if (oData != null) oData.Dispose();
				Cursor.Current = Cursors.Default;
			}

			// Once the last row is gone, Edit and Delete are disabled because they need a focused
			// row.
			if (ListPayees.Items.Count <= 0) {
				mnuEdit.Enabled = false;
				mnuDelete.Enabled = false;
			}
		}

		private void mnuSave_Click(object sender, System.EventArgs e) {
			// In list mode this button means "New": it clears the boxes, sets id 0 and opens the
			// edit panel without touching data.
			if (mnuSave.Text == "New") {
				mbAddNew = true;

				TxtPayee.Text = string.Empty;
				TxtNotes.Text = string.Empty;

				_PayeeID = 0;
				LblTitle.Text = "New Payee";

				EnableEdit(true);
				return;
			}

			// A name that is empty or only whitespace is rejected, and focus goes back to the name
			// box.
			if (TxtPayee.Text.Trim() == string.Empty)
			{
				MessageBox.Show("Please enter a name for new payee!", GlobalVariable.ApplicationName, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				TxtPayee.Focus();
				return;
			}

			Cursor.Current = Cursors.WaitCursor;

			PayeeRecord oRecord = new PayeeRecord();
			Payee oData = null;
			try {
				oData = new Payee();

				oRecord.PayeeID = _PayeeID;
				oRecord.PayeeName = TxtPayee.Text.Trim();
				oRecord.Notes = TxtNotes.Text.Trim();
				// The timestamp is stored as text in the current culture's default DateTime
				// format.
				oRecord.ModifiedDate = DateTime.Now.ToString();

				if (mbAddNew) {
					// Insert's return value becomes the new id; 0 is treated as failure and thrown
					// into the catch below, which leaves the edit panel open.
					if ((oRecord.PayeeID = oData.Insert(ref oRecord)) == 0) {
						throw new Exception("Error in inserting the payee!");
					}
					// New rows are appended at the end, then take over selection and focus from
					// the previously focused row.
					ListViewItem item = new ListViewItem(new string[] {TxtPayee.Text, TxtNotes.Text,
						oRecord.PayeeID.ToString()});
					ListPayees.Items.Add(item);
					if (ListPayees.FocusedItem != null) {
						ListPayees.FocusedItem.Selected = false;
						ListPayees.FocusedItem.Focused = false;
					}
					item.Selected = true;
					item.Focused = true;
					ListPayees.EnsureVisible(item.Index);
				} else {
					if (!oData.Update(ref oRecord)) {
						throw new Exception("Error in updating the payee!");
					}
					// The update path rewrites the focused row's name and notes in place; its id
					// sub-item is unchanged.
					ListPayees.FocusedItem.Text = TxtPayee.Text;
					ListPayees.FocusedItem.SubItems[COL_PAYEE_NOTES].Text = TxtNotes.Text;
				}

				_PayeeID = oRecord.PayeeID;

				EnableEdit(false);
			} catch(System.Exception err) {
				Cursor.Current = Cursors.Default;
				MessageBox.Show(err.Message,"Error", MessageBoxButtons.OK, 
					MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				// Returning here skips setting the reload flag, so it is set only after a
				// successful save.
				return;
			} finally {
				if (oData != null) oData.Dispose();
				Cursor.Current = Cursors.Default;
			}

			// Indicate that Payee(s) has changed
			Program.ReloadPayee = true;
		}

		private void frmPayee_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
		}

		private void frmPayee_Load(object sender, System.EventArgs e) {
			// Both boxes accept at most 100 characters.
			TxtPayee.MaxLength = 100;
			TxtNotes.MaxLength = 100;
			PopulatePayee();
			Cursor.Current = Cursors.Default;
		}

		#endregion

		#region Other Methods

		/// <summary>
		/// Fill the list control with the payees
		/// </summary>
		private void PopulatePayee() {
			Payee oData = null;
			System.Data.SqlServerCe.SqlCeDataReader dr = null;
			try {
				oData = new Payee();
				// On failure the message is shown and the existing list is kept, because Clear
				// runs only after a reader is obtained.
				if (!oData.GetAllRows(ref dr, "", "PayeeName")) {
					MessageBox.Show("Error in reading payee list.", "Error", MessageBoxButtons.OK, 
						MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return;
				}

				ListPayees.Items.Clear();
				while (dr.Read()) {
					ListViewItem item = new ListViewItem(new string[] {
						dr["PayeeName"].ToString(), dr["Notes"].ToString(), dr["PayeeID"].ToString()});
					ListPayees.Items.Add(item);
				}

				// Focusing the first row gives Return, Edit and Delete a target right away.
				if (ListPayees.Items.Count > 0) {
					ListPayees.Items[0].Selected = true;
					ListPayees.Items[0].Focused = true;
					ListPayees.EnsureVisible(0);
				}
			} catch(System.Exception err) {
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, 
					MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			} finally {
				// The reader is closed before its Payee object is disposed, on both success and
				// error.
				if (dr != null) {
					if (!dr.IsClosed) dr.Close();
				}
				if (oData != null) oData.Dispose();
			}
		}

		private void EnableEdit(bool bValue) {
			// Edit and Delete are enabled only in list mode and only when rows exist; Delete
			// always follows Edit.
			panelMain.Enabled = !bValue;
			mnuEdit.Enabled = !bValue && ListPayees.Items.Count > 0;
			mnuDelete.Enabled = mnuEdit.Enabled;

			if (bValue) {
				// In edit mode
				mnuSave.Text = "Save";
				mnuClose.Text = "Cancel";
				panelEdit.BringToFront();
				TxtPayee.Focus();
			} else {
				mnuSave.Text = "New";
				mnuClose.Text = "Close";
				panelMain.BringToFront();
				ListPayees.Focus();
			}
			panelEdit.Visible = bValue;
		}

		#endregion

		private void frmPayee_Activated(object sender, System.EventArgs e) {
			// Reports activation and deactivation to Program.
			Program.ArrivingForm(this);
		}

		private void frmPayee_Deactivate(object sender, System.EventArgs e) {
			Program.LeavingForm(this);
		}

		/// <summary>
		/// Draw the lines under the text boxes and the border of the edit panel
		/// </summary>
		/// <param name="e"></param>
		private void panelEdit_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			DrawLines(e.Graphics);
			DrawBorder(e.Graphics);
		}

		private void DrawBorder(Graphics gr) {
			Rectangle rc = panelEdit.ClientRectangle;
			// DrawRectangle paints one pixel past its width and height, so shrinking by 1 keeps
			// the right and bottom edges inside the panel.
			rc.Height -= 1;
			rc.Width -= 1;
			gr.DrawRectangle(new Pen(Color.Black) , rc);
		}

		private void DrawLines(Graphics gr) {
			Pen p = new Pen(SystemColors.GrayText);

			// Both underlines span TxtPayee's horizontal extent, sitting at each box's bottom
			// edge.
			int x0 = TxtPayee.Left;
			int x1 = TxtPayee.Right;
			gr.DrawLine(p, x0, TxtPayee.Bottom, x1, TxtPayee.Bottom);

			gr.DrawLine(p, x0, TxtNotes.Bottom, x1, TxtNotes.Bottom);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Disposes designer-created components when called from Dispose, then lets the base
			// form release its own resources.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls; colId has width 0, so the id column is never visible, and the list
		/// shows no header.
		/// </summary>
		private void InitializeComponent() {
			this.colPayee = new System.Windows.Forms.ColumnHeader();
			this.TxtPayee = new System.Windows.Forms.TextBox();
			this.LblTitle = new System.Windows.Forms.Label();
			this.colId = new System.Windows.Forms.ColumnHeader();
			this.ListPayees = new System.Windows.Forms.ListView();
			this.mnuClose = new System.Windows.Forms.MenuItem();
			this.mnuMenu = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.MenuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuSave = new System.Windows.Forms.MenuItem();
			this.MainMenu1 = new System.Windows.Forms.MainMenu();
			this.LblName = new System.Windows.Forms.Label();
			this.LblSub = new System.Windows.Forms.Label();
			this.panelEdit = new System.Windows.Forms.Panel();
			this.TxtNotes = new System.Windows.Forms.TextBox();
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelEdit.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// colPayee
			// 
			this.colPayee.Text = "Name";
			this.colPayee.Width = 60;
			// 
			// TxtPayee
			// 
			this.TxtPayee.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TxtPayee.Location = new System.Drawing.Point(3, 60);
			this.TxtPayee.Name = "TxtPayee";
			this.TxtPayee.Size = new System.Drawing.Size(232, 30);
			this.TxtPayee.TabIndex = 4;
			this.TxtPayee.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtPayee_KeyDown);
			// 
			// LblTitle
			// 
			this.LblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LblTitle.Font = new System.Drawing.Font("Segoe Condensed", 10F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline));
			this.LblTitle.Location = new System.Drawing.Point(3, 9);
			this.LblTitle.Name = "LblTitle";
			this.LblTitle.Size = new System.Drawing.Size(232, 24);
			this.LblTitle.Text = "Add Payee";
			this.LblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// colId
			// 
			this.colId.Text = "Id";
			this.colId.Width = 0;
			// 
			// ListPayees
			// 
			this.ListPayees.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ListPayees.Columns.Add(this.colPayee);
			this.ListPayees.Columns.Add(this.colId);
			this.ListPayees.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
			this.ListPayees.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.ListPayees.Location = new System.Drawing.Point(2, 3);
			this.ListPayees.Name = "ListPayees";
			this.ListPayees.Size = new System.Drawing.Size(230, 103);
			this.ListPayees.TabIndex = 7;
			this.ListPayees.View = System.Windows.Forms.View.Details;
			this.ListPayees.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListPayees_KeyDown);
			// 
			// mnuClose
			// 
			this.mnuClose.Text = "Close";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// mnuMenu
			// 
			this.mnuMenu.MenuItems.Add(this.mnuEdit);
			this.mnuMenu.MenuItems.Add(this.mnuDelete);
			this.mnuMenu.MenuItems.Add(this.MenuItem5);
			this.mnuMenu.MenuItems.Add(this.mnuClose);
			this.mnuMenu.Text = "Menu";
			// 
			// mnuEdit
			// 
			this.mnuEdit.Text = "Edit";
			this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Text = "Delete";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// MenuItem5
			// 
			this.MenuItem5.Text = "-";
			// 
			// mnuSave
			// 
			this.mnuSave.Text = "New";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			// 
			// MainMenu1
			// 
			this.MainMenu1.MenuItems.Add(this.mnuSave);
			this.MainMenu1.MenuItems.Add(this.mnuMenu);
			// 
			// LblName
			// 
			this.LblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LblName.Location = new System.Drawing.Point(3, 33);
			this.LblName.Name = "LblName";
			this.LblName.Size = new System.Drawing.Size(232, 24);
			this.LblName.Text = "Name:";
			// 
			// LblSub
			// 
			this.LblSub.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LblSub.Location = new System.Drawing.Point(3, 93);
			this.LblSub.Name = "LblSub";
			this.LblSub.Size = new System.Drawing.Size(232, 24);
			this.LblSub.Text = "Notes:";
			// 
			// panelEdit
			// 
			this.panelEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelEdit.Controls.Add(this.TxtNotes);
			this.panelEdit.Controls.Add(this.LblTitle);
			this.panelEdit.Controls.Add(this.LblSub);
			this.panelEdit.Controls.Add(this.LblName);
			this.panelEdit.Controls.Add(this.TxtPayee);
			this.panelEdit.Location = new System.Drawing.Point(0, 112);
			this.panelEdit.Name = "panelEdit";
			this.panelEdit.Size = new System.Drawing.Size(240, 154);
			this.panelEdit.Paint += new System.Windows.Forms.PaintEventHandler(this.panelEdit_Paint);
			// 
			// TxtNotes
			// 
			this.TxtNotes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TxtNotes.Location = new System.Drawing.Point(3, 120);
			this.TxtNotes.Name = "TxtNotes";
			this.TxtNotes.Size = new System.Drawing.Size(232, 30);
			this.TxtNotes.TabIndex = 16;
			// 
			// panelMain
			// 
			this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelMain.Controls.Add(this.ListPayees);
			this.panelMain.Location = new System.Drawing.Point(3, 3);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(235, 109);
			// 
			// frmPayee
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelEdit);
			this.Menu = this.MainMenu1;
			this.Name = "frmPayee";
			this.Text = "Payees";
			this.Activated += new System.EventHandler(this.frmPayee_Activated);
			this.Deactivate += new System.EventHandler(this.frmPayee_Deactivate);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPayee_Closing);
			this.Load += new System.EventHandler(this.frmPayee_Load);
			this.panelEdit.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
