/*
 * A modal picker that lets the user browse folders and choose a CSV or QIF file to import (Open)
 * or name a new one to export (Save). NewInitializeComponent builds all controls in code and sizes
 * them to the primary screen's working area. The shared state is lblFolder.Text, the current
 * folder with a trailing backslash: LoadFileList lists it, OpenFolder edits it, and MnuDone_Click
 * prefixes it to the chosen name. On a valid OK, FilePath receives the full path and DialogResult
 * becomes OK for the caller to read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.IO;

namespace QuaraVik
{
	public class frmFileDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Full path of the chosen file. It is set only after MnuDone_Click's checks pass, so it
		/// stays empty after Cancel.
		/// </summary>
		internal string FilePath = String.Empty;
		/// <summary>
		/// Chooses the caption and which validation branch MnuDone_Click runs.
		/// </summary>
		internal DialogType DialogType = DialogType.Open;
		/// <summary>
		/// Drives the "*.EXT" filter in LoadFileList and the extension added on Save. It is
		/// overwritten whenever the combo selection changes.
		/// </summary>
		internal ImpExpFileType FileType = ImpExpFileType.CSV;
		internal System.Windows.Forms.Form parentForm = null;
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.ColumnHeader ColumnHeader1;
		internal System.Windows.Forms.TextBox TxtFile;
		internal System.Windows.Forms.Label LblFile;
		internal System.Windows.Forms.ListView LstFile;
		internal System.Windows.Forms.ComboBox CboFileType;
		internal System.Windows.Forms.MenuItem MnuDone;
		internal System.Windows.Forms.MainMenu MainMenu1;
		internal System.Windows.Forms.MenuItem MnuCancel;
		internal System.Windows.Forms.Label LblType;
		internal System.Windows.Forms.Label lblFolder;
		private System.Windows.Forms.ImageList imageList1;

		public frmFileDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			NewInitializeComponent();
		}
		//---------------------------------------------------------------------------------------------------
		internal frmFileDialog(Form parent, DialogType dialogType, ImpExpFileType fileType)
		{
			this.parentForm = parent;
			this.FileType = fileType;
			// The fields are assigned before NewInitializeComponent because that method reads
			// DialogType to pick the window caption.
			this.DialogType = dialogType;
			this.NewInitializeComponent();
		}
		//---------------------------------------------------------------------------------------------------
		const int IMG_UP = 0;
		/// <summary>
		/// These are indices into imageList1, in the order its images are added. Each list item's
		/// ImageIndex also marks its kind (parent link, folder or file), which OpenFolder,
		/// LstFile_KeyDown and MnuDone_Click test.
		/// </summary>
		const int IMG_FOLDER = 1;
		const int IMG_FILE = 2;
		//---------------------------------------------------------------------------------------------------
		private void NewInitializeComponent()
		{
			this.SuspendLayout();
			this.MnuDone = new MenuItem();
			this.MainMenu1 = new MainMenu();
			this.MnuCancel = new MenuItem();
			// 
			// MnuDone
			// 
			this.MnuDone.Text = "Ok";
			this.MnuDone.Click += new System.EventHandler(this.MnuDone_Click);

			this.MainMenu1.MenuItems.Add(this.MnuDone);
			this.MainMenu1.MenuItems.Add(this.MnuCancel);

			this.MnuCancel.Text = "Cancel";
			this.MnuCancel.Click += new System.EventHandler(this.MnuCancel_Click);

			this.imageList1 = new System.Windows.Forms.ImageList();
			this.imageList1.ImageSize = new System.Drawing.Size(22, 22);
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add((System.Drawing.Image)(new System.ComponentModel.ComponentResourceManager(typeof(frmFileDialog)).GetObject("resource3")));
			this.imageList1.Images.Add((System.Drawing.Image)(new System.ComponentModel.ComponentResourceManager(typeof(frmFileDialog)).GetObject("resource4")));
			this.imageList1.Images.Add((System.Drawing.Image)(new System.ComponentModel.ComponentResourceManager(typeof(frmFileDialog)).GetObject("resource5")));

			int lblHeight = 24;
			int lblWidth = 80;
			int lblYStep = lblHeight + 5;
			System.Drawing.Rectangle rect = new Rectangle(3, 4, lblWidth, lblHeight);

			this.LblType = new Label();
			SetControl(this.LblType, rect, "File Type:", false, this);
			rect.Offset(0, lblYStep);

			this.LblFile = new Label();
			SetControl(this.LblFile, rect, "File Name:", false, this);

			lblHeight = 28;
			Rectangle screen = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
			lblWidth = screen.Width - LblType.Right - 8;
			lblYStep = lblHeight + 1;
			rect = new Rectangle(LblType.Right + 5, 2, lblWidth, lblHeight);

			this.CboFileType = new ComboBox();
			SetControl(this.CboFileType, rect, "", false, this);
			this.CboFileType.SelectedIndexChanged += new System.EventHandler(this.CboFileType_SelectedIndexChanged);
			this.CboFileType.Items.Add(new ListItem(ImpExpFileType.CSV.ToString(), ImpExpFileType.CSV));
			this.CboFileType.Items.Add(new ListItem(ImpExpFileType.QIF.ToString(), ImpExpFileType.QIF));
			rect.Offset(0, lblYStep);

			this.TxtFile = new TextBox();
			SetControl(this.TxtFile, rect, "", false, this);
			this.TxtFile.GotFocus += new System.EventHandler(this.TxtFile_GotFocus);
			this.TxtFile.TextChanged += new System.EventHandler(this.TxtFile_TextChanged);
			this.TxtFile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtFile_KeyDown);
			rect.Offset(rect.Left * -1 + 4, lblYStep);

			Rectangle workArea = Screen.PrimaryScreen.WorkingArea;
			rect.Width = workArea.Width - 7;
			rect.Height = LblType.Height;
			this.lblFolder = new Label();
			SetControl(this.lblFolder, rect, "", false, this);
			Program.SetFont(FontSize.Medium, lblFolder);


			rect.Offset(-1, lblYStep);
			rect.Height = Screen.PrimaryScreen.WorkingArea.Height - rect.Top - 3;
			rect.Width += 1;

			this.LstFile = new System.Windows.Forms.ListView();
			SetControl(this.LstFile, rect, "", false, this);
			LstFile.FullRowSelect = true;
			this.LstFile.HeaderStyle = ColumnHeaderStyle.None;
			LstFile.View = View.Details;
			LstFile.SmallImageList = this.imageList1;
			LstFile.KeyDown += new KeyEventHandler(LstFile_KeyDown);
			LstFile.SelectedIndexChanged += new System.EventHandler(this.LstFile_SelectedIndexChanged);
			Program.SetFont(FontSize.Medium, LstFile);

			LstFile.Columns.Add("File Name", LstFile.Width - 10, HorizontalAlignment.Left);


			this.AutoScroll = true;
			this.Menu = MainMenu1;
			this.Name = "frmFileDialog";

			if (this.DialogType == DialogType.Open)
			{
				this.Text = "File Open";
			}
			else
			{
				this.Text = "File Save";
			}

			this.Deactivate += new EventHandler(frmFileDialog_Deactivate);
			this.Activated += new EventHandler(frmFileDialog_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFileDialog_Closing);
			this.Load += new System.EventHandler(this.frmFileDialog_Load);
			this.Paint += new PaintEventHandler(frmFileDialog_Paint);
			this.ResumeLayout(false);

		}
		//---------------------------------------------------------------------------------------------------
		private void frmFileDialog_Paint(object sender, PaintEventArgs e)
		{
			Pen myPen = new Pen(SystemColors.GrayText);
			int x1 = CboFileType.Left;
			int x2 = CboFileType.Right;
			// Draws an underline beneath the combo box, then every 29 pixels down to the text box
			// bottom. With the 28-pixel height plus 1-pixel gap used in layout, that gives one
			// line under each control.
			for (int y = CboFileType.Bottom; y <= TxtFile.Bottom; y += 29)
			{
				e.Graphics.DrawLine(myPen, x1, y, x2, y);
			}
			
			// Draws a one-pixel frame just outside the folder label.
			e.Graphics.DrawRectangle(myPen, lblFolder.Left - 1, lblFolder.Top - 1, lblFolder.Width + 1, lblFolder.Height + 1);
			// A new pen is made and disposed on every paint.
			myPen.Dispose();

		}
		//---------------------------------------------------------------------------------------------------
		private void SetControl(Control ctrl, Rectangle rect, string text, bool bAlignRight, Control parent)
		{
			ctrl.Bounds = rect;
			ctrl.Parent = parent;
			// An empty text argument leaves the control's existing text unchanged.
			if (!text.Equals(""))
			{
				ctrl.Text = text;
			}
			// This cast means only a Label may be passed with bAlignRight set to true.
			if (bAlignRight==true)
				((Label)ctrl).TextAlign = ContentAlignment.TopRight;

		}
		//---------------------------------------------------------------------------------------------------
		private void MnuCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal form, and FilePath keeps its previous value.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		//---------------------------------------------------------------------------------------------------
		private void MnuDone_Click(object sender, System.EventArgs e)
		{

			if (this.DialogType == DialogType.Open)
			{
				bool bNoSel = false;
				String fileName = String.Empty;
				// The focused list item wins over typed text. A focused folder or ".." entry
				// counts as no selection.
				if (LstFile.FocusedItem != null)
				{
					if (LstFile.FocusedItem.ImageIndex != IMG_FILE)
					{
						bNoSel = true;
					}
					else
					{
						fileName = LstFile.FocusedItem.Text;
					}
				}
				else if (TxtFile.Text.Trim().Equals(""))
				{
					bNoSel = true;
				}
				else
				{
					fileName = TxtFile.Text;
				}

				if (bNoSel == true)
				{
					
					MessageBox.Show("Please select a file to import!", "Select file to import", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, 
						MessageBoxDefaultButton.Button1);
					LstFile.Focus();
					return;
				}

				// The folder text already ends in a backslash. For example, "\My Documents\" plus
				// "bank.CSV" gives "\My Documents\bank.CSV".
				fileName = fileName.Insert(0, lblFolder.Text);
				if (!File.Exists(fileName))
				{

					MessageBox.Show(String.Format("File '{0}' doesn't exist!", fileName), 
						"Select file to import", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, 
						MessageBoxDefaultButton.Button1);

					LstFile.Focus();
					return;
				}

				this.FilePath = fileName;
			}

			else if (this.DialogType == DialogType.Save)
			{
				// Save mode takes the name only from the text box.
				if (TxtFile.Text.Trim().Equals(""))
				{
					
					MessageBox.Show("Please enter a file name to export!", "File to export", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, 
						MessageBoxDefaultButton.Button1);
					TxtFile.Focus();
					return;
				}

				// automatically append extension to file name
				string extFile = String.Format(".{0}", GetFileType(this.FileType));
				// if file name already contains extension, then no need to add again, else append it
				string fileName = String.Format("{0}{1}{2}", 
					lblFolder.Text, TxtFile.Text, 
					(TxtFile.Text.IndexOf(extFile) != -1 ? "" : extFile));		


				// An existing file is rejected, so this dialog never returns a path that is
				// already taken. For example, typing "jan" with CSV gives "\My Documents\jan.CSV",
				// while "jan.CSV" is left as typed.
				if (File.Exists(fileName))
				{

					MessageBox.Show(String.Format("File '{0}' already exists! Enter a different name!", fileName), "File to export",
						MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, 
						MessageBoxDefaultButton.Button1);
					TxtFile.Focus();
					return;
				}
  				
				this.FilePath = fileName;
			}

			// Each failed check above returns before this point.
			this.DialogResult = DialogResult.OK;

		}
		//---------------------------------------------------------------------------------------------------
		private void LstFile_KeyDown(object sender, KeyEventArgs e)
		{
			// Arrow keys move focus between the three input controls. Up on the first item or Left
			// goes to the text box, and Down on the last item or Right goes to the combo. Only
			// Return falls through to act on the item.
			if (!LstFile.Focused || LstFile.Items.Count == 0)
			{
				return;
			}
			switch (e.KeyCode)
			{
				case Keys.Up:
					if (LstFile.Items[0].Selected)
					{
						TxtFile.Focus();
					}
					return;
				case Keys.Down:
					if (LstFile.Items[LstFile.Items.Count - 1].Selected)
					{
						CboFileType.Focus();
					}
					return;
				case Keys.Left:
					TxtFile.Focus();
					return;
				case Keys.Right:
					CboFileType.Focus();
					return;
				case Keys.Return:
					break;
				default:
					return;
			}

			if (LstFile.FocusedItem != null)
			{
				// On a file, Open mode accepts it as if OK were pressed, while Save mode copies
				// the name into the text box for editing. A folder or ".." navigates instead.
				if (LstFile.FocusedItem.ImageIndex == IMG_FILE)
				{
					if (this.DialogType == DialogType.Open)
					{
						MnuDone_Click(sender, e);
						return;
					}
					else // dialog type: save
					{
						TxtFile.Text = LstFile.FocusedItem.Text;
						TxtFile.Focus();
					}

				}
				else
				{
					OpenFolder();
					// LoadFileList focuses item 0, and refocusing the list lets further keys keep
					// browsing.
					LstFile.Focus();
				}
			}

		}
		//---------------------------------------------------------------------------------------------------
		private void OpenFolder()
		{
			if (LstFile.FocusedItem == null)
			{
				return;
			}
			if (LstFile.FocusedItem.ImageIndex == IMG_UP)
			{
				try
				{
					int len = lblFolder.Text.Length;
					// The search starts before the trailing backslash. For "\My Documents\Data\"
					// (length 19) it finds index 13, and Remove(14, 5) leaves "\My Documents\".
					// LoadFileList adds no ".." at the root, so this is not reached there.
					int idx = lblFolder.Text.LastIndexOf('\\', len - 2);
					lblFolder.Text = lblFolder.Text.Remove(idx + 1, lblFolder.Text.Length - idx - 1);
				}
				catch (Exception ex)
				{
					// After an error the folder is unchanged and the list is still reloaded below.
					MessageBox.Show(ex.Message);
				}
			}
			else if (LstFile.FocusedItem.ImageIndex == IMG_FOLDER)
			{
				// Appending the backslash keeps the folder text ending in one, as the other
				// methods expect.
				lblFolder.Text += LstFile.FocusedItem.Text + "\\";
			}
			LoadFileList();
		}
		//---------------------------------------------------------------------------------------------------
		private void LstFile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (LstFile.FocusedItem != null)
			{
				MnuDone.Enabled = true;
				// Any focused item's text is copied, folders and ".." included, so the text box
				// follows list navigation.
				TxtFile.Text = LstFile.FocusedItem.Text;
			}


		}
		//---------------------------------------------------------------------------------------------------
		private void TxtFile_GotFocus(object sender, EventArgs e)
		{
			// Selecting all the text means typing replaces the old name.
			TxtFile.SelectAll();
		}
		//---------------------------------------------------------------------------------------------------
		private void TxtFile_KeyDown(object sender, KeyEventArgs e)
		{

		}
		//---------------------------------------------------------------------------------------------------
		private void TxtFile_TextChanged(object sender, EventArgs e)
		{
			// This only ever enables OK. Clearing the text does not disable it again here.
			if (TxtFile.Text.Trim() != String.Empty)
			{
				MnuDone.Enabled = true;
			}
		}
		//---------------------------------------------------------------------------------------------------
		private void CboFileType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, and SelectedItem would then be null.
			if (CboFileType.SelectedIndex < 0)
			{
				return;
			}

			// Each combo item's Value holds the file type enum. Reloading applies the new
			// extension filter.
			this.FileType = (ImpExpFileType)((ListItem)CboFileType.SelectedItem).Value;
			LoadFileList();
		}
		//---------------------------------------------------------------------------------------------------
		private void frmFileDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			
		}
		//---------------------------------------------------------------------------------------------------
		private void frmFileDialog_Load(object sender, System.EventArgs e)
		{
			string folderPath = @"\My Documents\";
			// Falls back to the device root when the documents folder is missing.
			if (!Directory.Exists(folderPath))
			{
				folderPath = @"\";
			}

			lblFolder.Text = folderPath;

			// The folder must be set before this line, because changing SelectedIndex from -1
			// fires CboFileType_SelectedIndexChanged, which loads the list.
			if (this.FileType == ImpExpFileType.CSV)
			{
				CboFileType.SelectedIndex = 0;
			}
			else
			{
				CboFileType.SelectedIndex = 1;
			}

			// This runs after the list load, whose item selection may already have enabled OK
			// through the selection handlers.
			MnuDone.Enabled = false;
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}
		#region Functions

		//---------------------------------------------------------------------------------------------------
		void LoadFileList()
		{
			LstFile.Items.Clear();
			// A ".." entry is added everywhere except the root "\".
			if (lblFolder.Text != @"\")
			{
				ListViewItem up = new ListViewItem("..");
				up.ImageIndex = IMG_UP;
				LstFile.Items.Add(up);
			}

			// Folders are listed before files, so a ".." entry, when present, is always item 0.
			String[] s = Directory.GetDirectories(lblFolder.Text);
			foreach (String str in s)
			{
				ListViewItem v = new ListViewItem(ExtractName(str));
				v.ImageIndex = IMG_FOLDER;
				LstFile.Items.Add(v);
			}

			// The pattern is built from the enum name, for example "*.CSV".
			s = Directory.GetFiles(lblFolder.Text, @"*." + GetFileType(this.FileType));
			foreach (String str in s)
			{
				ListViewItem v = new ListViewItem(ExtractName(str));
				v.ImageIndex = IMG_FILE;
				LstFile.Items.Add(v);
			}

			if (LstFile.Items.Count > 0)
			{
				// Selecting and focusing the first item gives keyboard navigation a starting
				// point.
				LstFile.Items[0].Selected = true;
				LstFile.Items[0].Focused = true;
			}



		}
		//---------------------------------------------------------------------------------------------------
		private void frmFileDialog_Activated(object sender, EventArgs e)
		{
			Program.ArrivingForm(this);
		}
		//---------------------------------------------------------------------------------------------------
		private void frmFileDialog_Deactivate(object sender, EventArgs e)
		{
			Program.LeavingForm(this);
		}
		//---------------------------------------------------------------------------------------------------
		private string ExtractName(string sFileName)
		{
			// Returns the text after the last backslash, so "\My Documents\a.CSV" gives "a.CSV".
			// With no backslash, LastIndexOf returns -1, so start is 0 and the whole string comes
			// back.
			int start = sFileName.LastIndexOf("\\") + 1;
			int fileLen = sFileName.Length;
			return sFileName.Substring(start, fileLen - start);
		}
		//---------------------------------------------------------------------------------------------------
		private string GetDialogType(DialogType iDialogType)
		{
			return iDialogType.ToString();
		}
		//---------------------------------------------------------------------------------------------------
		private string GetFileType(ImpExpFileType iFileType)
		{
			// The enum name serves both as the search extension and as the extension appended on
			// Save.
			return iFileType.ToString();
		}



		#endregion

		#region Eliminated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit dispose, not from a
			// finalizer.
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
		  this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
		  this.TxtFile = new System.Windows.Forms.TextBox();
		  this.LblFile = new System.Windows.Forms.Label();
		  this.LstFile = new System.Windows.Forms.ListView();
		  this.CboFileType = new System.Windows.Forms.ComboBox();
		  this.MnuDone = new System.Windows.Forms.MenuItem();
		  this.MainMenu1 = new System.Windows.Forms.MainMenu();
		  this.MnuCancel = new System.Windows.Forms.MenuItem();
		  this.LblType = new System.Windows.Forms.Label();
		  this.lblFolder = new System.Windows.Forms.Label();
		  this.imageList1 = new System.Windows.Forms.ImageList();
		  this.SuspendLayout();
		  // 
		  // ColumnHeader1
		  // 
		  this.ColumnHeader1.Text = "ColumnHeader";
		  this.ColumnHeader1.Width = 100;
		  // 
		  // TxtFile
		  // 
		  this.TxtFile.Location = new System.Drawing.Point(106, 29);
		  this.TxtFile.Name = "TxtFile";
		  this.TxtFile.Size = new System.Drawing.Size(134, 30);
		  this.TxtFile.TabIndex = 5;
		  this.TxtFile.GotFocus += new System.EventHandler(this.TxtFile_GotFocus);
		  this.TxtFile.TextChanged += new System.EventHandler(this.TxtFile_TextChanged);
		  this.TxtFile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtFile_KeyDown);
		  // 
		  // LblFile
		  // 
		  this.LblFile.Location = new System.Drawing.Point(3, 30);
		  this.LblFile.Name = "LblFile";
		  this.LblFile.Size = new System.Drawing.Size(98, 24);
		  this.LblFile.Text = "File Name:";
		  // 
		  // LstFile
		  // 
		  this.LstFile.Columns.Add(this.ColumnHeader1);
		  this.LstFile.Font = new System.Drawing.Font("Segoe Condensed", 11, System.Drawing.FontStyle.Regular);
		  this.LstFile.FullRowSelect = true;
		  this.LstFile.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		  this.LstFile.Location = new System.Drawing.Point(3, 60);
		  this.LstFile.Name = "LstFile";
		  this.LstFile.Size = new System.Drawing.Size(234, 174);
		  this.LstFile.SmallImageList = this.imageList1;
		  this.LstFile.TabIndex = 7;
		  this.LstFile.View = System.Windows.Forms.View.Details;
		  this.LstFile.SelectedIndexChanged += new System.EventHandler(this.LstFile_SelectedIndexChanged);
		  // 
		  // CboFileType
		  // 
		  this.CboFileType.Location = new System.Drawing.Point(106, 2);
		  this.CboFileType.Name = "CboFileType";
		  this.CboFileType.Size = new System.Drawing.Size(134, 25);
		  this.CboFileType.TabIndex = 8;
		  this.CboFileType.SelectedIndexChanged += new System.EventHandler(this.CboFileType_SelectedIndexChanged);
		  // 
		  // MnuDone
		  // 
		  this.MnuDone.Text = "Ok";
		  this.MnuDone.Click += new System.EventHandler(this.MnuDone_Click);
		  // 
		  // MainMenu1
		  // 
		  this.MainMenu1.MenuItems.Add(this.MnuDone);
		  this.MainMenu1.MenuItems.Add(this.MnuCancel);
		  // 
		  // MnuCancel
		  // 
		  this.MnuCancel.Text = "Cancel";
		  this.MnuCancel.Click += new System.EventHandler(this.MnuCancel_Click);
		  // 
		  // LblType
		  // 
		  this.LblType.Location = new System.Drawing.Point(3, 3);
		  this.LblType.Name = "LblType";
		  this.LblType.Size = new System.Drawing.Size(98, 24);
		  this.LblType.Text = "File Type:";
		  // 
		  // lblFolder
		  // 
		  this.lblFolder.Font = new System.Drawing.Font("Segoe Condensed", 10, System.Drawing.FontStyle.Regular);
		  this.lblFolder.Location = new System.Drawing.Point(3, 237);
		  this.lblFolder.Name = "lblFolder";
		  this.lblFolder.Size = new System.Drawing.Size(234, 24);
		  this.lblFolder.Text = "Folder";
		  // 
		  // imageList1
		  // 
		  this.imageList1.ImageSize = new System.Drawing.Size(22, 22);
		  this.imageList1.Images.Clear();
		  this.imageList1.Images.Add((System.Drawing.Icon)(new System.ComponentModel.ComponentResourceManager(typeof(frmFileDialog)).GetObject("resource")));
		  this.imageList1.Images.Add((System.Drawing.Icon)(new System.ComponentModel.ComponentResourceManager(typeof(frmFileDialog)).GetObject("resource1")));
		  this.imageList1.Images.Add((System.Drawing.Icon)(new System.ComponentModel.ComponentResourceManager(typeof(frmFileDialog)).GetObject("resource2")));
		  this.imageList1.Images.Add((System.Drawing.Image)(new System.ComponentModel.ComponentResourceManager(typeof(frmFileDialog)).GetObject("resource3")));
		  this.imageList1.Images.Add((System.Drawing.Image)(new System.ComponentModel.ComponentResourceManager(typeof(frmFileDialog)).GetObject("resource4")));
		  this.imageList1.Images.Add((System.Drawing.Image)(new System.ComponentModel.ComponentResourceManager(typeof(frmFileDialog)).GetObject("resource5")));
		  // 
		  // frmFileDialog
		  // 
		  this.AutoScaleDimensions = new System.Drawing.SizeF(131, 131);
		  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		  this.AutoScroll = true;
		  this.ClientSize = new System.Drawing.Size(240, 266);
		  this.Controls.Add(this.lblFolder);
		  this.Controls.Add(this.TxtFile);
		  this.Controls.Add(this.LblFile);
		  this.Controls.Add(this.LstFile);
		  this.Controls.Add(this.CboFileType);
		  this.Controls.Add(this.LblType);
		  this.Menu = this.MainMenu1;
		  this.Name = "frmFileDialog";
		  this.Text = "File Open";
		  this.Deactivate += new System.EventHandler(this.frmFileDialog_Deactivate);
		  this.Activated += new System.EventHandler(this.frmFileDialog_Activated);
		  this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFileDialog_Closing);
		  this.Load += new System.EventHandler(this.frmFileDialog_Load);
		  this.ResumeLayout(false);
		}
		#endregion
	}



}
