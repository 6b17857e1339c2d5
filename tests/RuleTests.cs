/*
 * Checks the game's rules on Blocks and Balls directly, without a form, in an 800 by 568 area.
 * Boxes made by Box stand in for balls and paddles with plain sizes and positions. Each test
 * builds its own Blocks or Balls, so no state passes between tests.
 */
using System;
using System.Drawing;
using Aurora;
using Xunit;

namespace Arkanoid.Tests
{
	/// <summary>
	/// The rules the play rests on: the faces a ball strikes, the levels' layouts, the paddle's
	/// angle, the walls and a lost ball.
	/// </summary>
	public class RuleTests
	{
		private static readonly Rectangle area = new Rectangle(0, 0, 800, 568);

		private static Sprite Box(float x, float y, float width, float height)
		{
			Sprite s = new Sprite();
			s.Width = width;
			s.Height = height;
			s.X = x;
			s.Y = y;
			return s;
		}

		[Fact]
		public void ABallRemovesTheBlockItHitsAndTellsWhichFace()
		{
			Blocks blocks = new Blocks();
			// Level 2's top rows: blocks 322-398 and 402-478 at y 80-102, then 242-558 at 106-128.
			blocks.SetupLevel(2);
			int count = blocks.BlocksRemaining;
			// The ball at 100, 400 is far below every block.
			Assert.Equal(Blocks.CollisionType.None, blocks.CheckCollisionsWithBall(Box(100, 400, 16, 16)));
			// Ball 430-446 by 70-86, centre 438, 78: the centre lies within the block's x span
			// 402-478, so no corner; overlap is 16 wide but only 6 high, so top or bottom.
			Assert.Equal(Blocks.CollisionType.TopOrBottom, blocks.CheckCollisionsWithBall(Box(430, 70, 16, 16)));
			// Ball 552-568 by 109-125, centre 560, 117: the centre is past the right end 558 but
			// within y 106-128; overlap is 6 wide and 16 high, so left or right.
			Assert.Equal(Blocks.CollisionType.LeftOrRight, blocks.CheckCollisionsWithBall(Box(552, 109, 16, 16)));
			// Ball 310-326 by 68-84, centre 318, 76: left of 322 and above 80, so a corner.
			Assert.Equal(Blocks.CollisionType.Corner, blocks.CheckCollisionsWithBall(Box(310, 68, 16, 16)));
			Assert.Equal(count - 3, blocks.BlocksRemaining);
			// The block struck from above is gone, so the same ball passes.
			Assert.Equal(Blocks.CollisionType.None, blocks.CheckCollisionsWithBall(Box(430, 70, 16, 16)));
		}

		[Fact]
		public void EachLevelHasItsOwnLayoutAboveTheBallAndPastTheLastStartsOver()
		{
			Blocks blocks = new Blocks();
			int[] counts = new int[4];
			for (int level = 1; level <= 3; level++)
			{
				Assert.Equal(level, blocks.SetupLevel(level));
				counts[level] = blocks.BlocksRemaining;
				for (int i = 0; i < blocks.Count; i++)
				{
					Sprite s = blocks[i];
					// 0.58 * 568 - 8 is about 321.4, the y where a new ball starts, so every block
					// must end above it.
					Assert.True(s.X >= 0 && s.X + s.Width <= 800 && s.Y + s.Height < 0.58 * 568 - 8);
				}
			}
			Assert.True(counts[1] != counts[2] && counts[2] != counts[3] && counts[1] != counts[3]);
			// Asking for level 4 wraps to 1 and lays out the same count.
			Assert.Equal(1, blocks.SetupLevel(4));
			Assert.Equal(counts[1], blocks.BlocksRemaining);
		}

		[Fact]
		public void EachGraphicsQualityDrawsTheBlocksDifferently()
		{
			Blocks blocks = new Blocks();
			blocks.SetupLevel(1);
			Color[] edge = new Color[3], inside = new Color[3];
			foreach (Blocks.GraphicsQuality q in Enum.GetValues(typeof(Blocks.GraphicsQuality)))
			{
				Bitmap b = new Bitmap(800, 568);
				blocks.graphicsQuality = q;
				blocks.Draw(Graphics.FromImage(b));
				// The first block spans 2-78 by 80-102.
				edge[(int)q] = b.GetPixel(2, 90);
				// Near the block's top, Low and Medium fill the same solid colour, while High's
				// gradient starts from white.
				inside[(int)q] = b.GetPixel(40, 82);
			}
			Assert.NotEqual(edge[0].ToArgb(), edge[1].ToArgb());
			Assert.Equal(inside[0].ToArgb(), inside[1].ToArgb());
			Assert.NotEqual(inside[1].ToArgb(), inside[2].ToArgb());
		}

		private static Balls Balls(Sprite player)
		{
			// Empty blocks, so nothing but the paddle and walls turns the ball.
			Balls balls = new Balls(area, player, new Blocks());
			balls.ResetBall();
			return balls;
		}

		[Fact]
		public void ThePaddleSendsTheBallOffByWhereItHits()
		{
			Sprite player = Box(300, 500, 100, 16);
			// Ball centres 25 px in, at the middle and 5 px past the right end, falling at 4.
			float[] centres = { 325, 350, 405 };
			// The expected X speeds are written as products of the falling speed 4, giving -3, 0.5
			// and about 5.46.
			float[] expected = { -3F, 4F * 0.5F * 0.25F, 4F * 1.05F * 1.3F };
			for (int i = 0; i < centres.Length; i++)
			{
				Balls balls = Balls(player);
				Sprite ball = balls[0];
				ball.X = centres[i] - 8;
				ball.Y = 490;
				ball.Velocity.Y = 3.99F;
				balls.Update();
				Assert.InRange(ball.Velocity.X, expected[i] - 0.05F, expected[i] + 0.05F);
				Assert.True(ball.Velocity.Y < 0);
				// After the bounce the ball rests on the paddle's top, at 500 - 16 = 484.
				Assert.Equal(player.Y - ball.Height, ball.Y);
			}
		}

		[Fact]
		public void WallsTurnTheBallAndALostBallIsReplacedAtOnce()
		{
			Balls balls = Balls(Box(0, 500, 100, 16));
			Sprite ball = balls[0];
			// The ball ends at 799, so a step of 3 carries it past the right wall at 800 and turns
			// it back.
			ball.X = 800 - 16 - 1;
			ball.Velocity.X = 3;
			balls.Update();
			Assert.Equal(-3F, ball.Velocity.X);

			// One pixel above the bottom, so the next step carries the ball out.
			ball.Y = 568 - 16 - 1;
			balls.Update();
			Assert.Equal(1, balls.Count);
			Assert.NotSame(ball, balls[0]);
			// The lost ball is replaced by a new one at the starting height, about 321.4.
			Assert.Equal((float)(0.58 * 568 - 8), balls[0].Y);
			balls.AddBall();
			Assert.Equal(2, balls.Count);
		}
	}
}
