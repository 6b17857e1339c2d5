using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aurora;

namespace Arkanoid
{
	/// <summary>
	/// The blocks of the current level; each one a ball hits is removed.
	/// </summary>
	public class Blocks : Aurora.SpriteList
	{
		public enum GraphicsQuality
		{
			Low, Medium, High
		}
		public enum CollisionType
		{
			None, LeftOrRight, TopOrBottom, Corner
		}

		public GraphicsQuality graphicsQuality = GraphicsQuality.Medium;

		// One string a row, one character a column: '#' lays a block, '.' leaves a gap.
		private static readonly string[][] layouts = {
			new string[] {
				"##########",
				"##########",
				"##########",
				"##########",
				"##########" },
			new string[] {
				"....##....",
				"...####...",
				"..######..",
				".########.",
				"##########",
				"##.####.##" },
			new string[] {
				"##########",
				"#........#",
				"#.######.#",
				"#.#....#.#",
				"#.######.#",
				"#........#",
				"##########" } };
		private static readonly Color[] rowColors = {
			Color.Red, Color.Orange, Color.Gold, Color.LimeGreen, Color.DeepSkyBlue, Color.SlateBlue, Color.Violet };
		// Each column is 80 pixels wide and each row 26 high, so ten columns fill an 800 wide
		// area and seven rows end at 258, above the ball's start at 321.
		private static readonly int columnWidth = 80, rowHeight = 26, top = 80, gap = 4;

		public int BlocksRemaining
		{
			get { return Count; }
		}

		/// <summary>
		/// Lays out the blocks of a level; a level past the last starts over at 1.
		/// </summary>
		public int SetupLevel( int level )
		{
			if( level > layouts.Length )
				level = 1;
			Reset();
			string[] rows = layouts[level - 1];
			for( int row = 0; row < rows.Length; row++ )
				for( int column = 0; column < rows[row].Length; column++ )
					if( rows[row][column] == '#' )
					{
						Sprite s = new Sprite();
						s.Width = columnWidth - gap;
						s.Height = rowHeight - gap;
						s.X = column * columnWidth + gap / 2;
						s.Y = top + row * rowHeight;
						Add( s );
					}
			return level;
		}

		/// <summary>
		/// Removes the first remaining block the ball overlaps and tells which face it struck:
		/// a corner when the ball's centre lies beyond both of the block's spans, else the side
		/// whose overlap is shallower.
		/// </summary>
		public CollisionType CheckCollisionsWithBall( Sprite ball )
		{
			for( int i = 0; i < Count; i++ )
			{
				Sprite s = this[i];
				if( !ball.Collides( s ) )
					continue;
				Remove( s );
				float xCenter = ball.X + ball.Width / 2F;
				float yCenter = ball.Y + ball.Height / 2F;
				if( ( xCenter < s.X || xCenter > s.X + s.Width ) &&
					( yCenter < s.Y || yCenter > s.Y + s.Height ) )
					return CollisionType.Corner;
				float overlapX = Math.Min( ball.X + ball.Width, s.X + s.Width ) - Math.Max( ball.X, s.X );
				float overlapY = Math.Min( ball.Y + ball.Height, s.Y + s.Height ) - Math.Max( ball.Y, s.Y );
				return overlapX < overlapY ? CollisionType.LeftOrRight : CollisionType.TopOrBottom;
			}
			return CollisionType.None;
		}

		/// <summary>
		/// Low fills each block, Medium adds an outline, High shades it with a gradient too.
		/// </summary>
		public new void Draw( Graphics g )
		{
			for( int i = 0; i < Count; i++ )
			{
				Sprite s = this[i];
				RectangleF r = new RectangleF( s.X, s.Y, s.Width, s.Height );
				Color c = rowColors[(int)( s.Y - top ) / rowHeight % rowColors.Length];
				if( graphicsQuality == GraphicsQuality.High )
					g.FillRectangle( new LinearGradientBrush( r, Color.White, c, 90F ), r );
				else g.FillRectangle( new SolidBrush( c ), r );
				if( graphicsQuality != GraphicsQuality.Low )
					g.DrawRectangle( Pens.Black, s.X, s.Y, s.Width - 1, s.Height - 1 );
			}
		}
	}
}
