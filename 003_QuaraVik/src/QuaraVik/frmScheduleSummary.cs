/*
 * Shows scheduled transfers in a list with a running total and lets the user add, edit, delete,
 * skip or process them through the menu. The constructors store the parent form, account id and
 * display mode, then build the controls in NewInitializeComponent, which reads that mode to choose
 * the menu layout. In the schedules list the rows are all schedules, optionally limited to a date
 * range from the filter form. In the past-due list they are the pending ones. Every database call
 * goes through a short-lived SchedTransfer that reuses the shared connection when one is set, and
 * each change either reloads the list or removes the affected row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using WeltaDor.WM.Utility;
using QuaraVik.DataMgr;

namespace QuaraVik
{
	/// <summary>
	/// Summary description for frmScheduleSummary.
	/// </summary>
	public class frmScheduleSummary : System.Windows.Forms.Form
	{
		#region Private constants
		/// <summary>
		/// Sub-item indexes of each row, in the order LoadAllSchedules builds them; COL_ACCOUNTID
		/// holds the schedule's account id but no fifth column header is added, so it is not shown
		/// as a column.
		/// </summary>
		private const int COL_DATE = 0;
		private const int COL_ACCOUNT = 1;
		private const int COL_PAYEE = 2;
		private const int COL_AMOUNT = 3;
		private const int COL_ACCOUNTID = 4;

		// Schedule image index
		private const int IMG_SCHD = 0;
		private const int IMG_AUTO = 1;
		private const int IMG_RECUR = 2;
		private const int IMG_RECUR_AUTO = 3;
		private const int IMG_ONCE = 4;
		private const int IMG_ONCE_AUTO = 5;
		/// <summary>
		/// Number of icons loaded into the image list, "resource" plus "resource1" to "resource23";
		/// GetImageIndex can yield indexes up to 12 plus the frequency, so frequencies must stay
		/// small enough to land below this count.
		/// </summary>
		private const int IMG_COUNT = 24;
		private const int DATE_COL_WIDTH = 67;
		#endregion
		/// <summary>
		/// SchedulesList lists all schedules (optionally filtered by date); PastDueList lists
		/// pending ones and swaps New for Process All on the menu bar.
		/// </summary>
		public enum DisplayTypeConstants
		{
			SchedulesList = 0,
			PastDueList,
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuProcess;
		private System.Windows.Forms.MenuItem mnuProcessAll;
		private System.Windows.Forms.MenuItem mnuMenu;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.Label lblTotalLabel;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuSkip;
		private System.Windows.Forms.MenuItem mnuOptions;
		private System.Windows.Forms.MenuItem mnuSort;
		private System.Windows.Forms.MenuItem mnuAsc;
		private System.Windows.Forms.MenuItem mnuDesc;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.MenuItem mnuDone;
		private System.Windows.Forms.MenuItem mnuDelete;
		private System.Windows.Forms.MenuItem mnuFilter;
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScheduleSummary));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuProcess = new System.Windows.Forms.MenuItem();
			this.mnuMenu = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuSkip = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuSort = new System.Windows.Forms.MenuItem();
			this.mnuAsc = new System.Windows.Forms.MenuItem();
			this.mnuDesc = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuDone = new System.Windows.Forms.MenuItem();
			this.lblTotal = new System.Windows.Forms.Label();
			this.lblTotalLabel = new System.Windows.Forms.Label();
			this.listView1 = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuProcess);
			this.mainMenu1.MenuItems.Add(this.mnuMenu);
			// 
			// mnuProcess
			// 
			this.mnuProcess.Text = "Process Now";
			// 
			// mnuMenu
			// 
			this.mnuMenu.MenuItems.Add(this.mnuNew);
			this.mnuMenu.MenuItems.Add(this.mnuEdit);
			this.mnuMenu.MenuItems.Add(this.mnuDelete);
			this.mnuMenu.MenuItems.Add(this.menuItem1);
			this.mnuMenu.MenuItems.Add(this.mnuSkip);
			this.mnuMenu.MenuItems.Add(this.mnuOptions);
			this.mnuMenu.MenuItems.Add(this.menuItem4);
			this.mnuMenu.MenuItems.Add(this.mnuDone);
			this.mnuMenu.Text = "Menu";
			// 
			// mnuNew
			// 
			this.mnuNew.Text = "New";
			// 
			// mnuEdit
			// 
			this.mnuEdit.Text = "&Edit";
			this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Text = "&Delete";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// mnuSkip
			// 
			this.mnuSkip.Text = "&Skip...";
			this.mnuSkip.Click += new System.EventHandler(this.mnuSkip_Click);
			// 
			// mnuOptions
			// 
			this.mnuOptions.MenuItems.Add(this.mnuSort);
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
			// menuItem4
			// 
			this.menuItem4.Text = "-";
			// 
			// mnuDone
			// 
			this.mnuDone.Text = "Close";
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
			this.lblTotalLabel.Text = "Total";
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
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource3"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource4"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource5"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource6"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource7"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource8"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource9"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource10"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource11"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource12"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource13"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource14"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource15"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource16"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource17"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource18"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource19"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource20"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource21"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource22"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource23"))));
			// 
			// frmScheduleSummary
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.lblTotal);
			this.Controls.Add(this.lblTotalLabel);
			this.Controls.Add(this.listView1);
			this.Menu = this.mainMenu1;
			this.Name = "frmScheduleSummary";
			this.Text = "Scheduled Transactions";
			this.Activated += new System.EventHandler(this.frmScheduleSummary_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmScheduleSummary_Closing);
			this.Load += new System.EventHandler(this.frmScheduleSummary_Load);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Initializes a new version of our form
		/// </summary>
		private void NewInitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScheduleSummary));
			this.SuspendLayout();
			// main menu
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuProcess = new System.Windows.Forms.MenuItem();
			this.mnuProcessAll = new System.Windows.Forms.MenuItem();
			this.mnuMenu = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuSort = new System.Windows.Forms.MenuItem();
			this.mnuAsc = new System.Windows.Forms.MenuItem();
			this.mnuDesc = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuSkip = new System.Windows.Forms.MenuItem();
			this.mnuDone = new System.Windows.Forms.MenuItem();
			this.mnuFilter = new System.Windows.Forms.MenuItem();

			// main menu
			if (this._DisplayType == DisplayTypeConstants.PastDueList)
			{
				this.mainMenu1.MenuItems.Add(this.mnuProcessAll);
			}
			else
			{
				this.mainMenu1.MenuItems.Add(this.mnuNew);
			}
			this.mainMenu1.MenuItems.Add(this.mnuMenu);

			// process menu
			this.mnuProcess.Text = "Process";
			this.mnuProcess.Click += new EventHandler(mnuProcess_Click);

			// process-all menu
			this.mnuProcessAll.Text = "Process All";
			this.mnuProcessAll.Click += new EventHandler(mnuProcessAll_Click);

			// menu menu
			this.mnuMenu.MenuItems.Add(this.mnuFilter);
			if (this._DisplayType == DisplayTypeConstants.PastDueList)
			{
				this.mnuFilter.Enabled = false;
			}
			this.mnuMenu.MenuItems.Add(this.menuItem4);
			this.mnuMenu.MenuItems.Add(this.mnuEdit);
			this.mnuMenu.MenuItems.Add(this.mnuDelete);
			this.mnuMenu.MenuItems.Add(this.menuItem5);
			this.mnuMenu.MenuItems.Add(this.mnuProcess);
			this.mnuMenu.MenuItems.Add(this.mnuSkip);
			this.mnuMenu.MenuItems.Add(this.mnuSort);
			this.mnuMenu.MenuItems.Add(this.menuItem1);
			this.mnuMenu.MenuItems.Add(this.mnuDone);
			this.mnuMenu.Text = "Menu";

			// filter menu
			this.mnuFilter.Text = "&Filter";
			this.mnuFilter.Click +=new EventHandler(this.mnuFilter_Click);

			// new menu
			this.mnuNew.Text = "&New";
			this.mnuNew.Click +=new EventHandler(this.mnuNew_Click);
			// edit menu
			this.mnuEdit.Text = "&Edit";
			this.mnuEdit.Click += new EventHandler(this.mnuEdit_Click);
			// delete menu
			this.mnuDelete.Text = "&Delete";
			this.mnuDelete.Click += new EventHandler(this.mnuDelete_Click);
			// skip
			this.mnuSkip.Text = "&Skip";
			this.mnuSkip.Click += new EventHandler(this.mnuSkip_Click);

			this.menuItem1.Text = "-";
			// sort
			this.mnuSort.MenuItems.Add(this.mnuAsc);
			this.mnuSort.MenuItems.Add(this.mnuDesc);
			this.mnuSort.Text = "Sor&t";
			// sort ascending
			this.mnuAsc.Checked = true;
			this.mnuAsc.Text = "&Asc";
			this.mnuAsc.Click += new EventHandler(this.mnuAsc_Click);
			// sort descending
			this.mnuDesc.Text = "&Desc";
			this.mnuDesc.Click += new EventHandler(this.mnuDesc_Click);
			// divider item
			this.menuItem4.Text = "-";
			this.menuItem5.Text = "-";
			// done
			this.mnuDone.Text = "Close";
			this.mnuDone.Click +=new EventHandler(this.mnuDone_Click);

			// compute rectangle for bottom controls
			int h = 22;
			int dblColWidth = 110; // width of double columns
			int width = this.SCREEN_WIDTH - 10;
			Rectangle rect = new Rectangle(2, SCREEN_HEIGHT-h, dblColWidth, h);

			// label total
			this.lblTotalLabel = new System.Windows.Forms.Label();
			this.SetControl(this.lblTotalLabel, rect, "Total");
			this.lblTotalLabel.BackColor=	System.Drawing.Color.FromArgb(255,255,192);
			// label balance
			rect.Offset(dblColWidth+2,0);
			rect.Width = width-dblColWidth-5;
			this.lblTotal = new System.Windows.Forms.Label();
			this.SetControl(this.lblTotal, rect, "0.00",true);
			this.lblTotal.BackColor=	System.Drawing.Color.FromArgb(255,255,192);

			// create our image list
			this.imageList1 = new System.Windows.Forms.ImageList();
			imageList1.Images.Clear();
			imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
			for (int i=1; i<IMG_COUNT; i++)
			{
				imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"+i))));
			}

			// set list-view
			rect.X = 0;
			rect.Y = 0;
			rect.Width	= this.SCREEN_WIDTH;
			rect.Height = this.SCREEN_HEIGHT - h;
			listView1 = new System.Windows.Forms.ListView();
			this.SetControl(this.listView1, rect,"");
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.SmallImageList = this.imageList1;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.KeyDown += new KeyEventHandler(this.listView1_KeyDown);

			Program.SetFont(RegistryRead.GetTransFontSize(), this.listView1);
			// adjust the width for actual screen width
			width -= DATE_COL_WIDTH;
			String[] colW = RegistryRead.GetSchdColWidth();
			this.listView1.Columns.Add("Date",Convert.ToInt16(colW[0]),HorizontalAlignment.Left);
			this.listView1.Columns.Add("Account",Convert.ToInt16(colW[1]),HorizontalAlignment.Left);
			this.listView1.Columns.Add("Payee",Convert.ToInt16(colW[2]),HorizontalAlignment.Left);
			this.listView1.Columns.Add("Amount",Convert.ToInt16(colW[3]),HorizontalAlignment.Right);


			// misc. form stuff
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(255,255,192);
			this.Menu = this.mainMenu1;

			// events
			this.Activated += new System.EventHandler(this.frmScheduleSummary_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmScheduleSummary_Closing);
			this.Load += new System.EventHandler(this.frmScheduleSummary_Load);
			this.Deactivate += new EventHandler(frmScheduleSummary_Deactivate);
		
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Paired with Program.ArrivingForm in the Activated handler so Program is told each time
		/// this form loses focus.
		/// </summary>
		private void frmScheduleSummary_Deactivate(object sender, EventArgs e)
		{
			Program.LeavingForm(this);		
		}

		/// <summary>
		/// Sets a control with the specified properties.  Placing controls on the
		/// form dynamically should make porting to other devices easier...
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="rect"></param>
		/// <param name="text"></param>
		private void SetControl( System.Windows.Forms.Control ctrl, Rectangle rect, string text)
		{
			// Setting Parent adds the control to this form's Controls collection, so no separate
			// Controls.Add is needed.
			ctrl.Bounds = rect;
			ctrl.Parent = this;
			// An empty text leaves the control's existing Text untouched rather than clearing it.
			if(!text.Equals(""))
			{
				ctrl.Text = text;
			}
		}

		/// <summary>
		/// Sets a control with the specified properties.  Placing controls on the
		/// form dynamically should make porting to other devices easier...
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="rect"></param>
		/// <param name="text"></param>
		private void SetControl(System.Windows.Forms.Control ctrl, Rectangle rect, string text, bool alignRight )
		{
			SetControl( ctrl, rect, text);

			// The cast means alignRight may only be true for Label controls; any other control
			// type throws InvalidCastException here.
			if(alignRight)
			{
				((System.Windows.Forms.Label)ctrl).TextAlign=System.Drawing.ContentAlignment.TopRight;
			}
		}
		#endregion

		#region Private member fields
		/// <summary>
		/// Field initializers run before the constructor body, so these screen sizes are already
		/// set when NewInitializeComponent lays out the controls.
		/// </summary>
		private int SCREEN_HEIGHT = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
		private int SCREEN_WIDTH = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
		/// <summary>
		/// Must be set before NewInitializeComponent runs, since the menu layout is chosen from it;
		/// FormContructor assigns it first for that reason.
		/// </summary>
		private frmScheduleSummary.DisplayTypeConstants _DisplayType;
		private int _AcctID;
		private int _AcctGrpId;
		private QuaraVik.SortType _SortType = QuaraVik.SortType.Asc;

		private System.Windows.Forms.Form _ParentForm;
		/// <summary>
		/// Default filter window is 30 days either side of the moment the form is created; it is
		/// applied only when _ShowAllSchedules is false.
		/// </summary>
		private DateTime _StartDate = DateTime.Now.Subtract(new TimeSpan(30,0,0,0));
		private DateTime _EndDate = DateTime.Now.Add(new TimeSpan(30,0,0,0));
		private bool _ShowAllSchedules = true;
		/// <summary>
		/// Set only by processing (single or all), not by skip, edit or delete; the caller reads it
		/// through IsDirty after the form closes.
		/// </summary>
		private bool _IsDirty = false;
		/// <summary>
		/// Read once at construction; dates in rows and in the past-due title all use this format.
		/// </summary>
		private string _ShortDateFormat = RegistryRead.GetSchdDateFormat();
		/// <summary>
		/// When null, each database operation falls back to the parameterless SchedTransfer
		/// constructor.
		/// </summary>
		private SqlCeConnection _Connection;
		#endregion

		#region Properties
		/// <summary>
		/// The account id of the account whose transaction is to
		/// be displayed by this form, this will have precedence
		/// over parent form...
		/// </summary>
		internal int AcctID
		{
			get{return this._AcctID;}
			set{this._AcctID = value;}
		}

		internal int AcctGrpId
		{
			get{return this._AcctGrpId;}
			set{this._AcctGrpId = value;}
		}

		/// <summary>
		/// Returns a flag to indicate whether a schedule on this form has been
		/// dirty and the calling form may need to do something...
		/// </summary>
		internal bool IsDirty
		{
			get{return this._IsDirty;}
		}

		/// <summary>
		/// The parent form...
		/// </summary>
		internal System.Windows.Forms.Form ParentFrom
		{
			get{return this._ParentForm;}
			set{_ParentForm=value;}
		}

		/// <summary>
		/// Gets or sets a flag to specify whether, this schedule-summary-list
		/// is a list of all transfers or, a list of pastdue transfers...
		/// </summary>
		internal frmScheduleSummary.DisplayTypeConstants DisplayType
		{
			get{return this._DisplayType;}
			set{this._DisplayType = value;}
		}

		/// <summary>
		/// Gets or sets the sql connection to be used while executing db queries...
		/// This is done to reuse the connection created in the main menu (frmMain)
		/// instead of creating a new connection within this form instance...
		/// </summary>
		internal SqlCeConnection Connection
		{
			get{return this._Connection;}
			set{this._Connection = value;}
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Makes arrow-key navigation wrap around: Up on the first row jumps to the last and Down
		/// on the last jumps to the first.
		/// </summary>
		private void listView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			int total = listView1.Items.Count;

			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Up:
					if(total > 0 && listView1.Items[0].Focused)
					{
						listView1.Items[total-1].Focused = true;
						listView1.Items[total-1].Selected = true;
						listView1.EnsureVisible(total - 1);
						// Marks the key handled so the list view does not also apply its own move
						// after the wrap.
						e.Handled = true;
					}
					break;
				case System.Windows.Forms.Keys.Down:
					if(total > 0 && listView1.Items[total-1].Focused)
					{
						listView1.Items[0].Focused = true;
						listView1.Items[0].Selected = true;
						listView1.EnsureVisible(0);
						e.Handled = true;
					}
					break;
				// Enter and Right are caught but do nothing, so they keep their default handling.
				case System.Windows.Forms.Keys.Enter:
				case System.Windows.Forms.Keys.Right:
					break;
			}
		}
		#endregion


		#region Form constructors
		/// <summary>
		/// Constructor of this from, alternate constructor for the purpose of
		/// passing a parent form and account identification...
		/// </summary>
		public frmScheduleSummary()
		{
			//
			// Required for Windows Form Designer support
			//
			FormContructor(null, -1, DisplayTypeConstants.SchedulesList);
		}

		/// <summary>
		/// Constructor of this from, alternate constructor for the purpose of
		/// passing a parent form and account identification...
		/// </summary>
		public frmScheduleSummary(System.Windows.Forms.Form parentForm, int acctId,
			DisplayTypeConstants displayType)
		{
			//
			// Required for Windows Form Designer support
			//
			FormContructor(parentForm, acctId, displayType);
		}

		/// <summary>
		/// Constructor of this from, alternate constructor for the purpose of
		/// passing a parent form and account identification...
		/// </summary>
		public frmScheduleSummary(System.Windows.Forms.Form parentForm, int acctId)
		{
			//
			// Required for Windows Form Designer support
			//
			FormContructor(parentForm, acctId, DisplayTypeConstants.SchedulesList);
		}

		/// <summary>
		/// Shared body of the constructors; the parameterless one passes no parent, account id -1
		/// and the schedules list mode.
		/// </summary>
		private void FormContructor(System.Windows.Forms.Form parentForm, 
			int acctId, DisplayTypeConstants displayType)
		{
			this._ParentForm = parentForm;
			this._AcctID = acctId;
			this._DisplayType = displayType;
			NewInitializeComponent();
		}
		#endregion

		#region Private member methods
		/// <summary>
		/// Manual schedules use the frequency itself as the image index; automatic ones are shifted
		/// by 12, e.g. frequency 2 gives 2 when manual and 11 + 2 + 1 = 14 when automatic.
		/// </summary>
		private int GetImageIndex(int freq, bool isAuto)
		{
			if(isAuto)
			{
				return (11 + freq + IMG_AUTO);
			}
			return freq;
		}

		/// <summary>
		/// Rebuilds every row from the database and recomputes the total label, sorted by next date
		/// in the current direction. The sort suffix is the SortType member name, so the order
		/// clause becomes "SchNextDate Asc" or "SchNextDate Desc". The result is true on every
		/// path; failures surface only as a message box, which can leave a partly filled list and
		/// the previous total.
		/// </summary>
		private bool LoadAllSchedules()
		{
			SchedTransfer tran=null;
			SqlCeDataReader rs = null;

			ListViewItem item;

			decimal total = 0;
			try
			{
				if(this._Connection!=null)
					tran = new SchedTransfer(this._Connection);
				else
					tran = new SchedTransfer();
				// Cleared before reading so a reload replaces rows instead of appending to them.
				listView1.Items.Clear();

				if(this._DisplayType == DisplayTypeConstants.PastDueList)
				{
					if(!tran.GetPendingScheduleTransfers(ref rs,0, 
								"SchNextDate "+this._SortType,true))
						throw new Exception("Error in reading Scheduled Transactions.");
				}
				else
				{
					// The date range is passed to the query only when the filter is on; otherwise
					// FromDate and ToDate stay at whatever SchedTransfer defaults to.
					if ( ! this._ShowAllSchedules )
					{
						tran.FromDate	= this._StartDate;
						tran.ToDate		= this._EndDate;
					}

					if(!tran.GetAllRows(ref rs,String.Empty, "SchNextDate "+this._SortType,true))
						throw new Exception("Error in reading Scheduled Transactions.");
				}
				
				while(rs.Read())
				{
					decimal amount = Convert.ToDecimal( rs["SchAmount"] );
					item = new ListViewItem(
						new string[]{
										Convert.ToDateTime(rs["SchNextDate"]).ToString(_ShortDateFormat),
										rs["AcctName"].ToString(),
										rs["PayeeName"].ToString(),
										amount.ToString("F"),
										rs["SchAcctID"].ToString()
									}
					);
					// The schedule id is kept as a string in Tag; edit, delete, skip, process and
					// SelectListViewItem all convert it back with Convert.ToInt32.
					item.Tag = rs["SchID"].ToString();
					item.ImageIndex =  GetImageIndex(Convert.ToInt32(rs["SchFrequency"]),(bool)rs["IsAutomatic"]);
					listView1.Items.Add(item);
					total += amount;
				}

				// Formatted with "F" to match the amount cells, so RemoveFocusedItem can parse
				// both back and subtract in place.
				lblTotal.Text = total.ToString("F");
				lblTotal.ForeColor = (total < 0M)?Program.COLOR_DEBIT:Program.COLOR_CREDIT;
			}
			catch(Exception ex)
			{
				Cursor.Current=Cursors.Default;
				MessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Exclamation,
					System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
			finally
			{
				// Runs even after an exception so the reader and the SchedTransfer are released on
				// every path.
				if(rs!=null && !rs.IsClosed)
					rs.Close();
				if(tran!=null)
					tran.Dispose();
			}
			return true;
		}

		private void SelectListViewItem()
		{
			SelectListViewItem(-1);
		}
		/// <summary>
		/// With a negative id it selects the earliest-dated row: the first row when ascending, the
		/// last when descending. Otherwise it selects the row whose Tag equals id. If no row
		/// matches, nothing is selected but the menus are still enabled. An empty list disables the
		/// item menus instead.
		/// </summary>
		private void SelectListViewItem(int id)
		{
			if(listView1.Items.Count >0)
			{
				// deslect the current item...
				if(this.listView1.FocusedItem!=null)
				{
					this.listView1.FocusedItem.Selected=false;
					this.listView1.FocusedItem.Focused=false;
				}
				ListViewItem lvi = null;
				if(id<0)
				{
					// select the first item in the list
					if(listView1.Items.Count > 0)
					{
						if(this._SortType == SortType.Asc)
						{
							lvi = listView1.Items[0];
						}
						else
						{
							lvi = listView1.Items[listView1.Items.Count-1];
						}
					}
				}
				else
				{
					// find the one with the scheduled transaction
					// identifier and select the same...
					foreach(ListViewItem item in listView1.Items)
					{
						if(Convert.ToInt32(item.Tag) == id)
						{
							lvi = item;
							break;
						}
					}
				}
				if(lvi!=null)
				{
					lvi.Selected=true;
					lvi.Focused=true;
					listView1.EnsureVisible(lvi.Index);
				}
				this.EnableMenus(true);
			}
			else
			{
				this.EnableMenus(false);
			}
		}


		/// <summary>
		/// Opens the detail form with id 0 for a new schedule on this form's account; on OK the
		/// list is reloaded and the new schedule is selected by the id the detail form returns.
		/// </summary>
		private void mnuNew_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			frmTransDetail frm = 
				new frmTransDetail(
				this, 
				0, 
				this._AcctID, 
				frmTransDetail.DisplayTypeConstants.Schedule
				);
																
			if(Program.ShowForm(this,frm) == DialogResult.OK)
			{
				SchedTransferRecord rec = frm.ScheduleRecord;
				
				LoadAllSchedules();
				SelectListViewItem(rec.SchID);
				// Set after any saved change so other parts of the program know the schedules have
				// changed.
				Program.CheckForSchedules = true;
			}
			// The detail form is closed and disposed whether or not the user confirmed.
			frm.Close();
			frm.Dispose();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Formats the payee text along with the cheque no.
		/// </summary>
		/// <param name="refText">Reference text like cheque/deposit no</param>
		/// <param name="payeeText">Payee/description text...</param>
		/// <returns></returns>
		private string FormatPayeeText(string refText, string payeeText)
		{
			// Joins with " / " only when both parts have non-blank text, e.g. "101" and "Rent"
			// give "101 / Rent"; otherwise they are concatenated untrimmed, so "" and "Rent" give
			// "Rent".
			if(!refText.Trim().Equals("") && !payeeText.Trim().Equals(""))
			{
				return String.Format("{0} / {1}",refText, payeeText);
			}
			return String.Format("{0}{1}",refText, payeeText);
		}

		/// <summary>
		/// A simple utility method to set image against a particular list-view item.
		/// Meant to minimise the extra coding...for some special case whose image 
		/// isn't available at the time of item creation...
		/// </summary>
		/// <param name="lvItem">List-view item under consideration...</param>
		/// <param name="sImage">image path...</param>
		private void SetImage(ListViewItem lvItem, string sImage)
		{
			string fullpath = sImage;
			// Each call with a non-empty name appends a new bitmap, even for a path already
			// loaded, and points the item at that last image; an empty name uses image 0.
			if(fullpath != string.Empty)
			{
				imageList1.Images.Add(new Bitmap(GlobalVariable.ImagePath + fullpath));
				lvItem.ImageIndex = this.imageList1.Images.Count - 1;  
			}
			else
			{
				lvItem.ImageIndex = 0;
			}
			// The path is also appended as an extra sub-item after the existing ones.
			lvItem.SubItems.Add(fullpath);
		}

		/// <summary>
		/// Event handler for the 'edit' sub-menu on the menu bar.....
		/// Responsible for edit transaction details.....
		/// </summary>
		/// <param name="sender">standard issue parameter...</param>
		/// <param name="e">standard issue parameter...</param>
		private void mnuEdit_Click(object sender, System.EventArgs e)
		{
			if ( listView1.Items.Count > 0 )
			{
				if ( listView1.FocusedItem != null )
				{
					// ask if to go ahead in case of pastdue recurring schedules...
					if(this._DisplayType == DisplayTypeConstants.PastDueList)
					{
						// In the past-due list, rows with image index 2 or 3 get the
						// recurring-transfer warning before editing.
						if(listView1.FocusedItem.ImageIndex == 2 || 
							listView1.FocusedItem.ImageIndex == 3)
						{
							if(System.Windows.Forms.MessageBox.Show(
								"Selected transfer is a recurring transfer, modifying this will affect all future transfers! Do you want to continue?",
								"Edit Transfer", 
								System.Windows.Forms.MessageBoxButtons.YesNo,
								System.Windows.Forms.MessageBoxIcon.Question,
								System.Windows.Forms.MessageBoxDefaultButton.Button1
								) == DialogResult.No)
							{
								return;
							}
						}
					}

					// The account comes from the row's hidden account id sub-item, not from this
					// form's _AcctID, so schedules of any account listed here open under their own
					// account.
					int transID = Convert.ToInt32( listView1.FocusedItem.Tag );
					int acctID = Convert.ToInt32( listView1.FocusedItem.SubItems[COL_ACCOUNTID].Text );

					Cursor.Current = Cursors.WaitCursor;
					frmTransDetail frm = 
						new frmTransDetail(
						this, 
						transID, 
						acctID, 
						frmTransDetail.DisplayTypeConstants.Schedule
						);
						
					if(Program.ShowForm(this,frm) == DialogResult.OK)
					{
						Program.CheckForSchedules = true;
						SchedTransferRecord rec = frm.ScheduleRecord;
						bool removed = false;
						// take care of transfers older than today's...
						if(this._DisplayType == DisplayTypeConstants.PastDueList)
						{
							DateTime dt = Convert.ToDateTime(rec.SchNextDate);
							// In the past-due list, if the edit moved the next date past today
							// (e.g. today is the 10th and the new date is the 11th), the row is
							// dropped locally instead of reloading. The first row is then
							// selected.
							if(dt.Date > DateTime.Today.Date)
							{
								RemoveFocusedItem();
								SelectListViewItem();
								removed = true;
							}
						}
						if(!removed)
						{
							LoadAllSchedules();
							SelectListViewItem(rec.SchID);
						}
					}
					frm.Close();
					frm.Dispose();
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Event handler for the 'delete' sub menu on the main form's menu bar.
		/// Deletes the transactions from the database...
		/// </summary>
		/// <param name="sender">standard parameter</param>
		/// <param name="e">standard parameter</param>
		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			if ( listView1.Items.Count > 0 )
			{
				if ( listView1.FocusedItem != null )
				{
					bool confirmed = false;
					if(this._DisplayType == DisplayTypeConstants.PastDueList)
					{
						// Same recurring check as edit; when the user accepts this warning,
						// confirmed skips the generic prompt below, so only one question is asked.
						if(listView1.FocusedItem.ImageIndex == 2 || 
							listView1.FocusedItem.ImageIndex == 3)
						{
							if(MessageBox.Show(
								"Selected transfer is a recurring transfer, deleting this will delete all future transfers! To delete only this occurrence, use 'Skip' menu!\nDo you want to delete this however?",
								"Edit Transfer", 
								System.Windows.Forms.MessageBoxButtons.YesNo,
								System.Windows.Forms.MessageBoxIcon.Question,
								System.Windows.Forms.MessageBoxDefaultButton.Button1
								) == DialogResult.No)
							{
								return;
							}
							confirmed = true;
						}
					}
					// The generic prompt defaults to No (Button2), so an accidental confirm key
					// press does not delete.
					if ( !confirmed && MessageBox.Show( "Are you sure that you want to delete the selected scheduled transfer?", "Delete", MessageBoxButtons.YesNo,
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) == DialogResult.No )
					{
						return;
					}

					SchedTransfer tran=null;

					try
					{
						Cursor.Current=Cursors.WaitCursor;

						int schdID = Convert.ToInt32( listView1.FocusedItem.Tag );
						if(this._Connection!=null)
							tran = new SchedTransfer(this._Connection);
						else
							tran = new SchedTransfer();
						tran.Delete(schdID);

						// Updates the total from the removed row's amount instead of reloading the
						// list.
						RemoveFocusedItem();

						if(listView1.Items.Count == 0)
						{
							this.EnableMenus(false);
						}
						else if(listView1.FocusedItem != null)
						{
							listView1.FocusedItem.Selected = true;
						}
					}
					catch(Exception ex)
					{
						Cursor.Current=Cursors.Default;
						MessageBox.Show(ex.Message, "Delete",MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation,
							MessageBoxDefaultButton.Button1);
						return;
					}
					finally
					{
						if(tran!=null)
							tran.Dispose();
					}

					Cursor.Current=Cursors.Default;
				}
			}
		}
		
		/// <summary>
		/// Shows/hides the menu items according to the flag...
		/// </summary>
		/// <param name="bEnable">A flag to specify whether to 
		/// show or hide the menus concerned...</param>
		private void EnableMenus(bool bEnable)
		{
			this.mnuDelete.Enabled = bEnable;
			this.mnuEdit.Enabled = bEnable;
			this.mnuSkip.Enabled = bEnable;
			this.mnuProcess.Enabled = bEnable;
			this.mnuProcessAll.Enabled = bEnable;
		}

		/// <summary>
		/// Removes the focused row and takes its amount off the total label in place instead of
		/// reloading. Both the amount cell and the label hold "F" formatted text, so 150.00 minus
		/// 40.00 shows 110.00.
		/// </summary>
		private void RemoveFocusedItem()
		{
			// Callers must ensure a focused row exists; a null FocusedItem throws here. The text
			// is parsed with the current culture, the same one used to format it.
			ListViewItem lvi = listView1.FocusedItem;
			decimal total = Convert.ToDecimal( lblTotal.Text ) - Convert.ToDecimal( lvi.SubItems[COL_AMOUNT].Text );
			lblTotal.Text = total.ToString("F");
			lblTotal.ForeColor = (total < 0M)?Program.COLOR_DEBIT:Program.COLOR_CREDIT;
			listView1.Items.Remove(lvi);
		}
		#endregion

		#region Overrided Methods ...
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Form Events ...

		/// <summary>
		/// Loads the rows, selects the earliest-dated row, then sets the title; the past-due title
		/// shows today's date in the registry format.
		/// </summary>
		private void frmScheduleSummary_Load(object sender, System.EventArgs e)
		{
			this.LoadAllSchedules();

			this.SelectListViewItem();
			if(this._DisplayType == DisplayTypeConstants.SchedulesList)
			{
				this.Text = "Scheduled Transfers";
			}
			else
			{
				this.Text = String.Format("Transfers Due {0}",DateTime.Today.ToString(_ShortDateFormat));
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Shows the parent again because the Activated handler hid it.
		/// </summary>
		private void frmScheduleSummary_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(_ParentForm!=null)
			{
				_ParentForm.Show();
			}
		}

		private void mnuAccounts_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modally shown form closes it with that result.
			DialogResult = DialogResult.OK;
		}

		private void frmScheduleSummary_Activated(object sender, System.EventArgs e)
		{
			// The parent is hidden each time this form is activated, so only one of the two is on
			// screen.
			if(_ParentForm!=null){
				_ParentForm.Hide();
			}

			Program.ArrivingForm(this);

		}

		private void mnuDone_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Skips the focused schedule's current occurrence through ProcessSchedule mode 2. On
		/// success the schedules list is reloaded, while the past-due list just drops the row and
		/// its amount from the total. Unlike processing, it does not set _IsDirty.
		/// </summary>
		private void mnuSkip_Click(object sender, EventArgs e)
		{
			// skip pending scheduled transaction
			if ( listView1.Items.Count > 0 )
			{
				if ( listView1.FocusedItem != null )
				{
					int schdID = Convert.ToInt32( listView1.FocusedItem.Tag );
					int acctID = Convert.ToInt32( listView1.FocusedItem.SubItems[COL_ACCOUNTID].Text );

					if(ProcessSchedule(2, schdID, acctID))
					{
						if(this._DisplayType == DisplayTypeConstants.SchedulesList)
						{
							this.LoadAllSchedules();
						}
						else
						{
							RemoveFocusedItem();
						}
						this.SelectListViewItem();
					}
				}
			}
		}

		private void mnuDesc_Click(object sender, EventArgs e)
		{
			this._SortType = SortType.Desc;
			ChangeSorting();
		}

		private void mnuAsc_Click(object sender, EventArgs e)
		{
			this._SortType = SortType.Asc;
			ChangeSorting();
		}

		/// <summary>
		/// Keeps exactly one sort item checked and reloads in the new order; the selection is not
		/// restored afterwards.
		/// </summary>
		private void ChangeSorting()
		{
			this.mnuAsc.Checked = _SortType == SortType.Asc;
			this.mnuDesc.Checked = !mnuAsc.Checked;

			Cursor.Current = Cursors.WaitCursor;
			LoadAllSchedules();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Processes the focused schedule through ProcessSchedule mode 1, then refreshes the same
		/// way as skip and flags the form dirty for the caller.
		/// </summary>
		private void mnuProcess_Click(object sender, EventArgs e)
		{
			// process pending scheduled transaction
			if ( listView1.Items.Count > 0 )
			{
				if ( listView1.FocusedItem != null )
				{
					int schdID = Convert.ToInt32( listView1.FocusedItem.Tag );
					int acctID = Convert.ToInt32( listView1.FocusedItem.SubItems[COL_ACCOUNTID].Text );

					if(ProcessSchedule(1,schdID,acctID))
					{
						if(this._DisplayType == DisplayTypeConstants.SchedulesList)
						{
							this.LoadAllSchedules();
						}
						else
						{
							RemoveFocusedItem();
						}
						this.SelectListViewItem();
						this._IsDirty = true;
					}
				}
			}
		}

		/// <summary>
		/// Processes every pending schedule at once (mode 0) and reloads. If rows are still due,
		/// the user is asked whether to handle them. No closes the form with OK, and Yes leaves
		/// those rows listed for single processing. When none remain, the form closes with OK
		/// straight away.
		/// </summary>
		private void mnuProcessAll_Click(object sender, EventArgs e)
		{
			if ( listView1.Items.Count > 0 && 
				this._DisplayType == DisplayTypeConstants.PastDueList )
			{
				if(ProcessSchedule(0,-1,-1))
				{
					listView1.Items.Clear();
					this._IsDirty = true;
					// load another set of all pending schedules...
					LoadAllSchedules();
					if(listView1.Items.Count != 0)
					{
						if(MessageBox.Show(
							"Some more manual transfers due today! Do you want to process them as well?",
							"Transfers Due " + DateTime.Today.ToString(_ShortDateFormat),
							System.Windows.Forms.MessageBoxButtons.YesNo,
							System.Windows.Forms.MessageBoxIcon.Question,
							System.Windows.Forms.MessageBoxDefaultButton.Button1
							) == DialogResult.No)
						{
							this.DialogResult = DialogResult.OK;
							return;
						}
					}
					else
					{
						this.DialogResult = DialogResult.OK;
					}
				}
			}
		}

		/// <summary>
		/// Utility method to support process operation...
		/// </summary>
		/// <param name="processType">0 = all pending schedules to be processed,
		/// 1 = Only specific schedule to be processed, 2 = specific schedule to be skipped...</param>
		/// <param name="SchdID">Schedule id, whose's transaction to be processed...</param>
		/// <param name="AcctID">Account, the schedule pertains to...</param>
		/// <returns>Returns true if			successfully processed, else returns false...</returns>
		private bool ProcessSchedule(int processType, 
			int SchdID, int AcctID)
		{
			// Creates one SchedTransfer per call on the shared connection when available and
			// disposes it in the finally block.
			SchedTransfer tran=null;

			bool bOk = false;
			try
			{
				Cursor.Current			= Cursors.WaitCursor;
				if(this._Connection!=null)
				{
					tran = new SchedTransfer(this._Connection);
				}
				else
				{
					tran = new SchedTransfer();
				}
				if(processType == 0)
				{
					bOk = tran.ProcessPendingSchedules();
				}
				else if(processType == 1)
				{
					bOk = tran.Process(AcctID, SchdID);
				}
				else if(processType == 2)
				{
					bOk = tran.Skip(AcctID,SchdID);
				}

				// A false result, including an unrecognized processType that leaves bOk false, is
				// turned into an exception so the user gets the same message box; the method then
				// returns false.
				if(!bOk)
				{
					throw new Exception("Error in processing schedule transfer!");
				}
			}
			catch(Exception ex)
			{
				Cursor.Current			= Cursors.Default;
				MessageBox.Show(ex.Message, "Schd. Transfer",MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);
			}
			finally
			{
				if(tran!=null)
					tran.Dispose();
			}
			// Restores the default cursor on the success path; the catch block already did so on
			// failure.
			Cursor.Current			= Cursors.Default;
			return bOk;
		}

		/// <summary>
		/// Opens the filter form seeded with the current range and show-all flag. On OK the flag is
		/// taken, and the dates only when filtering is on, so the last range is kept while showing
		/// all. The Filter item is checked whenever a date filter is active, even if the dialog was
		/// cancelled.
		/// </summary>
		private void mnuFilter_Click(object sender, EventArgs e)
		{

			Cursor.Current = Cursors.WaitCursor;
			frmFilter frm = new frmFilter(this, frmFilter.DisplayTypeConstants.Schedule);
			frm.StartDate = _StartDate;
			frm.EndDate = _EndDate;
			frm.ShowAllTransactions = this._ShowAllSchedules;
			if( Program.ShowForm(this,frm) == DialogResult.OK)
			{
				this._ShowAllSchedules = frm.ShowAllTransactions;
				if( ! this._ShowAllSchedules )
				{
					this._StartDate			 = frm.StartDate;
					this._EndDate			 = frm.EndDate;
				}
				Cursor.Current = Cursors.WaitCursor;
				LoadAllSchedules();
				Cursor.Current = Cursors.Default;
			}
			mnuFilter.Checked = ! _ShowAllSchedules;

			frm.Close();
			frm.Dispose();
		}
		#endregion

	}
}
