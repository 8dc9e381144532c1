/*
 * A Label drawn by hand as a rounded button with a glossy highlight, a border and centered text.
 * Its active or inactive colors follow a focus flag it manages itself rather than keyboard focus.
 * An optional L7Group links buttons so that focusing one clears the flag on the previously focused
 * one. Mouse overrides keep pressed and hover flags and invalidate on change, and OnPaint reads
 * them to choose colors, skip the highlight and offset the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ETK_Demo
{
	internal class L7Button : Label
	{
		#region Fields
		/// <summary>
		/// Null when built with the parameterless constructor, in which case focus changes stay
		/// local to this button.
		/// </summary>
		private L7Group mGroup;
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
		/// Used as the width and height of each corner arc's bounding square, so the default of 6
		/// gives corners with a 3-pixel radius.
		/// </summary>
		public int Radius = 6;
		#endregion

		//*********************************************
		public L7Button()
		{
			// UserPaint with double buffering lets OnPaint draw everything without flicker. Opaque
			// is cleared so the transparent back color shows the parent behind the rounded
			// corners.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.Opaque, false);
			this.AutoSize = false;

			this.Enabled = true;
			this.Visible = true;
			base.BackColor = Color.Transparent;
		}

		//*********************************************
		public L7Button(L7Group aGroup)
			: this()
		{
			mGroup = aGroup;
			mGroup.Add(this);
		}

		#region Props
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
				// Stored apart from the base ForeColor, which keeps its own value. OnPaint uses
				// this field as the active text color.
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
				// The base BackColor stays Transparent. This hiding property holds the active fill
				// color and raises BackColorChanged itself, but only on a real change.
				if (!mBaseColor.Equals(value))
				{
					mBaseColor = value;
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
		#endregion

		#region Over-rides
		//*********************************************
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the first left press counts. The group is told before the flag is set, so the
			// previously focused button is cleared first.
			if (!isMouseDown && e.Button == MouseButtons.Left)
			{
				if (mGroup != null)
				{
					mGroup.FocusControl(this);
				}
				isFocused = isMouseDown = true;
				this.Invalidate();
			}

			base.OnMouseDown(e);
		}

		//*********************************************
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (isMouseDown)
			{
				isMouseDown = false;
				this.Invalidate();
			}

			base.OnMouseUp(e);
		}

		//*********************************************
		protected override void OnMouseEnter(EventArgs e)
		{
			isHovered = true;
			this.Invalidate();
			base.OnMouseEnter(e);
		}

		//*********************************************
		protected override void OnMouseLeave(EventArgs e)
		{
			isHovered = false;
			if (isMouseDown)
			{
				isMouseDown = false;
				this.Invalidate();
			}
			base.OnMouseLeave(e);
		}

		//*********************************************
		protected override void OnMouseMove(MouseEventArgs mevent)
		{
			base.OnMouseMove(mevent);

			// While a mouse button is held, the control keeps receiving moves from outside its
			// bounds, so hover is recomputed from the pointer position.
			if (mevent.Button != MouseButtons.None)
			{
				if (this.ClientRectangle.Contains(mevent.X, mevent.Y))
				{
					if (!isHovered)
					{
						isHovered = true;
						this.Invalidate();
					}
				}
				else
				{
					if (isHovered)
					{
						isHovered = false;
						this.Invalidate();
					}
				}
			}
		}
		#endregion

		//*********************************************
		public void SetFocus(bool b)
		{
			// Clearing never calls the group, so the group's own SetFocus(false) on the old button
			// cannot recurse back into FocusControl.
			if (b && mGroup != null)
			{
				mGroup.FocusControl(this);
			}
			isFocused = b;
			this.Invalidate();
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
			// When a BackgroundImage is set, the fill and highlight are skipped and only the
			// border and text are drawn here.
			if (this.BackgroundImage == null)
			{
				Brush b = new SolidBrush(bakClr);
				g.FillPath(b, gp);
				b.Dispose();
			
				// The highlight covers the top half, with rounded top corners and square bottom
				// corners. For example, a 58-pixel-high inset area gives a 29-pixel glow.
				Rectangle glw = new Rectangle(clr.X, clr.Y, clr.Width, clr.Height / 2);
				GraphicsPath glwgp = RoundRect(glw, Radius, Radius, 0, 0);
				// Pressed means the pointer is both held down and over the control. In that case
				// the highlight is left out so the button looks pushed in.
				if (isHovered && isMouseDown)
				{
					// Paint nothing...
					pressed = true;
				}
				else
				{
					// Paint the highlight
					int alpha = 192;
					// The gradient spans the whole inset rectangle but fills only the top-half
					// path, so alpha falls from 192 at the top to about 128 at the midline instead
					// of reaching 64.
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
			// In the pressed case the text rectangle has already moved 2 pixels right and down, so
			// the centered label shifts with the press.
			Brush txtBrush = new System.Drawing.SolidBrush(forClr);
			g.DrawString(Text, Font, txtBrush, clr, strFmt);
			txtBrush.Dispose();
			strFmt.Dispose();
		}

	}
}
