/*
 * A Button subclass with the same hand-drawn rounded face, highlight and centered text as
 * L7Button, except that its active colors follow real keyboard focus through Enter and Leave
 * rather than a group. Mouse overrides only update the pressed and hover flags without
 * invalidating. OnPaint reads all three flags whenever the control repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ETK_Demo
{
	internal class S7Button : Button
	{
		#region Fields
		private bool isFocused;
		private bool isMouseDown;
		private bool isHovered;
		private Color mOuterBorderColor = System.Drawing.Color.Black;
		private Color mActiveForeColor = System.Drawing.Color.White;
		private Color mInactiveForeColor = System.Drawing.Color.Black;
		private Color mBaseColor = System.Drawing.Color.Blue;
		private Color mInactiveBackColor = System.Drawing.Color.DarkGray;
		private Color mGlowColor = System.Drawing.Color.LightBlue;
		private Color mInactiveGlowColor = System.Drawing.Color.White;
		/// <summary>
		/// Width and height of each corner arc's bounding square. The default of 6 gives a 3-pixel
		/// corner radius.
		/// </summary>
		public int Radius = 6;
		#endregion

		//*********************************************
		public S7Button()
		{
			// Uses the same style set as L7Button: the control paints itself double buffered and
			// lets the parent show through its corners.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.Opaque, false);
			this.AutoSize = false;
			base.BackColor = Color.Transparent;
		}

		//*********************************************
		public Color OuterBorderColor
		{
			set
			{
				mOuterBorderColor = value;
			}
			get
			{
				return mOuterBorderColor;
			}
		}

		//*********************************************
		public override Color ForeColor
		{
			set
			{
				// Kept apart from the base ForeColor. OnPaint uses it as the focused text color.
				mActiveForeColor = value;
			}
			get
			{
				return mActiveForeColor;
			}
		}

		//*********************************************
		public Color InactiveForeColor
		{
			set
			{
				mInactiveForeColor = value;
			}
			get
			{
				return mInactiveForeColor;
			}
		}

		//*********************************************
		public new Color BackColor
		{
			set
			{
				if (!mBaseColor.Equals(value))
				{
					mBaseColor = value;
					// Clears the visual-style back color flag and then raises BackColorChanged,
					// but only when the stored color actually changes.
					this.UseVisualStyleBackColor = false;
					this.OnBackColorChanged(EventArgs.Empty);
				}
			}
			get
			{
				return mBaseColor;
			}
		}

		//*********************************************
		public Color InactiveBackColor
		{
			set
			{
				mInactiveBackColor = value;
			}
			get
			{
				return mInactiveBackColor;
			}
		}

		//*********************************************
		public Color GlowColor
		{
			set
			{
				mGlowColor = value;
			}
			get
			{
				return mGlowColor;
			}
		}

		//*********************************************
		public Color InactiveGlowColor
		{
			set
			{
				mInactiveGlowColor = value;
			}
			get
			{
				return mInactiveGlowColor;
			}
		}

		#region Over-rides
		//*********************************************
		protected override void OnEnter(EventArgs e)
		{
			// Entering the control switches the face to the active color set, and Leave switches
			// it back.
			isFocused = true;

			base.OnEnter(e);
		}

		//*********************************************
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);

			// Also clears the pressed flag, so a press interrupted by a focus change does not
			// leave the face drawn pushed in.
			isFocused = isMouseDown = false;
		}

		//*********************************************
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the first left press sets the flag. Other buttons and repeated presses leave it
			// unchanged.
			if (!isMouseDown && e.Button == MouseButtons.Left)
			{
				isMouseDown = true;
			}

			base.OnMouseDown(e);
		}

		//*********************************************
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (isMouseDown)
			{
				isMouseDown = false;
			}

			base.OnMouseUp(e);
		}

		//*********************************************
		protected override void OnMouseEnter(EventArgs e)
		{
			isHovered = true;
			base.OnMouseEnter(e);
		}

		//*********************************************
		protected override void OnMouseLeave(EventArgs e)
		{
			isHovered = false;
			base.OnMouseLeave(e);
		}

		//*********************************************
		protected override void OnMouseMove(MouseEventArgs mevent)
		{
			base.OnMouseMove(mevent);

			// With a button held, the control keeps receiving moves from outside its bounds. Hover
			// therefore follows the pointer, and the pushed look goes away when the pointer is
			// dragged out.
			if (mevent.Button != MouseButtons.None)
			{
				if (this.ClientRectangle.Contains(mevent.X, mevent.Y))
				{
					if (!isHovered)
					{
						isHovered = true;
					}
				}
				else if (isHovered)
				{
					isHovered = false;
				}
			}
		}

		//*****************************************
		private GraphicsPath RoundRect(Rectangle r, int r1, int r2, int r3, int r4)
		{
			// Builds a closed path clockwise from the top edge. The parameters choose, per corner,
			// between a quarter arc in a square of that size and straight lines into the corner.
			GraphicsPath g = new GraphicsPath();

			int l, t, w, h;
			l = r.X;
			t = r.Y;
			w = r.Width;
			h = r.Height;

			int rx1 = l + r1;
			int rx2 = l + w - r2;
			int rx3 = l + w;

			int ry1 = t + r3;
			int ry2 = t + h - r4;
			int ry3 = t + h;

			g.AddLine(rx1, t, rx2, t);
			if (r2 == 0)
			{
				g.AddLine(rx2, t, rx3, t);
				g.AddLine(rx3, t, rx3, ry1);
			}
			else
			{
				g.AddArc(rx2, t, r2, r2, 270, 90);
			}
			g.AddLine(rx3, ry1, rx3, ry2);
			if (r3 == 0)
			{
				g.AddLine(rx3, ry2, rx3, ry3);
				g.AddLine(rx3, ry3, rx2, ry3);
			}
			else
			{
				g.AddArc(rx2, ry2, r3, r3, 0, 90);
			}
			g.AddLine(rx2, ry3, rx1, ry3);
			if (r3 == 0)
			{
				g.AddLine(rx1, ry3, l, ry3);
				g.AddLine(l, ry3, l, ry2);
			}
			else
			{
				g.AddArc(l, ry2, r4, r4, 90, 90);
			}
			g.AddLine(l, ry2, l, ry1);
			if (r1 == 0)
			{
				g.AddLine(l, ry1, l, t);
				g.AddLine(l, t, l, ry1);
			}
			else
			{
				g.AddArc(l, t, r1, r1, 180, 90);
			}
			g.CloseFigure();

			return g;
		}

		//*********************************************
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Graphics g = e.Graphics;
			Rectangle clr = this.ClientRectangle;
			// The one-pixel inset keeps the border stroke inside the client area.
			clr.Inflate(-1, -1);

			Color glwClr, bakClr, forClr;
			if (isFocused)
			{
				glwClr = GlowColor;
				bakClr = BackColor;
				forClr = ForeColor;
			}
			else
			{
				glwClr = InactiveGlowColor;
				bakClr = InactiveBackColor;
				forClr = InactiveForeColor;
			}

			// The "Glow effect"
			GraphicsPath gp = RoundRect(clr, Radius, Radius, Radius, Radius);

			bool pressed = false;
			// When a BackgroundImage is set, the fill and highlight are skipped here and only the
			// border and text are drawn.
			if (this.BackgroundImage == null)
			{
				Brush b = new SolidBrush(bakClr);
				g.FillPath(b, gp);
				b.Dispose();
			
				// The highlight covers the top half, with rounded top corners only. For example, a
				// 40-pixel-high inset area gives a 20-pixel glow.
				Rectangle glw = new Rectangle(clr.X, clr.Y, clr.Width, clr.Height / 2);
				GraphicsPath glwgp = RoundRect(glw, Radius, Radius, 0, 0);
				// Pressed requires both hover and a held left button. The highlight is then left
				// out and the text is shifted.
				if (isHovered && isMouseDown)
				{
					// Paint nothing...
					pressed = true;
				}
				else
				{
					// Paint the highlight
					int alpha = 192;
					// The gradient runs over the full inset rectangle while only its top half is
					// filled. Alpha therefore goes from 192 at the top to about 128 at the midline
					// and never reaches 192/3 = 64.
					LinearGradientBrush glwb = new LinearGradientBrush(clr
							, Color.FromArgb(alpha, glwClr), Color.FromArgb(alpha / 3, glwClr)
							, LinearGradientMode.Vertical);
					g.FillPath(glwb, glwgp);
					glwb.Dispose();
				}
				glwgp.Dispose();
			}

			// The outer border
			Pen brdPen = new Pen(mOuterBorderColor);
			g.DrawPath(brdPen, gp);
			brdPen.Dispose();
			gp.Dispose();

			// The Text
			StringFormat strFmt = new StringFormat();
			strFmt.Alignment = StringAlignment.Center;
			strFmt.LineAlignment = StringAlignment.Center;
			strFmt.FormatFlags = StringFormatFlags.NoWrap;

			if (pressed)
			{
				// "Press in" effect
				clr.X += 2;
				clr.Y += 2;
			}
			// In the pressed case the rectangle was shifted 2 pixels right and down, which moves
			// the centered text with it.
			Brush txtBrush = new System.Drawing.SolidBrush(forClr);
			g.DrawString(Text, Font, txtBrush, clr, strFmt);
			txtBrush.Dispose();
			strFmt.Dispose();
		}
		#endregion

	}
}
