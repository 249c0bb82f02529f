#region Namespace Imports

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TaskZallevan.MethodBase.NativeMethods;
using TaskZallevan.MethodBase.NativeMethods.TaskbarInterfaces;
using DColor = System.Drawing.Color;
using Forms = System.Windows.Forms;
using IOPath = System.IO.Path;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using WColor = System.Windows.Media.Color;
using WindowInteropHelperExtensionMethods = TaskZallevan.MethodBase.WindowExtensionMethods.WindowInteropHelperExtensionMethods;

#endregion

namespace TaskZallevan.Updater.Progress
{
	/// <summary>
	/// Interaction logic for DownloadProgressWindow.xaml
	/// </summary>
	public partial class DownloadProgressWindow
	{
		#region Properties

		/// <summary>
		/// Gets the value of the DownloadProgressWindow property HWND.
		/// </summary>
		/// <value>IntPtr.</value>
		public IntPtr Handle { get; private set; }

		#endregion

		#region Properties (private)

		/// <summary>
		/// Sets and gets the value of the DownloadProgressWindow property SavePath.
		/// </summary>
		/// <value>System.String.</value>
		private String SavePath { get; set; }

		/// <summary>
		/// Sets and gets the value of the DownloadProgressWindow property UpdatePath.
		/// </summary>
		/// <value>A Uri.</value>
		private Uri UpdatePath { get; set; }


		#endregion

		#region Methods (public)

		public DownloadProgressWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both arguments may be absent. An empty savepath leaves SavePath null, and a null
		/// downloadUri skips the title and labels. Either one keeps the download from starting in
		/// ContentRendered.
		/// </summary>
		public DownloadProgressWindow(Uri downloadUri, Boolean IsPrimaryUrl, String savepath, Forms.Screen pScreen)
		{
			InitializeComponent();

			#region Setting the UpdatePath/window title

			this.UpdatePath = downloadUri;
			this.TotalFileSize = 0;
			if(String.IsNullOrEmpty(savepath) == false)
			{
				this.SavePath = savepath;
			}
			if(this.UpdatePath != null)
			{
				String filename = this.UpdatePath.AbsolutePath;
				filename = IOPath.GetFileName(filename);
				if(String.IsNullOrEmpty(filename) == false)
				{
					this.Title = "Task Zallevan - Downloading: " + filename;
				}
				if(IsPrimaryUrl)
				{
					this.lblMirrorName.Content = "North American Mirror";
				}
				else
				{
					this.lblMirrorName.Content = "European Mirror";
				}

				this.lblUrl.Text = this.UpdatePath.AbsoluteUri;
				// Fills the labels with zeros before the first progress event arrives.
				// TotalFileSize is still 0 at this point.
				this.UpdateStatusLabels(0, 0, 0);
			}

			#endregion

			this.Screen = pScreen;
			// The download starts only once the window has rendered. OnSourceInitialized runs
			// earlier, so Handle and ITaskbarList are already set when the progress and completion
			// handlers use them.
			this.ContentRendered += this.DownloadProgressWindow_ContentRendered;
			this.Closing += this.DownloadProgressWindow_Closing;

			var uri = new Uri("pack://application:,,,/TaskZallevan.MethodBase;component/Internal/SpecialPurpose/T7_UpdaterIcon.ico");
			this.Icon = this.IconSource(uri);
		}

		/// <summary>
		/// Returns the first icon frame, or null for a null uri. OnLoad reads the image fully when
		/// the decoder is created.
		/// </summary>
		private ImageSource IconSource(Uri uri)
		{
			if(uri != null)
			{
				var decoder = new IconBitmapDecoder(uri, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
				return decoder.Frames[0];
			}
			return null;
		}

		#endregion

		#region Methods (private)

		/// <summary>
		/// Handles the <see cref="System.Windows.Window.Closing"/> event of the DownloadProgressWindow window.
		/// </summary>
		private void DownloadProgressWindow_Closing(Object sender, CancelEventArgs e)
		{}

		/// <summary>
		/// Centers the DownloadProgressWindow instance in the center of the parent screen (usually <see cref="Forms.Screen.PrimaryScreen"/>).
		/// </summary>
		private void CenterWindow()
		{
			// Centres within the working area, which excludes the taskbar. For a working area of
			// 0..1920 and a width of 400, Left = 960 - 200 = 760.
			this.Left = (Screen.WorkingArea.Left + Screen.WorkingArea.Right) / 2 - (this.ActualWidth / 2);
			this.Top = (Screen.WorkingArea.Top + Screen.WorkingArea.Bottom) / 2 - (this.ActualHeight / 2);
		}

		/// <summary>
		/// Handles the <see cref="ContentRendered"/> event of the DownloadProgressWindow window.
		/// </summary>
		private void DownloadProgressWindow_ContentRendered(Object sender, EventArgs e)
		{
			// A download needs both a target path and a source uri.
			if(String.IsNullOrEmpty(this.SavePath) == false && this.UpdatePath != null)
			{
				this.DownloadFile();
			}
		}

		/// <summary>
		/// Downloads a file from the server.
		/// </summary>
		private void DownloadFile()
		{
			using(var client = new WebClient())
			{
				client.DownloadProgressChanged += this.client_DownloadProgressChanged;
				client.DownloadFileCompleted += this.client_DownloadFileCompleted;
				this.sTime = DateTime.Now;
				// The save path also goes in as the user state, so the completion and progress
				// handlers can find the file.
				client.DownloadFileAsync(this.UpdatePath, this.SavePath, this.SavePath);
			}
		}

		/// <summary>
		/// Handles the <see cref="WebClient.DownloadFileCompleted"/> event of the DownloadProgressWindow class instance.
		/// </summary>
		private void client_DownloadFileCompleted(Object sender, AsyncCompletedEventArgs e)
		{
			// On failure the window hides, deletes the partial file, reports the error and closes.
			// The success steps below are skipped.
			if(e.Error != null)
			{
				this.Hide();

				var path = e.UserState as String;
				if(!String.IsNullOrEmpty(path))
				{
					// Only a rooted path that exists is deleted, so a relative user state never
					// touches a file.
					if(IOPath.IsPathRooted(path) && File.Exists(path))
					{
						File.Delete(path);
					}
				}

				#region Download error handling

				var error = e.Error;
				// This is an exact type match. Subclasses and other exception types fall through
				// without a message, and so does any SocketException other than ConnectionRefused.
				if(error.GetType().Equals(typeof(WebException)))
				{
					var wEx = error as WebException;
					if(wEx != null)
					{
						if(wEx.Status == WebExceptionStatus.ProtocolError)
						{
							// ProtocolError means the server answered. The response is closed once
							// its status code has been read.
							var resp = ((HttpWebResponse) wEx.Response);
							var status = resp.StatusCode;
							resp.Close();
							if(status.Equals(HttpStatusCode.NotFound))
							{
								MessageBox.Show
								(
									"The file was not found on the selected server.\r\n" +
									"Please inform Zallevan Soft of this issue so that it can be corrected as soon as possible.",
									".:: Task Zallevan ::."
								);
							}
							else
							{
								MessageBox.Show("The download failed: " + wEx.Message, ".:: Task Zallevan ::.");
							}
						}
						else
						{
							MessageBox.Show("The download failed: " + wEx.Message, ".:: Task Zallevan ::.");
						}
					}
				}
				else if(error.GetType().Equals(typeof(SocketException)))
				{
					var sEx = error as SocketException;
					if(sEx != null)
					{
						if(sEx.SocketErrorCode.Equals(SocketError.ConnectionRefused))
						{
							MessageBox.Show
							(
								"The connection was closed by the server.\r\n" +
								"The server may be busy or at its maximum connection limit. Please try\r\n" +
								"manually checking for updates in a few minutes.",
								".:: Task Zallevan ::."
							);
						}
					}
				}

				#endregion

				this.Close();
				return;
			}

			BitmapSource imgSource = new BitmapImage(new Uri("pack://application:,,,/TaskZallevan.MethodBase;component/Internal/SpecialPurpose/T7_UpdaterIcon_Overlay.png"));

			var bitmap = this.GetBitmap(imgSource);
			if(bitmap != null)
			{
				// GetHicon creates an unmanaged icon handle. It is destroyed once the taskbar has
				// taken the overlay.
				var hIcon = bitmap.GetHicon();
				this.ITaskbarList.SetOverlayIcon(this.Handle, hIcon, "T7 Updater Icon");
				User32.DestroyIcon(hIcon);
				bitmap.Dispose();
			}

			var obj = e.UserState as String;
			if(!String.IsNullOrEmpty(obj))
			{
				if(IOPath.IsPathRooted(obj) && File.Exists(obj))
				{
					// The OK button, which opens the file's folder, is enabled only when the
					// downloaded file exists at a rooted path.
					this.btnOk.IsEnabled = true;
				}
			}
		}

		/// <summary>
		/// Gets a <see cref="Bitmap"/> from a <see cref="BitmapSource"/>.
		/// </summary>
		/// <param name="source">The BitmapSource to convert to a <see cref="Bitmap"/>.</param>
		/// <returns>A <see cref="Bitmap"/> which represents the original <see cref="BitmapSource"/> passed in.</returns>
		private Bitmap GetBitmap(BitmapSource source)
		{
			// Copies the whole image (Int32Rect.Empty) into a 32bpp premultiplied ARGB buffer of
			// Height * Stride bytes, e.g. 16x16 gives a stride of 64 and 1024 bytes. CopyPixels
			// writes in the source's own format, so the source is expected to be 32 bits per
			// pixel.
			Bitmap bmp = new Bitmap(source.PixelWidth, source.PixelHeight, PixelFormat.Format32bppPArgb);
			BitmapData data = bmp.LockBits(new Rectangle(System.Drawing.Point.Empty, bmp.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
			source.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
			bmp.UnlockBits(data);
			return bmp;
		}

		/// <summary>
		/// Handles the <see cref="WebClient.DownloadProgressChanged"/> event of the DownloadProgressWindow
		/// class instance.
		/// </summary>
		private void client_DownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
		{
			// These events are not cross-thread safe; they should always be executed on the UI thread.
			// Since this web client was instantiated on the UI thread, these events will be marshalled onto the UI thread.
			// So we can safely manipulate UI elements (no need for Gui.BeginInvoke)

			Double pCent = e.ProgressPercentage;
			TotalFileSize = this.ConvertToMegabytes(e.TotalBytesToReceive);
			Double convFileLen = ConvertToMegabytes(e.BytesReceived);
			// Average speed since the start, e.g. 2,000,000 bytes in 4 s is 500,000 B/s, and
			// 3,000,000 bytes left gives an eta of 6 s. If no time or no bytes have passed, speed
			// is 0 or NaN and eta becomes infinite or NaN. UpdateStatusLabels skips only NaN.
			Double speed = e.BytesReceived / (DateTime.Now - sTime).TotalSeconds;
			Double eta = (e.TotalBytesToReceive - e.BytesReceived) / speed;

			this.UpdateStatusLabels(convFileLen, e.ProgressPercentage, eta);

			this.pgbPercentComplete.Maximum = 100;
			this.pgbPercentComplete.Minimum = 0;

			// For example, 500,000 B/s gives 500,000 * 8.192 = 4,096,000. Integer division then
			// gives 4,096,000 / 1024 = 4000, and 4000 / 10 = 400 "Kb/s".
			var speedInt = (Int32) (e.BytesReceived * 8.192 / (DateTime.Now - sTime).TotalSeconds);
			this.lblDlSpeed.Content = String.Concat((speedInt / 1024 / 10), " Kb/s");
			this.lblDlSpeed.Refresh();

			// The progress bar and taskbar progress change only from 1% on, and the server status
			// label is hidden then.
			if(pCent >= 1)
			{
				this.lblServerStatus.Visibility = Visibility.Hidden;
				this.ITaskbarList.SetProgressState(this.Handle, User32.TBPFLAG.TBPF_NORMAL);
				this.ITaskbarList.SetProgressValue(this.Handle, (UInt64) e.BytesReceived, (UInt64) e.TotalBytesToReceive);
				this.pgbPercentComplete.Value = pCent;
			}

			if(pCent == 100)
			{
				#region Updating the server status label

				var path = e.UserState as String;
				if(String.IsNullOrEmpty(path) == false)
				{
					if(File.Exists(path))
					{
						this.lblServerStatus.Text = (":: Download Complete ::" + (!String.IsNullOrEmpty(path) ? "\r\nSaved As: " + path : null));
					}
					else this.lblServerStatus.Text = (":: Download Failed ::");

					this.lblServerStatus.Visibility = Visibility.Visible;
				}

				#endregion

				#region Appending time string to the already displayed complete string for the download

				// More than one event can report 100%. The flag keeps " in N seconds" from being
				// appended more than once per window.
				if(!this._TimeAppended)
				{
					this._TimeAppended = true;
					String appendStr = this.lblStatus.Content.ToString();
					if(!String.IsNullOrEmpty(appendStr))
					{
						var time = DateTime.Now.Subtract(sTime);
						appendStr += (" in " + time.TotalSeconds.ToNString() + " seconds");
						this.lblStatus.Content = appendStr;
					}
				}

				#endregion

				// Clears the taskbar progress once the download reaches 100%.
				this.ITaskbarList.SetProgressState(this.Handle, User32.TBPFLAG.TBPF_NOPROGRESS);
			}
		}

		/// <summary>
		/// Divides in float, e.g. 5,242,880 bytes gives 5.0.
		/// </summary>
		private Double ConvertToMegabytes(Int64 bytes)
		{
			return bytes / 1024f / 1024f;
		}

		private Double ConvertToKilobytes(Int64 bytes)
		{
			return bytes / 1024f;
		}

		/// <summary>
		/// Updates the download status labels at the bottom of the window.
		/// </summary>
		/// <param name="cFileLen">The length of the file which has been downloaded.</param>
		/// <param name="pCent">The percentage of the file which has been downloaded.</param>
		/// <param name="eta">The amount of time left in seconds before the download is complete.</param>
		private void UpdateStatusLabels(Double cFileLen, Double pCent, Double eta)
		{
			// Uses the "N" format, with group separators and two decimals in the current culture.
			String statusOneCombined = String.Format("Completed: {0} MB of {1} MB", cFileLen.ToNString(), this.TotalFileSize.ToNString());
			String statusTwoCombined = String.Format("{0}" + "%", pCent);
			if(double.IsNaN(eta) == false)
			{
				this.lblTimeRemaining.Content = String.Format("{0} {1}", eta.ToNString(), "Seconds");
			}
			this.lblPercentComplete.Content = statusTwoCombined;
			this.lblStatus.Content = statusOneCombined;

			this.lblPercentComplete.Refresh();
			this.lblStatus.Refresh();
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Called right before the Window is displayed on the screen.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// The HWND exists only from SourceInitialized on. HrInit must run before any other
			// ITaskbarList3 call.
			this.Handle = new WindowInteropHelper(this).Handle;
			this.ITaskbarList = new CTaskbarList();
			this.ITaskbarList.HrInit();

			// Falls back to the primary screen when no screen was given, as with the parameterless
			// constructor.
			if(this.Screen == null)
			{
				this.Screen = Forms.Screen.PrimaryScreen;
			}

			this.CenterWindow();

			base.OnSourceInitialized(e);
		}
		#endregion

		#region UI.Events

		private Double TotalFileSize;

		private ITaskbarList3 ITaskbarList;
		private DateTime sTime;

		private Forms.Screen Screen;

		private Boolean _TimeAppended;

		private IntPtr hWindowIcon = IntPtr.Zero;

		private void btnOk_Click(Object sender, RoutedEventArgs e)
		{
			// The /select switch opens the folder with the saved file highlighted.
			Process.Start(new ProcessStartInfo("explorer.exe", "/select,\"" + this.SavePath + "\""));

			this.Close();
		}

		#endregion //UI.Events
	}
}
