#region Namespace Imports

using System;
using System.Runtime.InteropServices;

#endregion

namespace TaskZallevan.MethodBase.NativeMethods.TaskbarInterfaces
{
	/// <summary>
	/// The shell's taskbar button interface. COM calls by vtable slot, so the methods keep the Windows order,
	/// from ITaskbarList's HrInit up to SetOverlayIcon.
	/// </summary>
	[ComImport]
	[Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITaskbarList3
	{
		#region ITaskbarList

		void HrInit();
		void AddTab(IntPtr hwnd);
		void DeleteTab(IntPtr hwnd);
		void ActivateTab(IntPtr hwnd);
		void SetActiveAlt(IntPtr hwnd);

		#endregion

		#region ITaskbarList2

		void MarkFullscreenWindow(IntPtr hwnd, UInt32 fFullscreen);

		#endregion

		#region ITaskbarList3

		void SetProgressValue(IntPtr hwnd, UInt64 ullCompleted, UInt64 ullTotal);
		void SetProgressState(IntPtr hwnd, User32.TBPFLAG tbpFlags);
		void RegisterTab(IntPtr hwndTab, IntPtr hwndMDI);
		void UnregisterTab(IntPtr hwndTab);
		void SetTabOrder(IntPtr hwndTab, IntPtr hwndInsertBefore);
		void SetTabActive(IntPtr hwndTab, IntPtr hwndMDI, UInt32 dwReserved);
		void ThumbBarAddButtons(IntPtr hwnd, UInt32 cButtons, IntPtr pButtons);
		void ThumbBarUpdateButtons(IntPtr hwnd, UInt32 cButtons, IntPtr pButtons);
		void ThumbBarSetImageList(IntPtr hwnd, IntPtr himl);
		void SetOverlayIcon(IntPtr hwnd, IntPtr hIcon, [MarshalAs(UnmanagedType.LPWStr)] String pszDescription);

		#endregion
	}

	/// <summary>
	/// The shell's TaskbarList coclass, created with <c>new CTaskbarList()</c>.
	/// </summary>
	[ComImport]
	[Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf")]
	[CoClass(typeof(TaskbarListClass))]
	public interface CTaskbarList : ITaskbarList3
	{}

	[ComImport]
	[Guid("56FDF344-FD6D-11d0-958A-006097C9A090")]
	[ClassInterface(ClassInterfaceType.None)]
	public class TaskbarListClass
	{}
}
