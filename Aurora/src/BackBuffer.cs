/*
 * Double-buffers drawing for a control. Callers draw into an off-screen bitmap sized to the
 * control's client area at construction time, then Flip copies that bitmap onto the control in one
 * draw.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Aurora
{
	public class BackBuffer
	{
		private Graphics graphicsPrimary;
		private Image imageBuffer;
		private Graphics graphicsBuffer;
		private Rectangle location;

		public BackBuffer(Control c)
		{
			this.graphicsPrimary = c.CreateGraphics();
			this.location = c.ClientRectangle;
			this.imageBuffer = new Bitmap(this.location.Width, this.location.Height);
			this.graphicsBuffer = Graphics.FromImage(this.imageBuffer);
		}

		public Rectangle ClientRectangle
		{
			get
			{
				return this.location;
			}
		}
		public Graphics GetGraphics()
		{
			return this.graphicsBuffer;
		}

		public void Flip()
		{
			this.graphicsPrimary.DrawImage(this.imageBuffer, this.location.X, this.location.Y);
		}
	}
}
