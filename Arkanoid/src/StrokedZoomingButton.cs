using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// Zooming button that draws its text with an outline.
	/// </summary>
	public class StrokedZoomingButton : Arkanoid.ZoomingButton
	{
		private System.ComponentModel.IContainer components;

		private Color foreColor2 = Color.White;

		public StrokedZoomingButton()
		{
			InitializeComponent();
		}

		public Color ForeColor2
		{
			get
			{
				return foreColor2;
			}
			set
			{
				foreColor2 = value;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int x1 = 2;
			int y1 = 2;
			// Base painting comes first so the outlined text is drawn over it.
			base.OnPaint (e);
			RectangleF rectF1 = new RectangleF(ClientRectangle.X, ClientRectangle.Y, 
				ClientRectangle.Width, ClientRectangle.Height);

			RectangleF rect1 = rectF1;
			RectangleF rect2 = rectF1;
			RectangleF rect3 = rectF1;
			// Four copies in the outline colour are drawn at offsets of 0 or 4 pixels in each
			// direction, then the main colour at 2,2 on top, so a 2-pixel border shows around the
			// text.
			using (SolidBrush brush = new SolidBrush(ForeColor), brush2 = new SolidBrush(ForeColor2))
			{
				e.Graphics.DrawString(Text, Font, brush, rect1);
				rect3.Offset(x1 * 2, 0);
				e.Graphics.DrawString(Text, Font, brush, rect3);
				rect2.Offset(0, y1 * 2);
				e.Graphics.DrawString(Text, Font, brush, rect2);
				rectF1.Offset(x1 * 2, y1 * 2);
				e.Graphics.DrawString(Text, Font, brush, rectF1);
				rect1.Offset(x1, y1);
				e.Graphics.DrawString(Text, Font, brush2, rect1);
			}
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
