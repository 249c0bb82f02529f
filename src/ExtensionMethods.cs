#region Namespace Imports

using System;
using System.Windows;
using System.Windows.Threading;

#endregion

namespace TaskZallevan.Updater
{
	/// <summary>
	/// This class contains extension methods.
	/// </summary>
	internal static class ExtensionMethods
	{
		#region Methods (internal)

		/// <summary>
		/// Refreshes the visual appearance of the UI element specified.
		/// </summary>
		/// <param name="uiElement">The <see cref="UIElement"/> on which to perform the refresh.</param>
		internal static void Refresh(this UIElement uiElement)
		{
			// Runs an empty delegate synchronously at Render priority. Queued work at that
			// priority or higher runs first, so the element repaints inside a long handler.
			uiElement.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate{ }));
		}

		internal static String ToNString(this Double dbl)
		{
			// Formats with group separators and two decimals in the current culture.
			return dbl.ToString("N");
		}

		#endregion
	}
}
