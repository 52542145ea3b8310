/*
 * Dialog that lets the user tick accounts, payees or categories to filter a report, depending on
 * SelectedType (1, 2 or 3). The caller sets SelectedType and the matching ID list before showing
 * it. On load it builds the columns, fills the list from the data layer and pre-checks the IDs
 * already in that list, where an empty list means everything is checked. Apply copies the checked
 * IDs back into the same list object and sets IsFiltered. The _IsLoading flag keeps the Select All
 * box and the item check events from triggering each other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using WeltaDor.WM.Utility;
using QuaraVik.DataMgr;

namespace QuaraVik
{
    /// <summary>
    /// Filter selection for reports.
    /// </summary>
    public class frmReportsParam : System.Windows.Forms.Form
    {
        public frmReportsParam()
        {
            
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Fields...
        private System.ComponentModel.IContainer components; 
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.ListView lvwParam;
        private System.Windows.Forms.CheckBox chkCheckAll;

        /// <summary>
        /// 1 = accounts, 2 = payees, 3 = categories; any other value leaves the dialog with no
        /// columns and no items.
        /// </summary>
        private int _SelectedType;
        /// <summary>
        /// True only when some, but not all, items were checked at Apply.
        /// </summary>
        private bool _IsFiltered;
        /// <summary>
        /// Reentrancy guard: while true, the check handlers do not push changes between Select All
        /// and the items.
        /// </summary>
        private bool _IsLoading;
        private List<Int32>  _AccountList = new List<Int32>();
        private List<Int32>  _CategoryList = new List<Int32>();
        private List<Int32>  _PayeeList = new List<Int32>();
        
        #endregion
        
        #region Properties...

        internal int SelectedType
        {
            get
            {
                return _SelectedType;
            }
            set
            {
                _SelectedType = value;
            }
        }

        /// <summary>
        /// PopulateList clears and refills this list in place, so a list the caller assigned here
        /// holds the result after Apply.
        /// </summary>
        internal List<Int32> AccountList
        {
            get
            {
                return _AccountList;
            }
            set
            {
                _AccountList = value;
            }
        }
        
        internal List<Int32> CategoryList
        {
            get
            {
                return _CategoryList;
            }
            set
            {
                _CategoryList = value;
            }
        }
        
        internal List<Int32> PayeeList
        {
            get
            {
                return _PayeeList;
            }
            set
            {
                _PayeeList = value;
            }
        }
        
        internal bool IsFiltered
        {
            get
            {
                return _IsFiltered;
            }
        }
        
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// cmdSave is the AcceptButton, and cmdCancel is the CancelButton with DialogResult.Cancel,
        /// so Escape or Cancel closes the dialog with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkCheckAll = new System.Windows.Forms.CheckBox();
            this.lvwParam = new System.Windows.Forms.ListView();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdSave = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkCheckAll);
            this.groupBox1.Controls.Add(this.lvwParam);
            this.groupBox1.Location = new System.Drawing.Point(12, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(460, 355);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // chkCheckAll
            // 
            this.chkCheckAll.AutoSize = true;
            this.chkCheckAll.Location = new System.Drawing.Point(9, 333);
            this.chkCheckAll.Name = "chkCheckAll";
            this.chkCheckAll.Size = new System.Drawing.Size(70, 17);
            this.chkCheckAll.TabIndex = 3;
            this.chkCheckAll.Text = "&Select All";
            this.chkCheckAll.UseVisualStyleBackColor = true;
            this.chkCheckAll.CheckedChanged += new System.EventHandler(this.chkCheckAll_CheckedChanged);
            // 
            // lvwParam
            // 
            this.lvwParam.CheckBoxes = true;
            this.lvwParam.FullRowSelect = true;
            this.lvwParam.Location = new System.Drawing.Point(9, 17);
            this.lvwParam.Name = "lvwParam";
            this.lvwParam.Size = new System.Drawing.Size(441, 310);
            this.lvwParam.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvwParam.TabIndex = 2;
            this.lvwParam.UseCompatibleStateImageBehavior = false;
            this.lvwParam.View = System.Windows.Forms.View.Details;
            this.lvwParam.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvwParam_ItemChecked);
            this.lvwParam.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwParam_ColumnClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdSave);
            this.groupBox2.Controls.Add(this.cmdCancel);
            this.groupBox2.Location = new System.Drawing.Point(12, 362);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(460, 44);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            // 
            // cmdSave
            // 
            this.cmdSave.Location = new System.Drawing.Point(294, 13);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(75, 23);
            this.cmdSave.TabIndex = 5;
            this.cmdSave.Text = "&Apply";
            this.cmdSave.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.Save_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(375, 13);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // frmReportsParam
            // 
            this.AcceptButton = this.cmdSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(483, 418);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReportsParam";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmReportsParam";
            this.Load += new System.EventHandler(this.frmTransactionDetail_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        
        #region EventHandling...
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Columns must exist before the data is loaded, because LoadAccounts adds a subitem for
        /// the Account Group column.
        /// </summary>
        private void frmTransactionDetail_Load(object sender, EventArgs e)
        {
            InitializeControls();
            LoadReference();
        }

        private void InitializeControls()
        {
            chkCheckAll.Text = "&Select All";

            switch (_SelectedType)
            {
                case 1:
                    Text = string.Format("Filter Account");
                    lvwParam.Columns.Add("AcctName", "Account");
                    lvwParam.Columns.Add("AcctGrpName", "Account Group");
                    lvwParam.Columns["AcctName"].Width = 300;
                    lvwParam.Columns["AcctGrpName"].Width = 100;
                    break;
                case 2:
                    Text = string.Format("Filter Payee");
                    lvwParam.Columns.Add("PayeeName", "Payee");
                    lvwParam.Columns["PayeeName"].Width = 300;
                    break;
                case 3:
                    Text = string.Format("Filter Category");
                    lvwParam.Columns.Add("TxnCatName", "Category");
                    lvwParam.Columns["TxnCatName"].Width = 300;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// For example, with 5 items: 2 checked gives IsFiltered true, while 5 or 0 checked gives
        /// false. The list then receives the Tag ID of every checked item.
        /// </summary>
        private void PopulateList(ListView listView, List<Int32> list)
        {
            _IsFiltered = listView.CheckedItems.Count != listView.Items.Count && listView.CheckedItems.Count > 0;

            list.Clear();
            foreach (ListViewItem item in listView.Items)
            {
                if (item.Checked)
                {
                    list.Add((Int32)item.Tag);
                }
            }
        }

        /// <summary>
        /// If SelectedType is outside 1–3, no list is touched and the dialog still closes with OK.
        /// If an exception occurs, the message is shown and the form stays open.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_SelectedType)
                {
                    case 1:
                        PopulateList(lvwParam, _AccountList);
                        break;
                    case 2:
                        PopulateList(lvwParam, _PayeeList);
                        break;
                    case 3:
                        PopulateList(lvwParam, _CategoryList);
                        break;
                }

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            this.Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Methods...

        /// <summary>
        /// An empty list means no filter is set, so every record counts as selected. For example,
        /// list {3, 7} selects ID 7 but not ID 4.
        /// </summary>
        private bool IsSelected(List<int> list, int recordID)
        {
            if (list.Count == 0)
            {
                return true;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Equals(recordID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rows arrive ordered by AcctName, and each item's Tag holds the AcctID that PopulateList
        /// later collects.
        /// </summary>
        private bool LoadAccounts()
        {
            SqlCeDataReader dr = null;
            Account tbl = null;
            try
            {
                tbl = new Account();
                if (!tbl.GetAllRows(ref dr, string.Empty, "AcctName"))
                {
                    throw new Exception("Error in loading.");
                }

                lvwParam.Items.Clear();
                while (dr.Read())
                {
                    ListViewItem item = new ListViewItem();
                    item.Tag = (Int32)dr["AcctID"];
                    item.Text = (string)dr["AcctName"];
                    item.SubItems.Add((string)dr["AcctGrpName"]);
                    lvwParam.Items.Add(item);
                    // The item is checked only after it is added; the resulting ItemChecked event
                    // is ignored because LoadReference has _IsLoading set.
                    item.Checked = IsSelected(_AccountList, (Int32)item.Tag);
                }
                lvwParam.Select();
                // The reader is closed here on success; the finally block closes it if an
                // exception left it open and also disposes the data object.
                dr.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
                if (tbl != null)
                {
                    tbl.Dispose();
                }
            }
            return true;
        }

        private bool LoadPayees()
        {
            SqlCeDataReader dr = null;
            Payee tbl = null;
            try
            {
                tbl = new Payee();
                if (!tbl.GetAllRows(ref dr, string.Empty, "PayeeName"))
                {
                    throw new Exception("Error in loading.");
                }

                lvwParam.Items.Clear();
                while (dr.Read())
                {
                    ListViewItem item = new ListViewItem();
                    item.Tag = (Int32)dr["PayeeID"];
                    item.Text = (string)dr["PayeeName"];

                    lvwParam.Items.Add(item);
                    item.Checked = IsSelected(_PayeeList, (Int32)item.Tag);
                }
                lvwParam.Select();
                dr.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
                if (tbl != null)
                {
                    tbl.Dispose();
                }
            }
            return true;
        }

        private bool LoadCategories()
        {
            SqlCeDataReader dr = null;
            TxnCategory tbl = null;
            try
            {
                tbl = new TxnCategory();
                // Categories come from GetCategoryTree rather than GetAllRows; each item's Tag
                // holds TxnCatID.
                if (!tbl.GetCategoryTree(ref dr, string.Empty))
                {
                    throw new Exception("Error in loading.");
                }

                lvwParam.Items.Clear();
                while (dr.Read())
                {
                    ListViewItem item = new ListViewItem();
                    item.Tag = (Int32)dr["TxnCatID"];
                    item.Text = (string)dr["TxnCatName"];
                    lvwParam.Items.Add(item);
                    item.Checked = IsSelected(_CategoryList, (Int32)item.Tag);
                }
                lvwParam.Select();
                // The first row is selected only when the tree returned at least one category.
                if (lvwParam.Items.Count > 0)
                {
                    lvwParam.Items[0].Selected = true;
                }	
                dr.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
                if (tbl != null)
                {
                    tbl.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// _IsLoading stays true for the whole load, so the item checks made while filling the list
        /// do not change Select All. The return values of the Load methods are not checked.
        /// </summary>
        private bool LoadReference()
        {
            try
            {
                _IsLoading = true;

                switch (_SelectedType)
                {
                    case 1:
                        LoadAccounts();
                        break;
                    case 2:
                        LoadPayees();
                        break;
                    case 3:
                        LoadCategories();
                        break;
                }

                // Select All starts checked when every item is checked or none are. For example, 4
                // of 4 gives true and 0 items also gives true. Because _IsLoading is still set,
                // this assignment does not re-check the items.
                chkCheckAll.Checked = lvwParam.CheckedItems.Count == lvwParam.Items.Count || lvwParam.CheckedItems.Count == 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Load", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            finally
            {
                _IsLoading = false;
            }

            return true;
        }
        #endregion

        private void lvwParam_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Set the ListViewItemSorter property to a new ListViewItemComparer
            // object. Setting this property immediately sorts the 
            // ListView using the ListViewItemComparer object.
            this.lvwParam.ListViewItemSorter = new ListViewItemComparer(e.Column);
        }

        /// <summary>
        /// After a user ticks an item, Select All is checked only when every item is checked. The
        /// flag stops the resulting CheckedChanged from overwriting every item, for example
        /// unchecking them all when one item is cleared.
        /// </summary>
        private void lvwParam_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (!_IsLoading)
            {
                _IsLoading = true;
                chkCheckAll.Checked = lvwParam.CheckedItems.Count == lvwParam.Items.Count;
                _IsLoading = false;
            }
        }

        /// <summary>
        /// Applies the Select All state to every item. Setting the flag before each assignment
        /// makes lvwParam_ItemChecked ignore each item's check event.
        /// </summary>
        private void chkCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            if (!_IsLoading)
            {
                foreach (ListViewItem item in lvwParam.Items)
                {
                    _IsLoading = true;
                    item.Checked = chkCheckAll.Checked;
                }
                _IsLoading = false;
            }
        }
    }
}
