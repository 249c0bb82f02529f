/*
 * Converts System.Drawing icons and bitmaps into WPF ImageSource values. Each path gets a GDI
 * bitmap handle, wraps it with Imaging.CreateBitmapSourceFromHBitmap, then frees the handle
 * through gdi32 DeleteObject.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Drawing = System.Drawing;

namespace TaskZallevan.Updater
{
	internal static class IconUtilities
	{
		[DllImport("gdi32.dll", SetLastError=true)]
		private static extern bool DeleteObject(IntPtr hObject);

		public static ImageSource ToImageSource(this Object DrawingObject)
		{
			var resultHBitmap = IntPtr.Zero;
			// The type check is exact, so any other object leaves the handle zero and returns
			// null. A null argument throws at GetType.
			if(DrawingObject.GetType().Equals(typeof(Drawing.Icon)))
			{
				var icon = DrawingObject as Drawing.Icon;
				if(icon != null)
				{
					// The temporary bitmap can be disposed right away, because GetHbitmap makes a
					// separate GDI bitmap.
					using(var iconBitmap = icon.ToBitmap())
					{
						resultHBitmap = iconBitmap.GetHbitmap();
					}
				}
			}
			else if(DrawingObject.GetType().Equals(typeof(Drawing.Bitmap)))
			{
				var bitmap = DrawingObject as System.Drawing.Bitmap;
				if(bitmap != null)
				{
					resultHBitmap = bitmap.GetHbitmap();
				}
			}

			if(resultHBitmap != IntPtr.Zero)
			{
				var result = Imaging.CreateBitmapSourceFromHBitmap
				(
					resultHBitmap,
					IntPtr.Zero,
					Int32Rect.Empty,
					System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()
				);

				// The handle is freed only after the BitmapSource exists. SetLastError lets
				// Win32Exception report why DeleteObject failed.
				if(!DeleteObject(resultHBitmap))
				{
					throw new Win32Exception();
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// Same conversion for a typed Icon, with no type dispatch.
		/// </summary>
		public static System.Windows.Media.ImageSource ToImageSource(this Drawing.Icon icon)
		{
			var bitmap = icon.ToBitmap();
			var hBitmap = bitmap.GetHbitmap();
			bitmap.Dispose();

			var result = Imaging.CreateBitmapSourceFromHBitmap
			(
			    hBitmap,
				IntPtr.Zero,
				System.Windows.Int32Rect.Empty,
				System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()
			);

			if(!DeleteObject(hBitmap))
			{
				throw new Win32Exception();
			}
			return result;
		}
	}
}
