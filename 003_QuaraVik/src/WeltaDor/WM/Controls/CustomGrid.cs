using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace WeltaDor.WM.Controls
{
    /// <summary>
    /// OwnerDrawnList of OwnerDrawnListItem rows split into Columns; column n shows SubItems[n].
    /// An editor sits over the selected cell (SelectedIndex, SelectedColumn): a DropDown column
    /// gets a list of its DropDownList, and picking an entry copies its Text and Tag to the row and
    /// raises DropDownSelect; a Number column gets a NumericTextBox whose value is written to the
    /// cell as it is typed, empty or unreadable text as "0", so the cell always converts to a
    /// decimal. Moving to another column raises ColumnChanged.
    /// </summary>
    public class CustomGrid : OwnerDrawnList
    {
        private ArrayList mColumns = new ArrayList();
        private int mSelectedColumn;
        private ComboBox cboEdit = new ComboBox();
        private NumericTextBox txtEdit = new NumericTextBox();
        // The row and column the editor writes to, and a flag set while the editor is loaded
        // from them so that loading is not taken for an edit.
        private OwnerDrawnListItem mEditItem;
        private int mEditColumn;
        private Control mEditor;
        private bool mBinding;

        public event EventHandler ColumnChanged;
        public event EventHandler DropDownSelect;

        public CustomGrid()
        {
            cboEdit.DropDownStyle = ComboBoxStyle.DropDownList;
            cboEdit.Visible = false;
            cboEdit.SelectedIndexChanged += new EventHandler(cboEdit_SelectedIndexChanged);
            cboEdit.Parent = this;
            txtEdit.Visible = false;
            txtEdit.TextChanged += new EventHandler(txtEdit_TextChanged);
            txtEdit.Parent = this;
            ItemHeight = cboEdit.Height;
        }

        #region Properties
        public ArrayList Columns
        {
            get
            {
                return mColumns;
            }
        }

        public OwnerDrawnListItem SelectedItem
        {
            get
            {
                return (SelectedIndex >= 0) ? (OwnerDrawnListItem)Items[SelectedIndex] : null;
            }
            set
            {
                SelectedIndex = Items.IndexOf(value);
            }
        }

        /// <summary>
        /// A value outside the columns is ignored, so stepping past the last column stays there.
        /// </summary>
        public int SelectedColumn
        {
            get
            {
                return mSelectedColumn;
            }
            set
            {
                if (value < 0 || value >= mColumns.Count || value == mSelectedColumn)
                    return;
                mSelectedColumn = value;
                ShowEditor();
                if (ColumnChanged != null)
                {
                    ColumnChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        /// <summary>
        /// Loads the editor for the selected cell and places it there. Focus follows it while the
        /// grid has focus.
        /// </summary>
        private void ShowEditor()
        {
            bool focused = ContainsFocus;
            // Cleared first: hiding an editor can repaint the grid, and the repaint places mEditor.
            mEditor = null;
            cboEdit.Visible = false;
            txtEdit.Visible = false;
            mEditItem = SelectedItem;
            mEditColumn = mSelectedColumn;
            if (mEditItem == null || mEditColumn >= mColumns.Count)
                return;

            ColHeader col = (ColHeader)mColumns[mEditColumn];
            mBinding = true;
            if (col.ColumnType == ColHeader.ColumnTypeConstants.DropDown)
            {
                cboEdit.Items.Clear();
                if (col.DropDownList != null)
                {
                    cboEdit.Items.AddRange(col.DropDownList.ToArray());
                }
                for (int i = 0; i < cboEdit.Items.Count; i++)
                {
                    if (object.Equals(((OwnerDrawnListItem)cboEdit.Items[i]).Tag, mEditItem.Tag))
                    {
                        cboEdit.SelectedIndex = i;
                        break;
                    }
                }
                mEditor = cboEdit;
            }
            else
            {
                txtEdit.Text = mEditItem.SubItems[mEditColumn].ToString();
                mEditor = txtEdit;
            }
            mBinding = false;
            PlaceEditor();
            if (focused && mEditor.Visible)
                mEditor.Focus();
        }

        /// <summary>
        /// Puts the editor over its cell; hidden while the row is scrolled out of view.
        /// </summary>
        private void PlaceEditor()
        {
            if (mEditor == null)
                return;
            int row = SelectedIndex - TopIndex;
            mEditor.Bounds = new Rectangle(ColumnLeft(mEditColumn), row * ItemHeight,
                ((ColHeader)mColumns[mEditColumn]).Width, ItemHeight);
            mEditor.Visible = row >= 0 && row * ItemHeight < ClientSize.Height;
        }

        private int ColumnLeft(int column)
        {
            int x = 0;
            for (int i = 0; i < column; i++)
            {
                x += ((ColHeader)mColumns[i]).Width;
            }
            return x;
        }

        void cboEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mBinding || cboEdit.SelectedIndex < 0)
                return;
            OwnerDrawnListItem pick = (OwnerDrawnListItem)cboEdit.SelectedItem;
            mEditItem.Text = pick.Text;
            mEditItem.Tag = pick.Tag;
            if (DropDownSelect != null)
            {
                DropDownSelect(this, EventArgs.Empty);
            }
            Invalidate();
        }

        void txtEdit_TextChanged(object sender, EventArgs e)
        {
            if (mBinding)
                return;
            ((ListSubItem)mEditItem.SubItems[mEditColumn]).Text = txtEdit.DecimalValue.ToString();
            Invalidate();
        }

        public override void Refresh()
        {
            // Rows may have been added or removed, so the editor is loaded again.
            ShowEditor();
            base.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Scrolling moves the rows under the editor, so it follows them here.
            PlaceEditor();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            ShowEditor();
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The click also picks the column under the pointer; the editor then takes focus.
            for (int i = mColumns.Count - 1; i >= 0; i--)
            {
                if (e.X >= ColumnLeft(i))
                {
                    SelectedColumn = i;
                    break;
                }
            }
            ShowEditor();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                    SelectedColumn--;
                    break;
                case Keys.Right:
                    SelectedColumn++;
                    break;
            }
            base.OnKeyDown(e);
        }

        protected override void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            OwnerDrawnListItem item = (OwnerDrawnListItem)Items[e.Index];
            e.DrawBackground();
            Brush brush = new SolidBrush((e.State == DrawItemState.Selected) ? SystemColors.HighlightText : e.ForeColor);
            for (int i = 0; i < mColumns.Count && i < item.SubItems.Count; i++)
            {
                ColHeader col = (ColHeader)mColumns[i];
                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                if (col.Alignment == HorizontalAlignment.Right)
                    format.Alignment = StringAlignment.Far;
                else if (col.Alignment == HorizontalAlignment.Center)
                    format.Alignment = StringAlignment.Center;
                RectangleF rc = new RectangleF(e.Bounds.X + ColumnLeft(i), e.Bounds.Y, col.Width, e.Bounds.Height);
                e.Graphics.DrawString(item.SubItems[i].ToString(), e.Font, brush, rc, format);
            }
            base.OnDrawItem(sender, e);
        }
    }
}
