/*
 * Runs the playable Arkanoid mode. Reset builds the paddle, block set and ball list, all sized to
 * the back buffer's client rectangle, then SetLevel loads the blocks, resets the ball and picks a
 * gradient target. Each Update advances the level once no blocks remain, moves the balls, steps
 * the gradient angle toward its target, redraws everything and flips the buffer. Input handlers
 * move the paddle, clip or release the cursor, and add balls. A timer hides the mouse-lock hint
 * after twelve seconds, and so does the first click.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Aurora;

namespace Arkanoid
{
	public class ArkanoidGame : GameMode
	{
		private Form parent;
		private Sprite player;
		private Balls balls;
		private Blocks blocks;
		private LinearGradientBrush background;
		private int level = 1;
		private Color bgColor1, bgColor2;
		private int bgDirection = 0;
		private int bgNextDirection;
		private Rectangle originalCursorClip;
		private Timer warningTimer;
		private bool showWarningMessage = false;

		public ArkanoidGame( Form p, BackBuffer bb )
		{
			modeName = "Arkanoid";
			parent = p;
			backBuffer = bb;
			Reset();
			warningTimer = new Timer();
			warningTimer.Interval = 12000;
			warningTimer.Tick += new EventHandler( warningTimer_Tick );
			warningTimer.Enabled = true;
			ShowWarning( true );
		}
		public override void Reset()
		{
			// Saved before any clipping happens, so Escape can restore the cursor's earlier
			// region.
			originalCursorClip = Cursor.Clip;
			player = new Sprite();
			player.LoadImage( "Graphics/paddle.gif" );
			player.Bounds = backBuffer.ClientRectangle;
			player.X = backBuffer.ClientRectangle.Width / 2 - player.Width / 2F;
			// Places the paddle's vertical center at 90% of the screen height.
			player.Y = (float)(0.9 * backBuffer.ClientRectangle.Height - player.Height / 2F );

			blocks = new Blocks();

			balls = new Balls( backBuffer.ClientRectangle, player, blocks );

			SetLevel( level );
		}
		public override bool Update()
		{
			Graphics g = backBuffer.GetGraphics();

			if( blocks.BlocksRemaining == 0 )
				SetLevel( level + 1 );

			balls.Update();

			// The angle moves one unit per frame, so going from 0 to 765 takes 765 frames. The old
			// brush is disposed before it is rebuilt at the new angle.
			if( bgDirection != bgNextDirection )
			{
				if( bgDirection < bgNextDirection )
					bgDirection++;
				else bgDirection --;
				background.Dispose();
				background = new LinearGradientBrush( backBuffer.ClientRectangle, bgColor1, bgColor2, bgDirection );
			}

			g.FillRectangle( background, backBuffer.ClientRectangle );
			player.Draw( g );
			balls.Draw( g );
			blocks.Draw( g );

			if ( showWarningMessage ){
				string s = "Click on the game to lock the mouse. Press Escape at any time to free the mouse.";
				// The text is measured with the bold font but drawn with the regular one. It is
				// right-aligned and sits one text-height below the top.
				using( Font f = new Font( "Arial", 14, FontStyle.Bold | FontStyle.Italic ), regular = new Font( "Arial", 14 ) )
				{
					SizeF sz = g.MeasureString( s, f );
					float x = backBuffer.ClientRectangle.Width - sz.Width;
					float y = sz.Height;
					// Four black copies offset by 0 or 2 pixels form an outline, and the red copy
					// goes on top at the last offset.
					g.DrawString( s, regular, Brushes.Black, x, y );
					g.DrawString( s, regular, Brushes.Black, x + 2, y );
					g.DrawString( s, regular, Brushes.Black, x, y + 2 );
					g.DrawString( s, regular, Brushes.Black, x + 2, y + 2 );
					g.DrawString( s, regular, Brushes.Red, x + 2, y + 2 );
				}
			}
			backBuffer.Flip();
			return true;
		}
		public override void OnKeyDown(KeyEventArgs e)
		{
			// Key names are compared in lower case, so Keys.Left becomes "left".
			switch( e.KeyCode.ToString().ToLower() )
			{
				case "left": player.X -= 20; break;
				case "right": player.X += 20; break;
				case "escape": RestrictMouse( false ); break;
			}
		}
		public override void OnMouseMove(MouseEventArgs e)
		{
			player.X = e.X - player.Width / 2F;
		}
		public override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
		{
			RestrictMouse( true );
			ShowWarning( false );
			if( e.Button == MouseButtons.Left )
				balls.AddBall();
		}
		public override void SetGraphicsQuality(GameMode.GraphicsQuality gq)
		{
			switch( gq )
			{
				case GraphicsQuality.Low: blocks.graphicsQuality = Blocks.GraphicsQuality.Low; break;
				case GraphicsQuality.Medium: blocks.graphicsQuality = Blocks.GraphicsQuality.Medium; break;
				case GraphicsQuality.High: blocks.graphicsQuality = Blocks.GraphicsQuality.High; break;
			}
		}
		
		private void SetLevel( int newLevel )
		{
			// Uses whatever level SetupLevel returns. Any level without a case below gets the
			// level 1 colors through the default label.
			level = blocks.SetupLevel( newLevel );

			//always reset the ball!
			balls.ResetBall();

			//set background gradient
			switch( level )
			{
				default: case 1:
					bgColor1 = Color.OrangeRed;
					bgColor2 = Color.Yellow;
					bgNextDirection = 765;
					break;
				case 2:
					bgColor1 = Color.Black;
					bgColor2 = Color.Purple;
					bgNextDirection = 900;
					break;
				case 3:
					bgColor1 = Color.Green;
					bgColor2 = Color.CornflowerBlue;
					bgNextDirection = 1055;
					break;
			}
			// The brush starts at the current angle, not the target, and Update then animates it
			// toward bgNextDirection.
			background = new LinearGradientBrush( backBuffer.ClientRectangle, bgColor1, bgColor2, bgDirection );
		}
		private void RestrictMouse( bool flag )
		{
			// Converts the game area to screen coordinates, because Cursor.Clip works in screen
			// space.
			if( flag )
				Cursor.Clip = parent.RectangleToScreen( backBuffer.ClientRectangle );
			else Cursor.Clip = originalCursorClip;
		}
		private void warningTimer_Tick( object sender, EventArgs e )
		{
			ShowWarning( false );
		}
		/// <summary>
		/// Sets the flag and the timer together, so hiding the hint also stops the timer.
		/// </summary>
		private void ShowWarning( bool option )
		{
			showWarningMessage = option;
			warningTimer.Enabled = option;
		}
	}
}
