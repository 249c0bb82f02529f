using System;
using System.Runtime.InteropServices;

namespace TaskZallevan.MethodBase.NativeMethods
{
	public static class User32
	{
		/// <summary>
		/// The taskbar button's progress states, as ITaskbarList3.SetProgressState takes them.
		/// </summary>
		public enum TBPFLAG
		{
			TBPF_NOPROGRESS = 0,
			TBPF_NORMAL = 2
		}

		/// <summary>
		/// Destroys an icon handle, such as one from Bitmap.GetHicon.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern Boolean DestroyIcon(IntPtr hIcon);
	}
}
