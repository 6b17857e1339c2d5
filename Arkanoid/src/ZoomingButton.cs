/*
 * Pulses a button's font while the cursor is over it, driven by a timer enabled in
 * InitializeComponent. The first tick only records the font size; later ticks grow it by 2.5 until
 * it passes that size plus 3, then shrink it by 0.5 until below that size minus 2, and repeat.
 * Once the cursor leaves, each tick steps back toward the recorded size.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// Button whose font grows and pulses while the mouse is over it.
	/// </summary>
	public class ZoomingButton : System.Windows.Forms.Button
	{
		private System.Windows.Forms.Timer timer;
		private System.ComponentModel.IContainer components;

		public ZoomingButton()
		{
			InitializeComponent();
		}

		private bool firstUpdate = true;
		private float originalFontSize;
		private float incSpeed = 2.5f;
		private float decSpeed = 0.5f;
		private float minSizeRange = 2.0f;
		private float maxSizeRange = 3.0f;
		private bool sizeIncreasing = true;
		public void UpdateMouseState(object sender,EventArgs e)
		{
			if (firstUpdate)
			{
				originalFontSize = Font.Size;
				firstUpdate = false;
			}
			else 
			{
				Rectangle ownerBounds = RectangleToScreen(ClientRectangle);
				// The inner else pairs with the sizeIncreasing test; the outer else handles a
				// cursor outside the button.
				if (ownerBounds.Contains(Cursor.Position.X, Cursor.Position.Y)) 
					if (sizeIncreasing)
				{
					Font = new Font(Font.Name, Font.Size + incSpeed, Font.Style);
					if (Font.Size > originalFontSize + maxSizeRange)
						sizeIncreasing = false;
				}
				else
				{
					Font = new Font(Font.Name, Font.Size - decSpeed, Font.Style);
					if (Font.Size < originalFontSize - minSizeRange)
						sizeIncreasing = true;
				} 
				else 
				{
					// Uneven steps can overshoot: from 21 with 22 recorded, it goes 23.5, 23,
					// 22.5, 22 and stops.
					if (Font.Size < originalFontSize)
						Font = new Font(Font.Name, Font.Size + incSpeed, Font.Style);
					else if (Font.Size > originalFontSize)
						Font = new Font(Font.Name, Font.Size - decSpeed, Font.Style);
				}
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			sizeIncreasing = true;
			base.OnMouseEnter(e);
		}
	

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.timer = new System.Windows.Forms.Timer(this.components);
		
			this.timer.Enabled = true;
			this.timer.Tick +=new EventHandler(UpdateMouseState);
		}
		#endregion
	}
}
