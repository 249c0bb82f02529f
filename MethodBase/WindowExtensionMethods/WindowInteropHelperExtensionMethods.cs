namespace TaskZallevan.MethodBase.WindowExtensionMethods
{
	/// <summary>
	/// Extension methods for <see cref="System.Windows.Interop.WindowInteropHelper"/>.
	/// </summary>
	public static class WindowInteropHelperExtensionMethods
	{}
}
