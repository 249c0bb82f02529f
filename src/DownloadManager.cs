#region Namespace Imports

using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Interop;
using TaskZallevan.Updater.Progress;
using Forms = System.Windows.Forms;
using IOPath = System.IO.Path;

#endregion

namespace TaskZallevan.Updater
{
	/// <summary>
	/// Checks that the update server can be reached and downloads the chosen update.
	/// </summary>
	public static class DownloadManager
	{
		#region Methods (public)

		/// <summary>
		/// Pings the host; a host that doesn't answer, or whose name can't be resolved, is unreachable.
		/// </summary>
		public static Boolean CanReachHost(String host, out Boolean isHostReachable)
		{
			isHostReachable = false;
			try
			{
				using(var ping = new Ping())
				{
					isHostReachable = ping.Send(host).Status == IPStatus.Success;
				}
			}
			catch(PingException)
			{}
			catch(SocketException)
			{}
			return isHostReachable;
		}

		/// <summary>
		/// Downloads the chosen mirror's file to the user's Desktop in a progress window owned by <paramref name="owner"/>.
		/// </summary>
		public static void GetUpdate(Uri primaryUri, Uri secondaryUri, Boolean usePrimary, Forms.Screen screen, IWin32Window owner)
		{
			Uri uri = usePrimary ? primaryUri : secondaryUri;
			String savePath = IOPath.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), IOPath.GetFileName(uri.AbsolutePath));
			var window = new DownloadProgressWindow(uri, usePrimary, savePath, screen);
			new WindowInteropHelper(window).Owner = owner.Handle;
			window.ShowDialog();
		}

		#endregion
	}
}
