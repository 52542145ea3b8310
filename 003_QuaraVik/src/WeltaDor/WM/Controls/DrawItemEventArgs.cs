/*
 * Carries the context for drawing one list item: the Graphics, font, bounds, index, state and two
 * colors. It also offers helpers that paint the item background or a focus outline inside those
 * bounds. The shorter constructor sets the colors to the system text and window colors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeltaDor.WM.Controls
{
	public class DrawItemEventArgs : EventArgs
	{
		// Fields
		private Color backColor;
		private Color foreColor;
		private Font font;
		private int index;
		private Graphics graphics;
		private Rectangle rect;
		private DrawItemState state;

		public DrawItemEventArgs(Graphics graphics, Font font, Rectangle rect, int index, DrawItemState state, Color foreColor, Color backColor) 
		{
			this.graphics = graphics;
			this.font = font;
			this.rect = rect;
			this.index = index;
			this.state = state;
			this.foreColor = foreColor;
			this.backColor = backColor;
		}

		public DrawItemEventArgs(Graphics graphics, Font font, Rectangle rect, int index, DrawItemState state) 
		{
			this.graphics = graphics;
			this.font = font;
			this.rect = rect;
			this.index = index;
			this.state = state;
			this.foreColor = SystemColors.ControlText;
			this.backColor =  SystemColors.Window;
		}

		// Properties
		public Rectangle Bounds
		{
			get
			{
				return rect;
			}
		}


		// Methods
		public virtual void DrawBackground()
		{
			Brush brush;
			// A Selected item is filled with the system highlight color; any other state uses the
			// stored back color.
			if (state == DrawItemState.Selected)
			{
				brush = new SolidBrush(SystemColors.Highlight);
			}
			else
				brush = new SolidBrush(backColor);

			// The fill is moved one pixel right and one down and is one pixel shorter, so bounds
			// (0,30,100,15) fill (1,31,100,14).
			Rectangle bounds = new Rectangle(rect.X+1, rect.Y, rect.Width, rect.Height-1);
			bounds.Y +=1;
			graphics.FillRectangle(brush, bounds);
		}

		public virtual void DrawBackground(Color color)
		{
			Brush brush = new SolidBrush(color);
			// Uses the same inset as the parameterless overload but with the caller's color,
			// whatever the state.
			Rectangle bounds = new Rectangle(rect.X+1, rect.Y, rect.Width, rect.Height-1);

			bounds.Y +=1;
			graphics.FillRectangle(brush, bounds);
		}

		public virtual void DrawFocusRectangle()
		{
			// Width drops by one and Inflate(-1,0) trims both sides, so (0,30,100,15) gives an
			// outline at x 1 that is 97 wide.
			Rectangle bounds = rect;
			bounds.Width = bounds.Width - 1;
			bounds.Inflate(-1, 0);
			graphics.DrawRectangle(new Pen(SystemColors.Highlight), bounds);
		}

		// Properties
		public DrawItemState State
		{
			get
			{
				return state;
			}
		}

		public Graphics Graphics
		{
			get
			{
				return graphics;
			}
		}

		public int Index
		{
			get
			{
				return index;
			}
		}

		public Font Font
		{
			get
			{
				return font;
			}
		}

		public Color BackColor
		{
			get
			{
				return backColor;
			}
		}

		public Color ForeColor
		{
			get
			{
				return foreColor;
			}
		}
	}
}
