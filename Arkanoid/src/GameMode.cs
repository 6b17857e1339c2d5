using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Aurora;

namespace Arkanoid
{
	/// <summary>
	/// Base for each screen; a driver calls Update every frame and moves on once it returns false.
	/// Input handlers and Reset default to doing nothing.
	/// </summary>
	public abstract class GameMode
	{
		public string ModeName
		{
			get { return modeName; }
		}
		protected Aurora.BackBuffer backBuffer;
		protected string modeName = "UNDEFINED";
		public GameMode(){}

		
		// UPDATE: Returns "true" if the gamemode
		// is NOT finished, and "false" if it is.
		public virtual bool Update(){
			return true;
		}

		public virtual void Reset(){}
		public virtual void OnKeyDown( KeyEventArgs e ){}
		public virtual void OnMouseMove( MouseEventArgs e ){}
		public virtual void OnMouseClick ( MouseEventArgs e ){} 
		/// <summary>
		/// Only ArkanoidGame acts on this; other modes ignore it.
		/// </summary>
		public virtual void SetGraphicsQuality( GraphicsQuality gq ){}

		public enum GraphicsQuality
		{
			High,Medium,Low
		}
	}
}
