/*
 * Shows one account's transactions as a register in a ListView, with a running balance label
 * beneath it, and handles add, edit, delete, cleared toggling, date filtering, sorting, purging,
 * reconciling, import and export. LoadAllTransactions rebuilds the whole list: GetBalanceAsOf
 * first fills the balance fields and the label. Then a synthetic balance row tagged "-1" is placed
 * at the start for ascending order or at the end for descending order. Later edits patch the list
 * and lblTotal in place instead of reloading. A hidden ticks column lets GetItemLocation keep new
 * or moved rows in date order, and _IsDirty records that the database changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Data.SqlServerCe;

namespace QuaraVik
{
	/// <summary>
	/// Summary description for frmTransSummary.
	/// </summary>
	public class frmTransSummary : System.Windows.Forms.Form
	{
		#region Declaration
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.MenuItem mnuMenu;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.MenuItem mnuTransEdit;
		private System.Windows.Forms.Label lblTotalLabel;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.MenuItem mnuAccounts;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuCategories;
		private System.Windows.Forms.MenuItem mnuPayees;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuFilter;
		private System.Windows.Forms.MenuItem mnuView;
		private System.Windows.Forms.MenuItem mnuReports;
		private System.Windows.Forms.MenuItem mnuScheduledTransfers;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnuQuaraVik;
		private System.Windows.Forms.MenuItem mnuRecalculate;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuPassword;
		private System.Windows.Forms.MenuItem mnuSettings;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem mnuOptions;
		private System.Windows.Forms.MenuItem mnuSort;
		private System.Windows.Forms.MenuItem mnuAsc;
		private System.Windows.Forms.MenuItem mnuDesc;
		private System.Windows.Forms.MenuItem mnuShow;
		private System.Windows.Forms.MenuItem mnuShowCurrent;
		private System.Windows.Forms.MenuItem mnuShowCleared;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem mnuImport;
		private System.Windows.Forms.MenuItem mnuExport;
		private System.Windows.Forms.MenuItem mnuReconcile;
		private System.Windows.Forms.MenuItem mnuPurge;
		private System.Windows.Forms.MenuItem mnuPurgeAllCleared;
		private System.Windows.Forms.MenuItem mnuPurgeBefore;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem mnuTransDelete;

		/// <summary>
		/// Indexes into each item's SubItems. Only Date, Ref / Payee and Amount get columns, so
		/// COL_ISCHILD and COL_DATEVALUE hold hidden values: the split-child flag as "True"/"False"
		/// and the date as DateTime ticks, which are used for ordering.
		/// </summary>
		const int COL_DATE = 0;
		const int COL_PAYEE = 1;
		const int COL_AMOUNT = 2;
		const int COL_ISCHILD = 3;
		const int COL_DATEVALUE = 4;
		/// <summary>
		/// These image indexes double as status ids. ClearTransaction writes them to the database
		/// as the new status, and LoadAllTransactions maps StatusID 0 to unchecked and any other
		/// value to checked.
		/// </summary>
		const int IMG_UNCHECKED = 0;
		const int IMG_CHECKED = 1;
		const int DATE_COL_WIDTH = 67;

		/// <summary>
		/// Read once when the form is built; NewInitializeComponent sizes the list and balance
		/// labels from these values.
		/// </summary>
		private int SCREEN_HEIGHT = Screen.PrimaryScreen.WorkingArea.Height;
		private int SCREEN_WIDTH = Screen.PrimaryScreen.WorkingArea.Width;
		private Color LETTER_BORDER_COLOR = Color.DarkGray;
		private Color LETTER_BACK_COLOR = Color.Salmon;

		/// <summary>
		/// Account whose register this is. GetModifiedRecord also compares it with a record's
		/// TxnCatID and with split lines, so transfers into this account appear here too.
		/// </summary>
		int _AcctID;
		int _AcctGrpId;
		string _AcctName;
		/// <summary>
		/// Starts from the shared Program.TransSort, and ChangeSorting writes any change back, so a
		/// register opened later gets the same order.
		/// </summary>
		SortType _SortType = Program.TransSort;
		Form _ParentForm = null;
		bool _IsDirty = false;
		/// <summary>
		/// Set by GetBalanceAsOf. _BeginingBal is the balance up to the day before _StartDate, and
		/// _CurrentBal is the balance over all transactions. Both use either current or cleared
		/// figures, depending on Program.ShowCurrentBalance.
		/// </summary>
		decimal _OpeningBal;
		decimal _BeginingBal = 0;
		decimal _CurrentBal;
		/// <summary>
		/// frmTransSummary_Load reloads the list only while this is true and then clears it, so a
		/// caller can set it to force a reload on the next load.
		/// </summary>
		bool _ReloadTrans = true;
		bool _ShowAllTransactions = false;
		/// <summary>
		/// Default filter window runs from 30 days ago to one year ahead; frmTransSummary_Load
		/// resets both dates to this window again.
		/// </summary>
		DateTime _StartDate = DateTime.Now.Subtract(new TimeSpan(30, 0, 0, 0));
		DateTime _EndDate = DateTime.Now.AddYears(1);
		string _ShortDateFormat = RegistryRead.GetTransDateFormat();
		/// <summary>
		/// Detail form created on the first add or edit and then reused: later calls only reset
		/// TxnID, AcctID and AcctName on it.
		/// </summary>
		frmTransDetail TransEdit = null;
		
		#endregion

		#region Windows Generated Code		

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTransSummary));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuMenu = new System.Windows.Forms.MenuItem();
			this.mnuFilter = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuTransEdit = new System.Windows.Forms.MenuItem();
			this.mnuTransDelete = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuView = new System.Windows.Forms.MenuItem();
			this.mnuAccounts = new System.Windows.Forms.MenuItem();
			this.mnuPayees = new System.Windows.Forms.MenuItem();
			this.mnuCategories = new System.Windows.Forms.MenuItem();
			this.mnuScheduledTransfers = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuReports = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuSort = new System.Windows.Forms.MenuItem();
			this.mnuAsc = new System.Windows.Forms.MenuItem();
			this.mnuDesc = new System.Windows.Forms.MenuItem();
			this.mnuShow = new System.Windows.Forms.MenuItem();
			this.mnuShowCurrent = new System.Windows.Forms.MenuItem();
			this.mnuShowCleared = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuImport = new System.Windows.Forms.MenuItem();
			this.mnuExport = new System.Windows.Forms.MenuItem();
			this.mnuQuaraVik = new System.Windows.Forms.MenuItem();
			this.mnuRecalculate = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuPassword = new System.Windows.Forms.MenuItem();
			this.mnuSettings = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.lblTotal = new System.Windows.Forms.Label();
			this.lblTotalLabel = new System.Windows.Forms.Label();
			this.listView1 = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.mnuReconcile = new System.Windows.Forms.MenuItem();
			this.mnuPurge = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuNew);
			this.mainMenu1.MenuItems.Add(this.mnuMenu);
			// 
			// mnuNew
			// 
			this.mnuNew.Text = "New";
			this.mnuNew.Click += new System.EventHandler(this.Open2AddTrans);
			// 
			// mnuMenu
			// 
			this.mnuMenu.MenuItems.Add(this.mnuFilter);
			this.mnuMenu.MenuItems.Add(this.menuItem2);
			this.mnuMenu.MenuItems.Add(this.mnuTransEdit);
			this.mnuMenu.MenuItems.Add(this.mnuTransDelete);
			this.mnuMenu.MenuItems.Add(this.menuItem1);
			this.mnuMenu.MenuItems.Add(this.mnuView);
			this.mnuMenu.MenuItems.Add(this.mnuOptions);
			this.mnuMenu.MenuItems.Add(this.mnuQuaraVik);
			this.mnuMenu.MenuItems.Add(this.menuItem4);
			this.mnuMenu.MenuItems.Add(this.mnuExit);
			this.mnuMenu.Text = "Menu";
			// 
			// mnuFilter
			// 
			this.mnuFilter.Text = "Filter";
			this.mnuFilter.Click += new System.EventHandler(this.mnuFilter_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// mnuTransEdit
			// 
			this.mnuTransEdit.Text = "&Edit";
			this.mnuTransEdit.Click += new System.EventHandler(this.Open2EditTrans);
			// 
			// mnuTransDelete
			// 
			this.mnuTransDelete.Text = "&Delete";
			this.mnuTransDelete.Click += new System.EventHandler(this.DeleteTrans);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// mnuView
			// 
			this.mnuView.MenuItems.Add(this.mnuAccounts);
			this.mnuView.MenuItems.Add(this.mnuPayees);
			this.mnuView.MenuItems.Add(this.mnuCategories);
			this.mnuView.MenuItems.Add(this.mnuScheduledTransfers);
			this.mnuView.MenuItems.Add(this.menuItem3);
			this.mnuView.MenuItems.Add(this.mnuReports);
			this.mnuView.Text = "&View";
			// 
			// mnuAccounts
			// 
			this.mnuAccounts.Text = "&Accounts";
			this.mnuAccounts.Click += new System.EventHandler(this.mnuAccounts_Click);
			// 
			// mnuPayees
			// 
			this.mnuPayees.Text = "&Payees";
			this.mnuPayees.Click += new System.EventHandler(this.mnuPayees_Click);
			// 
			// mnuCategories
			// 
			this.mnuCategories.Text = "&Categories";
			this.mnuCategories.Click += new System.EventHandler(this.mnuCategories_Click);
			// 
			// mnuScheduledTransfers
			// 
			this.mnuScheduledTransfers.Text = "&Scheduled Transfers";
			this.mnuScheduledTransfers.Click += new System.EventHandler(this.mnuScheduledTransfers_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// mnuReports
			// 
			this.mnuReports.Text = "&Reports";
			// 
			// mnuOptions
			// 
			this.mnuOptions.MenuItems.Add(this.mnuSort);
			this.mnuOptions.MenuItems.Add(this.mnuShow);
			this.mnuOptions.MenuItems.Add(this.menuItem10);
			this.mnuOptions.MenuItems.Add(this.mnuReconcile);
			this.mnuOptions.MenuItems.Add(this.mnuPurge);
			this.mnuOptions.MenuItems.Add(this.menuItem7);
			this.mnuOptions.MenuItems.Add(this.mnuImport);
			this.mnuOptions.MenuItems.Add(this.mnuExport);
			this.mnuOptions.Text = "&Options";
			// 
			// mnuSort
			// 
			this.mnuSort.MenuItems.Add(this.mnuAsc);
			this.mnuSort.MenuItems.Add(this.mnuDesc);
			this.mnuSort.Text = "Sor&t";
			// 
			// mnuAsc
			// 
			this.mnuAsc.Checked = true;
			this.mnuAsc.Text = "&Asc";
			// 
			// mnuDesc
			// 
			this.mnuDesc.Text = "&Desc";
			// 
			// mnuShow
			// 
			this.mnuShow.MenuItems.Add(this.mnuShowCurrent);
			this.mnuShow.MenuItems.Add(this.mnuShowCleared);
			this.mnuShow.Text = "&Show";
			// 
			// mnuShowCurrent
			// 
			this.mnuShowCurrent.Checked = true;
			this.mnuShowCurrent.Text = "&Current Balance";
			// 
			// mnuShowCleared
			// 
			this.mnuShowCleared.Text = "Cleare&d Balance";
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "-";
			// 
			// mnuImport
			// 
			this.mnuImport.Text = "&Import...";
			// 
			// mnuExport
			// 
			this.mnuExport.Text = "&Export...";
			// 
			// mnuQuaraVik
			// 
			this.mnuQuaraVik.MenuItems.Add(this.mnuRecalculate);
			this.mnuQuaraVik.MenuItems.Add(this.menuItem5);
			this.mnuQuaraVik.MenuItems.Add(this.mnuPassword);
			this.mnuQuaraVik.MenuItems.Add(this.mnuSettings);
			this.mnuQuaraVik.MenuItems.Add(this.menuItem6);
			this.mnuQuaraVik.MenuItems.Add(this.mnuHelp);
			this.mnuQuaraVik.MenuItems.Add(this.mnuAbout);
			this.mnuQuaraVik.Text = "&QuaraVik";
			// 
			// mnuRecalculate
			// 
			this.mnuRecalculate.Text = "Verify Data";
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
			// 
			// mnuPassword
			// 
			this.mnuPassword.Text = "Change &Password";
			// 
			// mnuSettings
			// 
			this.mnuSettings.Text = "&Settings";
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "-";
			// 
			// mnuHelp
			// 
			this.mnuHelp.Text = "&Help";
			// 
			// mnuAbout
			// 
			this.mnuAbout.Text = "&About";
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Text = "E&xit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// lblTotal
			// 
			this.lblTotal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.lblTotal.Location = new System.Drawing.Point(120, 244);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(120, 22);
			this.lblTotal.Text = "0.00";
			this.lblTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalLabel
			// 
			this.lblTotalLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.lblTotalLabel.Location = new System.Drawing.Point(2, 244);
			this.lblTotalLabel.Name = "lblTotalLabel";
			this.lblTotalLabel.Size = new System.Drawing.Size(112, 22);
			this.lblTotalLabel.Text = "Current Balance";
			// 
			// listView1
			// 
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(240, 244);
			this.listView1.SmallImageList = this.imageList1;
			this.listView1.TabIndex = 2;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
			// 
			// imageList1
			// 
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			// 
			// mnuReconcile
			// 
			this.mnuReconcile.Text = "Reconcile...";
			// 
			// mnuPurge
			// 
			this.mnuPurge.Text = "Purge...";
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// frmTransSummary
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.lblTotal);
			this.Controls.Add(this.lblTotalLabel);
			this.Controls.Add(this.listView1);
			this.Menu = this.mainMenu1;
			this.Name = "frmTransSummary";
			this.Text = "Register";
			this.Activated += new System.EventHandler(this.frmTransSummary_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTransSummary_Closing);
			this.Load += new System.EventHandler(this.frmTransSummary_Load);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Shows the schedule list for this account. IsDirty is read before Close and Dispose, so
		/// the value is still available. When schedules are due to be checked or the list changed,
		/// Program.CheckSchedules runs and the register reloads so it reflects what that call did.
		/// </summary>
		private void mnuScheduledTransfers_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			frmScheduleSummary ScheduleSummary = new frmScheduleSummary(this, _AcctID);
			Program.ShowForm(this, ScheduleSummary);

			bool isDirty = ScheduleSummary.IsDirty;
			ScheduleSummary.Close();
			ScheduleSummary.Dispose();

			if(Program.CheckForSchedules || isDirty)
			{
				Program.CheckSchedules(this);
				LoadAllTransactions();
			}
		}

		/// <summary>
		/// Builds the menus, wires all handlers, and lays controls out against the screen working
		/// area. mnuFilter's check comes from the registry. mnuAsc and mnuDesc follow _SortType,
		/// whose field initializer has already run. With a working height of 268, both labels sit
		/// at y 246 and the list is 246 high. lblTotal reuses the caption's rectangle but is
		/// widened to SCREEN_WIDTH minus 15 and sent to the back, so the caption covers its left
		/// end and the right-aligned total shows. Column widths are read from registry strings
		/// through Convert.ToInt16.
		/// </summary>
		private void NewInitializeComponent()
		{
			//
			// Required for Windows Form Designer support
			//
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTransSummary));
			this.SuspendLayout();
			//
			// mainMenu1
			//
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuMenu = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuTransEdit = new System.Windows.Forms.MenuItem();
			this.mnuTransDelete = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuPayees = new System.Windows.Forms.MenuItem();
			this.mnuCategories = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuAccounts = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuFilter = new System.Windows.Forms.MenuItem();
			this.mnuView = new System.Windows.Forms.MenuItem();
			this.mnuReports = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuScheduledTransfers = new System.Windows.Forms.MenuItem();
			this.mnuQuaraVik = new System.Windows.Forms.MenuItem();
			this.mnuRecalculate = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuPassword = new System.Windows.Forms.MenuItem();
			this.mnuSettings = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuSort = new System.Windows.Forms.MenuItem();
			this.mnuAsc = new System.Windows.Forms.MenuItem();
			this.mnuDesc = new System.Windows.Forms.MenuItem();
			this.mnuShow = new System.Windows.Forms.MenuItem();
			this.mnuShowCurrent = new System.Windows.Forms.MenuItem();
			this.mnuShowCleared = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuImport = new System.Windows.Forms.MenuItem();
			this.mnuExport = new System.Windows.Forms.MenuItem();
			this.mnuReconcile = new System.Windows.Forms.MenuItem();
			this.mnuPurge = new System.Windows.Forms.MenuItem();
			this.mnuPurgeAllCleared = new System.Windows.Forms.MenuItem();
			this.mnuPurgeBefore = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.Add(this.mnuNew);
			this.mainMenu1.MenuItems.Add(this.mnuMenu);
			//
			// mnuNew
			//
			this.mnuNew.Text = "New";
			this.mnuNew.Click += new System.EventHandler(this.Open2AddTrans);
			//
			// mnuMenu
			//
			this.mnuMenu.MenuItems.Add(this.mnuFilter);
			this.mnuMenu.MenuItems.Add(this.menuItem2);
			this.mnuMenu.MenuItems.Add(this.mnuTransEdit);
			this.mnuMenu.MenuItems.Add(this.mnuTransDelete);
			this.mnuMenu.MenuItems.Add(this.menuItem1);
			this.mnuMenu.MenuItems.Add(this.mnuView);
			this.mnuMenu.MenuItems.Add(this.mnuOptions);
			this.mnuMenu.MenuItems.Add(this.mnuQuaraVik);
			this.mnuMenu.MenuItems.Add(this.menuItem4);
			this.mnuMenu.MenuItems.Add(this.mnuExit);
			this.mnuMenu.Text = "Menu";
			//
			// mnuFilter
			//
			this.mnuFilter.Text = "Filter";
			this.mnuFilter.Checked = RegistryRead.IsFilterSet();
			this.mnuFilter.Click += new System.EventHandler(this.mnuFilter_Click);
			//
			// menuItem2
			//
			this.menuItem2.Text = "-";
			//
			// mnuTransEdit
			//
			this.mnuTransEdit.Text = "&Edit";
			this.mnuTransEdit.Click += new System.EventHandler(this.Open2EditTrans);
			//
			// mnuTransDelete
			//
			this.mnuTransDelete.Text = "&Delete";
			this.mnuTransDelete.Click += new System.EventHandler(this.DeleteTrans);
			//
			// menuItem1
			//
			this.menuItem1.Text = "-";
			//
			// mnuPayees
			//
			this.mnuPayees.Text = "&Payees";
			this.mnuPayees.Click += new System.EventHandler(this.mnuPayees_Click);
			//
			// mnuCategories
			//
			this.mnuCategories.Text = "&Categories";
			this.mnuCategories.Click += new System.EventHandler(this.mnuCategories_Click);
			//
			// menuItem4
			//
			this.menuItem4.Text = "-";
			//
			// mnuAccounts
			//
			this.mnuAccounts.Text = "&Accounts";
			this.mnuAccounts.Click += new System.EventHandler(this.mnuAccounts_Click);
			//
			// mnuExit
			//
			this.mnuExit.Text = "E&xit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			//
			// mnuView
			//
			this.mnuView.MenuItems.Add(this.mnuAccounts);
			this.mnuView.MenuItems.Add(this.mnuPayees);
			this.mnuView.MenuItems.Add(this.mnuCategories);
			this.mnuView.MenuItems.Add(this.mnuScheduledTransfers);
			this.mnuView.MenuItems.Add(this.menuItem3);
			this.mnuView.MenuItems.Add(this.mnuReports);
			this.mnuView.Text = "&View";
			//
			// mnuReports
			//
			this.mnuReports.Text = "&Reports";
			this.mnuReports.Click += new System.EventHandler(this.mnuReports_Click);
			//
			// menuItem3
			//
			this.menuItem3.Text = "-";
			//
			// mnuScheduledTransfers
			//
			this.mnuScheduledTransfers.Text = "&Scheduled Transfers";
			this.mnuScheduledTransfers.Click += new System.EventHandler(this.mnuScheduledTransfers_Click);
			//
			// mnuQuaraVik
			//
			this.mnuQuaraVik.MenuItems.Add(this.mnuRecalculate);
			this.mnuQuaraVik.MenuItems.Add(this.menuItem5);
			this.mnuQuaraVik.MenuItems.Add(this.mnuPassword);
			this.mnuQuaraVik.MenuItems.Add(this.menuItem6);
			this.mnuQuaraVik.MenuItems.Add(this.mnuHelp);
			this.mnuQuaraVik.MenuItems.Add(this.mnuAbout);
			this.mnuQuaraVik.Text = "&QuaraVik";
			//
			// mnuRecalculate
			//
			this.mnuRecalculate.Text = "Verify Database";
			this.mnuRecalculate.Click += new System.EventHandler(this.mnuRecalculate_Click);
			//
			// menuItem5
			//
			this.menuItem5.Text = "-";
			//
			// mnuPassword
			//
			this.mnuPassword.Text = "Change &Password";
			this.mnuPassword.Click += new System.EventHandler(this.mnuPassword_Click);
			//
			// mnuSettings
			//
			this.mnuSettings.Text = "&Settings";
			this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
			//
			// menuItem6
			//
			this.menuItem6.Text = "-";
			//
			// mnuHelp
			//
			this.mnuHelp.Text = "&Help";
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			//
			// mnuAbout
			//
			this.mnuAbout.Text = "&About";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			//
			// mnuOptions
			//
			this.mnuOptions.MenuItems.Add(this.mnuSort);
			this.mnuOptions.MenuItems.Add(this.mnuShow);
			this.mnuOptions.MenuItems.Add(this.menuItem10);
			this.mnuOptions.MenuItems.Add(this.mnuImport);
			this.mnuOptions.MenuItems.Add(this.mnuExport);
			this.mnuOptions.MenuItems.Add(this.menuItem7);
			this.mnuOptions.MenuItems.Add(this.mnuReconcile);
			this.mnuOptions.MenuItems.Add(this.mnuPurge);
			this.mnuOptions.Text = "&Options";
			//
			// mnuSort
			//
			this.mnuSort.MenuItems.Add(this.mnuAsc);
			this.mnuSort.MenuItems.Add(this.mnuDesc);
			this.mnuSort.Text = "Sor&t";
			//
			// mnuAsc
			//
			this.mnuAsc.Checked = (_SortType == SortType.Asc);
			this.mnuAsc.Text = "&Asc";
			this.mnuAsc.Click += new System.EventHandler(this.mnuAsc_Click);
			//
			// mnuDesc
			//
			this.mnuDesc.Checked = (_SortType == SortType.Desc);
			this.mnuDesc.Text = "&Desc";
			this.mnuDesc.Click += new System.EventHandler(this.mnuDesc_Click);
			//
			// mnuShow
			//
			this.mnuShow.MenuItems.Add(this.mnuShowCurrent);
			this.mnuShow.MenuItems.Add(this.mnuShowCleared);
			this.mnuShow.Text = "&Show";
			//
			// mnuShowCurrent
			//
			this.mnuShowCurrent.Text = "&Current Balance";
			this.mnuShowCurrent.Click += new System.EventHandler(this.mnuShowCurrent_Click);
			//
			// mnuShowCleared
			//
			this.mnuShowCleared.Text = "Cleare&d Balance";
			this.mnuShowCleared.Click += new System.EventHandler(this.mnuShowCleared_Click);
			//
			// menuItem10
			//
			this.menuItem10.Text = "-";
			//
			// mnuImport
			//
			this.mnuImport.Text = "&Import...";
			this.mnuImport.Click += new System.EventHandler(this.mnuImport_Click);
			//
			// mnuExport
			//
			this.mnuExport.Text = "&Export...";
			this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
			//
			// mnuReconcile
			//
			this.mnuReconcile.Text = "Reconcile...";
			this.mnuReconcile.Click += new System.EventHandler(this.mnuReconcile_Click);
			//
			// mnuPurge
			//
			this.mnuPurge.Text = "Purge";
			this.mnuPurge.MenuItems.Add(this.mnuPurgeAllCleared);
			this.mnuPurge.MenuItems.Add(this.mnuPurgeBefore);
			//
			// mnuPurgeAllCleared
			//
			this.mnuPurgeAllCleared.Text = "All Cleared";
			this.mnuPurgeAllCleared.Click += new System.EventHandler(this.mnuPurgeAllCleared_Click);
			//
			// mnuPurgeBefore
			//
			this.mnuPurgeBefore.Text = "Before...";
			this.mnuPurgeBefore.Click += new System.EventHandler(this.mnuPurgeBefore_Click);
			//
			// menuItem7
			//
			this.menuItem7.Text = "-";
			//
			// lblTotalLabel
			//
			int heightTotalLabel = 22;
			int widthTotalLabel = 110;
			int maxRight = SCREEN_WIDTH - 10;
			Rectangle rectLabel = new Rectangle(2, (SCREEN_HEIGHT - heightTotalLabel), widthTotalLabel, heightTotalLabel);
			this.lblTotalLabel = new System.Windows.Forms.Label();
			SetControl(lblTotalLabel, rectLabel, "");
			this.lblTotalLabel.BackColor = Color.FromArgb(255, 255, 192);
			//				
			// lblTotal
			//
			rectLabel.Width = maxRight - 5;
			this.lblTotal = new System.Windows.Forms.Label();
			SetControl(lblTotal, rectLabel, "0.00", true);
			this.lblTotal.BackColor = Color.FromArgb(255, 255, 192);
			this.lblTotal.SendToBack();
			//
			// imageList1
			//
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			//			
			// listView1
			//
			Rectangle rect = new Rectangle(0, 0, SCREEN_WIDTH, (SCREEN_HEIGHT - heightTotalLabel));
			this.listView1 = new System.Windows.Forms.ListView();
			SetControl(listView1, rect, "");
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.SmallImageList = this.imageList1;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
			Program.SetFont(RegistryRead.GetTransFontSize(), listView1);
			maxRight -= DATE_COL_WIDTH;
			string[] strTransCol = RegistryRead.GetTransColWidth();
			this.listView1.Columns.Add("Date", Convert.ToInt16(strTransCol[0]), HorizontalAlignment.Left);
			this.listView1.Columns.Add("Ref / Payee", Convert.ToInt16(strTransCol[1]), HorizontalAlignment.Left);
			this.listView1.Columns.Add("Amount", Convert.ToInt16(strTransCol[2]), HorizontalAlignment.Right);
			//
			// frmTransSummary
			//
			this.AutoScroll = true;
			this.BackColor = Color.FromArgb(255, 255, 192);
			this.Menu = this.mainMenu1;
			this.Activated += new System.EventHandler(this.frmTransSummary_Activated);
			this.Deactivate += new System.EventHandler(this.frmTransSummary_Deactivate);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTransSummary_Closing);
			this.Load += new System.EventHandler(this.frmTransSummary_Load);
			this.ResumeLayout(false);
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			// About is delegated entirely to Program.ValidateProduct with true.
			Program.ValidateProduct(true);
		}

		private void mnuHelp_Click(object sender, System.EventArgs e)
		{
			// Launches Help\Help.html by plain string concatenation, so ApplicationPath must
			// already end with a path separator.
			WeltaDor.WM.Utility.Common.ExecuteApp(GlobalVariable.ApplicationPath + "Help\\Help.html");
		}

		private void mnuDesc_Click(object sender, System.EventArgs e)
		{
			_SortType = SortType.Desc;
			ChangeSorting();
		}

		private void mnuAsc_Click(object sender, System.EventArgs e)
		{
			_SortType = SortType.Asc;
			ChangeSorting();
		}

		/// <summary>
		/// Keeps the two sort menu checks exclusive and saves the choice globally. It then reloads
		/// fully, because both the position of the balance row and the insertion rules in
		/// GetItemLocation depend on the sort order.
		/// </summary>
		private void ChangeSorting()
		{
			mnuAsc.Checked = (_SortType == SortType.Asc);
			mnuDesc.Checked = (_SortType == SortType.Desc);
			Program.TransSort = _SortType;

			Cursor.Current = Cursors.WaitCursor;
			LoadAllTransactions();
			Cursor.Current = Cursors.Default;
		}

		private void mnuPurgeBefore_Click(object sender, System.EventArgs e)
		{
			// frmInput collects a date; its Value string is parsed with DateTime.Parse below, so
			// text it cannot parse throws here.
			frmInput Purge = new frmInput(frmInput.DisplayTypeConstants.InputDate, this, "This action will purge all transactions entered before the selected date! Do you want to continue?\n(This can't be undone!)", "Purge");
			if(Program.ShowForm(this, Purge) == DialogResult.OK)
			{
				Cursor.Current = Cursors.WaitCursor;
				// Passes the day before the chosen date: choosing the 15th passes the 14th as a
				// short date string. The list reloads only when the purge reported success.
				if(PurgeTransaction(false, DateTime.Parse(Purge.Value).AddDays(-1).ToShortDateString()))
				{
					LoadAllTransactions();
				}
				Cursor.Current = Cursors.Default;
			}
			Purge.Close();
			Purge.Dispose();
		}

		private void mnuPurgeAllCleared_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show("This action will purge all cleared transactions from this account, Do you want to continue?\n(This can't be undone!)", "Purge", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;
				// The date argument is ignored on the all-cleared branch, so an empty string is
				// passed.
				if(PurgeTransaction(true, string.Empty))
				{
					LoadAllTransactions();
				}
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Runs one of the two purge operations on this account with a TxnMaster it owns and always
		/// disposes. A failure is shown to the user and returns false; otherwise it returns true.
		/// </summary>
		private bool PurgeTransaction(bool allCleared, string dateToPurge)
		{
			QuaraVik.DataMgr.TxnMaster clsTxnMaster = null;
			try
			{
				clsTxnMaster = new QuaraVik.DataMgr.TxnMaster();
				if(allCleared)
				{
					clsTxnMaster.PurgeClearedTxn(_AcctID);
				}
				else
				{
					clsTxnMaster.ClearNPurgeTxn(_AcctID, dateToPurge);
				}				
			}
			catch(Exception error)
			{
				MessageBox.Show(error.Message, "Purge", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);			
				return false;
			}
			finally
			{
				if(clsTxnMaster != null)
				{
					clsTxnMaster.Dispose();
					clsTxnMaster = null;
				}
			}
			return true;
		}

		private void mnuReconcile_Click(object sender, System.EventArgs e)
		{
			// The book balance to compare against is the label text while the current balance is
			// shown, which includes in-place edits. Otherwise it is the account's stored
			// CurrentBal from GetBalance. The dialog is prefilled with that value.
			decimal currentBal = Program.ShowCurrentBalance ? Convert.ToDecimal(lblTotal.Text) : GetBalance();
			frmInput Reconcile = new frmInput(frmInput.DisplayTypeConstants.InputNumber, this, "To reconcile your account, enter all the transactions from your statement and mark them cleared, then enter the ending balance from your statement here!", "Reconcile");
			Reconcile.Value = currentBal.ToString();
			if(Program.ShowForm(this, Reconcile) == DialogResult.OK)
			{
				// Difference between the statement and the book balance. For example, a book
				// balance of 1,250.00 and a statement of 1,200 give -50, and that signed value
				// becomes the adjustment.
				decimal offBalance = Convert.ToDecimal(Reconcile.Value) - currentBal;
				if(offBalance == 0)
				{
					MessageBox.Show("There is no difference between your current balance and your statement balance! No change is necessary!", "Reconcile", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				else if(MessageBox.Show(string.Format("Your account is off by {0}. Do you want to create an adjustment entry to correct the balance?", offBalance), "Reconcile", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					CreateTransaction(offBalance);
				}
			}

			Reconcile.Close();
			Reconcile.Dispose();
		}

		/// <summary>
		/// Inserts one imported row into this account, using the caller's TxnMaster and its
		/// connection, which it does not dispose. A non-numeric TxnAmount becomes 0. A negative
		/// amount is stored as a Deposit and any other as a Withdrawal, always with the absolute
		/// value, so -25 becomes a Deposit of 25. On failure the user chooses: Yes swallows the
		/// error and returns true, No throws so the caller stops importing.
		/// </summary>
		internal bool CreateTransaction(DataRow row, DataMgr.TxnMaster clsTxnMaster)
		{
			DataMgr.TxnMasterRecord clsTxnMasterRecord = new QuaraVik.DataMgr.TxnMasterRecord();
			try
			{
				decimal amount = ((WeltaDor.WM.Utility.Common.IsNumber(row["TxnAmount"].ToString())) ? Convert.ToDecimal(row["TxnAmount"]) : 0);
				clsTxnMasterRecord.TxnID = 0;
				clsTxnMasterRecord.TxnAcctID = _AcctID;
				clsTxnMasterRecord.TxnRefNbr = string.Empty;
				clsTxnMasterRecord.TxnDate = row["TxnDate"].ToString();
				clsTxnMasterRecord.TxnTypeID = (amount < 0) ? (int)DataMgr.TxnMaster.TXN_TYPE.Deposit : (int)DataMgr.TxnMaster.TXN_TYPE.Withdrawal;
				clsTxnMasterRecord.TxnCatID = 0;
				// CreatePayee disposes the Payee it is given, so a fresh Payee on the shared
				// connection is built for each row.
				clsTxnMasterRecord.TxnPayeeID = CreatePayee(row["PayeeName"].ToString(), new DataMgr.Payee(clsTxnMaster.Connection));
				clsTxnMasterRecord.TxnAmount = Math.Abs(amount);
				clsTxnMasterRecord.StatusID = 1;		// Cleared by default
				clsTxnMasterRecord.Notes = string.Empty;
				clsTxnMasterRecord.ModifiedDate = DateTime.Now.ToString();
				int txnId = clsTxnMaster.Insert(ref clsTxnMasterRecord, null);
				if(txnId == 0)
					throw new Exception("Error in inserting a transaction!");
			}
			catch(Exception error)
			{
				if(MessageBox.Show(string.Format("Error:{0}\nDo you want to continue importing the remaining transactions?", error.Message), "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
					throw new Exception("Can't import all transactions!");
			}
			return true;
		}

		/// <summary>
		/// Writes a reconcile adjustment dated today, under the payee "Adjustment", with its own
		/// TxnMaster. The sign rule matches the import overload. The list item gets the signed
		/// amount, and AddListItem adds it to the label, so the -50 example turns 1,250.00 into
		/// 1,200.00. Errors are shown and give false.
		/// </summary>
		private bool CreateTransaction(decimal dAmount)
		{
			DataMgr.TxnMasterRecord clsTxnMasterRecord = new QuaraVik.DataMgr.TxnMasterRecord();
			DataMgr.TxnMaster clsTxnMaster = null;
			try
			{
				clsTxnMaster = new QuaraVik.DataMgr.TxnMaster();
				clsTxnMasterRecord.TxnID = 0;
				clsTxnMasterRecord.TxnAcctID = _AcctID;
				clsTxnMasterRecord.TxnRefNbr = string.Empty;
				clsTxnMasterRecord.TxnDate = DateTime.Today.ToShortDateString();
				clsTxnMasterRecord.TxnTypeID = (dAmount < 0) ? (int)DataMgr.TxnMaster.TXN_TYPE.Deposit : (int)DataMgr.TxnMaster.TXN_TYPE.Withdrawal;
				clsTxnMasterRecord.TxnCatID = 0;
				string strPayee = "Adjustment";
				clsTxnMasterRecord.TxnPayeeID = CreatePayee(strPayee, new DataMgr.Payee(clsTxnMaster.Connection));
				clsTxnMasterRecord.TxnAmount = Math.Abs(dAmount);
				clsTxnMasterRecord.StatusID = 1;		// Cleared by default
				clsTxnMasterRecord.Notes = string.Empty;
				clsTxnMasterRecord.ModifiedDate = DateTime.Now.ToString();
				int txnId = clsTxnMaster.Insert(ref clsTxnMasterRecord, null);
				if(txnId == 0) throw new Exception("Error in inserting a transaction!");
				AddListItem(txnId, DateTime.Today, string.Empty, strPayee, dAmount, false, clsTxnMasterRecord.StatusID);
				_IsDirty = true;
			}
			catch(Exception error)
			{
				MessageBox.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			finally
			{
				if(clsTxnMaster != null)
				{
					clsTxnMaster.Dispose();
					clsTxnMaster = null;
				}
			}
			return true;
		}

		/// <summary>
		/// Inserts a payee with the trimmed name and returns the id from Insert. If Insert throws,
		/// it returns whatever PayeeID the ref record holds, which is 0 unless Insert set it before
		/// failing. The Payee is disposed in every case, including one supplied by the caller; a
		/// null argument gets a default-constructed Payee.
		/// </summary>
		internal int CreatePayee(string name, DataMgr.Payee clsPayee)
		{
			int id = 0;
			DataMgr.PayeeRecord clsPayeeRecord = new QuaraVik.DataMgr.PayeeRecord();

			try
			{
				if(clsPayee == null)
				{
					clsPayee = new QuaraVik.DataMgr.Payee();
				}
				clsPayeeRecord.PayeeID = 0;
				clsPayeeRecord.PayeeName = name.Trim();
				clsPayeeRecord.Notes = string.Empty;
				clsPayeeRecord.ModifiedDate = DateTime.Now.ToString();

				id = clsPayee.Insert(ref clsPayeeRecord);
			}
			catch(Exception)
			{
				id = clsPayeeRecord.PayeeID;
			}
			finally
			{
				if(clsPayee != null)
				{
					clsPayee.Dispose();
					clsPayee = null;
				}
			}
			return id;
		}


		private void mnuExport_Click(object sender, System.EventArgs e)
		{
			// Export does not change data here, so no reload follows.
			Program.ShowForm(this, new frmProgress(this, frmProgress.DisplayTypeConstants.ExportTrans, _AcctID, _AcctGrpId, _AcctName));
		}

		private void mnuImport_Click(object sender, System.EventArgs e)
		{
			// Only an OK result from the import progress form triggers a reload.
			if(Program.ShowForm(this, new frmProgress(this, frmProgress.DisplayTypeConstants.ImportTrans, _AcctID, _AcctGrpId, _AcctName)) == DialogResult.OK)
			{
				Cursor.Current = Cursors.WaitCursor;
				LoadAllTransactions();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Positions the control and parents it to this form, which adds it to Controls. An empty
		/// text leaves the control's existing Text as it is.
		/// </summary>
		private void SetControl(Control ctrl, Rectangle rect, string text)
		{
			ctrl.Bounds = rect;
			ctrl.Parent = this;
			if(!text.Equals("")) ctrl.Text = text;
		}

		/// <summary>
		/// When alignRight is true, ctrl must be a Label or the cast throws.
		/// </summary>
		private void SetControl(Control ctrl, Rectangle rect, string text, bool alignRight)
		{
			SetControl(ctrl, rect, text);
			if(alignRight) ((Label)ctrl).TextAlign = ContentAlignment.TopRight;
		}

		internal int AcctID
		{
			get{return _AcctID;}
			set{_AcctID = value;}
		}

		internal int AcctGrpId
		{
			get{return _AcctGrpId;}
			set{_AcctGrpId = value;}
		}

		/// <summary>
		/// Setting the name also refreshes the caption, in the same "Register [name]" format the
		/// constructor uses.
		/// </summary>
		internal string AcctName
		{
			get{return _AcctName;}
			set
			{
				_AcctName = value;
				this.Text = string.Format("Register [{0}]", _AcctName);
			}
		}

		/// <summary>
		/// Read-only flag that callers can check after this form closes to decide whether their own
		/// data needs refreshing.
		/// </summary>
		internal bool IsDirty
		{
			get{return _IsDirty;}
		}

		/// <summary>
		/// Lets a caller control whether the next Load rebuilds the list from the database.
		/// </summary>
		internal bool ReloadTrans
		{
			get{return _ReloadTrans;}
			set{_ReloadTrans = value;}
		}

		/// <summary>
		/// The form hidden while this register is active and shown again when it closes.
		/// </summary>
		internal Form ParentFrom
		{
			get{return _ParentForm;}
			set{_ParentForm = value;}
		}

		/// <summary>
		/// Enter toggles the focused item's cleared state. Up on the first item wraps to the last,
		/// and Down on the last wraps to the first; setting Handled stops the default move from
		/// overriding the wrap.
		/// </summary>
		private void listView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Clear Status
			int count = listView1.Items.Count;
			switch(e.KeyCode)
			{
				case Keys.Enter:
					ClearTransaction();
					break;
				case Keys.Up:
					if(count > 0 && listView1.Items[0].Focused)
					{
						listView1.Items[count - 1].Focused = true;
						listView1.Items[count - 1].Selected = true;
						listView1.EnsureVisible(count - 1);
						e.Handled = true;
					}
					break;
				case Keys.Down:
					if(count > 0 && listView1.Items[count - 1].Focused)
					{
						listView1.Items[0].Focused = true;
						listView1.Items[0].Selected = true;
						listView1.EnsureVisible(0);
						e.Handled = true;
					}
					break;
				case Keys.Right:
					break;
			}
		}

		/// <summary>
		/// Runs on a thread pool thread with a "transID|statusID" string built by ClearTransaction.
		/// Every exception is discarded, so the icon already toggled on screen stays as set
		/// whatever the database update did.
		/// </summary>
		private void ClearTransCallback(object transAndStatusId)
		{
			QuaraVik.DataMgr.TxnMaster clsTxnMaster = null;
			try
			{
				string[] parts = transAndStatusId.ToString().Split('|');
				int transID = Convert.ToInt32(parts[0]);
				int statusID = Convert.ToInt32(parts[1]);

				clsTxnMaster = new QuaraVik.DataMgr.TxnMaster();
				if(!clsTxnMaster.UpdateStatus(transID, statusID))
					throw new Exception("Error in updating the transaction!");

				_IsDirty = true;
			}
			catch(Exception){}
			finally
			{
				if(clsTxnMaster != null)
				{
					clsTxnMaster.Dispose();
					clsTxnMaster = null;
				}
			}
		}

		/// <summary>
		/// Toggles the focused row between cleared and uncleared; the synthetic balance row (tag
		/// -1) is skipped. The database write is queued to the thread pool while the icon changes
		/// at once. Only the cleared-balance total depends on status: a 20.00 row going from
		/// unchecked to checked turns 100.00 into 120.00, and unchecking subtracts it again.
		/// </summary>
		private void ClearTransaction()
		{
			if(listView1.FocusedItem != null)
			{
				int imageIndex = listView1.FocusedItem.ImageIndex;
				int statusId = ((imageIndex == IMG_CHECKED) ? IMG_UNCHECKED : IMG_CHECKED);
				int transID = Convert.ToInt32(listView1.FocusedItem.Tag);
				if(transID < 0) return;
				
				ThreadPool.QueueUserWorkItem(new WaitCallback(ClearTransCallback), string.Format("{0}|{1}", transID, statusId));
				listView1.FocusedItem.ImageIndex = statusId;

				if(!Program.ShowCurrentBalance)
				{
					decimal txnAmount = Convert.ToDecimal(listView1.FocusedItem.SubItems[COL_AMOUNT].Text);
					decimal currentBal = Convert.ToDecimal(lblTotal.Text);
					if(imageIndex == IMG_CHECKED)
						currentBal -= txnAmount;
					else
						currentBal += txnAmount;
					lblTotal.Text = currentBal.ToString("N");
				}
			}
		}

		public frmTransSummary()
		{
			NewInitializeComponent();
		}

		/// <summary>
		/// Parent form and account are stored after the controls exist. _AcctGrpId keeps its
		/// default unless the AcctGrpId property is set.
		/// </summary>
		public frmTransSummary(Form parentForm, int acctId, string acctName)
		{
			NewInitializeComponent();
			_ParentForm = parentForm;
			_AcctID = acctId;
			_AcctName = acctName;
			this.Text = string.Format("Register [{0}]", acctName);
		}

		/// <summary>
		/// Stored CurrentBal from the account record. It returns 0 when the record is not found or
		/// an error occurs, and errors are also shown in a message.
		/// </summary>
		private decimal GetBalance()
		{
			QuaraVik.DataMgr.Account clsAcct = null;
			decimal bal = 0;

			try
			{
				clsAcct = new QuaraVik.DataMgr.Account();
				DataMgr.AccountRecord aRecord = new QuaraVik.DataMgr.AccountRecord();
				if(clsAcct.GetRow(ref aRecord, _AcctID))
				{
					bal = aRecord.CurrentBal;
				}
			}
			catch(Exception error)
			{
				MessageBox.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				if(clsAcct != null)
				{
					clsAcct.Dispose();
					clsAcct = null;
				}
			}
			return bal;
		}

		/// <summary>
		/// Fills the three balance fields and the label. It reuses the caller's TxnMaster, or
		/// creates one and disposes it when none is passed. If the reader yields no row, the label
		/// is still rewritten from the previous _CurrentBal. The label turns the debit colour when
		/// the value is below zero.
		/// </summary>
		private void GetBalanceAsOf(DataMgr.TxnMaster clsTxnMaster)
		{
			bool isLocalConnection = false;
			SqlCeDataReader dr = null;

			try
			{
				if(clsTxnMaster == null)
				{
					clsTxnMaster = new QuaraVik.DataMgr.TxnMaster();
					isLocalConnection = true;
				}
				// An empty date means all transactions. Otherwise the balance is taken as of the
				// day before the window opens: a start of 10 March asks for 9 March.
				string atDate = (_ShowAllTransactions) ? string.Empty : _StartDate.AddDays(-1).ToString("d");
				if(clsTxnMaster.GetBalanceAsOf(_AcctID, atDate, ref dr))
				{
					if(dr.Read())
					{
						_BeginingBal = (Program.ShowCurrentBalance) ? (decimal)dr["CurrentBal"] : (decimal)dr["ClearedBal"];
						_OpeningBal = (decimal)dr["OpeningBal"];
						_CurrentBal = (Program.ShowCurrentBalance) ? (decimal)dr["CompleteCurrentBal"] : (decimal)dr["CompleteClearedBal"];
					}

					this.lblTotal.Text = _CurrentBal.ToString("N");
					lblTotal.ForeColor = (_CurrentBal < 0) ? Program.COLOR_DEBIT : Program.COLOR_CREDIT;
				}
			}
			catch(Exception error)
			{
				MessageBox.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				if( dr != null && !dr.IsClosed )
					dr.Close();
				if(dr != null)
				{
					dr.Dispose();
					dr = null;
				}
				if(isLocalConnection)
				{
					if(clsTxnMaster != null)
					{
						clsTxnMaster.Dispose();
						clsTxnMaster = null;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the list in order. Balances are read first, then rows for this account sorted
		/// by TxnDate, then the synthetic balance row is added. A reader failure shows a message
		/// and returns false. Exceptions are shown but still end in true. _IsDirty is cleared only
		/// after a complete load.
		/// </summary>
		private bool LoadAllTransactions()
		{
			QuaraVik.DataMgr.TxnMaster clsTxnMaster = null;
			SqlCeDataReader dr = null;

			try
			{
				// All Transactions: Hide the StartDate, Begining Balance
				// Date Range: Begining Balance, Opening balance and Show EndDate as OK
				clsTxnMaster = new QuaraVik.DataMgr.TxnMaster();
				GetBalanceAsOf(clsTxnMaster);

				mnuFilter.Checked = (!_ShowAllTransactions);
				listView1.Items.Clear();
				string dateText = "";
				string label = "";
				decimal amount = 0;

				if(_ShowAllTransactions)
				{
					label = "(Opening Balance)";
					amount = _OpeningBal;

					// Convert.ToDateTime(null) yields DateTime.MinValue for both bounds when all
					// transactions are shown.
					clsTxnMaster.FromDate = Convert.ToDateTime(null);
					clsTxnMaster.ToDate = Convert.ToDateTime(null);
				}
				else
				{
					dateText = _StartDate.ToString(_ShortDateFormat);
					label = "(Begining Balance)";
					amount = _BeginingBal;

					clsTxnMaster.FromDate = _StartDate;
					clsTxnMaster.ToDate = _EndDate;
				}

				// Synthetic row: the opening balance with no date when all transactions are shown,
				// otherwise the beginning balance dated at the start. Its ticks value is the start
				// date or 0, so GetItemLocation keeps real transactions after it in ascending
				// order.
				ListViewItem item = new ListViewItem(new string[5]{dateText, label, amount.ToString("F"), "true", (dateText != "") ? _StartDate.Ticks.ToString() : "0"});
				item.Tag = "-1";
				if(_OpeningBal < 0) item.ForeColor = Program.COLOR_DEBIT;

				// The enum name supplies the direction, giving "TxnDate Asc" or "TxnDate Desc".
				if(!clsTxnMaster.GetAllRows(ref dr, "TxnAcctID = " + _AcctID, "TxnDate " + _SortType.ToString(), true))
				{
					MessageBox.Show("Error in reading Transactions.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return false;
				}

				// read each row
				while(dr.Read())
				{
					amount = Convert.ToDecimal(dr["TxnAmount"]);
					ListViewItem lvItem = new ListViewItem(new string[5]{Convert.ToDateTime(dr["TxnDate"]).ToString(_ShortDateFormat), FormatPayeeText(dr["TxnRefNbr"].ToString(), dr["PayeeName"].ToString()), amount.ToString("F"), dr["IsChild"].ToString(), Convert.ToDateTime(dr["TxnDate"]).Ticks.ToString()});
					lvItem.Tag = dr["TxnID"].ToString();
					lvItem.ImageIndex = (Convert.ToInt16(dr["StatusID"]) == IMG_UNCHECKED) ? IMG_UNCHECKED : IMG_CHECKED;
					listView1.Items.Add(lvItem);
				}

				// The balance row goes where the earliest dates are: the top for ascending order,
				// the bottom for descending order.
				if(_SortType == SortType.Asc)
					listView1.Items.Insert(0, item);
				else
					listView1.Items.Add(item);

				SelectListViewItem();
				_IsDirty = false;
			}
			catch(Exception error)
			{
				MessageBox.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				if(dr != null && !dr.IsClosed) dr.Close();

				if(clsTxnMaster != null)
				{
					clsTxnMaster.Dispose();
					clsTxnMaster = null;
				}
			}
			return true;
		}

		/// <summary>
		/// Moves selection and focus to the given item, scrolls it into view and enables Edit and
		/// Delete. A null item just clears the current selection.
		/// </summary>
		private void SelectListViewItem(ListViewItem lvItem)
		{
			if(listView1.FocusedItem != null)
			{
				listView1.FocusedItem.Selected = false;
				listView1.FocusedItem.Focused = false;
			}

			if(lvItem != null)
			{
				lvItem.Selected = true;
				lvItem.Focused = true;
				listView1.EnsureVisible(lvItem.Index);
				mnuTransEdit.Enabled = true;
				mnuTransDelete.Enabled = true;
			}
		}

		/// <summary>
		/// With no valid index, this picks the latest-dated end of the list: the last item when
		/// ascending, the first when descending.
		/// </summary>
		private void SelectListViewItem()
		{
			SelectListViewItem(-1);
		}

		/// <summary>
		/// An empty list disables Edit and Delete instead of selecting anything.
		/// </summary>
		private void SelectListViewItem(int index)
		{
			if(listView1.Items.Count > 0)
			{
				if(listView1.FocusedItem != null)
				{
					listView1.FocusedItem.Selected = false;
					listView1.FocusedItem.Focused = false;
				}
				ListViewItem lvItem;
				if(index >= 0 && index < listView1.Items.Count)
					lvItem = listView1.Items[index];
				else if(_SortType == SortType.Asc)
					lvItem = listView1.Items[listView1.Items.Count-1];
				else
					lvItem = listView1.Items[0];

				lvItem.Selected = true;
				lvItem.Focused = true;
				listView1.EnsureVisible(lvItem.Index);
				mnuTransEdit.Enabled = true;
				mnuTransDelete.Enabled = true;
			}
			else
			{
				mnuTransEdit.Enabled = false;
				mnuTransDelete.Enabled = false;
			}
		}

		/// <summary>
		/// Alternative layout: the list fills the area above the caption label, and columns are
		/// sized from the screen width. At a width of 240, 230 minus the 67-pixel date column
		/// leaves 163, split into 89 for Ref / Payee and 73 for Amount.
		/// </summary>
		private void InitializeForm()
		{
			// Set Rect for Items box
			listView1.Bounds = new Rectangle(0, 0, SCREEN_WIDTH, (SCREEN_HEIGHT - lblTotalLabel.Height));

			int maxRight = SCREEN_WIDTH - 10;
			int labelWidth = maxRight - lblTotalLabel.Width;
			lblTotalLabel.Bounds = new Rectangle(2, listView1.Bottom, lblTotalLabel.Width, lblTotalLabel.Height);
			lblTotal.Bounds = new Rectangle(lblTotalLabel.Right, listView1.Bottom, labelWidth, lblTotal.Height);

			// Date/ Payee / Amount
			maxRight -= DATE_COL_WIDTH;
			this.listView1.Columns.Add("Date", DATE_COL_WIDTH, HorizontalAlignment.Left);
			this.listView1.Columns.Add("Ref / Payee", maxRight * 55 / 100, HorizontalAlignment.Left);
			this.listView1.Columns.Add("Amount", maxRight * 45 / 100, HorizontalAlignment.Right);
			//Set font size for Items box
			Program.SetFont(FontSize.Small, listView1);
		}

		/// <summary>
		/// Decides whether the record saved in TransEdit belongs in this register and computes its
		/// signed display amount. It matches when this account is the record's account or its
		/// TxnCatID. Otherwise a split line targeting this account matches, which takes that line's
		/// amount and marks the record IsChild. A deposit seen from this account, or a withdrawal
		/// whose TxnCatID is this account, is negated: a 100 deposit here shows -100.
		/// </summary>
		private bool GetModifiedRecord(frmTransDetail TransEdit, ref DataMgr.TxnMasterRecord record)
		{
			bool isValid = false;
			record = TransEdit.TransRecord;
			decimal amount = record.TxnAmount;

			if(record.TxnAcctID == _AcctID || record.TxnCatID == _AcctID)
				isValid = true;
			else if(TransEdit.SplitArray != null)
			{
				for(int index = 0; index < TransEdit.SplitArray.Count; index++)
				{
					DataMgr.TxnSplitRecord tsRecord = (DataMgr.TxnSplitRecord)TransEdit.SplitArray[index];
					if(tsRecord.TxnCatID == _AcctID)
					{
						amount = tsRecord.Amount;
						record.IsChild = true;
						isValid = true;
						break;
					}
				}
			}

			int txType = record.TxnTypeID;
			// The sign is applied even when isValid is false; callers then ignore the record.
			amount = ((txType == (int)QuaraVik.DataMgr.TxnMaster.TXN_TYPE.Deposit && TransEdit.AcctID == _AcctID) || ((txType == (int)QuaraVik.DataMgr.TxnMaster.TXN_TYPE.Withdrawal) && record.TxnCatID == _AcctID)) ? (amount * -1) : amount;
			record.TxnAmount = amount;
			return isValid;
		}

		/// <summary>
		/// Opens the shared detail form for a new transaction. The first creation also sets
		/// Program's category, payee and account reload flags. On OK, a record that belongs here is
		/// inserted in date order with the picker's date and the payee combo's text, and
		/// AddListItem updates the total.
		/// </summary>
		private void Open2AddTrans(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			if(TransEdit == null)
			{
				TransEdit = new frmTransDetail(this, 0, _AcctID);
				TransEdit.AcctName = _AcctName;
				Program.ReloadCategory = true;
				Program.ReloadPayee = true;
				Program.ReloadAcct = true;
			}
			else
			{
				TransEdit.TxnID = 0;
				TransEdit.AcctID = _AcctID;
				TransEdit.AcctName = _AcctName;
			}

			// If modified, then reload
			if(Program.ShowForm(this, TransEdit) == DialogResult.OK)
			{
				_IsDirty = true;
				QuaraVik.DataMgr.TxnMasterRecord record = new QuaraVik.DataMgr.TxnMasterRecord();
				if(GetModifiedRecord(TransEdit, ref record))
				{
					// Insert new item in the listview
					AddListItem(record.TxnID, TransEdit.dtPicker.Value, record.TxnRefNbr, TransEdit.eCboPayee.Text, record.TxnAmount, record.IsChild, record.StatusID);
				}
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Inserts a row at its sorted position, selects it, and adds its amount to the label. The
		/// amount counts when the current balance is shown, or when the cleared balance is shown
		/// and the row is cleared. For example, 300.00 plus a new 45.00 row gives 345.00.
		/// </summary>
		private void AddListItem(int transId, DateTime transDate, string refText, string payeeText, decimal transAmount, bool isChild, int statusId)
		{
			ListViewItem lvItem = new ListViewItem(new string[5]{transDate.ToString(_ShortDateFormat), FormatPayeeText(refText, payeeText), transAmount.ToString("F"), isChild.ToString(), transDate.Ticks.ToString()});
			lvItem.Tag = transId.ToString();
			lvItem.ImageIndex = (statusId == IMG_CHECKED) ? IMG_CHECKED : IMG_UNCHECKED;
			listView1.Items.Insert(GetItemLocation(transDate.Ticks), lvItem);
			SelectListViewItem(lvItem);

			// Mark header in Transaction Summary
			if(Program.ShowCurrentBalance || (!Program.ShowCurrentBalance && statusId == IMG_CHECKED))
			{
				transAmount = transAmount + Convert.ToDecimal(lblTotal.Text);
				lblTotal.Text = transAmount.ToString("N");
				lblTotal.ForeColor = (transAmount < 0) ? Program.COLOR_DEBIT : Program.COLOR_CREDIT;
			}
		}

		/// <summary>
		/// Finds the insert index from the hidden ticks column. Ascending: scan back for the last
		/// row dated at or before the new date and insert after it. Index 0 is never returned while
		/// rows exist, so the balance row stays first; with [0, 10, 20, 30], 25 returns 3 and 5
		/// returns 1. Descending: insert before the first row dated at or before the new date,
		/// capped at Count-1 so the balance row stays last. An empty list gives 0.
		/// </summary>
		private int GetItemLocation(long dateVal)
		{
			int itemIndex = 0;
			if(_SortType == SortType.Asc)
			{
				itemIndex = listView1.Items.Count - 1;
				for(; itemIndex >= 0; itemIndex--)
				{
					long dateToCompare = Convert.ToInt64(listView1.Items[itemIndex].SubItems[COL_DATEVALUE].Text);
					if(dateToCompare.CompareTo(dateVal) <= 0) break;
				}
				itemIndex++;
				if(itemIndex <= 0) itemIndex = 1;
			}
			else
			{
				itemIndex = 0;
				for(; itemIndex < listView1.Items.Count; itemIndex++)
				{
					long dateToCompare = Convert.ToInt64(listView1.Items[itemIndex].SubItems[COL_DATEVALUE].Text);
					if(dateToCompare.CompareTo(dateVal) <= 0) break;
				}
				if(itemIndex >= listView1.Items.Count) itemIndex = listView1.Items.Count - 1;
			}

			if(itemIndex < 0) itemIndex = 0;
			else if(itemIndex > listView1.Items.Count) itemIndex = listView1.Items.Count;
			return itemIndex;
		}

		/// <summary>
		/// Joins with " / " only when both parts are non-blank: "101" and "Grocer" give "101 /
		/// Grocer", while "" and "Grocer" give "Grocer".
		/// </summary>
		private string FormatPayeeText(string refText, string payeeText)
		{
			return ((!refText.Trim().Equals("") && !payeeText.Trim().Equals("")) ? string.Format("{0} / {1}", refText, payeeText) : string.Format("{0}{1}", refText, payeeText));
		}

		/// <summary>
		/// Loads the named bitmap from ImagePath and appends it to imageList1 on every call,
		/// pointing the item at the new last index. An empty name uses index 0. The name is also
		/// appended as an extra subitem.
		/// </summary>
		private void SetImage(ListViewItem lvItem, string sImage)
		{
			string imgLoc = sImage;
			if(imgLoc != string.Empty)
			{
				imageList1.Images.Add(new Bitmap(GlobalVariable.ImagePath + imgLoc));
				lvItem.ImageIndex = imageList1.Images.Count - 1;
			}
			else
			{
				lvItem.ImageIndex = 0;
			}
			lvItem.SubItems.Add(imgLoc);
		}

		/// <summary>
		/// Edits the focused transaction; the synthetic row (tag below 0) is ignored. Rows created
		/// from a split trigger a warning but can still be opened. On OK, the old amount is removed
		/// from the total if it counted, and the row is updated or removed. Then the new amount is
		/// added if it counts: 500.00 with 40.00 replaced by 55 becomes 515.00.
		/// </summary>
		private void Open2EditTrans(object sender, System.EventArgs e)
		{
			if(listView1.Items.Count > 0 && listView1.FocusedItem != null)
			{
				int id = Convert.ToInt32(listView1.FocusedItem.Tag);
				if(id < 0) return;

				Cursor.Current = Cursors.WaitCursor;
				if(TransEdit == null)
				{
					TransEdit = new frmTransDetail(this, id, _AcctID);
					TransEdit.AcctName = _AcctName;
					Program.ReloadCategory = true;
					Program.ReloadPayee = true;
					Program.ReloadAcct = true;
				}
				else
				{
					TransEdit.TxnID = id;
					TransEdit.AcctID = _AcctID;
					TransEdit.AcctName = _AcctName;
				}

				bool isChild = Convert.ToBoolean(listView1.FocusedItem.SubItems[COL_ISCHILD].Text);
				if(isChild)
				{
					Cursor.Current = Cursors.Default;
					if(MessageBox.Show("Selected transaction was created from a split. You can't edit it (need to edit the original transaction)! However, do you just want to open it here?", "Edit", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
					{
						return;
					}
				}

				if(Program.ShowForm(this, TransEdit) == DialogResult.OK)
				{
					ListViewItem focusedList = listView1.FocusedItem;
					decimal prevAmount = Convert.ToDecimal(focusedList.SubItems[COL_AMOUNT].Text);
					decimal currentBal = Convert.ToDecimal(lblTotal.Text);
					decimal amount = TransEdit.numTxtAmount.DecimalValue;
					int statusId = focusedList.ImageIndex;
					if(Program.ShowCurrentBalance || (!Program.ShowCurrentBalance && statusId == IMG_CHECKED))
						currentBal -= prevAmount;

					_IsDirty = true;

					DataMgr.TxnMasterRecord record = new QuaraVik.DataMgr.TxnMasterRecord();
					if(GetModifiedRecord(TransEdit, ref record))
					{
						amount = record.TxnAmount;
						DateTime newDate = TransEdit.dtPicker.Value;
						string sDate = newDate.ToString(_ShortDateFormat);
						// Only a change in the formatted date moves the row. It is removed before
						// GetItemLocation runs so that its old position does not affect the
						// search.
						if(sDate != focusedList.Text)
						{
							listView1.Items.Remove(focusedList);
							listView1.Items.Insert(GetItemLocation(newDate.Ticks), focusedList);
							SelectListViewItem(focusedList);
						}
						focusedList.Text = sDate;
						focusedList.SubItems[COL_PAYEE].Text = FormatPayeeText(record.TxnRefNbr, TransEdit.eCboPayee.Text);
						focusedList.SubItems[COL_AMOUNT].Text = amount.ToString("F");
						focusedList.SubItems[COL_ISCHILD].Text = record.IsChild.ToString();
						focusedList.SubItems[COL_DATEVALUE].Text = newDate.Ticks.ToString();
						focusedList.ImageIndex = (record.StatusID == IMG_CHECKED) ? IMG_CHECKED : IMG_UNCHECKED;

						// Mark header in Transaction Summary
						if(Program.ShowCurrentBalance || (!Program.ShowCurrentBalance && TransEdit.chkCleared.Checked))
							currentBal += amount;
					}
					else
					{
						// The edited record no longer belongs to this account, so the row is
						// dropped and only its old amount leaves the total.
						listView1.Items.Remove(focusedList);
					}
					lblTotal.Text = currentBal.ToString("N");
					lblTotal.ForeColor = (currentBal < 0) ? Program.COLOR_DEBIT : Program.COLOR_CREDIT;
				}
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Deletes the focused transaction after confirmation, with No as the default. The
		/// synthetic row and split-created rows are refused. The database delete runs before the
		/// list or total changes, so an exception from Delete leaves the screen untouched.
		/// </summary>
		private void DeleteTrans(object sender, System.EventArgs e)
		{
			if(listView1.Items.Count > 0 && listView1.FocusedItem != null)
			{
				int id = Convert.ToInt32(listView1.FocusedItem.Tag);
				if(id < 0) return;

				bool isChild = Convert.ToBoolean(listView1.FocusedItem.SubItems[COL_ISCHILD].Text);
				if(isChild)
				{
					MessageBox.Show("Selected transaction was created from a split. Please delete the parent transaction that created it!", "Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
					return;
				}

				if(MessageBox.Show("Are you sure that you want to delete the selected transaction?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					return;
				}

				DataMgr.TxnMaster clsTxnMaster = null;
				try
				{
					clsTxnMaster = new QuaraVik.DataMgr.TxnMaster();
					clsTxnMaster.Delete(id);

					ListViewItem focusedList = listView1.FocusedItem;
					decimal prevAmount = Convert.ToDecimal(focusedList.SubItems[COL_AMOUNT].Text);
					decimal currentBal = Convert.ToDecimal(lblTotal.Text);
					int statusId = focusedList.ImageIndex;
					if(Program.ShowCurrentBalance || (!Program.ShowCurrentBalance && statusId == IMG_CHECKED))
						currentBal -= prevAmount;

					lblTotal.Text = currentBal.ToString("N");
					lblTotal.ForeColor = (currentBal < 0) ? Program.COLOR_DEBIT : Program.COLOR_CREDIT;
					listView1.Items.Remove(listView1.FocusedItem);
					if(listView1.Items.Count == 0)
					{
						mnuTransDelete.Enabled = false;
						mnuTransEdit.Enabled = false;
					}
					else if(listView1.FocusedItem != null)
					{
						listView1.FocusedItem.Selected = true;
					}
					_IsDirty = true;
				}
				catch(Exception error)
				{
					MessageBox.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
				finally
				{
					if(clsTxnMaster != null)
					{
						clsTxnMaster.Dispose();
						clsTxnMaster = null;
					}
				}
			}
		}

		/// <summary>
		/// Only forwards to the base class; no extra resources are released here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}
		#endregion

		#region base events
		/// <summary>
		/// Resets the filter window to the default every time Load fires. The list is rebuilt only
		/// when _ReloadTrans is set. ChangeBalancetype(false) only syncs the menu checks and the
		/// caption, without a database read.
		/// </summary>
		private void frmTransSummary_Load(object sender, System.EventArgs e)
		{
			_StartDate = DateTime.Now.Subtract(new TimeSpan(30, 0, 0, 0));
			_EndDate = DateTime.Now.AddYears(1);

			if (_ReloadTrans) 
			{
				LoadAllTransactions();
				_ReloadTrans = false;
			}

			_IsDirty = false;
			ChangeBalancetype(false);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Restores the form hidden in frmTransSummary_Activated.
		/// </summary>
		private void frmTransSummary_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(_ParentForm != null)
				_ParentForm.Show();
		}

		private void mnuAccounts_Click(object sender, System.EventArgs e)
		{
			// OK and the Exit item's Abort let the caller of ShowForm tell a return to accounts
			// from an exit.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Hides the parent each time this form becomes active and reports the arrival to Program.
		/// </summary>
		private void frmTransSummary_Activated(object sender, System.EventArgs e)
		{
			if(_ParentForm != null) _ParentForm.Hide();
			Program.ArrivingForm(this);
		}
		private void frmTransSummary_Deactivate(object sender, System.EventArgs e)
		{
			Program.LeavingForm(this);
		}
		#endregion

		#region required events
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Abort;
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void mnuCategories_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			frmCategory Category = new frmCategory(this);
			Program.ShowForm(this, Category);
			Category.Close();
			Category.Dispose();
		}

		private void mnuPayees_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			frmPayee Payee = new frmPayee(this);
			Program.ShowForm(this, Payee);
			Payee.Close();
			Payee.Dispose();
		}

		/// <summary>
		/// Switches the global mode to current balance, re-reads the balances and marks the form
		/// dirty.
		/// </summary>
		private void mnuShowCurrent_Click(object sender, System.EventArgs e)
		{
			Program.ShowCurrentBalance = true;
			ChangeBalancetype(true);
			_IsDirty = true;
		}

		private void mnuShowCleared_Click(object sender, System.EventArgs e)
		{
			Program.ShowCurrentBalance = false;
			ChangeBalancetype(true);
			_IsDirty = true;
		}

		/// <summary>
		/// Syncs the menu checks and the caption. When bGetBalance is true, it also re-reads the
		/// balances and rewrites the synthetic row's amount, found at index 0 when ascending or
		/// last when descending. That row exists after any completed load. In all-transactions mode
		/// the row keeps the opening balance, which does not depend on the mode.
		/// </summary>
		private void ChangeBalancetype(bool bGetBalance)
		{
			mnuShowCleared.Checked = !Program.ShowCurrentBalance;
			mnuShowCurrent.Checked = Program.ShowCurrentBalance;

			if(Program.ShowCurrentBalance)
				lblTotalLabel.Text = "Current Balance";
			else
				lblTotalLabel.Text = "Cleared Balance";

			if(bGetBalance)
			{
				GetBalanceAsOf(null);
				// Update Begining balance
				if (!_ShowAllTransactions) 
				{
					ListViewItem beginingItem;
					if(_SortType == SortType.Asc)
						beginingItem = listView1.Items[0];
					else
						beginingItem = listView1.Items[listView1.Items.Count - 1];

					beginingItem.SubItems[COL_AMOUNT].Text = _BeginingBal.ToString("F");
				}
			}
		}

		/// <summary>
		/// Passes the current window and mode to the filter form. On OK the dates are copied back
		/// only for a date-range filter, so switching to all transactions keeps the previous range
		/// for later. The list then reloads.
		/// </summary>
		private void mnuFilter_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			frmFilter Filter = new frmFilter(this, frmFilter.DisplayTypeConstants.Transaction);
			Filter.StartDate = _StartDate;
			Filter.EndDate = _EndDate;
			Filter.ShowAllTransactions = _ShowAllTransactions;

			if(Program.ShowForm(this, Filter) == DialogResult.OK)
			{
				_ShowAllTransactions = Filter.ShowAllTransactions;
				if (!_ShowAllTransactions) 
				{
					_StartDate = Filter.StartDate;
					_EndDate = Filter.EndDate;
				}

				Cursor.Current = Cursors.WaitCursor;
				LoadAllTransactions();
				Cursor.Current = Cursors.Default;
			}

			mnuFilter.Checked = (!_ShowAllTransactions);
			Filter.Close();
			Filter.Dispose();
		}

		private void mnuRecalculate_Click(object sender, System.EventArgs e)
		{
			// The register reloads only when Program.VerifyDb returns true.
			if(Program.VerifyDb())
			{
				Cursor.Current = Cursors.WaitCursor;
				LoadAllTransactions();
				Cursor.Current = Cursors.Default;
			}
		}

		private void mnuReports_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			frmReport Reports = new frmReport();
			Reports.ParentFrom = this;
			Program.ShowForm(this, Reports);
			Reports.Close();
			Reports.Dispose();
		}

		private void mnuPassword_Click(object sender, System.EventArgs e)
		{
			// The old password must be confirmed before the change form opens. Afterwards the menu
			// text follows Program.IsPasswordSet, switching between Set and Change.
			if(Program.IsAuthenticated("Enter your old password:", this))
			{
				frmPassword Password = new frmPassword(frmPassword.DisplayTypeConstants.ChangePassword, this);
				Password.Username = GlobalVariable.DefaultUserName;
				Password.DisplayMessage = "Enter your new password:";
				Program.ShowForm(this, Password);
				Password.Close();
				Password.Dispose();
				if(!Program.IsPasswordSet) this.mnuPassword.Text = "Set &Password";
				else this.mnuPassword.Text = "Change &Password";
			}
		}

		private void mnuSettings_Click(object sender, System.EventArgs e)
		{
			
		}
		#endregion
	}
}
