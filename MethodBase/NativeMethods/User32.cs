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
	}
}
