using System;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using QuaraVik.DataMgr;

namespace QuaraVik
{
  public partial class frmTxnCategoryList : System.Windows.Forms.Form
  {
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTxnCategoryList));
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.tbrNew = new System.Windows.Forms.ToolStripButton();
      this.tbrEdit = new System.Windows.Forms.ToolStripButton();
      this.tbrDelete = new System.Windows.Forms.ToolStripButton();
      this.tbrRefresh = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tbrPrint = new System.Windows.Forms.ToolStripButton();
      this.pnlGrid = new System.Windows.Forms.Panel();
      this.dataGrid = new System.Windows.Forms.DataGridView();
      this.pnlTop = new System.Windows.Forms.Panel();
      this.cmdRefresh = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.rbAll = new System.Windows.Forms.RadioButton();
      this.rbIncome = new System.Windows.Forms.RadioButton();
      this.rbExpense = new System.Windows.Forms.RadioButton();
      this.toolStrip1.SuspendLayout();
      this.pnlGrid.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
      this.pnlTop.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStrip1
      // 
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbrNew,
            this.tbrEdit,
            this.tbrDelete,
            this.tbrRefresh,
            this.toolStripSeparator1,
            this.tbrPrint});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(740, 25);
      this.toolStrip1.TabIndex = 4;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // tbrNew
      // 
      this.tbrNew.Image = global::QuaraVik.Properties.Resources.New16;
      this.tbrNew.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tbrNew.Name = "tbrNew";
      this.tbrNew.Size = new System.Drawing.Size(48, 22);
      this.tbrNew.Text = "&New";
      this.tbrNew.Click += new System.EventHandler(this.tbrNew_Click);
      // 
      // tbrEdit
      // 
      this.tbrEdit.Image = global::QuaraVik.Properties.Resources.Edit16;
      this.tbrEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tbrEdit.Name = "tbrEdit";
      this.tbrEdit.Size = new System.Drawing.Size(45, 22);
      this.tbrEdit.Text = "&Edit";
      this.tbrEdit.Click += new System.EventHandler(this.tbrEdit_Click);
      // 
      // tbrDelete
      // 
      this.tbrDelete.Image = global::QuaraVik.Properties.Resources.Delete16;
      this.tbrDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tbrDelete.Name = "tbrDelete";
      this.tbrDelete.Size = new System.Drawing.Size(58, 22);
      this.tbrDelete.Text = "&Delete";
      this.tbrDelete.Click += new System.EventHandler(this.tbrDelete_Click);
      // 
      // tbrRefresh
      // 
      this.tbrRefresh.Image = global::QuaraVik.Properties.Resources.Refresh16;
      this.tbrRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tbrRefresh.Name = "tbrRefresh";
      this.tbrRefresh.Size = new System.Drawing.Size(65, 22);
      this.tbrRefresh.Text = "&Refresh";
      this.tbrRefresh.Click += new System.EventHandler(this.tbrRefresh_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      this.toolStripSeparator1.Visible = false;
      // 
      // tbrPrint
      // 
      this.tbrPrint.Image = ((System.Drawing.Image)(resources.GetObject("tbrPrint.Image")));
      this.tbrPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tbrPrint.Name = "tbrPrint";
      this.tbrPrint.Size = new System.Drawing.Size(49, 22);
      this.tbrPrint.Text = "&Print";
      this.tbrPrint.Visible = false;
      // 
      // pnlGrid
      // 
      this.pnlGrid.Controls.Add(this.dataGrid);
      this.pnlGrid.Location = new System.Drawing.Point(0, 127);
      this.pnlGrid.Name = "pnlGrid";
      this.pnlGrid.Size = new System.Drawing.Size(739, 380);
      this.pnlGrid.TabIndex = 6;
      // 
      // dataGrid
      // 
      this.dataGrid.AllowUserToAddRows = false;
      this.dataGrid.AllowUserToDeleteRows = false;
      this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGrid.Location = new System.Drawing.Point(7, 3);
      this.dataGrid.Name = "dataGrid";
      this.dataGrid.ReadOnly = true;
      this.dataGrid.Size = new System.Drawing.Size(733, 374);
      this.dataGrid.TabIndex = 6;
      this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
      this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
      this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
      this.dataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEnter);
      // 
      // pnlTop
      // 
      this.pnlTop.Controls.Add(this.cmdRefresh);
      this.pnlTop.Controls.Add(this.groupBox1);
      this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlTop.Location = new System.Drawing.Point(0, 25);
      this.pnlTop.Name = "pnlTop";
      this.pnlTop.Size = new System.Drawing.Size(740, 103);
      this.pnlTop.TabIndex = 12;
      // 
      // cmdRefresh
      // 
      this.cmdRefresh.Location = new System.Drawing.Point(186, 70);
      this.cmdRefresh.Name = "cmdRefresh";
      this.cmdRefresh.Size = new System.Drawing.Size(91, 26);
      this.cmdRefresh.TabIndex = 3;
      this.cmdRefresh.Text = "Refresh";
      this.cmdRefresh.UseVisualStyleBackColor = true;
      this.cmdRefresh.Click += new System.EventHandler(this.tbrRefresh_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.rbAll);
      this.groupBox1.Controls.Add(this.rbIncome);
      this.groupBox1.Controls.Add(this.rbExpense);
      this.groupBox1.Location = new System.Drawing.Point(7, 7);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(173, 89);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Category Type";
      // 
      // rbAll
      // 
      this.rbAll.AutoSize = true;
      this.rbAll.Checked = true;
      this.rbAll.Location = new System.Drawing.Point(18, 19);
      this.rbAll.Name = "rbAll";
      this.rbAll.Size = new System.Drawing.Size(36, 17);
      this.rbAll.TabIndex = 2;
      this.rbAll.TabStop = true;
      this.rbAll.Text = "&All";
      this.rbAll.UseVisualStyleBackColor = true;
      // 
      // rbIncome
      // 
      this.rbIncome.AutoSize = true;
      this.rbIncome.Location = new System.Drawing.Point(18, 65);
      this.rbIncome.Name = "rbIncome";
      this.rbIncome.Size = new System.Drawing.Size(84, 17);
      this.rbIncome.TabIndex = 7;
      this.rbIncome.Text = "&Income Only";
      this.rbIncome.UseVisualStyleBackColor = true;
      // 
      // rbExpense
      // 
      this.rbExpense.AutoSize = true;
      this.rbExpense.Location = new System.Drawing.Point(18, 42);
      this.rbExpense.Name = "rbExpense";
      this.rbExpense.Size = new System.Drawing.Size(90, 17);
      this.rbExpense.TabIndex = 6;
      this.rbExpense.Text = "&Expense Only";
      this.rbExpense.UseVisualStyleBackColor = true;
      // 
      // frmTxnCategoryList
      // 
      this.AcceptButton = this.cmdRefresh;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(740, 516);
      this.Controls.Add(this.pnlTop);
      this.Controls.Add(this.pnlGrid);
      this.Controls.Add(this.toolStrip1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Name = "frmTxnCategoryList";
      this.Text = "Category List";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.SizeChanged += new System.EventHandler(this.frmTxnCategoryList_SizeChanged);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTxnCategoryList_FormClosing);
      this.Load += new System.EventHandler(this.frmAccountSummary_Load);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.pnlGrid.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
      this.pnlTop.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
