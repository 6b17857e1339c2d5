using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Aurora
{
	/// <summary>
	/// Plays wave files through the Windows PlaySound function with no flags, which blocks the
	/// calling thread until playback ends.
	/// </summary>
	public class Sound
	{
		[DllImport("winmm.dll")]
		public static extern bool PlaySound(string lpszName, IntPtr hModule, uint dwFlags);

		#region Asynchronous
		/// <summary>
		/// Each call starts a new thread and hands it its own file name.
		/// </summary>
		public void PlaySound(string wavefile)
		{
			Thread thread = new Thread(new ParameterizedThreadStart(this.PlaySoundThread));
			thread.Start(wavefile);
		}
		private void PlaySoundThread(object wavefile)
		{
			PlaySound((string)wavefile, IntPtr.Zero, 0);
		}
		#endregion

		#region Synchronous
		public void PlaySoundSynchronous(string wavefile)
		{
			PlaySound(wavefile, IntPtr.Zero, 0);
		}
		#endregion
	}
}
