/*
 * Exercises the Aurora library on its own: sprite bounds, collision, frame and state wrapping,
 * colour effects, the sprite list, the back buffer and sound. Each test builds its own objects and
 * checks results by reading pixels, counts or elapsed time. The flip test reads the real screen,
 * so it needs a visible desktop, and the sound test needs audio playback.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aurora;
using Xunit;

namespace Arkanoid.Tests
{
	public class AuroraTests
	{
		/// <summary>
		/// Builds a sprite whose image is a plain bitmap of one colour, so any drawn pixel shows
		/// that colour after the effects.
		/// </summary>
		private static Sprite Sheet(int width, int height, Color color)
		{
			Bitmap image = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(image))
				g.Clear(color);
			Sprite s = new Sprite();
			s.SetImage(image);
			return s;
		}

		[Fact]
		public void BoundsKeepTheWholeSpriteInside()
		{
			Sprite s = Sheet(32, 32, Color.Red);
			// The sprite is 32 square, so X clamps to 640 - 32 = 608, Y from -5 up to 0, and 470
			// down to 480 - 32 = 448.
			s.Bounds = new Rectangle(0, 0, 640, 480);
			s.X = 700;
			s.Y = -5;
			Assert.Equal(608F, s.X);
			Assert.Equal(0F, s.Y);
			s.Y = 470;
			Assert.Equal(448F, s.Y);
		}

		[Fact]
		public void SpritesCollideOnlyWhenTheirBoxesOverlap()
		{
			Sprite a = Sheet(10, 10, Color.Red), b = Sheet(10, 10, Color.Red);
			// Both boxes span 0-10; at 10 they only touch, while at 9 they share one pixel column.
			b.X = 10;
			Assert.False(a.Collides(b));
			b.X = 9;
			Assert.True(a.Collides(b));
			// Right 0.5 halves a's width, so it ends at 5.
			a.CollisionBox = RectangleF.FromLTRB(0, 0, 0.5F, 0);
			Assert.False(a.Collides(b));
		}

		[Fact]
		public void FramesAdvanceAfterTheDelayAndFramesAndStatesWrap()
		{
			Sprite s = new Sprite();
			// A 256 by 128 sheet cut into 64 by 64 cells gives four columns of frames and two rows
			// of states.
			s.SetImage(new Bitmap(256, 128), Sprite.AnimationType.AnimsOnColumns_StatesOnRows, 64, 64);
			Assert.Equal(4, s.FrameTotalCount);
			Assert.Equal(2, s.StateTotalCount);
			// With a delay of 1 the first NextFrame only waits and the second advances.
			s.FrameDelay = 1;
			s.NextFrame();
			Assert.Equal(0, s.Frame);
			s.NextFrame();
			Assert.Equal(1, s.Frame);
			s.Frame = 3;
			s.FrameDelay = 0;
			s.NextFrame();
			Assert.Equal(0, s.Frame);
			// States wrap both ways: -1 becomes the last state 1, and 2 becomes 0.
			s.State = -1;
			Assert.Equal(1, s.State);
			s.State = 2;
			Assert.Equal(0, s.State);
		}

		[Fact]
		public void ColourEffectsChangeHowTheSpriteIsDrawn()
		{
			Sprite s = Sheet(4, 4, Color.Red);
			Bitmap target = new Bitmap(4, 4);
			Graphics g = Graphics.FromImage(target);
			s.GrayScale = true;
			s.Draw(g);
			// 76 is red's 0.299 luminance weight times 255.
			Reach.Near(Color.FromArgb(76, 76, 76), target.GetPixel(1, 1));

			s.GrayScale = false;
			// Opacity is clamped to 1.
			s.Opacity = 2;
			Assert.Equal(1F, s.Opacity);
			s.Opacity = 0.5F;
			g.Clear(Color.White);
			s.Draw(g);
			// Red at half opacity over white keeps R at 255 and takes G and B halfway, to about
			// 128.
			Reach.Near(Color.FromArgb(255, 128, 128), target.GetPixel(1, 1));

			s = Sheet(4, 4, Color.Black);
			s.GreenGlow = 1;
			s.Draw(g);
			// The target is not cleared here; the opaque black sprite covers it, and a full green
			// glow turns black into pure green.
			Reach.Near(Color.Lime, target.GetPixel(1, 1));

			s = Sheet(4, 4, Color.Red);
			s.Negative = true;
			s.Draw(g);
			// The negative of red is 255 minus each channel, which is cyan.
			Reach.Near(Color.Cyan, target.GetPixel(1, 1));
		}

		[Fact]
		public void SpriteListAddsAndRemovesAtEitherEndOrBetween()
		{
			SpriteList list = new SpriteList();
			Sprite a = new Sprite(), b = new Sprite(), c = new Sprite();
			list.Add(a);
			list.Add(b);
			list.Add(c);
			// Removing the middle, then the head, then the last sprite checks each position in the
			// list.
			list.Remove(b);
			Assert.Equal(2, list.Count);
			Assert.Same(c, list[1]);
			list.Remove(a);
			Assert.Same(c, list[0]);
			list.Remove(c);
			Assert.Equal(0, list.Count);
			list.Add(a);
			Assert.Same(a, list[0]);
			// With one sprite left, index 1 is past the end.
			Assert.Throws<ArgumentOutOfRangeException>(() => list[1]);
		}

		[Fact]
		public void FlipCopiesTheBufferOntoTheControl()
		{
			using (Form form = new Form())
			{
				form.ClientSize = new Size(100, 100);
				form.Show();
				// Lets the shown form paint before the buffer is flipped onto it.
				Application.DoEvents();
				BackBuffer bb = new BackBuffer(form);
				bb.GetGraphics().Clear(Color.Red);
				bb.Flip();
				Bitmap screen = new Bitmap(1, 1);
				// Reads the real screen at the client point 50, 50, inside the red area.
				Graphics.FromImage(screen).CopyFromScreen(form.PointToScreen(new Point(50, 50)), Point.Empty, new Size(1, 1));
				Reach.Near(Color.Red, screen.GetPixel(0, 0));
			}
		}

		[Fact]
		public void PlaySoundWaitsForTheSoundAndTheAsynchronousCallDoesNot()
		{
			// Half a second of 8 kHz, 8-bit mono silence.
			string file = Path.GetTempFileName();
			using (BinaryWriter w = new BinaryWriter(File.Create(file)))
			{
				// A standard RIFF WAVE header: PCM format 1, one channel, 8000 samples a second,
				// 8000 bytes a second, block align 1, 8 bits, then 4000 data bytes, which is half
				// a second.
				w.Write("RIFF".ToCharArray()); w.Write(36 + 4000); w.Write("WAVEfmt ".ToCharArray());
				w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000);
				w.Write((short)1); w.Write((short)8);
				w.Write("data".ToCharArray()); w.Write(4000); w.Write(new byte[4000]);
			}
			Sound sound = new Sound();
			Stopwatch watch = Stopwatch.StartNew();
			sound.PlaySoundSynchronous(file);
			// 490 leaves 10 ms of slack below the half second.
			Assert.True(watch.ElapsedMilliseconds >= 490);
			watch.Restart();
			sound.PlaySound(file);
			Assert.True(watch.ElapsedMilliseconds < 490);
			// Lets the asynchronous playback run past its half second before the file is deleted.
			System.Threading.Thread.Sleep(700);
			File.Delete(file);
		}
	}
}
