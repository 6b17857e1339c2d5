using System;
using System.Drawing;
using Aurora;

namespace Arkanoid
{
	public class Balls : Aurora.SpriteList
	{
		public Balls( Rectangle b, Sprite p, Blocks bl )
		{
			bounds = b;
			player = p;
			blocks = bl;
			ballImage = new Bitmap( "Graphics/ball.gif" );
			rand = new System.Random();
		}
		public override void Update()
		{
			// Removing a ball breaks out of the loop, so balls after it skip this frame.
			for( int i = 0; i < base.Count; i ++ )
			{
				Sprite s = base[i];

				s.Physics();

				//hack to prevent some weird blurring
				//for some reason it always displays when v > 13
				if( Math.Abs( s.Velocity.Y ) < 13 ){
					if ( s.Velocity.Y < 0 ) s.Velocity.Y -= 0.01F;
					else s.Velocity.Y += 0.01F;
				}

				//check collisions with left/right
				if( s.X == s.Bounds.X || s.X + s.Width == s.Bounds.Width )
					s.Velocity.X *= -1;
				//check collisions with top
				if( s.Y == s.Bounds.Y )
					s.Velocity.Y *= -1;

				//check if ball has fallen below player
				if( s.Y + s.Height == s.Bounds.Height ){
					Remove( s );
					ballsRemaining--;
					break;
				}

				//check collisions with player
				if( s.Collides( player ) )
				{
					float xCenter = s.X + s.Width / 2F;
					// 0 at the paddle's left edge, 1 at its right; e.g. centre 25 px into a 100 px
					// paddle gives 0.25.
					float relSpot = (xCenter - player.X) / player.Width;
					// Left half sends the ball left, right half right; e.g. 0.25 with vertical
					// speed 4 gives X = -3.
					if( relSpot < 0.5 )
						s.Velocity.X =
							-1F * (1F - Math.Abs( relSpot ) ) *
							Math.Abs( s.Velocity.Y );
					else
						s.Velocity.X =
							relSpot * Math.Abs( s.Velocity.Y );

					//arbitrary slow down of middle
					if( relSpot >= 0.4 && relSpot <= 0.6 )
						s.Velocity.X *= 0.25F;

					//arbitrary speed up of ends
					if( xCenter < player.X || xCenter > player.X + player.Width )
						s.Velocity.X *= 1.3F;

					s.Velocity.Y *= -1;

					//move the ball above the player so it cannot get stuck in it
					s.Y = player.Y - s.Height;
				}

				switch( blocks.CheckCollisionsWithBall( s ) )
				{
					case Blocks.CollisionType.LeftOrRight:
						s.Velocity.X *= -1; break;
					case Blocks.CollisionType.TopOrBottom:
						s.Velocity.Y *= -1; break;
					case Blocks.CollisionType.Corner:
						s.Velocity.X *= -1; s.Velocity.Y *= -1; break;
					default: break;
				}
			}

			//Add a new ball if there are none remaining; done after the loop, so AddBall never
			//finds the list empty between frames
			if( ballsRemaining == 0 )
				ResetBall();
		}
		public void AddBall()
		{
			Sprite s = new Sprite();
			s.SetImage( ballImage );
			s.Bounds = bounds;
			s.X = head.X;
			s.Y = head.Y;
			// Next(-6, 6) adds -6 to 5, so new balls spread from the first ball.
			s.Velocity.X = head.Velocity.X + rand.Next(-6, 6 );
			s.Velocity.Y = head.Velocity.Y;

			Add( s );

			ballsRemaining++;
		}
		public void ResetBall()
		{
			// Clears every ball so only the fresh one remains.
			Reset();
			Sprite s = new Sprite();
			s.SetImage( ballImage );
			s.Bounds = bounds;
			s.X = s.Bounds.Width / 2 - s.Width / 2F;
			// Starts centred horizontally at 58% of the height, moving down at 3.
			s.Y = (float)(0.58 * s.Bounds.Height - s.Height / 2F );
			s.Velocity.X = 0;
			s.Velocity.Y = 3;
			Add( s );
			ballsRemaining = 1;
		}
		private Image ballImage;
		private Rectangle bounds;
		private Sprite player;
		private Blocks blocks;
		private int ballsRemaining;
		private System.Random rand;
	}
}
