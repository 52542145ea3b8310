using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace WeltaDor.WM.Controls
{
    /// <summary>
    /// List whose rows, ItemHeight pixels each, are painted by OnDrawItem. A click or Up/Down
    /// selects a row. The scroll bar appears only while ShowScrollbar is set and the rows do not
    /// all fit. Items has no change notice, so callers Refresh after changing it.
    /// </summary>
    public class OwnerDrawnList : Control
    {
        private ArrayList mItems = new ArrayList();
        private int mItemHeight = 16;
        private int mSelectedIndex = -1;
        private bool mShowScrollbar = true;
        private VScrollBar vScroll = new VScrollBar();

        public event EventHandler SelectedIndexChanged;
        public event DrawItemEventHandler DrawItem;

        public OwnerDrawnList()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            vScroll.Dock = DockStyle.Right;
            vScroll.Visible = false;
            vScroll.ValueChanged += new EventHandler(vScroll_ValueChanged);
            vScroll.Parent = this;
        }

        #region Properties
        public int ItemHeight
        {
            get
            {
                return mItemHeight;
            }
            set
            {
                mItemHeight = value;
                Invalidate();
            }
        }

        public bool ShowScrollbar
        {
            get
            {
                return mShowScrollbar;
            }
            set
            {
                mShowScrollbar = value;
                Invalidate();
            }
        }

        public ArrayList Items
        {
            get
            {
                return mItems;
            }
        }

        /// <summary>
        /// -1 when nothing is selected. A value outside the items, such as 0 on an empty list,
        /// clears the selection; so does removing the selected last row.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return (mSelectedIndex < mItems.Count) ? mSelectedIndex : -1;
            }
            set
            {
                if (value < -1 || value >= mItems.Count)
                    value = -1;
                if (value == mSelectedIndex)
                    return;
                mSelectedIndex = value;
                if (value >= 0)
                    EnsureVisible(value);
                Invalidate();
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The first row shown.
        /// </summary>
        protected int TopIndex
        {
            get
            {
                return vScroll.Value;
            }
        }

        /// <summary>
        /// The width left for rows beside the scroll bar.
        /// </summary>
        private int RowWidth
        {
            get
            {
                return ClientSize.Width - (ScrollbarNeeded ? vScroll.Width : 0);
            }
        }

        private int VisibleRows
        {
            get
            {
                return Math.Max(1, ClientSize.Height / mItemHeight);
            }
        }

        private bool ScrollbarNeeded
        {
            get
            {
                return mShowScrollbar && mItems.Count > VisibleRows;
            }
        }
        #endregion

        private void UpdateScrollbar()
        {
            vScroll.Maximum = Math.Max(0, mItems.Count - 1);
            vScroll.LargeChange = VisibleRows;
            vScroll.Visible = ScrollbarNeeded;
        }

        private void EnsureVisible(int index)
        {
            UpdateScrollbar();
            if (index < vScroll.Value)
                vScroll.Value = index;
            else if (index >= vScroll.Value + VisibleRows)
                vScroll.Value = index - VisibleRows + 1;
        }

        void vScroll_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            UpdateScrollbar();
            e.Graphics.Clear(BackColor);
            for (int i = TopIndex; i < mItems.Count && (i - TopIndex) * mItemHeight < ClientSize.Height; i++)
            {
                Rectangle rc = new Rectangle(0, (i - TopIndex) * mItemHeight, RowWidth, mItemHeight);
                OnDrawItem(this, new DrawItemEventArgs(e.Graphics, Font, rc, i,
                    (i == mSelectedIndex) ? DrawItemState.Selected : DrawItemState.None, ForeColor, BackColor));
            }
            base.OnPaint(e);
        }

        protected virtual void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            if (DrawItem != null)
            {
                DrawItem(sender, e);
            }
        }

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (e.Y >= 0 && e.Y < ClientSize.Height && TopIndex + e.Y / mItemHeight < mItems.Count)
                SelectedIndex = TopIndex + e.Y / mItemHeight;
            base.OnMouseDown(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys come to OnKeyDown instead of moving focus to the next control.
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Up stops at the first row and Down at the last.
            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (SelectedIndex > 0)
                        SelectedIndex--;
                    break;
                case Keys.Down:
                    if (SelectedIndex < mItems.Count - 1)
                        SelectedIndex++;
                    break;
            }
            base.OnKeyDown(e);
        }
    }
}
