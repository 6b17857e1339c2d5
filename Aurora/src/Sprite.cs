/*
 * Represents one drawable game object: a cell of a sprite sheet chosen by frame and state, a
 * position moved by simple per-call physics, and color effects applied through one GDI+ color
 * matrix. SetImage must run before Draw, because it stores the surface and derives the cell size
 * and the frame and state counts that Draw, Frame and State depend on. Each effect property edits
 * part of the same ColorMatrix and pushes it into imageAttributes, so GrayScale, Negative and the
 * glow values interact. The prev and next links let SpriteList chain sprites directly.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Aurora
{
	public class Sprite
	{
		#region Animation Type
		/// <summary>
		/// Tells SetImage how to count frames and states, and tells Draw which axis holds frames
		/// and which holds states.
		/// </summary>
		public enum AnimationType
		{
			AnimsOnRows_StatesOnColumns,
			AnimsOnColumns_StatesOnRows,
			NoAnimations_StatesOnRows,
			NoStates_AnimationsOnRows,
			NoAnimationsOrStates,
		}
		#endregion

		private int life;
		private int lifeTotal;

		private float x;
		private float y;
		private float width;
		private float height;

		private Vector velocity;
		private Vector acceleration;
		private Vector friction;

		private RectangleF collisionBox;
		private bool showCollisionBox;

		/// <summary>
		/// Clamp area for X and Y. Its X and Y are the left and top limits, but its Width and
		/// Height are used directly as the far-edge coordinates.
		/// </summary>
		private Rectangle bounds;
		private bool boundsChecking;

		private float opacity;
		private float redGlow;
		private float greenGlow;
		private float blueGlow;

		private bool grayScale;
		private bool negative;

		private Image surface;
		private int frameWidth;
		private int frameHeight;
		private int state;
		private int stateTotalCount;
		private int frame;
		private int frameCounter;
		private int frameDelay;
		private int frameTotalCount;
		private AnimationType animType;

		private ColorMatrix colorMatrix;
		private ImageAttributes imageAttributes;

		internal Sprite prev;
		internal Sprite next;

		#region Constructor
		public Sprite()
		{
			this.velocity = new Vector();
			this.acceleration = new Vector();
			this.friction = new Vector();
			this.prev = this.next = null;

			// Identity color matrix: with no effects set, drawing through imageAttributes leaves
			// every pixel unchanged.
			float[][] ptsArray = {
									 new float[] {1,0,0,0,0},
									 new float[] {0,1,0,0,0},
									 new float[] {0,0,1,0,0},
									 new float[] {0,0,0,1,0},
									 new float[] {0,0,0,0,1}};
			this.colorMatrix = new ColorMatrix(ptsArray);

			this.imageAttributes = new ImageAttributes();
			this.imageAttributes.SetColorMatrix(this.colorMatrix,
				ColorMatrixFlag.Default,
				ColorAdjustType.Bitmap);
			this.Opacity = 1.0f;
		}
		#endregion

		#region Properties
		#region Simple
		public int Life
		{
			get { return this.life; }
			set
			{
				this.life = value;
				// Clamps rather than rejects. With LifeTotal 100, setting 150 stores 100 and
				// setting -5 stores 0; changing LifeTotal later does not re-clamp.
				if (this.life < 0)
					this.life = 0;
				else if (this.life > this.LifeTotal)
					this.life = this.LifeTotal;
			}
		}
		public int LifeTotal
		{
			get { return this.lifeTotal; }
			set { this.lifeTotal = value; }
		}

		public float X
		{
			get { return this.x; }
			set
			{
				this.x = value;
				// Clamps only while bounds checking is on. With bounds (0,0,640,480) and Width 32,
				// assigning 620 stores 608, and assigning -4 stores 0.
				if (this.boundsChecking == true)
				{
					if (this.x < this.bounds.X)
						this.x = this.bounds.X;
					else if (this.x + this.Width > this.bounds.Width)
						this.x = this.bounds.Width - this.Width;
				}
			}
		}
		public float Y
		{
			get { return this.y; }
			set
			{
				this.y = value;
				if (this.boundsChecking == true)
				{
					if (this.y < this.bounds.Y)
						this.y = this.bounds.Y;
					else if (this.y + this.Height> this.bounds.Height)
						this.y = this.bounds.Height - this.Height;
				}
			}
		}
		public float Width
		{
			get { return this.width; }
			set { this.width = value; }
		}
		public float Height
		{
			get { return this.height; }
			set { this.height = value; }
		}

		/// <summary>
		/// Velocity, Acceleration and Friction have no setters; callers change their components,
		/// and the shared Vector instances keep those changes.
		/// </summary>
		public Vector Velocity
		{
			get { return this.velocity; }
		}
		public Vector Acceleration
		{
			get { return this.acceleration; }
		}
		public Vector Friction
		{
			get { return this.friction; }
		}

		public RectangleF CollisionBox
		{
			get { return this.collisionBox; }
			set { this.collisionBox = value; }
		}
		public bool ShowCollisionBox
		{
			get { return this.showCollisionBox; }
			set { this.showCollisionBox = value; }
		}

		public Rectangle Bounds
		{
			get { return this.bounds; }
			// Assigning bounds also turns clamping on, but the current X and Y are not re-clamped
			// until they are next set.
			set
			{
				this.BoundsChecking = true;
				this.bounds = value;
			}
		}
		public bool BoundsChecking
		{
			get { return this.boundsChecking; }
			set { this.boundsChecking = value; }
		}

		public int State
		{
			get { return this.state; }
			set
			{
				this.state = value;
				// Wraps by one step, not modulo: with 4 states, 4 or 9 becomes 0, and -1 or -7
				// becomes 3.
				if (this.state >= this.stateTotalCount)
					this.state = 0;
				else if (this.state < 0)
					this.state = this.stateTotalCount - 1;
			}
		}
		public int StateTotalCount
		{
			get { return this.stateTotalCount; }
		}

		public int Frame
		{
			get { return this.frame; }
			set 
			{
				// Wraps the same way as State, which is how NextFrame's increment loops the
				// animation back to frame 0.
				this.frame = value;
				if (this.frame >= this.frameTotalCount)
					this.frame = 0;
				else if (this.frame < 0)
					this.frame = this.frameTotalCount - 1;
			}
		}
		public int FrameTotalCount
		{
			get { return this.frameTotalCount; }
		}
		public int FrameDelay
		{
			get { return this.frameDelay; }
			// Also resets the countdown, so a new delay takes effect from the next NextFrame call.
			set { this.frameCounter = this.frameDelay = value; }
		}

		public float Opacity
		{
			get { return this.opacity; }
			set 
			{
				this.opacity = value;
				if (this.opacity < 0.0f)
					this.opacity = 0.0f;
				else if (this.opacity > 1.0f)
					this.opacity = 1.0f;
				// Matrix33 scales the alpha channel, so 0.5 halves every pixel's alpha; values
				// outside 0..1 are clamped first.
				this.colorMatrix.Matrix33 = this.opacity;
				this.imageAttributes.SetColorMatrix(this.colorMatrix,
					ColorMatrixFlag.Default,
					ColorAdjustType.Bitmap);
			}
		}
		public float RedGlow
		{
			get { return this.redGlow; }
			set
			{
				this.redGlow = value;
				if (this.redGlow < 0.0f)
					this.redGlow = 0.0f;
				else if (this.redGlow > 1.0f)
					this.redGlow = 1.0f;
				// Row 4 is the constant-offset row; this adds redGlow to every pixel's red
				// channel, on top of the 1 that Negative adds.
				this.colorMatrix.Matrix40 = this.redGlow + (this.negative ? 1.0f : 0.0f);
				this.imageAttributes.SetColorMatrix(this.colorMatrix,
					ColorMatrixFlag.Default,
					ColorAdjustType.Bitmap);
			}
		}
		public float GreenGlow
		{
			get { return this.greenGlow; }
			set
			{
				this.greenGlow = value;
				if (this.greenGlow < 0.0f)
					this.greenGlow = 0.0f;
				else if (this.greenGlow > 1.0f)
					this.greenGlow = 1.0f;
				this.colorMatrix.Matrix41 = this.greenGlow + (this.negative ? 1.0f : 0.0f);
				this.imageAttributes.SetColorMatrix(this.colorMatrix,
					ColorMatrixFlag.Default,
					ColorAdjustType.Bitmap);
			}
		}
		public float BlueGlow
		{
			get { return this.blueGlow; }
			set
			{
				this.blueGlow = value;
				if (this.blueGlow < 0.0f)
					this.blueGlow = 0.0f;
				else if (this.blueGlow > 1.0f)
					this.blueGlow = 1.0f;
				this.colorMatrix.Matrix42 = this.blueGlow + (this.negative ? 1.0f : 0.0f);
				this.imageAttributes.SetColorMatrix(this.colorMatrix,
					ColorMatrixFlag.Default,
					ColorAdjustType.Bitmap);
			}
		}
		#endregion

		#region Gray Scale
		public bool GrayScale
		{
			get { return this.grayScale; }
			set
			{
				this.grayScale = value;

				// Each output channel becomes the same weighted sum of red, green and blue. For
				// example, pure red (1,0,0) draws as gray 0.299.
				if (this.grayScale == true)
				{
					this.colorMatrix.Matrix00 = 0.299f;
					this.colorMatrix.Matrix01 = 0.299f;
					this.colorMatrix.Matrix02 = 0.299f;

					this.colorMatrix.Matrix10 = 0.587f;
					this.colorMatrix.Matrix11 = 0.587f;
					this.colorMatrix.Matrix12 = 0.587f;

					this.colorMatrix.Matrix20 = 0.114f;
					this.colorMatrix.Matrix21 = 0.114f;
					this.colorMatrix.Matrix22 = 0.114f;
				}
				else
				{
					this.colorMatrix.Matrix00 = 1.0f;
					this.colorMatrix.Matrix01 = 0.0f;
					this.colorMatrix.Matrix02 = 0.0f;

					this.colorMatrix.Matrix10 = 0.0f;
					this.colorMatrix.Matrix11 = 1.0f;
					this.colorMatrix.Matrix12 = 0.0f;

					this.colorMatrix.Matrix20 = 0.0f;
					this.colorMatrix.Matrix21 = 0.0f;
					this.colorMatrix.Matrix22 = 1.0f;
				}

				// Reapplies Negative's sign to the diagonal, so switching GrayScale keeps an
				// inverted image inverted.
				int mult = (this.Negative == true) ? -1 : 1;
				this.colorMatrix.Matrix00 *= mult;
				this.colorMatrix.Matrix11 *= mult;
				this.colorMatrix.Matrix22 *= mult;

				this.imageAttributes.SetColorMatrix(this.colorMatrix,
					ColorMatrixFlag.Default,
					ColorAdjustType.Bitmap);
			}
		}
		#endregion

		#region Negative
		public bool Negative
		{
			get { return this.negative; }
			set
			{
				this.negative = value;

				// Math.Abs makes repeated sets idempotent and keeps the magnitudes GrayScale put
				// on the diagonal; only the sign changes.
				if (this.negative == true)
				{
					this.colorMatrix.Matrix00 = -1.0f * Math.Abs(this.colorMatrix.Matrix00);
					this.colorMatrix.Matrix11 = -1.0f * Math.Abs(this.colorMatrix.Matrix11);
					this.colorMatrix.Matrix22 = -1.0f * Math.Abs(this.colorMatrix.Matrix22);
				}
				else
				{
					this.colorMatrix.Matrix00 = Math.Abs(this.colorMatrix.Matrix00);
					this.colorMatrix.Matrix11 = Math.Abs(this.colorMatrix.Matrix11);
					this.colorMatrix.Matrix22 = Math.Abs(this.colorMatrix.Matrix22);
				}
				// Row 4 adds 1 to each negated channel, so a channel c draws as 1 - c.
				float offset = this.negative ? 1.0f : 0.0f;
				this.colorMatrix.Matrix40 = this.redGlow + offset;
				this.colorMatrix.Matrix41 = this.greenGlow + offset;
				this.colorMatrix.Matrix42 = this.blueGlow + offset;

				this.imageAttributes.SetColorMatrix(this.colorMatrix,
					ColorMatrixFlag.Default,
					ColorAdjustType.Bitmap);
			}
		}
		#endregion
		#endregion

		#region Image Load and Set Methods
		public void SetImage(Image image, AnimationType animationType, int singleFrameWidth, int singleFrameHeight)
		{
			this.surface = image;

			this.animType = animationType;
			// Width and Height start at the cell size. Draw scales the cell to Width and Height,
			// so changing them later stretches it.
			this.Width = this.frameWidth = singleFrameWidth;
			this.Height = this.frameHeight = singleFrameHeight;
			// These are reset before the counts are recomputed; setting 0 yields 0 whatever the
			// old counts were.
			this.Frame = 0;
			this.State = 0;

			switch (this.animType)
			{
				case AnimationType.AnimsOnColumns_StatesOnRows:
					// Integer division drops partial cells: a 256x128 sheet with 32x32 cells gives
					// 8 frames across and 4 states down.
					this.frameTotalCount = image.Width / this.frameWidth;
					this.stateTotalCount = image.Height / this.frameHeight;
					break;
				case AnimationType.AnimsOnRows_StatesOnColumns:
					this.frameTotalCount = image.Height / this.frameHeight;
					this.stateTotalCount = image.Width / this.frameWidth;
					break;
				case AnimationType.NoAnimations_StatesOnRows:
					this.frameTotalCount = 1;
					this.stateTotalCount = image.Height / this.frameHeight;
					break;
				case AnimationType.NoStates_AnimationsOnRows:
					this.frameTotalCount = image.Height / this.frameHeight;
					this.stateTotalCount = 1;
					break;
				case AnimationType.NoAnimationsOrStates:
					this.frameTotalCount = 1;
					this.stateTotalCount = 1;
					// For this type, the cell sizes passed in are ignored and the whole image
					// becomes one cell.
					this.Width = this.frameWidth = image.Width;
					this.Height = this.frameHeight = image.Height;
					break;
			}
		}
		public void SetImage(Image image)
		{
			this.SetImage(image, AnimationType.NoAnimationsOrStates, image.Width, image.Height);
		}
		public void LoadImage(string filename, AnimationType animationType, int singleFrameWidth, int singleFrameHeight)
		{
			// A missing or unreadable file makes the Bitmap constructor throw before any sprite
			// field changes.
			Image image = new System.Drawing.Bitmap(filename);
			this.SetImage(image, animationType, singleFrameWidth, singleFrameHeight);
		}
		public void LoadImage(string filename)
		{
			Image image = new System.Drawing.Bitmap(filename);
			this.SetImage(image);
		}
		#endregion

		#region Physics
		public void Physics()
		{
			// Friction is added to acceleration, so it builds up on each call. With Friction.X
			// -0.5 and everything else 0, two calls give acceleration -1, velocity -1.5, and a
			// total X move of -2.
			this.Acceleration.X += this.Friction.X;
			this.Acceleration.Y += this.Friction.Y;

			this.Velocity.X += this.Acceleration.X;
			this.Velocity.Y += this.Acceleration.Y;

			// Position goes through the X and Y setters, so bounds clamping applies; velocity is
			// not changed by a clamp.
			this.X += this.Velocity.X;
			this.Y += this.Velocity.Y;
		}
		#endregion

		#region Collision
		public bool Collides(Sprite s)
		{
			// Box values are fractions of the sprite's size: Left and Top shift the origin, while
			// Right and Bottom shrink the size. With the default empty box, this is the sprite's
			// own rectangle truncated to ints.
			Rectangle r1 = new Rectangle((int)(this.X + this.collisionBox.Left * this.Width),
										 (int)(this.Y + this.collisionBox.Top * this.Height),
										 (int)(this.Width - this.collisionBox.Right * this.Width),
										 (int)(this.Height - this.collisionBox.Bottom * this.Height));
			Rectangle r2 = new Rectangle((int)(s.X + s.CollisionBox.Left * s.Width),
										 (int)(s.Y + s.CollisionBox.Top * s.Height),
										 (int)(s.Width - s.CollisionBox.Right * s.Width),
										 (int)(s.Height - s.CollisionBox.Bottom * s.Height));

			// Strict comparisons mean that touching edges do not collide: a rectangle ending at y
			// 52 and one starting at y 52 return false.
			if (r1.Bottom <= r2.Top) return false;
			if (r1.Top >= r2.Bottom) return false;
			if (r1.Right <= r2.Left) return false;
			if (r1.Left >= r2.Right) return false;
			return true;
		}
		#endregion

		#region Animation
		public void NextFrame()
		{
			// With FrameDelay 2 the counter goes 2, 1, 0, and the frame advances on the third
			// call, so each frame lasts FrameDelay + 1 calls.
			if (this.frameCounter <= 0)
			{
				this.Frame++;
				this.frameCounter = this.frameDelay;
			}
			else this.frameCounter--;
		}
		#endregion
		
		#region Logic
		/// <summary>
		/// Empty hook that SpriteList.Update calls on every sprite; subclasses put per-tick logic
		/// here.
		/// </summary>
		public virtual void Update()
		{
		}
		#endregion
		
		#region Draw
		public void Draw(Graphics g)
		{
			Rectangle destination = new Rectangle((int)this.X, (int)this.Y, (int)this.Width, (int)this.Height);
			Rectangle source = new Rectangle();

			switch (this.animType)
			{
				case AnimationType.AnimsOnColumns_StatesOnRows:
					// Picks the cell by column and row: with 32x32 cells, Frame 3 and State 2 give
					// a source at (96, 64).
					source.X = this.Frame * this.frameWidth;
					source.Y = this.State * this.frameHeight;
					break;
				case AnimationType.AnimsOnRows_StatesOnColumns:
					source.X = this.State * this.frameWidth;
					source.Y = this.Frame * this.frameHeight;
					break;
				case AnimationType.NoAnimations_StatesOnRows:
					source.X = 0;
					source.Y = this.State * this.frameHeight;
					break;
				case AnimationType.NoStates_AnimationsOnRows:
					source.X = 0;
					source.Y = this.Frame * this.frameHeight;
					break;
				case AnimationType.NoAnimationsOrStates:
					source.X = source.Y = 0;
					break;
			}

			source.Width = this.frameWidth;
			source.Height = this.frameHeight;

			// When every effect is at its default, the plain overload is used and the color matrix
			// is skipped.
			if (this.Opacity == 1.0 && this.RedGlow == 0.0 && this.GreenGlow == 0.0 && this.BlueGlow == 0.0 && !this.GrayScale && !this.Negative)
				g.DrawImage(this.surface, destination, source, GraphicsUnit.Pixel);
			else
				g.DrawImage(this.surface, 
					destination,
					source.X, source.Y, source.Width, source.Height,
					GraphicsUnit.Pixel,
					this.imageAttributes);

			if (this.ShowCollisionBox == true)
			{
				// Same rectangle that Collides computes, outlined in blue, 3 pixels wide.
				Rectangle r = new Rectangle((int)(this.X + this.collisionBox.Left * this.Width),
											(int)(this.Y + this.collisionBox.Top * this.Height),
											(int)(this.Width - this.collisionBox.Right * this.Width),
											(int)(this.Height - this.collisionBox.Bottom * this.Height));
				using (Pen pen = new Pen(Brushes.Blue, 3.0f))
					g.DrawRectangle(pen, r);
			}
		}
		#endregion
	}
}
