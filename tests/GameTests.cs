/*
 * Drives the whole game through a shown MainForm, calling its private timer handler, key and mouse
 * handlers directly and reading its private fields through Reach. Each test starts from a fresh
 * form in the intro, and a mode change takes effect only on the next Tick, so tests press a key or
 * click and then Tick before checking the new mode. Pixels are read from the back buffer's bitmap
 * rather than the screen. StartGame is the shared path from intro through menu into play.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Aurora;
using Xunit;

namespace Arkanoid.Tests
{
	/// <summary>
	/// The jobs, through MainForm as it joins the modes: its timer's handler, its key and mouse
	/// handlers, its buttons and its menu items.
	/// </summary>
	public class GameTests : IDisposable
	{
		private readonly MainForm form;

		public GameTests()
		{
			// As the README's start command does: Mono would widen the form to its own font's
			// metrics when it is shown.
			Environment.SetEnvironmentVariable("MONO_MWF_SCALING", "disable");
			form = new MainForm();
			form.Show();
		}
		public void Dispose()
		{
			((Timer)Reach.Get(form, "updateTimer")).Stop();
			form.Dispose();
		}

		private GameMode Mode
		{
			get { return (GameMode)Reach.Get(form, "gameMode"); }
		}
		private Control Control(string name)
		{
			return (Control)Reach.Get(form, name);
		}
		private void Tick()
		{
			// Calls the handler the timer would, with the form as sender, so one call is one
			// frame.
			Reach.Call(form, "Update", form, EventArgs.Empty);
		}
		private void Key(Keys key)
		{
			Reach.Call(form, "OnKeyDown", new KeyEventArgs(key));
		}
		private void Mouse(string handler, MouseButtons button, int x)
		{
			// Every mouse event goes to the form's primary control at y 300; only x varies.
			Reach.Call(Control("primary"), handler, new MouseEventArgs(button, 1, x, 300, 0));
		}
		private Color Pixel(int x, int y)
		{
			BackBuffer bb = (BackBuffer)Reach.Get(form, "backBuffer");
			return ((Bitmap)Reach.Get(bb, "imageBuffer")).GetPixel(x, y);
		}
		private ArkanoidGame StartGame()
		{
			// Escape ends the intro and the Tick switches to the menu; the click and the second
			// Tick then switch from menu to game.
			Key(Keys.Escape);
			Tick();
			((Button)Control("newGameButton")).PerformClick();
			Tick();
			return (ArkanoidGame)Mode;
		}

		[Fact]
		public void StartShowsTheIntroInAn800x568WindowUntilEscape()
		{
			Assert.Equal(new Size(800, 568), form.ClientSize);
			Assert.IsType<AuroraIntro>(Mode);
			Tick();
			// After one frame the intro has filled the buffer with this dark blue.
			Reach.Near(Color.FromArgb(0x10, 0x20, 0x40), Pixel(400, 300));
			Assert.False(Control("newGameButton").Visible);
			Key(Keys.Escape);
			Tick();
			Assert.IsType<GameMenu>(Mode);
		}

		[Fact]
		public void TheIntroFadesTheSecondLogoInAfterThreeSecondsAndEndsAfterEightOrOnAClick()
		{
			AuroraIntro intro = (AuroraIntro)Mode;
			Sprite fadeIn = (Sprite)Reach.Get(intro, "fadeIn");
			Assert.True(intro.Update());
			Assert.Equal(0F, fadeIn.Opacity);

			// Moving the start time 3100 ms back puts the intro past its three-second mark.
			Reach.Set(intro, "initialTickCount", Environment.TickCount - 3100);
			Assert.True(intro.Update());
			Assert.True(fadeIn.Opacity > 0F);

			// Past eight seconds it still waits for the fade to finish.
			Reach.Set(intro, "initialTickCount", Environment.TickCount - 8100);
			int frames = 1;
			while (intro.Update())
				frames++;
			Assert.Equal(1F, fadeIn.Opacity);
			// The fade takes at least 30 updates, so the loop cannot end at once.
			Assert.True(frames >= 30);

			// A separate intro, so the click is checked from the first frame.
			AuroraIntro clicked = new AuroraIntro((BackBuffer)Reach.Get(form, "backBuffer"));
			clicked.OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			Assert.False(clicked.Update());
		}

		[Fact]
		public void TheMenuShowsItsImageAndButtonsThatPulseWhileHovered()
		{
			Key(Keys.Escape);
			Tick();
			// The first Tick switches to the menu and the second draws it.
			Tick();
			Reach.Near(Color.FromArgb(0x30, 0x30, 0x30), Pixel(400, 50));
			Assert.True(Control("newGameButton").Visible && Control("anotherButton").Visible);

			StrokedZoomingButton button = (StrokedZoomingButton)Control("anotherButton");
			float size = button.Font.Size;
			Cursor.Position = button.PointToScreen(new Point(button.Width / 2, button.Height / 2));
			// Two checks while hovered bring the font 2.5 above its starting size, and one check
			// after leaving brings it back to 2 above.
			button.UpdateMouseState(null, EventArgs.Empty);
			button.UpdateMouseState(null, EventArgs.Empty);
			Assert.Equal(size + 2.5F, button.Font.Size);
			Cursor.Position = new Point(0, 0);
			button.UpdateMouseState(null, EventArgs.Empty);
			Assert.Equal(size + 2F, button.Font.Size);
		}

		[Fact]
		public void NewGameEndsTheMenuAndStartsAGame()
		{
			Assert.NotNull(StartGame());
			Assert.False(Control("newGameButton").Visible || Control("anotherButton").Visible);
		}

		[Fact]
		public void PlayMovesThePaddleAddsBallsAndBreaksBlocks()
		{
			ArkanoidGame game = StartGame();
			Sprite player = (Sprite)Reach.Get(game, "player");
			Balls balls = (Balls)Reach.Get(game, "balls");
			Blocks blocks = (Blocks)Reach.Get(game, "blocks");

			Mouse("OnMouseMove", MouseButtons.None, 400);
			// The cursor at x 400 puts the paddle's left edge at 350, and Left moves it 20 to 330.
			Assert.Equal(350F, player.X);
			Key(Keys.Left);
			Assert.Equal(330F, player.X);
			Key(Keys.Right);

			// The warning shows until the first left click, which also adds a second ball.
			Assert.True((bool)Reach.Get(game, "showWarningMessage"));
			Mouse("OnMouseDown", MouseButtons.Left, 400);
			Assert.False((bool)Reach.Get(game, "showWarningMessage"));
			Assert.Equal(2, balls.Count);
			Key(Keys.Escape);

			int start = blocks.BlocksRemaining;
			// Up to 1000 frames for the balls to break a block; the loop stops as soon as one is
			// gone.
			for (int i = 0; i < 1000 && blocks.BlocksRemaining == start; i++)
				Tick();
			Assert.True(blocks.BlocksRemaining < start);
		}

		[Fact]
		public void ClearingTheBoardLaysOutTheNextLevelAndStartsOverAfterTheLast()
		{
			ArkanoidGame game = StartGame();
			Blocks blocks = (Blocks)Reach.Get(game, "blocks");
			int first = blocks.BlocksRemaining;
			for (int level = 2; level <= 4; level++)
			{
				while (blocks.BlocksRemaining > 0)
					blocks.Remove(blocks[0]);
				Tick();
				// Three layouts exist, so the fourth clearing wraps back to level 1 and restores
				// the first count.
				Assert.Equal(level > 3 ? 1 : level, (int)Reach.Get(game, "level"));
				Assert.True(blocks.BlocksRemaining > 0);
			}
			Assert.Equal(first, blocks.BlocksRemaining);
		}

		[Fact]
		public void SpecialEffectsKeepsOneItemCheckedAndSetsTheBlocksQuality()
		{
			Blocks blocks = (Blocks)Reach.Get(StartGame(), "blocks");
			MenuItem low = (MenuItem)Reach.Get(form, "cmGraphicsLow");
			MenuItem medium = (MenuItem)Reach.Get(form, "cmGraphicsMedium");
			MenuItem high = (MenuItem)Reach.Get(form, "cmGraphicsHigh");
			// Medium is checked and set when a game starts.
			Assert.True(medium.Checked);
			Assert.Equal(Blocks.GraphicsQuality.Medium, blocks.graphicsQuality);

			low.PerformClick();
			// Each click checks its own item and unchecks the other two.
			Assert.Equal(new[] { true, false, false }, new[] { low.Checked, medium.Checked, high.Checked });
			Assert.Equal(Blocks.GraphicsQuality.Low, blocks.graphicsQuality);
			high.PerformClick();
			Assert.Equal(new[] { false, false, true }, new[] { low.Checked, medium.Checked, high.Checked });
			Assert.Equal(Blocks.GraphicsQuality.High, blocks.graphicsQuality);
		}
	}
}
