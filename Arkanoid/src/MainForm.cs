/*
 * Hosts one game mode at a time on a black panel filling the client area, drawn through a back
 * buffer built on that panel. A 15 ms timer calls Update, and when the mode's Update returns false
 * the mode is replaced by its ModeName: the intro leads to the menu, which shows the two buttons,
 * and the menu leads to a game, which hides them. Key and mouse input is forwarded to whichever
 * mode is current.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using Aurora;

namespace Arkanoid
{
	/// <summary>
	/// Main window that hosts the current game mode.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel primary;
		private BackBuffer backBuffer;
		private System.Windows.Forms.Timer updateTimer;

		private GameMode gameMode;

		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem cmGraphics;

		private System.Windows.Forms.MenuItem cmGraphicsLow;
		private System.Windows.Forms.MenuItem cmGraphicsHigh;
		private System.Windows.Forms.MenuItem cmGraphicsMedium;
		private Arkanoid.StrokedZoomingButton newGameButton;
		private Arkanoid.StrokedZoomingButton anotherButton;
		private System.ComponentModel.IContainer components;
		
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.CenterToScreen();
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);

			primary = new Panel();
			primary.Location = new Point(0, 0);
			// The panel takes the client size InitializeComponent sets, 800 by 568, so this must
			// follow that call.
			primary.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);
			primary.BackColor = Color.Black;
			this.Controls.Add(primary);
			backBuffer = new BackBuffer(primary);

			primary.ContextMenu = contextMenu;

			KeyDown += new KeyEventHandler(OnKeyDown);
			primary.MouseMove += new MouseEventHandler(OnMouseMove);
			primary.MouseDown += new MouseEventHandler(OnMouseClick);
			
			updateTimer = new System.Windows.Forms.Timer();
			// Windows Forms timers tick on the UI thread, so Update never runs alongside the input
			// handlers.
			updateTimer.Interval = 15;
			updateTimer.Tick += new EventHandler(Update);
			updateTimer.Start();

			// Initalise stuff
			newGameButton.Hide();
			anotherButton.Hide();
			
			// The timer is already started, but its ticks come through the message loop, which
			// begins only in Application.Run, so gameMode is set first.
			gameMode = new AuroraIntro(backBuffer);
		}

		void OnKeyDown(object sender, KeyEventArgs e)
		{
			gameMode.OnKeyDown(e);
		}

		void OnMouseMove(object sender, MouseEventArgs e)
		{
			gameMode.OnMouseMove(e);
		}

		void OnMouseClick(object sender, MouseEventArgs e)
		{
			gameMode.OnMouseClick(e);
		}

		void Update(object sender, System.EventArgs e)
		{
			if (!gameMode.Update())
			{
				switch (gameMode.ModeName)
				{
						// Moving to the game menu
					case "Aurora Intro":
						gameMode = new GameMenu(backBuffer);
						newGameButton.Show();
						anotherButton.Show();
						break;

						// Starting a new game
					case "Game Menu":
						gameMode = new ArkanoidGame(this, backBuffer);
						// A quality checked in Special Effects before the game began applies to it.
						gameMode.SetGraphicsQuality(cmGraphicsLow.Checked ? GameMode.GraphicsQuality.Low :
							cmGraphicsHigh.Checked ? GameMode.GraphicsQuality.High : GameMode.GraphicsQuality.Medium);
						newGameButton.Hide();
						anotherButton.Hide();
						// Returns keyboard focus to the form so its KeyDown handler forwards keys
						// to the game.
						Focus();
						break;
				}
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.cmGraphics = new System.Windows.Forms.MenuItem();
			this.cmGraphicsLow = new System.Windows.Forms.MenuItem();
			this.cmGraphicsMedium = new System.Windows.Forms.MenuItem();
			this.cmGraphicsHigh = new System.Windows.Forms.MenuItem();
			this.anotherButton = new Arkanoid.StrokedZoomingButton();
			this.newGameButton = new Arkanoid.StrokedZoomingButton();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																							 this.cmGraphics});
			// 
			// cmGraphics
			// 
			this.cmGraphics.Index = 0;
			this.cmGraphics.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																								 this.cmGraphicsLow,
																																								 this.cmGraphicsMedium,
																																								 this.cmGraphicsHigh});
			this.cmGraphics.Text = "&Special Effects";
			// 
			// cmGraphicsLow
			// 
			this.cmGraphicsLow.Index = 0;
			this.cmGraphicsLow.Text = "&Low Quality";
			this.cmGraphicsLow.Click += new System.EventHandler(this.cmGraphicsLow_Click);
			// 
			// cmGraphicsMedium
			// 
			this.cmGraphicsMedium.Checked = true;
			this.cmGraphicsMedium.Index = 1;
			this.cmGraphicsMedium.Text = "&Medium Quality";
			this.cmGraphicsMedium.Click += new System.EventHandler(this.cmGraphicsMedium_Click);
			// 
			// cmGraphicsHigh
			// 
			this.cmGraphicsHigh.Index = 2;
			this.cmGraphicsHigh.Text = "&High Quality";
			this.cmGraphicsHigh.Click += new System.EventHandler(this.cmGraphicsHigh_Click);
			// 
			// anotherButton
			// 
			this.anotherButton.BackColor = System.Drawing.Color.Transparent;
			this.anotherButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.anotherButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.anotherButton.Font = new System.Drawing.Font("Arial Narrow", 22F, System.Drawing.FontStyle.Bold);
			this.anotherButton.ForeColor = System.Drawing.Color.Black;
			this.anotherButton.ForeColor2 = System.Drawing.Color.PowderBlue;
			this.anotherButton.Location = new System.Drawing.Point(264, 240);
			this.anotherButton.Name = "anotherButton";
			this.anotherButton.Size = new System.Drawing.Size(136, 160);
			this.anotherButton.TabIndex = 0;
			this.anotherButton.Text = "another option";
			this.anotherButton.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// newGameButton
			// 
			this.newGameButton.BackColor = System.Drawing.Color.Transparent;
			this.newGameButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.newGameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.newGameButton.Font = new System.Drawing.Font("Arial Narrow", 26.25F, System.Drawing.FontStyle.Bold);
			this.newGameButton.ForeColor = System.Drawing.Color.Black;
			this.newGameButton.ForeColor2 = System.Drawing.Color.PowderBlue;
			this.newGameButton.Location = new System.Drawing.Point(134, 240);
			this.newGameButton.Name = "newGameButton";
			this.newGameButton.Size = new System.Drawing.Size(132, 160);
			this.newGameButton.TabIndex = 1;
			this.newGameButton.Text = "new game";
			this.newGameButton.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.newGameButton.Click += new System.EventHandler(this.newGameButton_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(800, 568);
			this.Controls.Add(this.newGameButton);
			this.Controls.Add(this.anotherButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "Arkanoid";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Each quality handler unchecks the other two items, keeping exactly one checked, which
		/// the new-game case reads.
		/// </summary>
		private void cmGraphicsLow_Click(object sender, System.EventArgs e)
		{
			cmGraphicsLow.Checked = true;
			cmGraphicsMedium.Checked = false;
			cmGraphicsHigh.Checked = false;
			gameMode.SetGraphicsQuality(GameMode.GraphicsQuality.Low);
		}

		private void cmGraphicsMedium_Click(object sender, System.EventArgs e)
		{
			cmGraphicsLow.Checked = false;
			cmGraphicsMedium.Checked = true;
			cmGraphicsHigh.Checked = false;
			gameMode.SetGraphicsQuality(GameMode.GraphicsQuality.Medium);
		}

		private void cmGraphicsHigh_Click(object sender, System.EventArgs e)
		{
			cmGraphicsLow.Checked = false;
			cmGraphicsMedium.Checked = false;
			cmGraphicsHigh.Checked = true;
			gameMode.SetGraphicsQuality(GameMode.GraphicsQuality.High);
		}

		private void newGameButton_Click(object sender, System.EventArgs e)
		{
			// The cast holds because this button is shown only while the menu is current; the game
			// starts from the Game Menu case once the menu's Update returns false.
			GameMenu menu = (GameMenu)gameMode;
			menu.Quit();
		}
	}
}
