/*
 * Shows a hidden owner-drawn list as a popup menu and draws each row itself. Show sizes the list
 * to its rows, places it, selects the first row, makes it visible and takes mouse capture and
 * focus. Moving the pointer selects the row under it. A click, Return, Left or Right hides the
 * menu, and Return and click also raise Click. OnDrawItem paints the highlight, the text and a
 * separator line that depends on BorderStyle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace WeltaDor.WM.Controls
{
    public class CustomMenu : OwnerDrawnList
    {
        /// <summary>
        /// Number of pixels that item text is shifted right of the row's left edge in OnDrawItem.
        /// </summary>
        private const int DRAW_OFFSET = 4;
        private Color mHighlightColor = Color.DarkKhaki;
        private Color mHighlightText = SystemColors.ControlText;
        /// <summary>
        /// ItemHeight is measured from this font once, in the constructor, so assigning Font later
        /// leaves the row height unchanged.
        /// </summary>
        private Font mFont = new Font("Segoe Condensed", 9, FontStyle.Regular);

        private BorderStyle miBorderStyle = BorderStyle.Fixed3D;

        public CustomMenu()
        {
            // Runs first so ItemHeight is known before Show computes Height from it.
            SetItemHeight();
            ShowScrollbar = false;
            // The menu starts hidden and only Show makes it visible.
            Visible = false;
            this.BackColor = Color.PaleGoldenrod;
        }

        #region Properties

        public Color HighlightColor
        {
            get
            {
                return mHighlightColor;
            }
            set
            {
                mHighlightColor = value;
            }
        }

        public Color HighlightText
        {
            get
            {
                return mHighlightText;
            }
            set
            {
                mHighlightText = value;
            }
        }

        public override System.Drawing.Font Font
        {
            get
            {
                return mFont;
            }
            set
            {
                mFont = value;
            }
        }
        #endregion

        private void SetItemHeight()
        {
            Graphics gx = this.CreateGraphics();
            // Row height is 110% of the height of a measured "A", truncated, but never lower than
            // the current ItemHeight; a 14.0 pixel glyph gives 15.
            ItemHeight = Math.Max((int)(gx.MeasureString("A", mFont).Height * 1.1),
                ItemHeight);
            gx.Dispose();
        }

        public void Show(Point pt)
        {
            if (!ShowScrollbar)
            {
                // With no scrollbar the list grows to hold every row, so 5 items at 15 pixels give
                // 75; an empty list keeps its current Height.
                if (Items.Count > 0)
                    Height = Items.Count * ItemHeight;
            }
            else
            {
                // Integer division trims Height to whole rows, so 100 with rows of 15 becomes 90.
                Height = (Height / ItemHeight) * ItemHeight;
            }

            this.Location = pt;
            SelectedIndex = 0;

            Visible = true;

            BringToFront();
            // Capture is taken so mouse input keeps coming to the menu until OnMouseUp releases
            // it.
            Capture = true;
            Focus();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (ClientRectangle.Contains(e.X, e.Y))
            {
                // Integer division maps the pointer to a row, so Y 47 with rows of 15 selects
                // index 3; points outside the client area change nothing.
                SelectedIndex = e.Y / ItemHeight;
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            this.Hide();
            base.OnClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Base handling runs first, then Left and Right only hide the menu, Return hides it
            // and raises Click, and Up does nothing extra.
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                    this.Hide();
                    break;
                case Keys.Return:
                    this.Hide();
                    base.OnClick(e);
                    break;
                case Keys.Up:
                    break;
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing the button clears the selection and gives up mouse capture.
            SelectedIndex = -1;
            Capture = false;
            base.OnMouseUp(e);
        }

        protected override void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            Brush brush;
            Rectangle rc;
            rc = e.Bounds;
            brush = new SolidBrush(SystemColors.ControlText);
            rc.X = rc.X + DRAW_OFFSET;

            // Only an exact Selected state is highlighted; the row is filled with HighlightColor
            // and its text is moved one pixel right and down.
            if (e.State == DrawItemState.Selected)
            {
                e.DrawBackground(mHighlightColor);
                rc.X = rc.X + 1;
                rc.Y = rc.Y + 1;
                brush = new SolidBrush(mHighlightText);
            }
            // The text is drawn with the font carried by the event arguments, clipped to the
            // shifted rectangle.
            e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, brush, rc);

            // Fixed3D draws a white line one pixel above the row bottom and a gray line on it,
            // FixedSingle draws only the gray line, and any other style draws no separator.
            if (miBorderStyle == BorderStyle.Fixed3D)
            {
                e.Graphics.DrawLine(new Pen(Color.White), 0, e.Bounds.Bottom - 1,
                    e.Bounds.Width, e.Bounds.Bottom - 1);
                e.Graphics.DrawLine(new Pen(Color.Gray), 0, e.Bounds.Bottom,
                    e.Bounds.Width, e.Bounds.Bottom);
            }
            else if (miBorderStyle == BorderStyle.FixedSingle)
            {
                e.Graphics.DrawLine(new Pen(Color.Gray), 0, e.Bounds.Bottom,
                e.Bounds.Width, e.Bounds.Bottom);
            }
            base.OnDrawItem(sender, e);
        }

        #region Properties
        /// <summary>
        /// Only chooses the separator lines drawn in OnDrawItem.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get
            {
                return miBorderStyle;
            }
            set
            {
                miBorderStyle = value;
            }
        }
        #endregion
    }
}
