/*
 * Draws the menu background every frame until Quit is called. After that, Update returns false to
 * signal that the mode has finished.
 */
using System.Drawing;
using Aurora;

namespace Arkanoid
{
	public class GameMenu : GameMode
	{
		private Sprite bg;
		private bool finished = false;
		public GameMenu( BackBuffer bb )
		{
			modeName = "Game Menu";
			backBuffer = bb;
			Reset();
		}
		public override void Reset()
		{
			bg = new Sprite();
			bg.LoadImage( "Graphics/menu.jpg" );
		}
		public override bool Update()
		{
			Graphics g = backBuffer.GetGraphics();
			bg.Draw( g );
			backBuffer.Flip();
			if( finished ) return false;
			else return true;
		}
		public void Quit()
		{
			finished = true;
		}
	}
}
