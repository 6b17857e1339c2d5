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
		public static extern long PlaySound(string lpszName, long hModule, long dwFlags);

		private string filename;

		#region Asynchronous
		/// <summary>
		/// Each call starts a new thread; the file name is kept in a field the thread reads, so
		/// back-to-back calls may share the later name.
		/// </summary>
		public void PlaySound(string wavefile)
		{
			this.filename = wavefile;
			Thread thread = new Thread(new ThreadStart(this.PlaySoundThread));
			thread.Start();
		}
		private void PlaySoundThread()
		{
			PlaySound(this.filename, 0, 0);
		}
		#endregion

		#region Synchronous
		public void PlaySoundSynchronous(string wavefile)
		{
			PlaySound(wavefile, 0, 0);
		}
		#endregion
	}
}
