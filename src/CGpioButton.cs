/*
 * Draws one GPIO pin as a 60x60 image label that shows "GP" plus its number and an H or L level,
 * and turns mouse clicks into state changes. MouseDown records which horizontal band the press
 * hit, MouseMove sets the cursor using the same bands, and Click reads the recorded band to toggle
 * either the selection or the level. Selection swaps the background image. A click toggles the
 * level only when the pin is in output mode and selected, while callers can set it directly
 * through SetHigh and SetLow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ETK_Demo
{
	class CGpioButton : System.Windows.Forms.Label
	{		
		/// <summary>
		/// Band of the last press: the top strip (Y &lt; 13) selects, the bottom strip (Y &gt; 32)
		/// toggles the level, and anything in between is ignored.
		/// </summary>
		private enum CMousePos
		{
			UnknownPos	= 0,
			SelPos		= 1,
			LHPos		= 2
		};
		private CMousePos mMousePos;
		private bool		mIsHigh;	// LOW(0) or HIGH(1)
		private bool		mIsGpOut;	// GpOut(1) or GpIn(0)
		private bool		mIsSel;
		private int			mNumber;	// Display Number
		private byte		mPinId;

		//*********************************************
		private void Full_MouseDown(object sender, MouseEventArgs e)
		{
			// These thresholds match MouseMove. For example, Y = 20 falls in neither band, so
			// UnknownPos makes the following click do nothing.
			int nPosY = e.Location.Y;//label_H
			if( nPosY < 13 )
			{
				mMousePos = CMousePos.SelPos;
			}
			else if(nPosY > 32)
			{
				mMousePos = CMousePos.LHPos;
			}
			else
			{
				mMousePos = CMousePos.UnknownPos;
			}
		}

		//*********************************************
		private void Full_MouseMove(object sender, MouseEventArgs e)
		{
			// The hand cursor marks a clickable band. The level band counts as clickable only in
			// output mode, although Full_Click also requires Selected.
			int nPosY = e.Location.Y;//label_H
			if(nPosY < 13)
			{
				this.Cursor = Cursors.Hand;
			}
			else if( nPosY > 32 && IsGpOut())//LH_pos
			{
				this.Cursor = Cursors.Hand;
			}
			else
			{
				this.Cursor = Cursors.Default;
			}
		}

		//*********************************************
		private void Full_Click(object sender, EventArgs e)
		{
			// Relies on mMousePos having been set by the MouseDown of the same press.
			switch( mMousePos )
			{
				case CMousePos.SelPos:
					Selected = !Selected; // On/Off
					this.Refresh();
					break;
				case CMousePos.LHPos:
					if( !IsGpOut() || !Selected ) return; // is invalid
					if( IsHigh() )
					{
						SetLow();  // LHbutton low/high
					}
					else
					{
						SetHigh(); // LHbutton high/low
					}
					break;
			}
		}

		//*********************************************
		protected override void OnPaint(PaintEventArgs e)
		{
			Brush brush = new SolidBrush(Color.FromArgb(0, 102, 255));
			Graphics g = e.Graphics;
			Font f = this.Font;
			// The label and level text are drawn over the stretched image at fixed offsets tuned
			// to the 60x60 size.
			PointF p = new PointF(12, 13);

			g.DrawImage( this.Image, this.ClientRectangle ); 
			g.DrawString( "GP" + Number.ToString(), f, brush, p );
			brush.Dispose();
			p.X = 25;
			p.Y = 35;
			if( IsHigh() )
			{
				g.DrawString( "H",	f, Brushes.Red, p );
			}
			else
			{
				g.DrawString( "L",	f, Brushes.Yellow, p );
			}
		}

		//*********************************************
		public void	SetLow()
		{
			// Returns early when the level is already low, so repeated calls cause no repaint.
			// SetHigh does the same for high.
			if( !IsHigh() ) return;

			mIsHigh = false;
			this.Refresh();
		}

		//*********************************************
		public void	SetHigh()
		{
			if ( IsHigh() ) return;

			mIsHigh	= true;
			this.Refresh();
		}

		//*********************************************
		public bool	IsHigh()
		{
			return mIsHigh;
		}

		//*********************************************
		public CGpioButton()
		{
			this.Size = new Size(60, 60);
			this.BackColor = Color.Transparent;
            this.Image = ETK_Demo.Properties.Resources.button_d;

			this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.Full_MouseDown );
			this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.Full_MouseMove );
			this.Click += new System.EventHandler( this.Full_Click );
			// DoubleClick goes to the same handler, so a quick second click still toggles instead
			// of being lost as a double click.
			this.DoubleClick += new System.EventHandler( this.Full_Click );
		}

		//*********************************************
		public void SetGpIn()
		{
			mIsGpOut = false;
		}

		//*********************************************
		public void SetGpOut()
		{
			mIsGpOut = true;
		}

		//*********************************************
		public bool IsGpOut()
		{
			return mIsGpOut;
		}

		//*********************************************
		public bool Selected
		{
			set
			{
				mIsSel = value;
                // The image swap alone drives the look of selection, because OnPaint draws
                // whatever Image currently holds.
                Image = value ? ETK_Demo.Properties.Resources.button_n : ETK_Demo.Properties.Resources.button_d;
			}
			get
			{
				return mIsSel;
			}
		}

		//*********************************************
		public int Number
		{
			set
			{
				mNumber = value;
			}
			get
			{
				return mNumber;
			}
		}

		//*********************************************
		public byte PinId
		{
			set
			{
				mPinId = value;
			}
			get
			{
				return mPinId;
			}
		}
	}
}
