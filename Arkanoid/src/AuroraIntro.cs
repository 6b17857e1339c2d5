using System;
using System.Windows.Forms;
using System.Drawing;
using Aurora;

namespace Arkanoid
{
	public class AuroraIntro : GameMode
	{
		// total time of the intro, in ms
		private static readonly int totalTickCount = 8000;
		// time until the second aurora logo starts fading in, in ms
		private static readonly int displayTickCount = 3000;
		// change in opacity per frame for the second aurora logo
		private static readonly float deltaOpacity = 0.03F;
		// tick count when the intro began
		private int initialTickCount;
		// first aurora logo sprite
		private Sprite logo;
		// second (fading) aurora logo sprite
		private Sprite fadeIn;
		// intro sound
		private Sound sound;
		private bool soundPlayed = false;
		private bool anxiousToPlay = false;
		
		public AuroraIntro( BackBuffer bb )
		{
			modeName = "Aurora Intro";
			backBuffer = bb;
			Reset();
		}

		public override void Reset()
		{
			initialTickCount = Environment.TickCount;

			logo = new Sprite();
			logo.LoadImage( "Graphics/aurora1.jpg" );

			fadeIn = new Sprite();
			fadeIn.LoadImage( "Graphics/aurora2.jpg" );
			fadeIn.Opacity = 0;

			sound = new Sound();
		}

		public override bool Update()
		{
			Graphics g = backBuffer.GetGraphics();

			// always draw aurora logo
			logo.Draw( g );

			// if it is past the display time, fade the other logo in
			if( Environment.TickCount >= displayTickCount + initialTickCount ){
				// Only sets the flag; no sound is played here.
				if( !soundPlayed )
				{
					soundPlayed = true;
				}
				fadeIn.Opacity += deltaOpacity;
				fadeIn.Draw( g );
			}

			// Ends only when the fade is complete and the total time has passed, returning before
			// the last Flip.
			if( fadeIn.Opacity >= 1.0F &&
				Environment.TickCount >= totalTickCount + initialTickCount ) return false;

			backBuffer.Flip();
			// Escape or a click skips the rest of the intro after this frame.
			if( anxiousToPlay ) return false;
			else return true;
		}

		public override void OnKeyDown( KeyEventArgs e )
		{
			if( e.KeyCode.ToString().ToLower() == "escape" )
				anxiousToPlay = true;
		}
		
		public override void OnMouseClick( MouseEventArgs e )
		{
			anxiousToPlay = true;
		}
	}
}
