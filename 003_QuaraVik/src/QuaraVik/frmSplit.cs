/*
 * Provides a dialog for dividing one transaction's amount across several categories or accounts,
 * shown as rows of a two-column grid (category drop-down, amount). The caller sets the account,
 * the transaction total and any existing split records before showing the form. Load clones the
 * split list and fills the grid, and grid events recompute the split and remaining totals on every
 * change. Done checks the rows, then publishes the accepted records, split total and adjust flag
 * and closes with OK. Closing refuses a Cancel result unless it came from the Cancel menu item.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using WeltaDor.WM.Controls;

namespace QuaraVik
{
	/// <summary>
	/// Form for splitting a transaction among categories and accounts.
	/// </summary>
	public class frmSplit : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each row is an OwnerDrawnListItem whose Tag holds the chosen category ID and whose
		/// SubItems[1] holds the amount text.
		/// </summary>
		private WeltaDor.WM.Controls.CustomGrid custListBox;
		private System.Windows.Forms.MenuItem mnuDone;
		private System.Windows.Forms.MenuItem mnuMenu;
		private System.Windows.Forms.MenuItem mnuAdd;
		private System.Windows.Forms.MenuItem mnuDelete;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mnuAdjust;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem mnuCancel;
		private System.Windows.Forms.Label lblRemaining;
		private System.Windows.Forms.Label LabelRemaining;
		private System.Windows.Forms.Label LblSplitTotal;
		private System.Windows.Forms.Label LabelSplitTotal;
		private System.Windows.Forms.Label LblTransTotal;
		private System.Windows.Forms.Label LabelTransTotal;

		//Main Menu
		private System.Windows.Forms.MainMenu mainMenu1;

		//Member variables
		private ArrayList _ArrayTxnSplit;
		/// <summary>
		/// Working list that Done rebuilds; it starts as a shallow clone of _ArrayTxnSplit on Load
		/// and replaces that list only when Done's checks all pass.
		/// </summary>
		private ArrayList _ArrayTxnSplitTemp;
		private int _TxnID;
		private int _AcctID;
		private string _AcctName;
		/// <summary>
		/// Compared with the split sum in Done and shown in the labels; Adjust Total overwrites it
		/// with the current split sum.
		/// </summary>
		private decimal _TxnTotal;
		private decimal _SplitTotal;
		/// <summary>
		/// Set to true by Adjust Total or by answering Yes to Done's mismatch prompt; nothing in
		/// this form sets it back to false.
		/// </summary>
		private bool _AdjustTotal;
		private System.Windows.Forms.Form _ParentForm;
		/// <summary>
		/// Set only by the Cancel menu item, so frmSplit_Closing can tell that Cancel apart from
		/// other ways of closing.
		/// </summary>
		private bool _CancelClicked;

		//Define Screen Height and Width
		private int SCREEN_HEIGHT = Screen.PrimaryScreen.WorkingArea.Height;
		/// <summary>
		/// Read once per instance; all layout in NewInitializeComponent is computed from this
		/// working area.
		/// </summary>
		private int SCREEN_WIDTH = Screen.PrimaryScreen.WorkingArea.Width;

		public frmSplit()
		{
			NewInitializeComponent();
		}

        /// <summary>
        /// Keeps the given parent form, then builds the same controls as the default constructor.
        /// </summary>
        public frmSplit(Form parentForm)
        {
            _ParentForm = parentForm;
            NewInitializeComponent();
        }

		#region event handler
		/// <summary>
		/// Selecting a value in the last row appends a fresh blank row, so there is always an empty
		/// row below. If the chosen row's amount is 0 and something remains, the remaining amount
		/// is filled in: with a total of 100 and 60 already split, the row gets "40.00". Any parse
		/// error is ignored and the row is left unchanged.
		/// </summary>
		private void custListBox_DropDownSelect(object sender, System.EventArgs e)
		{
			//If the last row is selected, then add a row
			if (custListBox.SelectedIndex == custListBox.Items.Count - 1)
			{
				AddRow();
			}
			try
			{
				//If amount is zero, fill in the remaining amount
				ListSubItem lstSubItem = (ListSubItem)custListBox.SelectedItem.SubItems[1];
				if (Convert.ToDecimal(lstSubItem.Text) == 0 && Convert.ToDecimal(lblRemaining.Text) > 0)
				{
					lstSubItem.Text = lblRemaining.Text; 
				}
			}
			catch (Exception) {}

			// Moves editing to the amount column after a category is picked.
			custListBox.SelectedColumn += 1; 
		}

		/// <summary>
		/// Keeps the total labels current while cells are edited.
		/// </summary>
		private void custListBox_ColumnChanged(object sender, System.EventArgs e)
		{
			CalculateTotal(); 
		}

		private void custListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CalculateTotal(); 
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuDone = new System.Windows.Forms.MenuItem();
			this.mnuMenu = new System.Windows.Forms.MenuItem();
			this.mnuAdd = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuAdjust = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnuCancel = new System.Windows.Forms.MenuItem();
			this.lblRemaining = new System.Windows.Forms.Label();
			this.LabelRemaining = new System.Windows.Forms.Label();
			this.LblSplitTotal = new System.Windows.Forms.Label();
			this.LabelSplitTotal = new System.Windows.Forms.Label();
			this.LblTransTotal = new System.Windows.Forms.Label();
			this.LabelTransTotal = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuDone);
			this.mainMenu1.MenuItems.Add(this.mnuMenu);

			// 
			// mnuDone
			// 
			this.mnuDone.Text = "Done";
			this.mnuDone.Click += new System.EventHandler(this.mnuDone_Click);
			// 
			// mnuMenu
			// 
			this.mnuMenu.MenuItems.Add(this.mnuAdd);
			this.mnuMenu.MenuItems.Add(this.mnuDelete);
			this.mnuMenu.MenuItems.Add(this.menuItem6);
			this.mnuMenu.MenuItems.Add(this.mnuAdjust);
			this.mnuMenu.MenuItems.Add(this.menuItem7);
			this.mnuMenu.MenuItems.Add(this.mnuCancel);
			this.mnuMenu.Text = "Menu";
			// 
			// mnuAdd
			// 
			this.mnuAdd.Text = "Add";
			this.mnuAdd.Click += new System.EventHandler(this.mnuAdd_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Text = "Delete";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "-";
			// 
			// mnuAdjust
			// 
			this.mnuAdjust.Text = "Adjust Total";
			this.mnuAdjust.Click += new System.EventHandler(this.mnuAdjust_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// mnuCancel
			// 
			this.mnuCancel.Text = "Cancel";
			this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
			// 
			// lblRemaining
			// 
			this.lblRemaining.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.lblRemaining.Location = new System.Drawing.Point(120, 244);
			this.lblRemaining.Name = "lblRemaining";
			this.lblRemaining.Size = new System.Drawing.Size(120, 22);
			this.lblRemaining.Text = "0.00";
			this.lblRemaining.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LabelRemaining
			// 
			this.LabelRemaining.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.LabelRemaining.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Regular);
			this.LabelRemaining.Location = new System.Drawing.Point(0, 244);
			this.LabelRemaining.Name = "LabelRemaining";
			this.LabelRemaining.Size = new System.Drawing.Size(121, 22);
			this.LabelRemaining.Text = "Remaining:";
			this.LabelRemaining.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LblSplitTotal
			// 
			this.LblSplitTotal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.LblSplitTotal.Location = new System.Drawing.Point(120, 222);
			this.LblSplitTotal.Name = "LblSplitTotal";
			this.LblSplitTotal.Size = new System.Drawing.Size(120, 22);
			this.LblSplitTotal.Text = "0.00";
			this.LblSplitTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LabelSplitTotal
			// 
			this.LabelSplitTotal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.LabelSplitTotal.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Regular);
			this.LabelSplitTotal.Location = new System.Drawing.Point(0, 222);
			this.LabelSplitTotal.Name = "LabelSplitTotal";
			this.LabelSplitTotal.Size = new System.Drawing.Size(121, 22);
			this.LabelSplitTotal.Text = "Split Total:";
			this.LabelSplitTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LblTransTotal
			// 
			this.LblTransTotal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.LblTransTotal.Location = new System.Drawing.Point(120, 200);
			this.LblTransTotal.Name = "LblTransTotal";
			this.LblTransTotal.Size = new System.Drawing.Size(120, 22);
			this.LblTransTotal.Text = "0.00";
			this.LblTransTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LabelTransTotal
			// 
			this.LabelTransTotal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.LabelTransTotal.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Regular);
			this.LabelTransTotal.Location = new System.Drawing.Point(0, 200);
			this.LabelTransTotal.Name = "LabelTransTotal";
			this.LabelTransTotal.Size = new System.Drawing.Size(121, 22);
			this.LabelTransTotal.Text = "Transaction Total:";
			this.LabelTransTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// frmSplit
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.LblTransTotal);
			this.Controls.Add(this.LabelTransTotal);
			this.Controls.Add(this.LblSplitTotal);
			this.Controls.Add(this.LabelSplitTotal);
			this.Controls.Add(this.lblRemaining);
			this.Controls.Add(this.LabelRemaining);
			this.Menu = this.mainMenu1;
			this.Name = "frmSplit";
			this.Text = "Split Transaction";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSplit_Closing);
			this.Load += new System.EventHandler(this.frmSplit_Load);
			this.Activated += new System.EventHandler(this.frmSplit_Activated);
			this.Deactivate += new System.EventHandler(this.frmSplit_Deactivate);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Builds the menu and sizes every control from the screen. The three captions stack upward
        /// from the bottom edge (Remaining, then Transaction Total, then Split Total), and the
        /// amount labels start at the Split Total row and run downward, so each value lines up with
        /// its caption. For a 240 x 266 area the captions are 120 wide at y 244, 222 and 200, the
        /// amounts are 235 wide and right-aligned, and the grid fills the top 200 pixels with
        /// columns of 160 and 65. Categories are queried here, during construction.
        /// </summary>
        private void NewInitializeComponent()
        {

            this.SuspendLayout();
            #region Main Menu
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuDone = new System.Windows.Forms.MenuItem();
            this.mnuMenu = new System.Windows.Forms.MenuItem();
            this.mnuAdd = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.mnuAdjust = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();

            this.mainMenu1.MenuItems.Add(this.mnuDone);
            this.mainMenu1.MenuItems.Add(this.mnuMenu);

            this.mnuDone.Text = "Done";
            this.mnuDone.Click += new System.EventHandler(this.mnuDone_Click);

            this.mnuMenu.MenuItems.Add(this.mnuAdd);
            this.mnuMenu.MenuItems.Add(this.mnuDelete);
            this.mnuMenu.MenuItems.Add(this.menuItem6);
            this.mnuMenu.MenuItems.Add(this.mnuAdjust);
            this.mnuMenu.MenuItems.Add(this.menuItem7);
            this.mnuMenu.MenuItems.Add(this.mnuCancel);
            this.mnuMenu.Text = "Menu";

            this.mnuAdd.Text = "Add";
            this.mnuAdd.Click += new System.EventHandler(this.mnuAdd_Click);

            this.mnuDelete.Text = "Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);

            this.menuItem6.Text = "-";

            this.mnuAdjust.Text = "Adjust Total";
            this.mnuAdjust.Click += new System.EventHandler(this.mnuAdjust_Click);

            this.menuItem7.Text = "-";

            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            #endregion

            #region Controls

            //Height of each row of labels
            int nRowHeight = 22;

            //Half the width of screen
            int nScrWidth = SCREEN_WIDTH / 2;

            //Rectangle for 3 labels
            Rectangle labelRect = new Rectangle(0, SCREEN_HEIGHT - nRowHeight, nScrWidth, nRowHeight);

            #region Label Remaining
            LabelRemaining = new System.Windows.Forms.Label();
            SetControl(this.LabelRemaining, labelRect, "Remaining:", true);
            this.LabelRemaining.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            #endregion

            labelRect.Offset(0, -nRowHeight);

            #region Label Transaction Total
            LabelTransTotal = new System.Windows.Forms.Label();
            SetControl(this.LabelTransTotal, labelRect, "Transaction Total:", true);
            this.LabelTransTotal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            #endregion

            labelRect.Offset(0, -nRowHeight);

            #region Label Split Total
            LabelSplitTotal = new System.Windows.Forms.Label();
            SetControl(this.LabelSplitTotal, labelRect, "Split Total:", true);
            this.LabelSplitTotal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            #endregion

            //Width of each label
            nScrWidth = SCREEN_WIDTH - 5;

            #region Label
            //Rectangle for the amount labels
            Rectangle amountRect = new Rectangle(0, LabelSplitTotal.Top, nScrWidth, nRowHeight);

            LblSplitTotal = new System.Windows.Forms.Label();
            SetControl(this.LblSplitTotal, amountRect, "0.00", true);
            this.LblSplitTotal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.LblSplitTotal.SendToBack();

            amountRect.Offset(0, nRowHeight);

            LblTransTotal = new System.Windows.Forms.Label();
            SetControl(this.LblTransTotal, amountRect, "0.00", true);
            this.LblTransTotal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.LblSplitTotal.SendToBack();

            amountRect.Offset(0, nRowHeight);

            lblRemaining = new System.Windows.Forms.Label();
            SetControl(this.lblRemaining, amountRect, "0.00", true);
            this.lblRemaining.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.LblSplitTotal.SendToBack();
            #endregion

            #region Custom Grid
            this.custListBox = new WeltaDor.WM.Controls.CustomGrid();
            this.custListBox.Bounds = new System.Drawing.Rectangle(0, 0, SCREEN_WIDTH, (SCREEN_HEIGHT - (nRowHeight * 3)));

            this.custListBox.SelectedIndexChanged += new System.EventHandler(this.custListBox_SelectedIndexChanged);
            this.custListBox.ColumnChanged += new System.EventHandler(this.custListBox_ColumnChanged);
            this.custListBox.DropDownSelect += new System.EventHandler(this.custListBox_DropDownSelect);

            //Columns of Custom Grid
            ArrayList arrCat = new ArrayList();
            GetCategories(arrCat);
            ColHeader colItem = new ColHeader("col1", ColHeader.ColumnTypeConstants.DropDown, HorizontalAlignment.Left, (this.custListBox.Width * 2) / 3);
            colItem.DropDownList = arrCat;
            custListBox.Columns.Add(colItem);
            custListBox.Columns.Add(new ColHeader("col2", ColHeader.ColumnTypeConstants.Number, HorizontalAlignment.Right, custListBox.Width - colItem.Width - 15));

            this.custListBox.Parent = this;

            //Screen properties
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            #endregion

            #endregion

            #region Event handlers
            this.Menu = this.mainMenu1;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSplit_Closing);
            this.Load += new System.EventHandler(this.frmSplit_Load);
            this.Activated += new System.EventHandler(this.frmSplit_Activated);
            this.Deactivate += new System.EventHandler(this.frmSplit_Deactivate);
            #endregion

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Places the control on this form and sets its text unless the text is empty. When
        /// bAlignRight is true the control is cast to Label, so only labels may be passed with that
        /// flag.
        /// </summary>
        private void SetControl(System.Windows.Forms.Control ctrl, System.Drawing.Rectangle rect, string text, bool bAlignRight)
        {
            ctrl.Bounds = rect;
            ctrl.Parent = this;
            if (!text.Equals(""))
            {
                ctrl.Text = text;
            }
            if (bAlignRight)
            {
                ((System.Windows.Forms.Label)ctrl).TextAlign = System.Drawing.ContentAlignment.TopRight;
            }
        }

		/// <summary>
		/// Reports to Program that this form is losing activation; Activated reports the opposite.
		/// </summary>
		private void frmSplit_Deactivate(object sender, System.EventArgs e)
		{
			Program.LeavingForm(this);
		}

		private void frmSplit_Activated(object sender, System.EventArgs e)
		{
			Program.ArrivingForm(this) ;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Fills listItems with one drop-down entry per category or account row from the data
		/// manager, with its TxnCatID stored in Tag. Done compares these tags with AcctID, so
		/// accounts and categories are treated as one ID space. On failure a message is shown and
		/// the list keeps whatever was added; the reader and manager are released in every case.
		/// </summary>
		private void GetCategories(ArrayList listItems)
		{
			System.Data.SqlServerCe.SqlCeDataReader reader = null; 
			QuaraVik.DataMgr.TxnCategory catMgr = null;

			try
			{
				catMgr = new QuaraVik.DataMgr.TxnCategory();
				if (!catMgr.GetCategoryNAccounts(ref reader, ""))
				{
					MessageBox.Show("Error in loading category.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return;
				}

				string initialText = "";
				listItems.Clear();
				while (reader.Read())
				{
					string txnCatName = (string)reader["TxnCatName"];
					int txnCatID = Convert.ToInt32(reader["TxnCatID"]);
					int parentTxnCatID = Convert.ToInt32(reader["ParentTxnCatID"]);
					OwnerDrawnListItem uniDrwLstItem = new OwnerDrawnListItem((parentTxnCatID == 0) ? txnCatName : initialText + txnCatName, -1);
					uniDrwLstItem.Tag = txnCatID; 
					listItems.Add(uniDrwLstItem);
				}		
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				if (reader != null && !reader.IsClosed) reader.Close();
				if (catMgr != null) catMgr.Dispose(); 
			}
		}

		#region User functions
		/// <summary>
		/// Set or Get the Transaction ID
		/// </summary>
		internal int TxnID
		{
			get
			{
				return _TxnID;
			}
			set
			{
				this._TxnID = value;
			}
		}

		/// <summary>
		/// Set or Get the Account ID
		/// </summary>
		internal int AcctID
		{
			get
			{
				return _AcctID;
			}
			set
			{
				this._AcctID = value;
			}
		}

		/// <summary>
		/// Set or Get the Account Name
		/// </summary>
		internal string AcctName
		{
			get
			{
				return _AcctName;
			}
			set
			{
				this._AcctName = value;
				// Setting the account name also sets the window title to "Split - [name]".
				this.Text = string.Format("Split - [{0}]", value);
			}
		}

		/// <summary>
		/// Set or Get the Transaction total amount
		/// </summary>
		internal decimal TxnTotal
		{
			get
			{
				return _TxnTotal;
			}
			set
			{
				this._TxnTotal = value;
			}
		}

		/// <summary>
		/// Set or Get the Transaction Split
		/// </summary>
		internal ArrayList ArrayTxnSplit
		{
			get
			{
				return _ArrayTxnSplit;
			}
			set
			{
				this._ArrayTxnSplit = value;
			}
		}

		/// <summary>
		/// Set or Get the adjust total flag
		/// </summary>
		internal bool AdjustTotal
		{
			get
			{
				return _AdjustTotal;
			}
			set
			{
				this._AdjustTotal = value;
			}
		}

		/// <summary>
		/// Set or Get the Split total amount
		/// </summary>
		internal decimal SplitTotal
		{
			get
			{
				return _SplitTotal;
			}
			set
			{
				this._SplitTotal = value;
			}
		}
		#endregion
		
		#region Menu Event handlers
		/// <summary>
		/// Rebuilds the split list from the grid and accepts it only when every kept row has a
		/// category other than the split account, no category appears twice and the kept amounts
		/// sum to a non-zero value.
		/// </summary>
		private void mnuDone_Click(object sender, System.EventArgs e)
		{
			//Check to make sure the split totals match
			decimal curTotal = 0;
			_ArrayTxnSplitTemp.Clear();
			foreach(OwnerDrawnListItem odItem in custListBox.Items)
			{
				//if id is valid, write the entry to the list
				QuaraVik.DataMgr.TxnSplitRecord sr = new QuaraVik.DataMgr.TxnSplitRecord();
				// Rows without a Tag count as category 0, which the next check treats as blank.
				sr.TxnCatID = Convert.ToInt32(((odItem.Tag != null) ? odItem.Tag : 0));
				sr.TxnCatName = odItem.Text.Trim();
				sr.Amount = Convert.ToDecimal(odItem.SubItems[1].ToString());
				sr.Notes = string.Empty; 
				// Rows with no category (no Tag, or Tag 0) or a zero amount are left out of the saved
				// split and the total, so a blank row left at the bottom never blocks Done.
				if (odItem.Tag != null && sr.TxnCatID != 0 && sr.Amount != 0)
				{
					// If the transfer account is the same account as the one the transaction is being split in, inform the
					// user and exit.
					if (sr.TxnCatID.Equals(_AcctID))
					{	
						MessageBox.Show("Can't transfer to the same account. Please select a different account or category!", "Split", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1); 
						custListBox.SelectedItem = odItem;
						return;
					}

					//Check to see if the account is selected twice
					int currItem = custListBox.Items.IndexOf(odItem); 
					// Only later rows are scanned, so each duplicate pair is caught once, at its
					// earlier row. A later row with the same category but a zero amount still
					// counts as a duplicate.
					for (int i = currItem + 1; i < custListBox.Items.Count; i++)
					{
						if (odItem.Tag.Equals(((OwnerDrawnListItem)custListBox.Items[i]).Tag))
						{
							MessageBox.Show(
								string.Format("'{0}' was selected more than once! Please correct that before you proceed!", ((OwnerDrawnListItem)custListBox.Items[i]).Text.Trim()),
								"Split", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							custListBox.SelectedItem = odItem;
							return;
						}
					}

					_ArrayTxnSplitTemp.Add(sr);
					curTotal += sr.Amount; 
				}
			}

			//check to make sure the split total is not zero
			string strMessage = string.Empty; 
			// A net zero also fails here: amounts of 50 and -50 are rejected together.
			if ( curTotal == 0 )
			{
				strMessage = "Split total can't be zero! Please enter an amount for atleast one split!";
				MessageBox.Show(strMessage, "Split", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}

			//if split total and transaction total don't match, prompt the user whether or not to adjust the transaction amount
			if (curTotal != _TxnTotal)
			{
				// With a total of 100 and splits summing to 90 the user is asked; No still
				// finishes with OK and leaves the flag as it was.
				strMessage = "Split total does not match with transaction amount. Do you want to adjust transaction amount?";
				if (MessageBox.Show(strMessage, "Split", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes )
				{
					_AdjustTotal = true; 
				}
			}

			//If everything went well, set the split total amount
			_SplitTotal = curTotal;

			//Update the Split ArrayList
			_ArrayTxnSplit = _ArrayTxnSplitTemp;

			// Setting OK closes the modal dialog; frmSplit_Closing lets it through because it is
			// not Cancel.
			this.DialogResult = DialogResult.OK; 
		}

		private void mnuAdd_Click(object sender, System.EventArgs e)
		{
			AddRow();
			custListBox.Refresh(); 
		}

		/// <summary>
		/// A blank row has empty text, amount "0" and Tag 0, which is exactly what Done skips.
		/// Delete is enabled once there is more than one row.
		/// </summary>
		private void AddRow()
		{
			OwnerDrawnListItem odItem = new OwnerDrawnListItem("", -1);
			odItem.SubItems.Add(new ListSubItem("0")); 
			odItem.Tag = 0; 
			custListBox.Items.Add(odItem);
			if (custListBox.Items.Count > 1)
			{
				mnuDelete.Enabled = true; 
			}
		}

		/// <summary>
		/// At least one row always remains. After a removal the first row is selected and the
		/// totals are recomputed, and Delete is disabled when a single row is left.
		/// </summary>
		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			if (custListBox.Items.Count > 1)
			{
				custListBox.Items.Remove(custListBox.SelectedItem);
				custListBox.Refresh();
			    custListBox.SelectedIndex = 0; 
				CalculateTotal(); 
			}
			if (custListBox.Items.Count == 1)
			{
				mnuDelete.Enabled = false; 
			}

		}

		/// <summary>
		/// Sums the amount column of every row, including rows with no category, unlike Done. With
		/// a total of 100 and rows of 30 and 45, the labels show 75.00 and 25.00. Adjust Total is
		/// enabled only while the sum is non-zero.
		/// </summary>
		private void CalculateTotal()
		{
			decimal amt = 0;
			foreach (OwnerDrawnListItem odItem in custListBox.Items)
			{
				amt += Convert.ToDecimal(odItem.SubItems[1].ToString());
			}
						
			LblSplitTotal.Text = amt.ToString("N");
			lblRemaining.Text = (_TxnTotal - amt).ToString("N");
			if ( amt == 0 )
			{
				mnuAdjust.Enabled = false; 
			}
			else
			{
				mnuAdjust.Enabled = true; 
			}
		}

		/// <summary>
		/// Takes the freshly computed split sum as the new transaction total by parsing the Split
		/// Total label back, so remaining becomes 0.00; with splits of 75 the transaction total
		/// becomes 75.00.
		/// </summary>
		private void mnuAdjust_Click(object sender, System.EventArgs e)
		{
			CalculateTotal();
			_AdjustTotal = true; 
			_TxnTotal = Convert.ToDecimal(LblSplitTotal.Text);
			lblRemaining.Text = string.Format("{0,4:F}", 0);
			LblTransTotal.Text = _TxnTotal.ToString("N");
		}

		private void mnuCancel_Click(object sender, System.EventArgs e)
		{
			_CancelClicked = true;
			// Setting DialogResult closes the dialog; the flag set just before lets Closing allow
			// it.
			DialogResult = DialogResult.Cancel; 
		}

		/// <summary>
		/// A missing split list becomes an empty one so LoadRecord can read Count. The working copy
		/// is a shallow clone, so both lists hold the same record objects.
		/// </summary>
		private void frmSplit_Load(object sender, System.EventArgs e)
		{
			//Setup the temporary Split Transaction ArrayList
			if (_ArrayTxnSplit == null)
			{
				_ArrayTxnSplit = new ArrayList();
			}
			_ArrayTxnSplitTemp = (ArrayList)_ArrayTxnSplit.Clone(); 

			//Load the transaction record
			LoadRecord();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Turns each split record into a grid row (name, amount text, category ID in Tag) and
		/// shows the totals. With no records, one blank row is added so the grid is never empty,
		/// and the first row is selected. Returns false after showing a message if anything throws.
		/// </summary>
		private bool LoadRecord()
		{
			try
			{
				decimal amt = 0; 
				custListBox.Items.Clear(); 

				QuaraVik.DataMgr.TxnSplitRecord sr;
				WeltaDor.WM.Controls.OwnerDrawnListItem uniDrwLstItem;
				if (_ArrayTxnSplit.Count > 0)
				{
					for (int i = 0; i < _ArrayTxnSplit.Count; i++)
					{
						sr = (QuaraVik.DataMgr.TxnSplitRecord)_ArrayTxnSplit[i];

						uniDrwLstItem = new OwnerDrawnListItem(sr.TxnCatName, -1);
						uniDrwLstItem.SubItems.Add(new ListSubItem(sr.Amount.ToString())); 
						uniDrwLstItem.Tag = sr.TxnCatID; 
						custListBox.Items.Add(uniDrwLstItem);
						amt += sr.Amount; 
					}
				}
				LblSplitTotal.Text = amt.ToString("N");
				lblRemaining.Text = (_TxnTotal - amt).ToString("N");
				LblTransTotal.Text = _TxnTotal.ToString("N");
				if ( amt == 0 )
				{
					mnuAdjust.Enabled = false; 
				}
				if (custListBox.Items.Count < 1)
				{
					AddRow();
					mnuDelete.Enabled = false;
				}
				custListBox.SelectedIndex = 0; 
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1); 
        		return false; 
			}
			return true; 
		}
		#endregion

		/// <summary>
		/// A close that arrives with DialogResult Cancel but without the Cancel menu is refused, so
		/// the form stays open until Done or Cancel is chosen.
		/// </summary>
		private void frmSplit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if ( DialogResult == DialogResult.Cancel && !_CancelClicked)
			{
				e.Cancel = true; 
			}
		}

	}
}
